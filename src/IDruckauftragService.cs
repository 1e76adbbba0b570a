/*
 * Declares the WCF contract for print orders on top of the generic IImplementation members. Orders
 * are created from label or delivery-note parameters and fetched by machine name or order number,
 * together with their label or delivery-note print data. They are then marked as printed or as
 * unprintable, and they can be deleted or given a new status in bulk.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Druckaufträge für den Druckserver jedes Rechners: anlegen, abholen, Druckdaten, erledigen und verwalten.</summary>
    [ServiceContract]
    public interface IDruckauftragService : IImplementation<Druckauftrag>
    {
        /// <summary>
        /// Commands return the plain Ergebnis; queries return Ergebnis&lt;T&gt;, which carries the
        /// result.
        /// </summary>
        [OperationContract]
        Ergebnis ErzeugeDruckauftrag(ServerParameter serverParameter, DruckauftragParameterEtikett druckauftragParameter);

        [OperationContract]
        Ergebnis ErzeugeDruckauftragFuerLieferscheine(ServerParameter parameter, DruckauftragParameterLieferschein druckauftragParameter);

        [OperationContract]
        Ergebnis<ObservableCollection<Druckauftrag>> HoleDruckauftraege(ServerParameter serverParameter);

        [OperationContract]
        Ergebnis<Druckauftrag> HoleDruckauftragFuer(ServerParameter serverParameter, string rechnerName);

        [OperationContract]
        Ergebnis<IList<EtikettDruckDaten>> HoleEtikettenFuer(ServerParameter serverParameter, int druckauftragNummer);

        [OperationContract]
        Ergebnis<EtikettenDruckauftrag> HoleEtikettenDruckauftragFuer(ServerParameter serverParameter, string rechnerName, int druckauftragNummer);

        [OperationContract]
        Ergebnis<LieferscheinDruckDaten> HoleLieferscheineFuer(ServerParameter serverParameter, int druckauftragNummer);

        [OperationContract]
        Ergebnis DruckauftragIstGedruckt(ServerParameter serverParameter, Druckauftrag druckauftrag);

        [OperationContract]
        Ergebnis DruckauftragKannNichtGedrucktWerden(ServerParameter serverParameter, Druckauftrag druckauftrag);

        /// <summary>
        /// There are three delete routes: by Druckauftrag objects, by dauf numbers, or by djob
        /// numbers.
        /// </summary>
        [OperationContract]
        Ergebnis LoescheManuellDruckauftraege(ServerParameter serverParameter, IList<Druckauftrag> druckauftraege);

        [OperationContract]
        Ergebnis LoescheDruckauftraege(ServerParameter parameter, IList<int> listeDaufNummer);

        [OperationContract]
        Ergebnis LoescheDruckauftraegeAnhandDjobNummer(ServerParameter parameter, IList<int> listeDjobNummer);

        /// <summary>
        /// Takes DaufStatusEnum, whose two members reuse the values of DjobStatusEnum. Cast to byte
        /// they are 2 and 4, equal to DjobStatusEnum.DruckauftragAngelegt and Fehlerdruck.
        /// </summary>
        [OperationContract]
        Ergebnis SetzeDruckauftraegeStatus(ServerParameter parameter, IList<int> druckauftragKeys, DaufStatusEnum druckauftragStatus);
    }
}
