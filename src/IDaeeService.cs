using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Einstellungen der Etikettendruckaufträge (daee).</summary>
    [ServiceContract]
    public interface IDaeeService : IImplementation<Daee>
    {
    }
}
