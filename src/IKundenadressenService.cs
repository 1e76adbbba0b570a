/*
 * Declares the WCF contract for customers with their addresses, adding a load filtered by a list
 * of Filterkriterium.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Kunden mit ihren Adressen.</summary>
    [ServiceContract]
    public interface IKundenadressenService : IImplementation<Kundenadressen>
    {
        [OperationContract]
        ObservableCollection<Kundenadressen> LadeAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filter);
    }
}
