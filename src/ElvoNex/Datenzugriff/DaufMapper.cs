/*
 * Data access for print orders (dauf) through MapperBasis, keyed by tenant and order key, with
 * queries against the layout assignments (dsvr) and their variables (dsvb).
 */
using System;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDaufMapper : IMapperBasis<Dauf>
    {
        /// <summary>true, wenn ein Druckauftrag ein Layout dieses Namens verwendet.</summary>
        bool WirdReferenziert(ServerParameter parameter, string report);

        /// <summary>Löscht die Zuordnungen des Layouts zu den Rechnern (dsvr) mit ihren Variablen (dsvb).</summary>
        void LoescheReportZuordnungen(ServerParameter parameter, string reportName);

        /// <summary>Setzt Status, Fehlertext, Bearbeiter und Bearbeitungsdatum eines Druckauftrags.</summary>
        void AktualisiereStatus(ServerParameter parameter, Dauf dauf);
    }

    public class DaufMapper : MapperBasis<Dauf>, IDaufMapper
    {
        public DaufMapper()
            : base("dauf", "dauf_mandant", "dauf_key_dauf")
        {
        }

        public bool WirdReferenziert(ServerParameter parameter, string report)
        {
            // Counts orders joined to their dsvr row by key, matching the report name exactly; any
            // count above zero means the layout is in use. An order whose dsvr row is gone is not
            // counted.
            return Convert.ToInt32(_LiesWert(@"SELECT COUNT(*) FROM dauf JOIN dsvr ON dsvr_mandant = dauf_mandant AND dsvr_key_dsvr = dauf_key_dsvr
WHERE dauf_mandant = @p0 AND dsvr_reportname = @p1", parameter.Mandant, report)) > 0;
        }

        public void LoescheReportZuordnungen(ServerParameter parameter, string reportName)
        {
            // dsvb goes first because its rows are found through dsvr by report name; deleting
            // dsvr first would leave the subquery empty and the variables behind.
            _FuehreAus("DELETE FROM dsvb WHERE dsvb_mandant = @p0 AND dsvb_key_dsvr IN (SELECT dsvr_key_dsvr FROM dsvr WHERE dsvr_mandant = @p0 AND dsvr_reportname = @p1)",
                parameter.Mandant, reportName);
            _FuehreAus("DELETE FROM dsvr WHERE dsvr_mandant = @p0 AND dsvr_reportname = @p1", parameter.Mandant, reportName);
        }

        public void AktualisiereStatus(ServerParameter parameter, Dauf dauf)
        {
            // The WHERE uses the order's own tenant and key (@p0, @p1), not the caller's
            // parameter.Mandant.
            _MitFehlerbehandlung(() => _FuehreAus("UPDATE dauf SET dauf_status = @p2, dauf_fehler = @p3, dauf_editor = @p4, dauf_editdat = @p5 WHERE dauf_mandant = @p0 AND dauf_key_dauf = @p1",
                dauf.dauf_mandant, dauf.dauf_key_dauf, dauf.dauf_status, dauf.dauf_fehler, dauf.dauf_editor, dauf.dauf_editdat));
        }
    }
}
