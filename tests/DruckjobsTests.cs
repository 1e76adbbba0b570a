/*
 * Exercises the print job service against a test database. Each test seeds rows with Sql, calls
 * one service method and reads tables back with Wert to check what was written. The cases cover
 * listing and filtering jobs, reading a job's label rows, reprinting labels into a new job,
 * sending label and delivery-note jobs to a computer's layouts, and setting status and deleting.
 * xUnit builds a new instance for every test, so the constructor's master data insert runs before
 * each one. The expected row counts, such as a single djob row, match that data alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>Die Druckjobs, wie der Schreibtisch sie ruft: über new DruckjobsImplementation().</summary>
    public class DruckjobsTests : Datenbank
    {
        /// <summary>
        /// All calls use mandant 1 with user anna, so rows seeded for another mandant have to stay
        /// out of the results.
        /// </summary>
        private static readonly ServerParameter _Parameter = Testdaten.Parameter;
        private readonly DruckjobsImplementation _Service;

        public DruckjobsTests()
        {
            // Runs before the service is created, so every test sees job 5 with its three label
            // rows and the KASSE1 layouts.
            Sql(Testdaten.Stammdaten);
            _Service = new DruckjobsImplementation();
        }

        /// <summary>
        /// Turns the error of a result into text, both for assertion messages and for the checks of
        /// exact message wording.
        /// </summary>
        private static string _Meldung(Ergebnis ergebnis) => ergebnis.Fehler.ToString();

        [Fact]
        public void HoleDruckjobs_filtert_nach_Benutzer_Zeitraum_und_offenem_Status()
        {
            // Job 9 differs from the others only by djob_art 2, job 8 belongs to otto, job 7 has
            // status 3 and job 10 falls on the first moment of 4 December.
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr, djob_art, djob_typ, djob_userid, djob_datum, djob_status) VALUES " +
                "(1, 6, 1, 1, 'anna', '2026-12-02 18:30:00', 1), (1, 7, 1, 1, 'anna', '2026-12-03 23:10:00', 3), (1, 8, 1, 1, 'otto', '2026-12-02 10:00:00', 1)," +
                "(1, 9, 2, 1, 'anna', '2026-12-02 10:00:00', 1), (1, 10, 1, 1, 'anna', '2026-12-04 00:00:00', 1)");

            var alle = _Service.HoleDruckjobs(_Parameter, new DruckjobFilterParameter());
            var gefiltert = _Service.HoleDruckjobs(_Parameter, new DruckjobFilterParameter
            {
                UserId = "anna", DatumVon = new DateTime(2026, 12, 2, 12, 0, 0), DatumBis = new DateTime(2026, 12, 3, 8, 0, 0), StatusOffen = true
            });
            var ohneStatus = _Service.HoleDruckjobs(_Parameter, new DruckjobFilterParameter { UserId = "anna", DatumVon = new DateTime(2026, 12, 2), DatumBis = new DateTime(2026, 12, 3) });

            // Without a filter only job 9 is left out, so jobs with djob_art 2 are not listed at
            // all; seeded job 5 comes first.
            Assert.Equal(new[] { 5, 6, 7, 8, 10 }, alle.Inhalt.Select(x => x.djob_jobnr));
            // With every filter set only job 6 remains: 8 has another user, 9 is excluded as
            // above, 10 lies past the end and 7 drops out by its time or its status 3.
            Assert.Equal(new[] { 6 }, gefiltert.Inhalt.Select(x => x.djob_jobnr));
            // A DatumBis of 3 December at midnight still includes job 7 at 23:10 that day but not
            // job 10 at 00:00 on the 4th, so the end date counts as a whole day.
            Assert.Equal(new[] { 6, 7 }, ohneStatus.Inhalt.Select(x => x.djob_jobnr));
        }

        [Fact]
        public void HoleEtikettenDaten_gibt_die_Etikettenzeilen_des_Jobs_mit_seinem_Layout()
        {
            // The extra job and label row belong to mandant 2 and must not show up, even though
            // that job also has number 5.
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr, djob_ettyp) VALUES (2, 5, 'ETI_B'); INSERT INTO deti (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref, deti_menge) VALUES (2, 5, 300, 1, 1, 1, 4)");
            var daten = _Service.HoleEtikettenDaten(_Parameter, 5).Inhalt;

            // Rows are ordered by article group and then branch, with Menge taken from deti_menge;
            // the mandant 2 row with group 300 is absent.
            Assert.Equal(new[] { (100, 1, 2), (100, 2, 1), (200, 1, 1) }, daten.Select(x => (x.KeyAgru, x.KeyFili, x.Menge)));
            // Every row carries the layout and number of its own mandant 1 job, not the ETI_B of
            // the other mandant.
            Assert.All(daten, x => Assert.Equal(("ETI_A", 5, (byte)0), (x.DjobEttyp, x.DjobNr, x.DetiStatus)));
        }

        [Fact]
        public void Nachdruck_kopiert_Job_und_Etiketten_setzt_die_Status_und_legt_den_Druckauftrag_an()
        {
            // Takes the two rows of article 100 in branches 1 and 2, which leaves the article 200
            // row of job 5 out of the reprint.
            var etiketten = _Service.HoleEtikettenDaten(_Parameter, 5).Inhalt.Take(2).ToList();

            // No ReportName is given, so the layout comes from the source job, ETI_A, which KASSE1
            // holds as dsvr key 1.
            var ergebnis = _Service.ErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(_Parameter, etiketten,
                new DruckauftragParameterEtikett { RechnerName = "KASSE1", StartEtikett = 1, Sortierung = "79" });

            Assert.True(ergebnis.Erfolgreich(), _Meldung(ergebnis));
            // The two copied source rows get status 9 while the third keeps 0; ordering inside the
            // subquery makes the concatenated text predictable.
            Assert.Equal("0,9,9", Wert("SELECT GROUP_CONCAT(deti_status) FROM (SELECT deti_status FROM deti WHERE deti_jobnr = 5 ORDER BY deti_status)"));
            // The new job gets the next number, 6, and fresh copies of both rows with status 0.
            Assert.Equal("100,100", Wert("SELECT GROUP_CONCAT(deti_key_agru) FROM deti WHERE deti_jobnr = 6 AND deti_status = 0"));
            // The source job itself ends with status 6.
            Assert.Equal("6", Wert("SELECT djob_status FROM djob WHERE djob_jobnr = 5"));
            // The new job keeps the source layout and starts at status 2.
            Assert.Equal("ETI_A|2", Wert("SELECT djob_ettyp || '|' || djob_status FROM djob WHERE djob_jobnr = 6"));
            // One print order is created for job 6 on dsvr 1 with status 2, and its label detail
            // row keeps StartEtikett 1.
            Assert.Equal("6|1|2|1", Wert("SELECT dauf_jobnr || '|' || dauf_key_dsvr || '|' || dauf_status || '|' || daee_start_etikett FROM dauf JOIN daee ON daee_key_dauf = dauf_key_dauf"));
        }

        [Fact]
        public void Nachdruck_ganzer_Jobs_laesst_Lieferscheinjobs_aus_und_setzt_erledigte_Jobs_auf_9()
        {
            // Job 7 is a delivery-note job with layout LS and one label row of its own.
            Sql("INSERT INTO djob VALUES (1, 7, 1, 1, 'anna', 7, NULL, NULL, 1, 0, 'LS', NULL);" +
                "INSERT INTO deti (deti_mandant, deti_jobnr, deti_key_agru, deti_key_aaus, deti_key_fili, deti_pos_ref, deti_status) VALUES (1, 7, 100, 1, 1, 1, 0)");

            // Job 5 is reprinted whole as new job 8, while job 7 is skipped: it keeps its status
            // and gets no copy.
            var ergebnis = _Service.HoleDatenUndErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(_Parameter, new List<int> { 5, 7 }, 0, "KASSE1", null, 1, "");

            Assert.True(ergebnis.Erfolgreich(), _Meldung(ergebnis));
            // Expected: job 5 set to 9, job 7 unchanged at 1, and new job 8 at status 2.
            Assert.Equal("5:9,7:1,8:2", Wert("SELECT GROUP_CONCAT(djob_jobnr || ':' || djob_status) FROM (SELECT * FROM djob ORDER BY djob_jobnr)"));
            // All three label rows of job 5 are copied, and none of job 7.
            Assert.Equal("3", Wert("SELECT COUNT(*) FROM deti WHERE deti_jobnr = 8"));
            // The only print order belongs to the new job 8.
            Assert.Equal("8", Wert("SELECT dauf_jobnr FROM dauf"));
        }

        [Fact]
        public void Nachdruck_ohne_Layout_auf_dem_Rechner_aendert_nichts()
        {
            var etiketten = _Service.HoleEtikettenDaten(_Parameter, 5).Inhalt;

            // KASSE2 has no dsvr rows, so layout ETI_A cannot be found on that computer.
            var ergebnis = _Service.ErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(_Parameter, etiketten,
                new DruckauftragParameterEtikett { RechnerName = "KASSE2", ReportName = "ETI_A" });

            // The error names the computer, and neither a new job nor a changed label status may
            // be left behind.
            Assert.True(ergebnis.Fehlerhaft());
            Assert.Contains("KASSE2", _Meldung(ergebnis));
            Assert.Equal("1", Wert("SELECT COUNT(*) FROM djob"));
            Assert.Equal("0", Wert("SELECT COUNT(*) FROM deti WHERE deti_status <> 0"));
        }

        [Fact]
        public void Nachdruck_einer_leeren_Etikettenliste_oder_eines_unbekannten_Jobs_schlaegt_fehl()
        {
            var parameter = new DruckauftragParameterEtikett { RechnerName = "KASSE1" };
            // Job 42 does not exist for mandant 1.
            var unbekannt = new DruckjobsEtikettenDaten { Mandant = 1, DjobNr = 42 };

            // An empty list fails, and so does a list whose job is unknown; neither case creates a
            // job.
            Assert.True(_Service.ErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(_Parameter, new List<DruckjobsEtikettenDaten>(), parameter).Fehlerhaft());
            Assert.True(_Service.ErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(_Parameter, new[] { unbekannt }, parameter).Fehlerhaft());
            Assert.Equal("1", Wert("SELECT COUNT(*) FROM djob"));
        }

        [Fact]
        public void Etikettenjobs_an_den_Druckserver_senden()
        {
            // The computer name is given in lower case yet resolves to the KASSE1 row, so the
            // lookup ignores case.
            var ergebnis = _Service.ErzeugeDruckauftraegeFuerEtiketten(_Parameter, new DruckauftragParameterEtikett
            {
                DruckjobsMitLayout = new Dictionary<int, string> { { 5, "ETI_A" } }, RechnerName = "kasse1", StartEtikett = 3, Sortierung = "79,81"
            });

            Assert.True(ergebnis.Erfolgreich(), _Meldung(ergebnis));
            // The order points at dsvr 1 and stores the sort string and the start label exactly as
            // given.
            Assert.Equal("5|1|2|79,81|3", Wert("SELECT dauf_jobnr || '|' || dauf_key_dsvr || '|' || dauf_status || '|' || daee_sortierung || '|' || daee_start_etikett FROM dauf JOIN daee ON daee_key_dauf = dauf_key_dauf"));
            // Sending also moves job 5 from status 1 to 2.
            Assert.Equal("2", Wert("SELECT djob_status FROM djob WHERE djob_jobnr = 5"));
        }

        [Fact]
        public void Senden_ohne_Jobs_oder_mit_fehlendem_Layout_nennt_den_Grund()
        {
            // A parameter without DruckjobsMitLayout counts as no selected jobs.
            var ohneJobs = _Service.ErzeugeDruckauftraegeFuerEtiketten(_Parameter, new DruckauftragParameterEtikett { RechnerName = "KASSE1" });
            // ETI_X is not a layout of KASSE1.
            var ohneLayout = _Service.ErzeugeDruckauftraegeFuerEtiketten(_Parameter, new DruckauftragParameterEtikett
            {
                DruckjobsMitLayout = new Dictionary<int, string> { { 5, "ETI_X" } }, RechnerName = "KASSE1"
            });

            Assert.Equal("Es wurden keine Druckjobs ausgewählt.", _Meldung(ohneJobs));
            // The missing layouts follow the computer name after a newline.
            Assert.Equal("Auf dem Rechner KASSE1 fehlen diese Layouts:\nETI_X", _Meldung(ohneLayout));
            // Neither failure writes a print order or changes the job status.
            Assert.Equal("0", Wert("SELECT COUNT(*) FROM dauf"));
            Assert.Equal("1", Wert("SELECT djob_status FROM djob"));
        }

        [Fact]
        public void Lieferscheinjobs_an_den_Druckserver_senden()
        {
            // LS_A resolves to dsvr key 2 on KASSE1.
            var ergebnis = _Service.ErzeugeDruckauftraegeFuerLieferscheine(_Parameter, new DruckauftragParameterLieferschein
            {
                DruckjobsMitLayout = new Dictionary<int, string> { { 5, "LS_A" } }, RechnerName = "KASSE1",
                Sortierung = LieferscheinSortierungEnum.VonFilialeAnFiliale, Kopie = true
            });

            Assert.True(ergebnis.Erfolgreich(), _Meldung(ergebnis));
            // VonFilialeAnFiliale is stored as 2 and Kopie as 1, and dale_seitenumbruch comes out
            // as 1 although the test never sets it.
            Assert.Equal("5|2|2|1|1", Wert("SELECT dauf_jobnr || '|' || dauf_key_dsvr || '|' || dale_sortierung || '|' || dale_kopie || '|' || dale_seitenumbruch FROM dauf JOIN dale ON dale_key_dauf = dauf_key_dauf"));
            Assert.Equal("2", Wert("SELECT djob_status FROM djob WHERE djob_jobnr = 5"));
        }

        [Fact]
        public void Status_setzen_und_Jobs_mit_Druckauftraegen_loeschen()
        {
            // A print order with its label detail row hangs on job 5, so deleting the job has to
            // remove them too.
            Sql("INSERT INTO dauf (dauf_mandant, dauf_key_dauf, dauf_jobnr, dauf_status) VALUES (1, 1, 5, 2); INSERT INTO daee (daee_mandant, daee_key_dauf) VALUES (1, 1)");

            // Setting the status writes djob_status of the listed jobs.
            Assert.True(_Service.SetzeDruckauftragStatus(_Parameter, new List<int> { 5 }, 3).Erfolgreich());
            Assert.Equal("3", Wert("SELECT djob_status FROM djob"));
            // An empty job list is an error.
            Assert.True(_Service.SetzeDruckauftragStatus(_Parameter, new List<int>(), 3).Fehlerhaft());

            Assert.True(_Service.LoescheDruckjobs(_Parameter, new List<int> { 5 }).Erfolgreich());
            // Deleting job 5 clears djob, deti, dauf and daee, so the four counts add up to 0.
            Assert.Equal("0", Wert("SELECT (SELECT COUNT(*) FROM djob) + (SELECT COUNT(*) FROM deti) + (SELECT COUNT(*) FROM dauf) + (SELECT COUNT(*) FROM daee)"));
        }

        [Fact]
        public void Etikettenzeilen_loeschen_erst_wenn_kein_Druckauftrag_mehr_wartet()
        {
            // A print order with status 2 for job 5 counts as waiting.
            Sql("INSERT INTO dauf (dauf_mandant, dauf_key_dauf, dauf_jobnr, dauf_status) VALUES (1, 1, 5, 2)");
            var zeile = _Service.HoleEtikettenDaten(_Parameter, 5).Inhalt.Take(1).ToList();

            // Tries to delete the first label row while that order is still waiting.
            var wartend = _Service.LoescheEtikettenDaten(_Parameter, zeile, 5);
            // With dauf_status 4 the order no longer blocks the deletion.
            Sql("UPDATE dauf SET dauf_status = 4");
            var fehlgedruckt = _Service.LoescheEtikettenDaten(_Parameter, zeile, 5);

            Assert.Contains("wartet", _Meldung(wartend));
            Assert.True(fehlgedruckt.Erfolgreich());
            // Of the three label rows, exactly one is gone at the end.
            Assert.Equal("2", Wert("SELECT COUNT(*) FROM deti"));
        }
    }
}
