/*
 * Reads tenant options by key. HoleStringWert turns the integer key into an invariant-culture
 * string and runs a SelectIn filter on opti_key through the base class's HoleAlleFuerFilter, then
 * returns the value of the first row. HoleIntWertMitDefault parses that value.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Liest und speichert die Optionen des Mandanten (opti).</summary>
    public class OptiImplementation : ImplementationenBasis<Opti, IOptiMapper>, IOptiService
    {
        public OptiImplementation()
            : this(new OptiMapper())
        {
        }

        public OptiImplementation(IOptiMapper mapper)
            : base(mapper)
        {
        }

        public string HoleStringWert(ServerParameter serverParameter, int optikey)
        {
            // If no row matches, FirstOrDefault gives null and the ?. operator passes null on
            // instead of throwing.
            return HoleOptionenMitKeyListeFuer(serverParameter, optikey.ToString(CultureInfo.InvariantCulture)).FirstOrDefault()?.opti_wert;
        }

        public int HoleIntWertMitDefault(ServerParameter serverParameter, int optikey, int vorgabe)
        {
            // A missing option (null) or a text that is not an integer fails TryParse. For
            // example, key 126 with no row and default 1 gives 1.
            return int.TryParse(HoleStringWert(serverParameter, optikey), NumberStyles.Integer, CultureInfo.InvariantCulture, out var wert) ? wert : vorgabe;
        }

        public ObservableCollection<Opti> HoleOptionenMitKeyListeFuer(ServerParameter serverParameter, string keyListe)
        {
            return HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Und, Operator.SelectIn, "opti_key", keyListe));
        }
    }
}
