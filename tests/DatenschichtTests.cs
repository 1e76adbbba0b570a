/*
 * Exercises the data-access implementations through their parameterless constructors, against the
 * database that Datenbank rebuilds before each test. Each test inserts rows with Sql, calls a
 * service or mapper, and checks the result or reads a table back with Wert. The expectations treat
 * _Parameter as tenant 1, because rows of tenant 2 are left out of every result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>Layouts auf Rechnern, Reportzuordnungen, Jobnummern und Optionen über die Standardkonstruktoren.</summary>
    public class DatenschichtTests : Datenbank
    {
        private static readonly ServerParameter _Parameter = Testdaten.Parameter;

        [Fact]
        public void Dsvr_speichern_vergibt_den_naechsten_Schluessel_und_aendert_vorhandene()
        {
            // An existing printer assignment with key 4. The assertions below expect the new row
            // to get key 5.
            Sql("INSERT INTO dsvr VALUES (1, 4, 'KASSE1', 'ETI_A', 'Zebra', 2)");
            var service = new DsvrImplementation();

            var neu = new Dsvr { dsvr_mandant = 1, dsvr_rechnername = "KASSE2", dsvr_reportname = "ETI_B", dsvr_drucker = "Laser" };
            // neu has no key, so Speichere must assign one.
            Assert.False(service.Speichere(_Parameter, neu).HatFehler());
            var vorhanden = service.HoleAlleFuerFilter(_Parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Und, Operator.Gleich, "dsvr_key_dsvr", 4)).Single();
            // Saving a loaded and changed row must update row 4, not insert a third row.
            vorhanden.dsvr_drucker = "Epson";
            Assert.False(service.Speichere(_Parameter, vorhanden).HatFehler());

            var alle = service.HoleAlleFuerFilter(_Parameter, new List<Filterkriterium>()).OrderBy(x => x.dsvr_key_dsvr).ToList();
            Assert.Equal(new[] { 4, 5 }, alle.Select(x => x.dsvr_key_dsvr));
            Assert.Equal(new[] { "Epson", "Laser" }, alle.Select(x => x.dsvr_drucker));
        }

        [Fact]
        public void Dsvr_wird_nur_geloescht_wenn_kein_Druckauftrag_ihn_verwendet()
        {
            // Layout 1 is used by print order 1 in dauf. Layout 2 has only a variable row in dsvb.
            Sql("INSERT INTO dsvr VALUES (1, 1, 'KASSE1', 'ETI_A', 'Zebra', 2), (1, 2, 'KASSE1', 'ETI_B', 'Zebra', 2);" +
                "INSERT INTO dsvb VALUES (1, 2, 'Anr'); INSERT INTO dauf (dauf_mandant, dauf_key_dauf, dauf_key_dsvr) VALUES (1, 1, 1)");
            var service = new DsvrImplementation();

            // Deleting layout 1 must fail with a message. Deleting layout 2 must succeed and take
            // its dsvb row with it, leaving one dsvr row and no dsvb rows.
            var verwendet = service.LoescheWennNichtInDruckauftragReferenziert(_Parameter, 1);
            var frei = service.LoescheWennNichtInDruckauftragReferenziert(_Parameter, 2);

            Assert.Equal("Der Drucker konnte nicht gelöscht werden.", verwendet.Fehlermeldungen.Single().Anzeigetext);
            Assert.False(frei.HatFehler());
            Assert.Equal("1", Wert("SELECT COUNT(*) FROM dsvr"));
            Assert.Equal("0", Wert("SELECT COUNT(*) FROM dsvb"));
        }

        [Fact]
        public void HoleAlleDistinct_gibt_jeden_Drucker_eines_Rechners_einmal()
        {
            // Tenant 2's KASSE9 must not appear. KASSE1 has two layouts but must be listed once.
            Sql("INSERT INTO dsvr VALUES (1, 1, 'KASSE1', 'ETI_A', 'Zebra', 2), (1, 2, 'KASSE1', 'ETI_B', 'Zebra', 2), (1, 3, 'KASSE2', 'ETI_A', 'Zebra', 2), (2, 4, 'KASSE9', 'ETI_A', 'Zebra', 2)");

            var drucker = new DsvrImplementation().HoleAlleDistinct(_Parameter);

            Assert.Equal(new[] { "KASSE1", "KASSE2" }, drucker.Select(x => x.dsvr_rechnername));
        }

        [Fact]
        public void Dsvb_speichern_und_lesen()
        {
            var service = new DsvbImplementation();

            // Both items carry Status Neu, so SpeichereListe inserts them.
            service.SpeichereListe(_Parameter, new[]
            {
                new Dsvb { dsvb_mandant = 1, dsvb_key_dsvr = 3, dsvb_variable = "Anr", Status = ElementStatus.Neu },
                new Dsvb { dsvb_mandant = 1, dsvb_key_dsvr = 3, dsvb_variable = "Picture", Status = ElementStatus.Neu }
            });

            var variablen = service.HoleAlleFuerFilter(_Parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Und, Operator.Gleich, "dsvb_key_dsvr", 3));
            // The names are sorted before the comparison, so the test does not depend on the row
            // order of the query.
            Assert.Equal(new[] { "Anr", "Picture" }, variablen.Select(x => x.dsvb_variable).OrderBy(x => x));
        }

        [Fact]
        public void Reportzuordnungen_pruefen_und_loeschen()
        {
            // Layouts 1 and 2 use ETI_A. Layout 3 uses ETI_B and is referenced by print order 1.
            Sql("INSERT INTO dsvr VALUES (1, 1, 'KASSE1', 'ETI_A', 'Zebra', 2), (1, 2, 'KASSE2', 'ETI_A', 'Zebra', 2), (1, 3, 'KASSE1', 'ETI_B', 'Zebra', 2);" +
                "INSERT INTO dsvb VALUES (1, 2, 'Anr'); INSERT INTO dauf (dauf_mandant, dauf_key_dauf, dauf_key_dsvr) VALUES (1, 1, 3)");
            var service = new DaufImplementation();

            Assert.True(service.WirdReferenziert(_Parameter, "ETI_B"));
            Assert.False(service.WirdReferenziert(_Parameter, "ETI_A"));
            Assert.False(service.LoescheReportZuordnungen(_Parameter, "ETI_A").HatFehler());
            // Deleting the ETI_A assignments leaves only key 3, so the key sum is 3. The dsvb row
            // of layout 2 goes with it.
            Assert.Equal("3", Wert("SELECT SUM(dsvr_key_dsvr) FROM dsvr"));
            Assert.Equal("0", Wert("SELECT COUNT(*) FROM dsvb"));
        }

        [Fact]
        public void KopiereDjobEintrag_legt_den_Job_unter_der_naechsten_Nummer_mit_neuem_Layout_an()
        {
            // Job 5 is the highest job of tenant 1. Job 9 belongs to tenant 2 and must not count
            // as the maximum.
            Sql("INSERT INTO djob VALUES (1, 5, 1, 1, 'anna', 3, '2026-12-01', '2026-12-02', 3, 0, 'ETI_A', 'Zebra'), (2, 9, 1, 1, 'otto', 3, NULL, NULL, 1, 0, 'X', NULL)");
            var service = new DjobImplementation();

            Assert.Equal(5, service.ErmittleMaxDjobNr(_Parameter));
            // Copying job 5 yields number 6. Copying job 42, which does not exist, yields 0.
            Assert.Equal(6, service.KopiereDjobEintrag(_Parameter, 5, "ETI_B"));
            Assert.Equal(0, service.KopiereDjobEintrag(_Parameter, 42, "ETI_B"));

            var kopie = service.HoleAlleFuerFilter(_Parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Und, Operator.Gleich, "djob_jobnr", 6)).Single();
            // The copy takes the new layout ETI_B and keeps the user. It gets status 1 and no
            // print date, whatever the source holds.
            Assert.Equal(("ETI_B", "anna", (byte?)1, (DateTime?)null), (kopie.djob_ettyp, kopie.djob_userid, kopie.djob_status, kopie.djob_drdatum));
        }

        [Fact]
        public void HoleLetztenEtikettenDruckjobFuerEditor_gibt_den_neuesten_Etikettenjob_des_Bearbeiters()
        {
            // Jobs 3 and 4 have art 1 and editor 7. Job 5 has art 2 and job 6 has editor 8, so the
            // newest matching job is 4. Editor 99 has no job and gets null.
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr, djob_art, djob_editor) VALUES (1, 3, 1, 7), (1, 4, 1, 7), (1, 5, 2, 7), (1, 6, 1, 8)");

            Assert.Equal(4, new DjobImplementation().HoleLetztenEtikettenDruckjobFuerEditor(_Parameter).djob_jobnr);
            Assert.Null(new DjobImplementation().HoleLetztenEtikettenDruckjobFuerEditor(new ServerParameter { Mandant = 1, Editor = 99 }));
        }

        [Fact]
        public void ErmittleAnzahlDetis_zaehlt_die_Etiketten_des_Jobs_mit_anderem_Status()
        {
            // Job 5 has three labels, one with status 9. Counting those with a status other than 9
            // gives 2, and job 6's label is not counted.
            Sql("INSERT INTO deti (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref, deti_status) VALUES " +
                "(1, 5, 100, 1, 1, 1, 0), (1, 5, 100, 1, 1, 2, 9), (1, 5, 100, 1, 1, 3, 0), (1, 6, 100, 1, 1, 1, 0)");

            Assert.Equal(2, new DetiImplementation().ErmittleAnzahlDetis(_Parameter, 5, 9));
        }

        [Fact]
        public void Optionen_lesen_mit_Vorgabe_und_speichern()
        {
            // Tenant 2 has its own value for key 125, which must not be read for tenant 1.
            Sql("INSERT INTO opti VALUES (1, 125, '2'), (1, 189, '###-###'), (2, 125, '7')");
            var service = new OptiImplementation();

            Assert.Equal("###-###", service.HoleStringWert(_Parameter, 189));
            Assert.Equal(2, service.HoleIntWertMitDefault(_Parameter, 125, 1));
            Assert.Equal(1, service.HoleIntWertMitDefault(_Parameter, 126, 1));

            // Key 126 is new and key 125 exists, so one call inserts and the other updates.
            Assert.False(service.Speichere(_Parameter, new Opti { opti_mandant = 1, opti_key = 126, opti_wert = "5" }).HatFehler());
            Assert.False(service.Speichere(_Parameter, new Opti { opti_mandant = 1, opti_key = 125, opti_wert = "3" }).HatFehler());
            // The key list is a comma-separated string with a space. HoleOptionenMitKeyListeFuer
            // passes it unchanged to the SelectIn filter.
            Assert.Equal(new[] { "3", "5" }, service.HoleOptionenMitKeyListeFuer(_Parameter, "125, 126").Select(x => x.opti_wert).OrderBy(x => x));
        }

        [Fact]
        public void Filter_Gleich_GroesserGleich_KleinerGleich_und_SelectIn()
        {
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr, djob_userid, djob_datum) VALUES " +
                "(1, 1, 'anna', '2026-12-01 08:00:00'), (1, 2, 'anna', '2026-12-02 08:00:00'), (1, 3, 'otto', '2026-12-03 08:00:00'), (1, 4, 'anna', '2026-12-04 08:00:00')");
            var service = new DjobImplementation();
            // A local helper that runs the given filters and returns the sorted job numbers.
            int[] Jobs(params Filterkriterium[] filter) => service.HoleAlleFuerFilter(_Parameter, filter).Select(x => x.djob_jobnr).OrderBy(x => x).ToArray();

            Assert.Equal(new[] { 1, 2, 4 }, Jobs(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "djob_userid", "anna")));
            // The bounds cover job 2 at 08:00 on 2 December and job 3 at 08:00 on 3 December, but
            // not jobs 1 and 4.
            Assert.Equal(new[] { 2, 3 }, Jobs(
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.GroesserGleich, "djob_datum", new DateTime(2026, 12, 2)),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.KleinerGleich, "djob_datum", new DateTime(2026, 12, 3, 23, 0, 0))));
            // SelectIn accepts a list of integers (8 matches nothing) as well as a comma-separated
            // string. An empty string yields no rows.
            Assert.Equal(new[] { 1, 3 }, Jobs(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "djob_jobnr", new List<int> { 1, 3, 8 })));
            Assert.Equal(new[] { 2, 4 }, Jobs(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "djob_jobnr", "2, 4")));
            Assert.Empty(Jobs(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "djob_jobnr", "")));
        }

        [Fact]
        public void Speichere_fuegt_ein_aendert_und_loescht_nach_Status()
        {
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr, djob_ettyp) VALUES (1, 1, 'ALT'), (1, 2, 'WEG')");
            var service = new DjobImplementation();

            // One list mixes all three statuses. Row 1 is updated to NEU, row 2 is deleted and row
            // 3 is inserted.
            var fehler = service.SpeichereListe(_Parameter, new[]
            {
                new Djob { djob_mandant = 1, djob_jobnr = 1, djob_ettyp = "NEU", Status = ElementStatus.Geaendert },
                new Djob { djob_mandant = 1, djob_jobnr = 2, Status = ElementStatus.Geloescht },
                new Djob { djob_mandant = 1, djob_jobnr = 3, djob_ettyp = "DAZU", Status = ElementStatus.Neu }
            });

            Assert.False(fehler.HatFehler());
            var jobs = service.HoleAlleFuerFilter(_Parameter, new List<Filterkriterium>()).OrderBy(x => x.djob_jobnr).ToList();
            Assert.Equal(new[] { (1, "NEU"), (3, "DAZU") }, jobs.Select(x => (x.djob_jobnr, x.djob_ettyp)));
        }

        [Fact]
        public void Ein_fehlschlagendes_Statement_landet_in_den_Fehlermeldungen_statt_zu_werfen()
        {
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr) VALUES (1, 1)");
            var mapper = new DjobMapper();

            // Row 1 already exists, and the test expects inserting key 1 again to fail.
            var fehler = mapper.Speichere(_Parameter, new Djob { djob_mandant = 1, djob_jobnr = 1, Status = ElementStatus.Neu });
            // A filter on an unknown column must not throw either. It returns an empty list and
            // leaves the error in AktuelleFehlermeldungen.
            var liste = mapper.HoleAlleFuerFilter(_Parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Und, Operator.Gleich, "gibt_es_nicht", 1));

            Assert.True(fehler.HatFehler());
            Assert.Empty(liste);
            Assert.True(mapper.AktuelleFehlermeldungen.HatFehler());
            // After both failures, the same mapper must still be able to insert row 2.
            Assert.False(mapper.Speichere(_Parameter, new Djob { djob_mandant = 1, djob_jobnr = 2, Status = ElementStatus.Neu }).HatFehler());
        }

        [Fact]
        public void Der_Schluesselgenerator_gibt_bei_jedem_Aufruf_einen_neuen_Schluessel()
        {
            // The highest dauf key is 41 for tenant 1 and 90 for tenant 2.
            Sql("INSERT INTO dauf (dauf_mandant, dauf_key_dauf) VALUES (1, 41), (2, 90)");
            var generator = new DaufSchluesselGenerator();

            // Two calls in a row give 42 and 43, although no row is inserted between them. The
            // base generator, given table name dauf, gives 91 for tenant 2.
            Assert.Equal(new[] { 42, 43 }, new[] { generator.HoleSchluesselFuer(_Parameter), generator.HoleSchluesselFuer(_Parameter) });
            Assert.Equal(91, new SchluesselGeneratorBasis().HoleSchluesselFuer(new ServerParameter { Mandant = 2 }, "dauf"));
        }
    }
}
