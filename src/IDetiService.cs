/*
 * Declares the WCF contract for deti rows: the generic IImplementation members plus one operation
 * that returns a count for a job.
 */
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Etikettenzeilen der Druckjobs (deti).</summary>
    [ServiceContract]
    public interface IDetiService : IImplementation<Deti>
    {
        [OperationContract]
        int ErmittleAnzahlDetis(ServerParameter serverParameter, int djobNr, int ungleichStatus);
    }
}
