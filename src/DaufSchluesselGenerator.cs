using ElvoNex.Datenzugriff;

namespace Implementationen
{
    /// <summary>Generator für den eindeutigen Datenaustauschschlüssel</summary>
    public class DaufSchluesselGenerator : SchluesselGenerator
    {
        ///<summary>Konstruktor</summary>
        public DaufSchluesselGenerator()
            : base("dauf")
        {
        }
    }
}
