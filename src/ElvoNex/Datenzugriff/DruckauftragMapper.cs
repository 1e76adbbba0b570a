/*
 * Reads and changes print orders (dauf) together with the computer and report name of their layout
 * assignment (dsvr). The Select and Reihenfolge overrides define the query and the order the base
 * helpers use, and each lookup adds a tenant criterion from _DesMandanten. Deletes and status
 * updates run inside _MitFehlerbehandlung and report through AktuelleFehlermeldungen.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDruckauftragMapper : IMapperBasis<Druckauftrag>
    {
        /// <summary>Die Druckaufträge des Mandanten, die ältesten zuerst.</summary>
        ObservableCollection<Druckauftrag> HoleDruckauftraege(ServerParameter parameter);

        /// <summary>Der älteste wartende Druckauftrag eines Layouts dieses Rechners, oder null.</summary>
        Druckauftrag HoleDruckauftragFuer(ServerParameter parameter, string rechnerName);

        /// <summary>Der Druckauftrag mit dieser Nummer für diesen Rechner, oder null.</summary>
        Druckauftrag HoleEtikettenDruckauftragFuer(ServerParameter parameter, string rechnerName, int druckauftragNummer);

        /// <summary>Löscht die Druckaufträge mit ihren Einstellungen (daee, dale).</summary>
        FehlerObjekt LoescheDruckauftraege(ServerParameter parameter, IList<int> listeDaufNummer);

        FehlerObjekt AktualisiereDruckauftraegeStatus(ServerParameter parameter, IList<int> druckauftragKeys, DaufStatusEnum status);
    }

    public class DruckauftragMapper : MapperBasis<Druckauftrag>, IDruckauftragMapper
    {
        /// <summary>
        /// LEFT JOIN keeps orders without a dsvr row; their dsvr_rechnername and dsvr_reportname
        /// come back null.
        /// </summary>
        protected override string Select => "SELECT dauf.*, dsvr_rechnername, dsvr_reportname FROM dauf LEFT JOIN dsvr ON dsvr_mandant = dauf_mandant AND dsvr_key_dsvr = dauf_key_dsvr";
        /// <summary>
        /// Oldest creation date first; the order key breaks ties between orders created at the same
        /// time.
        /// </summary>
        protected override string Reihenfolge => "dauf_anlagedatum, dauf_key_dauf";

        public DruckauftragMapper()
            : base("dauf", "dauf_mandant", "dauf_key_dauf")
        {
        }

        public ObservableCollection<Druckauftrag> HoleDruckauftraege(ServerParameter parameter)
        {
            // No criteria of its own: rows and order come from HoleAlleFuerFilter with the
            // overrides above.
            return HoleAlleFuerFilter(parameter, new List<Filterkriterium>());
        }

        public Druckauftrag HoleDruckauftragFuer(ServerParameter parameter, string rechnerName)
        {
            return _LiesMitFilter<Druckauftrag>(Select, _DesMandanten(parameter).Concat(new[]
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "LOWER(dsvr_rechnername)", rechnerName.ToLower()),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "dauf_status", DaufStatusEnum.DruckauftragAngelegt)
            }), Reihenfolge).FirstOrDefault();
        }

        public Druckauftrag HoleEtikettenDruckauftragFuer(ServerParameter parameter, string rechnerName, int druckauftragNummer)
        {
            // No status criterion, so the order is returned in any state, but only if it belongs
            // to this computer; another computer's order number yields null.
            return _LiesMitFilter<Druckauftrag>(Select, _DesMandanten(parameter).Concat(new[]
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "LOWER(dsvr_rechnername)", rechnerName.ToLower()),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "dauf_key_dauf", druckauftragNummer)
            })).FirstOrDefault();
        }

        public FehlerObjekt LoescheDruckauftraege(ServerParameter parameter, IList<int> listeDaufNummer)
        {
            _MitFehlerbehandlung(() =>
            {
                // The settings tables daee and dale are cleared before dauf itself. The table name
                // doubles as column prefix, so each table needs <table>_mandant and
                // <table>_key_dauf.
                foreach (var tabelle in new[] { "daee", "dale", "dauf" })
                {
                    _FuehreAusMitFilter($"DELETE FROM {tabelle}", new[]
                    {
                        Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, tabelle + "_mandant", parameter.Mandant),
                        Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, tabelle + "_key_dauf", listeDaufNummer)
                    });
                }

                // The true only gives the lambda a value; the outcome is read from
                // AktuelleFehlermeldungen.
                return true;
            });
            return AktuelleFehlermeldungen;
        }

        public FehlerObjekt AktualisiereDruckauftraegeStatus(ServerParameter parameter, IList<int> druckauftragKeys, DaufStatusEnum status)
        {
            // The new status is the extra value for @p0; the filter limits the update to the
            // listed keys of the caller's tenant.
            _MitFehlerbehandlung(() => _FuehreAusMitFilter("UPDATE dauf SET dauf_status = @p0", _DesMandanten(parameter).Concat(new[]
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "dauf_key_dauf", druckauftragKeys)
            }), status));
            return AktuelleFehlermeldungen;
        }

        private static IEnumerable<Filterkriterium> _DesMandanten(ServerParameter parameter)
        {
            // FilterkriterienFuer returns a sequence, so callers can append further criteria with
            // Concat.
            return Filterkriterium.FilterkriterienFuer(Filtertyp.Und, Operator.Gleich, "dauf_mandant", parameter.Mandant);
        }
    }
}
