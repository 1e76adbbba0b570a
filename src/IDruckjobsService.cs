using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Druckjobs: Liste, Etiketten, Nachdruck, Senden an den Druckserver, Status und Löschen.</summary>
    [ServiceContract]
    public interface IDruckjobsService : IImplementation<Druckjobs>
    {
        [OperationContract]
        Ergebnis<ObservableCollection<DruckjobsEtikettenDaten>> HoleEtikettenDaten(ServerParameter serverParameter, int djobnummer);

        [OperationContract]
        Ergebnis HoleDatenUndErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(ServerParameter serverParameter, List<int> djobnummern, int keyDsvr, string rechnerName, string reportName, int startEtikett, string sortierung);

        [OperationContract]
        Ergebnis LoescheEtikettenDaten(ServerParameter serverParameter, IEnumerable<DruckjobsEtikettenDaten> etikettenListe, int jobNr);

        [OperationContract]
        Ergebnis ErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(ServerParameter serverParameter, IEnumerable<DruckjobsEtikettenDaten> etiketten, DruckauftragParameterEtikett druckParameter);

        [OperationContract]
        Ergebnis ErzeugeDruckauftraegeFuerEtiketten(ServerParameter serverParameter, DruckauftragParameterEtikett druckParameter);

        [OperationContract]
        Ergebnis ErzeugeDruckauftraegeFuerLieferscheine(ServerParameter serverParameter, DruckauftragParameterLieferschein druckParameter);

        /// <summary>Setzt den Status der Jobs; eine leere Liste ist ein Fehler.</summary>
        [OperationContract]
        Ergebnis SetzeDruckauftragStatus(ServerParameter serverParameter, IList<int> listeDjobnummer, int status);

        /// <summary>Löscht die Druckaufträge der Jobs, dann die Jobs mit ihren Etiketten.</summary>
        [OperationContract]
        Ergebnis LoescheDruckjobs(ServerParameter serverParameter, IList<int> listeDjobnummer);

        /// <summary>Die eigenen Etikettenjobs, nach Benutzer, Zeitraum und offenem Status gefiltert.</summary>
        [OperationContract]
        Ergebnis<ObservableCollection<Druckjobs>> HoleDruckjobs(ServerParameter serverParameter, DruckjobFilterParameter filterParameter);
    }
}
