/*
 * Tests the print-order service. Each test starts from the master data of Testdaten plus jobs 6
 * and 7, their labels, print orders 11 to 14 and their detail rows in daee and dale, all rebuilt
 * before every test. _Auftrag loads a single order through HoleDruckauftraege, so the tests work
 * with the objects the service itself returns.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>Die Seite des Druckservers und die Verwaltung der Druckaufträge: über new DruckauftragImplementation().</summary>
    public class DruckauftragTests : Datenbank
    {
        private static readonly ServerParameter _Parameter = Testdaten.Parameter;
        private readonly DruckauftragImplementation _Service;

        public DruckauftragTests()
        {
            Sql(Testdaten.Stammdaten);
            // Orders 11 and 14 point at job 5, order 12 at job 6 and order 13 at job 7. Orders 13
            // and 14 already have status 4. Only order 13 has an error text, and it has a dale row
            // instead of a daee row.
            Sql("INSERT INTO djob VALUES (1, 6, 1, 1, 'anna', 7, NULL, NULL, 2, 0, 'ETI_A', NULL), (1, 7, 1, 1, 'anna', 7, NULL, '2026-12-05', 2, 0, 'ETI_A', NULL);" +
                "INSERT INTO deti (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref, deti_status) VALUES (1, 6, 100, 1, 1, 1, 0), (1, 6, 100, 1, 1, 2, 9), (1, 7, 100, 1, 1, 1, 0);" +
                "INSERT INTO dauf VALUES (1, 11, 1, 5, '2026-12-06 10:00:00', 2, NULL, 0, 7, NULL), (1, 12, 1, 6, '2026-12-06 09:00:00', 2, NULL, 1, 7, NULL)," +
                " (1, 13, 2, 7, '2026-12-06 08:00:00', 4, 'Papier leer', 0, 7, NULL), (1, 14, 1, 5, '2026-12-06 07:00:00', 4, NULL, 0, 7, NULL);" +
                "INSERT INTO daee (daee_mandant, daee_key_dauf) VALUES (1, 11), (1, 12), (1, 14); INSERT INTO dale (dale_mandant, dale_key_dauf) VALUES (1, 13)");
            _Service = new DruckauftragImplementation();
        }

        /// <summary>
        /// Each call reloads all orders, so the object reflects the database at that moment.
        /// </summary>
        private Druckauftrag _Auftrag(int key) => _Service.HoleDruckauftraege(_Parameter).Inhalt.Single(x => x.dauf_key_dauf == key);

        [Fact]
        public void HoleDruckauftraege_gibt_alle_Auftraege_mit_Rechner_und_Layout_die_aeltesten_zuerst()
        {
            var auftraege = _Service.HoleDruckauftraege(_Parameter).Inhalt;

            // The orders come oldest first, from 14 at 07:00 up to 11 at 10:00.
            Assert.Equal(new[] { 14, 13, 12, 11 }, auftraege.Select(x => x.dauf_key_dauf));
            // Order 13 sits at index 1 and carries its error text together with the computer and
            // layout of its dsvr row.
            Assert.Equal(("KASSE1", "LS_A", "Papier leer"), (auftraege[1].dsvr_rechnername, auftraege[1].dsvr_reportname, auftraege[1].dauf_fehler));
        }

        [Fact]
        public void HoleDruckauftragFuer_gibt_den_aeltesten_wartenden_Auftrag_des_Rechners()
        {
            // The computer name matches regardless of case. Order 12 at 09:00 is older than order
            // 11 at 10:00. Order 14, though older still, has status 4 and is not picked. KASSE2
            // has no waiting order.
            Assert.Equal(12, _Service.HoleDruckauftragFuer(_Parameter, "kasse1").Inhalt.dauf_key_dauf);
            Assert.Null(_Service.HoleDruckauftragFuer(_Parameter, "KASSE2").Inhalt);
        }

        [Fact]
        public void DruckauftragIstGedruckt_loescht_den_Auftrag_und_setzt_den_Job_gedruckt()
        {
            // Printing order 11 removes the order and its daee row, and sets job 5 to status 3
            // with a print date.
            var ergebnis = _Service.DruckauftragIstGedruckt(_Parameter, _Auftrag(11));

            Assert.True(ergebnis.Erfolgreich());
            Assert.Equal("12,13,14", Wert("SELECT GROUP_CONCAT(dauf_key_dauf) FROM (SELECT dauf_key_dauf FROM dauf ORDER BY 1)"));
            Assert.Equal("0", Wert("SELECT COUNT(*) FROM daee WHERE daee_key_dauf = 11"));
            Assert.Equal("3|1", Wert("SELECT djob_status || '|' || (djob_drdatum IS NOT NULL) FROM djob WHERE djob_jobnr = 5"));
        }

        [Fact]
        public void DruckauftragIstGedruckt_loescht_einen_Direktdruckjob()
        {
            // Order 12 belongs to job 6, and the job disappears together with both of its labels.
            Assert.True(_Service.DruckauftragIstGedruckt(_Parameter, _Auftrag(12)).Erfolgreich());

            Assert.Equal("0|0", Wert("SELECT (SELECT COUNT(*) FROM djob WHERE djob_jobnr = 6) || '|' || (SELECT COUNT(*) FROM deti WHERE deti_jobnr = 6)"));
        }

        [Fact]
        public void DruckauftragKannNichtGedrucktWerden_behaelt_den_Auftrag_mit_Fehlertext_und_Fehlerstatus()
        {
            var auftrag = _Auftrag(11);
            auftrag.dauf_fehler = "Drucker offline";

            Assert.True(_Service.DruckauftragKannNichtGedrucktWerden(_Parameter, auftrag).Erfolgreich());
            // The order stays, now with status 4, the given error text and editor 7.
            Assert.Equal("4|Drucker offline|7", Wert("SELECT dauf_status || '|' || dauf_fehler || '|' || dauf_editor FROM dauf WHERE dauf_key_dauf = 11"));
        }

        [Fact]
        public void LoescheManuellDruckauftraege_setzt_die_Jobs_startklar_unterbrochen_oder_gedruckt()
        {
            // Deleting orders 11, 12 and 13 by hand leaves only order 14. Job 5 goes to status 1,
            // job 6 to 5 and job 7 to 3.
            var ergebnis = _Service.LoescheManuellDruckauftraege(_Parameter, new[] { _Auftrag(11), _Auftrag(12), _Auftrag(13) });

            Assert.True(ergebnis.Erfolgreich());
            Assert.Equal("14", Wert("SELECT GROUP_CONCAT(dauf_key_dauf) FROM dauf"));
            Assert.Equal("5:1,6:5,7:3", Wert("SELECT GROUP_CONCAT(djob_jobnr || ':' || djob_status) FROM (SELECT * FROM djob ORDER BY djob_jobnr)"));
        }

        [Fact]
        public void Auftraege_loeschen_nach_Nummer_und_nach_Job_und_Status_setzen()
        {
            // Tenant 2 gets an order with the same key 12 and its own daee row. The calls for
            // tenant 1 must leave both untouched.
            Sql("INSERT INTO dauf VALUES (2, 12, 1, 5, '2026-12-06 09:00:00', 2, NULL, 0, 7, NULL); INSERT INTO daee (daee_mandant, daee_key_dauf) VALUES (2, 12)");

            Assert.True(_Service.LoescheDruckauftraege(_Parameter, new List<int> { 13 }).Erfolgreich());
            Assert.True(_Service.LoescheDruckauftraegeAnhandDjobNummer(_Parameter, new List<int> { 5 }).Erfolgreich());
            Assert.True(_Service.SetzeDruckauftraegeStatus(_Parameter, new List<int> { 12 }, DaufStatusEnum.Fehlerdruck).Erfolgreich());

            // Only the two orders with key 12 remain. Tenant 1's order now has status 4
            // (Fehlerdruck), and tenant 2's order keeps status 2.
            Assert.Equal("1:12:4,2:12:2", Wert("SELECT GROUP_CONCAT(dauf_mandant || ':' || dauf_key_dauf || ':' || dauf_status) FROM (SELECT * FROM dauf ORDER BY 1)"));
            // Both daee rows for key 12 stay. Deleting order 13 also removed its dale row.
            Assert.Equal("2", Wert("SELECT COUNT(*) FROM daee WHERE daee_key_dauf = 12"));
            Assert.Equal("0", Wert("SELECT COUNT(*) FROM dale"));
        }
    }

    /// <summary>Die Layoutsuche über new DsvrSucheImplementation(): zuerst übernimmt sie die Etikettentypen von SEPP.</summary>
    public class DsvrSucheTests : Datenbank
    {
        public DsvrSucheTests()
        {
            Sql(Testdaten.Stammdaten);
            // Three report names are in sepp, and only ETI_A is already in etty.
            Sql("INSERT INTO sepp VALUES ('ETI_A'), ('ETI_Z'), ('REGAL'); INSERT INTO etty VALUES (1, 'ETI_A');" +
                "INSERT INTO dsvr VALUES (1, 3, 'KASSE2', 'ETI_A', 'Zebra', 2), (1, 4, 'KASSE1', 'ETI_Z', 'Zebra', 2)");
        }

        [Fact]
        public void Suche_nach_Text_findet_die_von_SEPP_uebernommenen_Etikettentypen_und_die_Layouts()
        {
            var suche = new DsvrSucheImplementation();

            // Searching label types for ETI is expected to copy sepp names into etty first,
            // leaving 3 rows there. The hits are ETI_A and ETI_Z, not REGAL.
            var etiketten = suche.HoleSuchergebnisFuer(Testdaten.Parameter, "ETI", 10, GruppierungsebeneTyp.Etiketten).Inhalt.Cast<DsvrSuche>();
            var layouts = suche.HoleSuchergebnisFuer(Testdaten.Parameter, "KASSE1", 2, GruppierungsebeneTyp.Layout).Inhalt.Cast<DsvrSuche>();

            Assert.Equal(new[] { "ETI_A", "ETI_Z" }, etiketten.Select(x => x.dsvr_reportname));
            Assert.Equal("3", Wert("SELECT COUNT(*) FROM etty"));
            Assert.Equal(new[] { "ETI_A", "ETI_Z" }, layouts.Select(x => x.dsvr_reportname));
        }

        [Fact]
        public void Suche_nach_Layouts_eines_Rechners_auf_einer_Ebene()
        {
            // The computer name matches regardless of case. The hits are layout 4, inserted above
            // for KASSE1, and layout 1 from the master data. Layout 3 of KASSE2 is left out.
            var treffer = new DsvrSucheImplementation().HoleSuchergebnisFuer(Testdaten.Parameter, "kasse1", new List<string> { "ETI_A", "ETI_Z", "LS_A" }, GruppierungsebeneTyp.EtikettenLayout).Inhalt;

            Assert.Equal(new[] { 1, 4 }, treffer.Select(x => x.dsvr_key_dsvr).OrderBy(x => x));
        }
    }
}
