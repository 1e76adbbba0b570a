using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Druckaufträge (dauf) und die Zuordnungen der Layouts zu den Rechnern.</summary>
    [ServiceContract]
    public interface IDaufService : IImplementation<Dauf>
    {
        [OperationContract]
        bool WirdReferenziert(ServerParameter serverParameter, string report);

        [OperationContract]
        FehlerObjekt LoescheReportZuordnungen(ServerParameter serverParameter, string reportName);
    }
}
