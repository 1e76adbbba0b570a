using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Einstellungen der Lieferscheindruckaufträge (dale).</summary>
    [ServiceContract]
    public interface IDaleService : IImplementation<Dale>
    {
    }
}
