/*
 * Layout assignments (dsvr), keyed by tenant and entry key, with a delete that refuses entries
 * still used by print orders and a list of distinct printers.
 */
using System.Collections.ObjectModel;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDsvrMapper : IMapperBasis<Dsvr>
    {
        /// <summary>Löscht den Eintrag mit seinen Variablen, wenn kein Druckauftrag ihn verwendet; gibt die Zahl der gelöschten Einträge zurück.</summary>
        int LoescheWennNichtInDruckauftragReferenziert(ServerParameter parameter, int id);

        /// <summary>Jeder Drucker jedes Rechners einmal.</summary>
        ObservableCollection<Dsvr> HoleDruckerListeDistinct(ServerParameter parameter);
    }

    public class DsvrMapper : MapperBasis<Dsvr>, IDsvrMapper
    {
        public DsvrMapper()
            : base("dsvr", "dsvr_mandant", "dsvr_key_dsvr")
        {
        }

        public int LoescheWennNichtInDruckauftragReferenziert(ServerParameter parameter, int id)
        {
            return _MitFehlerbehandlung(() =>
            {
                // The reference check sits in the same statement as the delete, so an entry used
                // by any order is not removed and the result is 0.
                var geloescht = _FuehreAus("DELETE FROM dsvr WHERE dsvr_mandant = @p0 AND dsvr_key_dsvr = @p1 AND NOT EXISTS (SELECT 1 FROM dauf WHERE dauf_mandant = @p0 AND dauf_key_dsvr = @p1)",
                    parameter.Mandant, id);
                // Variables (dsvb) are removed only when their entry was actually deleted.
                if (geloescht > 0)
                    _FuehreAus("DELETE FROM dsvb WHERE dsvb_mandant = @p0 AND dsvb_key_dsvr = @p1", parameter.Mandant, id);
                return geloescht;
            });
        }

        public ObservableCollection<Dsvr> HoleDruckerListeDistinct(ServerParameter parameter)
        {
            // Only tenant, computer and printer are selected, so the other Dsvr properties stay at
            // their defaults; there is one row per computer and printer pair.
            return _Lies<Dsvr>("SELECT DISTINCT dsvr_mandant, dsvr_rechnername, dsvr_drucker FROM dsvr WHERE dsvr_mandant = @p0 ORDER BY dsvr_rechnername, dsvr_drucker",
                parameter.Mandant);
        }
    }
}
