/*
 * Declares a text search on a GruppierungsebeneTyp that takes a hit limit and returns IAbbildung
 * hits. Unlike the service interfaces, it has no ServiceContract.
 */
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Eine Suche nach Text auf einer Gruppierungsebene.</summary>
    public interface ISucheImplementation
    {
        Ergebnis<ObservableCollection<IAbbildung>> HoleSuchergebnisFuer(ServerParameter parameter, string suchText, int maximaleAnzahlTreffer, GruppierungsebeneTyp gruppierungsebeneTyp, string filter = "");
    }
}
