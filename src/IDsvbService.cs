using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Variablen der Layouts auf den Rechnern (dsvb).</summary>
    [ServiceContract]
    public interface IDsvbService : IImplementation<Dsvb>
    {
    }
}
