/*
 * Checks how the delivery-note lines of print order 31 are grouped into delivery notes, placed
 * into slots on pages, and filled with texts, sizes, quantities and barcodes. The constructor
 * links job 8 to one lsbk header with five lsbp lines for notes LS100, LS200 and LS101. It also
 * adds a booking row for prices, print order 31 on dsvr 2 with its dale settings, and one ART
 * field in that layout. _Hole reads the data in a chosen language, and _Plaetze reduces it to
 * page.slot:number strings so one assertion can compare the placement.
 */
using System.Linq;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>Die Lieferscheine eines Druckauftrags, wie der Druckserver sie über new DruckauftragImplementation() holt.</summary>
    public class LieferscheinTests : Datenbank
    {
        public LieferscheinTests()
        {
            Sql(Testdaten.Stammdaten);
            Sql("INSERT INTO djob (djob_mandant, djob_jobnr, djob_ettyp) VALUES (1, 8, 'LS'); INSERT INTO benu VALUES (7, 'anna');" +
                "INSERT INTO bkor VALUES (1, 500, '2026-12-01 10:00:00', 99.95, 89.95);" +
                "INSERT INTO lsbk VALUES (1, 1, 8, 7);" +
                "INSERT INTO lsbp VALUES (1, 1, 100, 1, 1, 'LS100', 2, 1, 500, 2, 0), (1, 1, 100, 1, 2, 'LS100', 2, 1, 500, 1, 1), (1, 1, 100, 1, 2, 'LS100', 2, 1, 500, 1, 0)," +
                " (1, 1, 200, 1, 3, 'LS200', 2, 1, 500, 4, 0), (1, 1, 100, 1, 1, 'LS101', 1, 2, 500, 5, 0);" +
                "INSERT INTO dauf (dauf_mandant, dauf_key_dauf, dauf_key_dsvr, dauf_jobnr, dauf_status) VALUES (1, 31, 2, 8, 2);" +
                "INSERT INTO dale VALUES (1, 31, 2, 0, 1, 7, NULL); INSERT INTO dsvb VALUES (1, 2, 'ART.Zusatztext')");
        }

        /// <summary>
        /// Builds its own parameter so the language can vary; the mandant stays 1.
        /// </summary>
        private static LieferscheinDruckDaten _Hole(string sprache = "de") =>
            new DruckauftragImplementation().HoleLieferscheineFuer(new ServerParameter { Mandant = 1, Sprache = sprache }, 31).Inhalt;

        /// <summary>
        /// A trailing K marks a copy.
        /// </summary>
        private static string _Plaetze(LieferscheinDruckDaten daten) =>
            string.Join(" ", daten.DatenQuelle.Select(x => $"{x.Seite}.{x.LsNummer}:{x.LieferscheinNummer}{(x.Kopie ? "K" : "")}"));

        [Fact]
        public void HoleLieferscheineFuer_fasst_die_Zeilen_zu_Lieferscheinen_mit_Groessen_Mengen_und_Barcode()
        {
            // A 26-character image name exercises the shortening of the name.
            Sql("UPDATE aaus SET aaus_bild_name = 'halbschuh_dario_cognac.jpg' WHERE aaus_key_agru = 100");
            var daten = _Hole();

            Assert.Equal("1.1:LS100 1.2:LS200 2.1:LS101", _Plaetze(daten));
            // BildnameString keeps the first 20 characters.
            Assert.Equal("halbschuh_dario_cogn", daten.DatenQuelle[0].BildnameString);
            var erster = daten.DatenQuelle[0];
            // LS100 has 2 units at size 40 and two lines at size 41 with 1 unit each, one of them
            // open; these add up to Menge02 2 and Offen02 1, and to 4 units overall.
            Assert.Equal(("T", "4", "Gr. 40 41", "40", "2", "0", "41", "2", "1"), (erster.Status, erster.Menge, erster.Groessen, erster.Groesse01, erster.Menge01, erster.Offen01, erster.Groesse02, erster.Menge02, erster.Offen02));
            // The route reads from Mitte (10) to Nord (20), built from the two seeded branch rows.
            Assert.Equal(("Lieferschein", "Lowa (4711)", "L-100", "R1", "01.12.2026", "Mitte (10) -> Nord (20)", "20", "10"),
                (erster.T_Lieferschein, erster.Herst, erster.HerstAnr, erster.Lagernummer, erster.GebuchtAm, erster.FiliVonAn, erster.FiliAn, erster.FiliVon));
            // VkSoll is the first price of the booking row, 99.95, not 89.95.
            Assert.Equal(("0100010001018", "wasserdicht", "LS100", 99.95m), (erster.Art.Barcode, erster.Art.Zusatztext, erster.LieferscheinBarcode, erster.VkSoll));
            // Groessen shows the first and the last size, so the single size 42 of LS200 appears
            // as 42 42.
            Assert.Equal(("G", "Gr. 42 42"), (daten.DatenQuelle[1].Status, daten.DatenQuelle[1].Groessen));

            // The page variables are keyed by page number and hold fields per slot: slot 2 mirrors
            // LS200, and slot 3 is hidden on page 1.
            var seite1 = daten.Variablen.Liste[1];
            Assert.Equal(("an", true, true, false, "20", "Gr. 42 42"), (seite1.T_An, seite1.L_LS1_sichtbar, seite1.L_LS2_sichtbar, seite1.L_LS3_sichtbar, seite1.T_LS2_FiliAn, seite1.T_LS2_Groessen));
            Assert.Equal(new[] { 1, 2 }, daten.Variablen.Liste.Keys);
        }

        [Fact]
        public void Texte_auf_Englisch_Kopien_nehmen_einen_eigenen_Platz()
        {
            Sql("UPDATE dale SET dale_kopie = 1, dale_seitenumbruch = 0");

            var daten = _Hole("en");

            // Each copy takes the slot right after its original, so page 1 holds four slots.
            Assert.Equal("1.1:LS100 1.2:LS100K 1.3:LS200 1.4:LS200K 2.1:LS101 2.2:LS101K", _Plaetze(daten));
            // With language en the fixed texts and the size prefix change.
            Assert.Equal(("Delivery note", "Sz. 40 41", "Copy"), (daten.DatenQuelle[0].T_Lieferschein, daten.DatenQuelle[0].Groessen, daten.Variablen.Liste[1].T_Kopie));
            Assert.True(daten.Variablen.Liste[1].L_LS4_istKopie);
        }

        [Theory]
        [InlineData(1, "1.1:LS100 2.1:LS101 3.1:LS200")]
        [InlineData(3, "1.1:LS100 1.2:LS200 2.1:LS101")]
        [InlineData(4, "1.1:LS101 2.1:LS100 2.2:LS200")]
        public void Seitenumbruch_je_Sortierung(byte sortierung, string plaetze)
        {
            // Values 1, 3 and 4 give the placements listed in the inline data; 3 gives the same
            // placement as the seeded settings.
            Sql($"UPDATE dale SET dale_sortierung = {sortierung}");

            Assert.Equal(plaetze, _Plaetze(_Hole()));
        }

        [Fact]
        public void Mehr_Groessen_als_Plaetze_gehen_auf_einem_Fortsetzungslieferschein_weiter()
        {
            // Adds sizes 43 to 53 at positions 4 to 14, and one LS100 line with 1 unit for each.
            for (var position = 4; position <= 14; position++)
                Sql($"INSERT INTO grps VALUES (1, 1, {position}, '{position + 39}'); INSERT INTO lsbp VALUES (1, 1, 100, 1, {position}, 'LS100', 2, 1, 500, 1, 0)");

            var daten = _Hole();

            var teile = daten.DatenQuelle.Where(x => x.LieferscheinNummer == "LS100").ToList();
            // LS100 now has 13 sizes (40, 41 and 43 to 53) but a note holds twelve, so the note
            // splits into two parts.
            Assert.Equal(new[] { false, true }, teile.Select(x => x.IstFortsetzung));
            // The first part runs from 40 to 52 with 2+2+10 = 14 units; the continuation holds
            // only 53 with 1 unit and leaves its second size slot empty.
            Assert.Equal(("40", "52", "14", "53", "1", null), (teile[0].Groesse01, teile[0].Groesse12, teile[0].Menge, teile[1].Groesse01, teile[1].Menge, teile[1].Groesse02));
            // The continuation takes slot 2 of page 1.
            Assert.True(daten.Variablen.Liste[1].L_LS2_istFortsetzung);
        }

        [Fact]
        public void Unbekannter_Auftrag_oder_unbekannte_Sortierung_geben_leere_Druckdaten()
        {
            // An unknown order still returns data; only its DatenQuelle is null.
            Assert.Null(new DruckauftragImplementation().HoleLieferscheineFuer(Testdaten.Parameter, 99).Inhalt.DatenQuelle);
            // An unknown sort value 7 yields the same null DatenQuelle.
            Sql("UPDATE dale SET dale_sortierung = 7");
            Assert.Null(_Hole().DatenQuelle);
        }
    }
}
