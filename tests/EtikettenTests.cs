/*
 * Checks how label print data for a print order is assembled. The data has blank labels before the
 * start position, page breaks, change labels per article and branch, one data label per unit of
 * quantity, and fields filled only when the layout lists them. The constructor adds an option row
 * with the mask '###-###', print order 21 for job 5 on dsvr 1, and its detail row with a sort
 * string and start label 3. Most tests read order 21 through DruckauftragImplementation. Others
 * call EtikettenWandler, EtikettenSortierElemementlistenErsteller and
 * EtikettDruckDatenImplementation directly.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Xunit;

namespace Implementationen.Tests
{
    /// <summary>Die Etikettendruckdaten eines Druckauftrags, wie der Druckserver sie über new DruckauftragImplementation() holt.</summary>
    public class EtikettenTests : Datenbank
    {
        private static readonly ServerParameter _Parameter = Testdaten.Parameter;

        public EtikettenTests()
        {
            Sql(Testdaten.Stammdaten);
            // The expected texts show the article numbers in the ###-### form of this option, such
            // as 123-456.
            Sql("INSERT INTO opti VALUES (1, 189, '###-###');" +
                "INSERT INTO dauf (dauf_mandant, dauf_key_dauf, dauf_key_dsvr, dauf_jobnr, dauf_status) VALUES (1, 21, 1, 5, 2);" +
                "INSERT INTO daee (daee_mandant, daee_key_dauf, daee_sortierung, daee_start_etikett) VALUES (1, 21, '19,33,83,79,81', 3)");
        }

        /// <summary>
        /// Data labels are shown as article/branch, change labels by their text, and every other
        /// label by its type name, such as Leer1 or Seitenwechsel.
        /// </summary>
        private static string _Beschreibe(EtikettDruckDaten etikett) =>
            etikett.Ettyp == "Daten" ? $"{etikett.Anr}/{etikett.Fili}" : etikett.Ettyp == "Wechsel" ? etikett.WechselText : etikett.Ettyp;

        [Fact]
        public void HoleEtikettenFuer_gibt_Leer_Seitenwechsel_Wechsel_und_Datenetiketten_in_Reihenfolge()
        {
            var etiketten = new DruckauftragImplementation().HoleEtikettenFuer(_Parameter, 21).Inhalt;

            // Start label 3 puts two Leer1 labels first. Article 123-456 has 2 units in branch 10
            // and 1 in branch 20, so its change label says Menge 3, each branch gets its own
            // change label, and each unit gets one data label.
            Assert.Equal(new[]
            {
                "Leer1", "Leer1", "Seitenwechsel",
                "123-456 Menge 3 Hersteller Lowa Herst.-Art.-Nr. L-100", "Filiale 10 Menge 2", "123-456/10", "123-456/10",
                "Filiale 20 Menge 1", "123-456/20", "Seitenwechsel",
                "654-321 Menge 1 Hersteller Lowa Herst.-Art.-Nr. L-200", "Filiale 10 Menge 1", "654-321/10"
            }, etiketten.Select(_Beschreibe));
            // LaufendeNr numbers all 13 labels from 0 without gaps, change labels included.
            Assert.Equal(Enumerable.Range(0, 13), etiketten.Select(x => x.LaufendeNr));
            // Only the article change labels carry a positive AnzahlArtikel: 3 for 123-456 and 1
            // for 654-321.
            Assert.Equal(new[] { 3, 1 }, etiketten.Where(x => x.WechselEtikett && x.AnzahlArtikel > 0).Select(x => x.AnzahlArtikel));
        }

        [Fact]
        public void Ohne_Leeretiketten_wird_das_einzige_Wechseletikett_mit_seiner_Menge_abgeschlossen()
        {
            // Start label 1 leaves no blank labels, and only article 100 remains.
            Sql("UPDATE daee SET daee_sortierung = '79', daee_start_etikett = 1; DELETE FROM deti WHERE deti_key_agru = 200");

            var etiketten = new DruckauftragImplementation().HoleEtikettenFuer(_Parameter, 21).Inhalt;

            // The first label is then the article change label, closed with its quantity of 3.
            Assert.Equal("123-456 Menge 3 Hersteller Lowa Herst.-Art.-Nr. L-100", _Beschreibe(etiketten[0]));
            Assert.Equal(3, etiketten[0].AnzahlArtikel);
        }

        [Fact]
        public void Etiketten_ohne_Artikel_bekommen_keinen_Barcode_die_anderen_schon()
        {
            var daten = new List<Etikettendaten>
            {
                new Etikettendaten { Anr = "123456", Matchcode = "", Fili = "10", KeyAgru = 100, Pos_ref = 1, Art = new Art { KeyAaus = 1 } },
                new Etikettendaten { Anr = "654321", Matchcode = "", Fili = "10", KeyAgru = 200, Pos_ref = 1 }
            };

            // The first row has an Art with KeyAaus 1 and the second has none.
            var etiketten = new EtikettenWandler().Wandle(_Parameter, new EtikettenErgebnis { Daten = daten }, "19", 0);

            Assert.Equal(new[] { "123-456/10", "654-321/10" }, etiketten.Select(_Beschreibe));
            // Only the row with an Art gets a barcode; the other keeps Art null instead of getting
            // an empty one.
            Assert.Equal("0100010001018", etiketten[0].Art.Barcode);
            Assert.Null(etiketten[1].Art);
        }

        [Fact]
        public void Datenetiketten_tragen_Barcode_ART_Felder_und_nur_mit_Picture_im_Layout_den_Bildnamen()
        {
            var ohneBild = new DruckauftragImplementation().HoleEtikettenFuer(_Parameter, 21).Inhalt.Where(x => x.Ettyp == "Daten").ToList();
            // Adds Picture and two ART fields to the layout of dsvr 1; ART.GibtEsNicht names no
            // existing field and must not make the call fail.
            Sql("INSERT INTO dsvb VALUES (1, 1, 'Picture'), (1, 1, 'ART.Material'), (1, 1, 'ART.GibtEsNicht')");
            var mitBild = new DruckauftragImplementation().HoleEtikettenFuer(_Parameter, 21).Inhalt.Where(x => x.Ettyp == "Daten").ToList();

            // Without Picture every Bildname is empty, even though the articles have image files.
            Assert.Equal(new[] { "", "", "", "" }, ohneBild.Select(x => x.Bildname));
            Assert.Equal("bild100.jpg", mitBild[0].Bildname);
            // Zusatztext is listed in the seeded layout and Material is not, so Material stays
            // null.
            Assert.Equal(("0100010001018", "wasserdicht", (string)null), (ohneBild[0].Art.Barcode, ohneBild[0].Art.Zusatztext, ohneBild[0].Art.Material));
            // Once ART.Material is listed, the code LED is resolved to Leder through the domain
            // row.
            Assert.Equal(("wasserdicht", "Leder"), (mitBild[0].Art.Zusatztext, mitBild[0].Art.Material));
            // The fourth data label is article 654-321, which has no JART row.
            Assert.Null(mitBild[3].Art.Zusatztext);
            // The first data label shows price 89.95, colour schwarz and size 40; the invariant
            // culture keeps the decimal point.
            Assert.Equal(("89.95", "schwarz", "40"), (ohneBild[0].Vk_Akt.ToString(System.Globalization.CultureInfo.InvariantCulture), ohneBild[0].Farbe_Nr, ohneBild[0].Groesse));
        }

        [Fact]
        public void Ein_Kundenetikett_bekommt_Nummer_Name_und_Ort_des_Kunden()
        {
            // Only the label rows of article 200 point to customer 3, and that customer has two
            // adre rows.
            Sql("UPDATE deti SET deti_key_kund = 3 WHERE deti_key_agru = 200; INSERT INTO kund VALUES (1, 3, 4711);" +
                "INSERT INTO adre VALUES (1, 3, 2, 'Lager', NULL, 'Hamburg'), (1, 3, 1, NULL, 'Sport Meier', 'Kiel')");

            var daten = new DruckauftragImplementation().HoleEtikettenFuer(_Parameter, 21).Inhalt.Where(x => x.Ettyp == "Daten").ToList();

            // Only the fourth data label, for article 654-321, is a customer label.
            Assert.Equal(new[] { false, false, false, true }, daten.Select(x => x.KundenEtikett));
            // Name and city come from the adre row whose third value is 1, not from the
            // Lager/Hamburg row.
            Assert.Equal(("4711", "Sport Meier", "Kiel"), (daten[3].KundenNr, daten[3].KundenName, daten[3].KundenOrt));
        }

        [Fact]
        public void HoleEtikettenDruckauftragFuer_gibt_Auftrag_und_Etiketten_unbekannter_Auftrag_keine_Etiketten()
        {
            var service = new DruckauftragImplementation();

            // The order is looked up for KASSE1 and carries the same 13 labels as in the first
            // test.
            var auftrag = service.HoleEtikettenDruckauftragFuer(_Parameter, "KASSE1", 21).Inhalt;

            Assert.Equal((21, "ETI_A", 13), (auftrag.Druckauftrag.dauf_key_dauf, auftrag.Druckauftrag.dsvr_reportname, auftrag.EtikettDruckDaten.Count));
            // An unknown order gives an empty list, not null.
            Assert.Empty(service.HoleEtikettenFuer(_Parameter, 99).Inhalt);
        }

        [Fact]
        public void Ohne_Sortierelemente_folgen_die_Datenetiketten_den_Leeretiketten()
        {
            // Start label 2 gives one Leer1.
            Sql("UPDATE daee SET daee_sortierung = '33,19', daee_start_etikett = 2");

            var etiketten = new DruckauftragImplementation().HoleEtikettenFuer(_Parameter, 21).Inhalt;

            // No change labels or page breaks appear, and the data labels of branch 10 come before
            // the one of branch 20, so 654-321/10 precedes 123-456/20.
            Assert.Equal(new[] { "Leer1", "123-456/10", "123-456/10", "654-321/10", "123-456/20" }, etiketten.Select(_Beschreibe));
            Assert.Equal(Enumerable.Range(0, 5), etiketten.Select(x => x.LaufendeNr));
        }

        [Fact]
        public void Marker_setzen_Leeretiketten_und_Seitenwechsel_nur_fuer_das_naechste_Element()
        {
            // Only 21, 33 and 81 stay as keys. The flags come only from the codes between the
            // previous key and this one: 21 gets the first blank-label flag, 33 the second plus
            // the page break, and 81, right after 33, gets none.
            var liste = new EtikettenSortierElemementlistenErsteller().ErstelleListe("19,43,21,77,83,33,81,89");

            Assert.Equal(new short[] { 21, 33, 81 }, liste.Select(x => x.Key));
            Assert.Equal(new[] { (true, false, false), (false, true, true), (false, false, false) },
                liste.Select(x => (x.Leeretikett1Vorwerg, x.Leeretikett2Vorwerg, x.IstSeitenwechsel)));
        }

        [Fact]
        public void HoleFuer_gibt_die_Etiketten_eines_Jobs_nach_der_Sortieroption()
        {
            // Option 125 with value 2 selects the sort order checked below.
            Sql("INSERT INTO opti VALUES (1, 125, '2')");

            var etiketten = new EtikettDruckDatenImplementation().HoleFuer(_Parameter, new EtikettenDruckParameter { JobNr = 5 });

            // Article numbers stay unformatted on this path, and the labels of branch 10 come
            // first.
            Assert.Equal(new[] { "123456/10", "123456/10", "654321/10", "123456/20" }, etiketten.Select(x => $"{x.Anr}/{x.Fili}"));
            // This path fills Bildname although the layout has no Picture entry.
            Assert.Equal(new[] { "bild100.jpg", "bild100.jpg", "bild200.jpg", "bild100.jpg" }, etiketten.Select(x => x.Bildname));
            // Each label carries the job's layout and printer name.
            Assert.All(etiketten, x => Assert.Equal(("ETI_A", "Zebra"), (x.Ettyp, x.PrinterName)));
        }
    }
}
