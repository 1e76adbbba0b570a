using ElvoNex.Datenzugriff;

namespace Implementationen
{
    /// <summary>
    /// Generiert Schlüssel für die TAbelle DSVR
    /// </summary>
    public class DsvrSchluesselGenerator:SchluesselGenerator
    {
        /// <summary>
        /// Keys are generated for the "dsvr" table.
        /// </summary>
        public DsvrSchluesselGenerator():base("dsvr")
        {
            
        }
    }
}
