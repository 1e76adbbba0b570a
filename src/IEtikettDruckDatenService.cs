using System.Collections.ObjectModel;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Etikettendaten eines Druckjobs.</summary>
    [ServiceContract]
    public interface IEtikettDruckDatenService : IImplementation<EtikettDruckDaten>
    {
        [OperationContract]
        ObservableCollection<EtikettDruckDaten> HoleFuer(ServerParameter serverParameter, EtikettenDruckParameter etikettenDruckParameter);

        /// <summary>
        /// Führt das erweiterte Etikettenstatement für den Job der Einstellungen aus; kein
        /// Vorgang des Services, damit kein Client SQL schicken kann.
        /// </summary>
        EtikettenErgebnis HoleEtikettenDatenFuer(ServerParameter serverParameter, EtikettenParameter etikettenParameter, string sqlStatement);
    }
}
