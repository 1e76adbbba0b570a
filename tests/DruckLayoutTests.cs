/*
 * Tests the layout lookup against a real temporary folder. The constructor creates Reports under a
 * unique base path and writes empty layout files there. It stores the base path as option 5003 and
 * a default layout as option 300. xUnit creates a new instance for each test and calls Dispose
 * after it, so each test gets its own folder and the folder is removed afterwards.
 */
using System;
using System.IO;
using System.Linq;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>Die Layoutdateien des Ordners Reports unter dem Basispfad aus Option 5003, über new DruckLayoutImplementation().</summary>
    public class DruckLayoutTests : Datenbank, IDisposable
    {
        private static readonly ServerParameter _Parameter = Testdaten.Parameter;
        /// <summary>
        /// A new GUID per instance keeps the folders of different tests apart.
        /// </summary>
        private readonly string _Basispfad = Path.Combine(Path.GetTempPath(), "drucklayouts-" + Guid.NewGuid().ToString("N"));

        public DruckLayoutTests()
        {
            Directory.CreateDirectory(Path.Combine(_Basispfad, "Reports"));
            // The prefix and extension of each name decide which list it belongs to. BBFA_alt.txt
            // is expected in no list.
            foreach (var datei in new[] { "BBAF_2.lst", "BBFA_1.lst", "BLD_Bilder.crd", "KVJ_Jahr.lst", "KVA_Buchung.lst", "KER_Monat.lst", "BBFA_alt.txt" })
                File.WriteAllText(Path.Combine(_Basispfad, "Reports", datei), string.Empty);
            Sql($"INSERT INTO opti VALUES (1, 5003, '{_Basispfad}'), (1, 300, 'BLD_Bilder.crd')");
        }

        public void Dispose() => Directory.Delete(_Basispfad, true);

        [Fact]
        public void Bestellbrief_Bilderliste_und_Kerliste_Layouts_aus_dem_Reportordner()
        {
            var service = new DruckLayoutImplementation();

            var bestellbrief = service.HoleBestellbriefDruckLayouts(_Parameter).Inhalt;
            var bilderliste = service.HoleBilderlisteDruckLayouts(_Parameter, 300).Inhalt;
            // Jahresabschluss is expected to list the KVJ files, Buchungsabschluss the KVA files
            // and Standard the KER files.
            var jahr = service.HoleKerlisteDruckLayouts(_Parameter, null, KerZeitraeume.Jahresabschluss).Inhalt;
            var standard = service.HoleKerlisteDruckLayouts(_Parameter, new Opti { opti_wert = "KER_Monat.lst" }, KerZeitraeume.Standard).Inhalt;

            // The expected order puts BBFA_1.lst ahead of BBAF_2.lst, which is not the
            // alphabetical order of the names.
            Assert.Equal(new[] { "BBFA_1.lst", "BBAF_2.lst" }, bestellbrief.Layouts);
            Assert.Equal(new[] { "BLD_Bilder.crd" }, bilderliste.Layouts);
            Assert.Equal("BLD_Bilder.crd", bilderliste.StandardLayoutOption.opti_wert);
            Assert.Equal(new[] { "KVJ_Jahr.lst" }, jahr.Layouts);
            Assert.Equal(new[] { "KER_Monat.lst" }, standard.Layouts);
            // For Standard, the Opti passed in comes back as StandardLayoutOption. For the picture
            // list, key 300 is read from the database.
            Assert.Equal("KER_Monat.lst", standard.StandardLayoutOption.opti_wert);
            Assert.Equal(new[] { "KVA_Buchung.lst" }, service.HoleKerlisteDruckLayouts(_Parameter, null, KerZeitraeume.Buchungsabschluss).Inhalt.Layouts);
        }

        [Fact]
        public void SpeichereStandardDruckLayout_speichert_die_Option()
        {
            // Saving key 300 overwrites the row that the constructor inserted.
            var fehler = new DruckLayoutImplementation().SpeichereStandardDruckLayout(_Parameter, new Opti { opti_mandant = 1, opti_key = 300, opti_wert = "BLD_Neu.crd" });

            Assert.False(fehler.HatFehler());
            Assert.Equal("BLD_Neu.crd", Wert("SELECT opti_wert FROM opti WHERE opti_key = 300"));
        }

        [Fact]
        public void Ohne_Basispfad_oder_ohne_Reportordner_schlaegt_das_Lesen_fehl()
        {
            // First the Reports folder is removed, then the base path is set to a blank.
            Directory.Delete(Path.Combine(_Basispfad, "Reports"), true);
            var ohneOrdner = new DruckLayoutImplementation().HoleBestellbriefDruckLayouts(_Parameter);
            Sql("UPDATE opti SET opti_wert = ' ' WHERE opti_key = 5003");
            var ohnePfad = new DruckLayoutImplementation().HoleBilderlisteDruckLayouts(_Parameter, 300);

            Assert.Equal($"Die Reportlayouts konnten nicht geladen werden: Der Pfad {Path.Combine(_Basispfad, "Reports")} existiert nicht.", ohneOrdner.Fehler.ToString());
            // The missing folder gives a Fehlschlag whose message names the path. The blank base
            // path surfaces as UnerwarteterFehler.
            Assert.Equal((ErgebnisArt.Fehlschlag, ErgebnisArt.UnerwarteterFehler), (ohneOrdner.Art, ohnePfad.Art));
            Assert.Contains("IposBasisPfad in Optionen nicht festgelegt", ohnePfad.Fehler.ToString());
        }
    }
}
