/*
 * Declares the WCF contract for djob rows. It adds operations for the highest job number, for
 * copying a job entry by number with a djobEttyp value, and for an editor's last label job.
 */
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Druckjobs (djob).</summary>
    [ServiceContract]
    public interface IDjobService : IImplementation<Djob>
    {
        [OperationContract]
        int ErmittleMaxDjobNr(ServerParameter serverParameter);

        [OperationContract]
        int KopiereDjobEintrag(ServerParameter serverParameter, int djobNr, string djobEttyp);

        [OperationContract]
        Djob HoleLetztenEtikettenDruckjobFuerEditor(ServerParameter serverParameter);
    }
}
