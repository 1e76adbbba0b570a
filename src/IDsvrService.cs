using System.Collections.ObjectModel;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Layouts auf den Rechnern (dsvr).</summary>
    [ServiceContract]
    public interface IDsvrService : IImplementation<Dsvr>
    {
        /// <summary>Löscht den Eintrag, wenn kein Druckauftrag ihn verwendet; sonst ein Fehler.</summary>
        [OperationContract]
        FehlerObjekt LoescheWennNichtInDruckauftragReferenziert(ServerParameter parameter, int id);

        /// <summary>Jeder Drucker jedes Rechners einmal.</summary>
        [OperationContract]
        ObservableCollection<Dsvr> HoleAlleDistinct(ServerParameter paramter);
    }
}
