using System.Collections.ObjectModel;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Optionen (opti).</summary>
    [ServiceContract]
    public interface IOptiService : IImplementation<Opti>
    {
        /// <summary>Der Wert der Option; null, wenn es sie nicht gibt.</summary>
        [OperationContract]
        string HoleStringWert(ServerParameter serverParameter, int optikey);

        /// <summary>Der Wert der Option als Zahl; der Vorgabewert, wenn es sie nicht gibt oder sie keine Zahl ist.</summary>
        [OperationContract]
        int HoleIntWertMitDefault(ServerParameter serverParameter, int optikey, int vorgabe);

        /// <summary>Die Optionen zu einer kommagetrennten Liste von Schlüsseln.</summary>
        [OperationContract]
        ObservableCollection<Opti> HoleOptionenMitKeyListeFuer(ServerParameter serverParameter, string keyListe);
    }
}
