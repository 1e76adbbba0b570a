/*
 * Declares the WCF contract for print layouts. Queries for each report kind return
 * Ergebnis<DruckLayout>, and one save operation for a default layout reports errors as a
 * FehlerObjekt.
 */
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Layoutdateien im Ordner Reports unter dem Basispfad (Option 5003) und die Standardlayouts.</summary>
    [ServiceContract]
    public interface IDruckLayoutService : IImplementation<DruckLayout>
    {
        [OperationContract]
        Ergebnis<DruckLayout> HoleBestellbriefDruckLayouts(ServerParameter serverParameter);

        /// <summary>
        /// The default layout comes in as an int option key here, but as an Opti row in
        /// HoleKerlisteDruckLayouts and SpeichereStandardDruckLayout.
        /// </summary>
        [OperationContract]
        Ergebnis<DruckLayout> HoleBilderlisteDruckLayouts(ServerParameter serverParameter, int standardLayoutOption);

        [OperationContract]
        Ergebnis<DruckLayout> HoleKerlisteDruckLayouts(ServerParameter serverParameter, Opti standardLayoutOption, KerZeitraeume kerZeitraum);

        [OperationContract]
        FehlerObjekt SpeichereStandardDruckLayout(ServerParameter serverParameter, Opti standardLayout);
    }
}
