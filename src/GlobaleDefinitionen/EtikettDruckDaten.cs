/*
 * Types around label printing. EtikettDruckDaten is one printable label with text, price, counter
 * and flag fields. EtikettenErgebnis groups labels as Etikettendaten, the source form, while
 * EtikettenDruckauftrag pairs a Druckauftrag with EtikettDruckDaten, the printable form.
 * EtikettenDruckParameter names a job number, and Art holds article details.
 */
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>Ein Etikett, wie der Druckserver es druckt: Datenetikett, Wechsel-, Leer- oder Seitenwechseletikett.</summary>
    public class EtikettDruckDaten
    {
        /// <summary>
        /// Every descriptive field is a string, including number-like ones such as Anr, KundenNr
        /// and the _Nr fields; only the prices, counters and flags further down are typed.
        /// </summary>
        public string Sprache { get; set; }
        public string Ettyp { get; set; }
        public string PrinterName { get; set; }
        public string WechselText { get; set; }
        public string Warengruppe { get; set; }
        public string Warengruppe_Bez { get; set; }
        public string Saison { get; set; }
        public string Saison_Bez { get; set; }
        public string Lagerplatz { get; set; }
        public string Anr { get; set; }
        public string Fili { get; set; }
        public string Fili_Bez { get; set; }
        public string Matchcode { get; set; }
        public string Bildname { get; set; }
        public string Picture { get; set; }
        public string Groesse { get; set; }
        public string Groesse_US { get; set; }
        public string Groesse_UK { get; set; }
        public string Groesse_EU { get; set; }
        public string Barcodedaten { get; set; }
        public string Code25Int { get; set; }
        public string FremdEan { get; set; }
        public string Mand_Kurz { get; set; }
        public string HausWaer { get; set; }
        public string FiliWaer { get; set; }
        public string FiliWaer2 { get; set; }
        public string Waer2 { get; set; }
        public string Bestell_Nr { get; set; }
        public string Lieferant { get; set; }
        public string Lieferanten_Nr { get; set; }
        public string Farbe_Nr { get; set; }
        public string Farbe { get; set; }
        public string Material_Nr { get; set; }
        public string Material { get; set; }
        public string Form_Nr { get; set; }
        public string Form { get; set; }
        public string Absatz_Nr { get; set; }
        public string Absatz { get; set; }
        public string Sohle_Nr { get; set; }
        public string Sohle { get; set; }
        public string Futter_Nr { get; set; }
        public string Futter { get; set; }
        public string Weite_Nr { get; set; }
        public string Weite { get; set; }
        public string Lagernummer { get; set; }
        public string LiefFarbe { get; set; }
        public string LiefFarbe_Nr { get; set; }
        public string Trmk { get; set; }
        public string Trmk_Nr { get; set; }
        public string Model { get; set; }
        public string Groessengang { get; set; }
        public string Zugabetext { get; set; }
        public string LetzterWareneingang { get; set; }
        public string KundenName { get; set; }
        public string KundenNr { get; set; }
        public string KundenOrt { get; set; }
        /// <summary>
        /// Each price group has a base, a _Fili and a _Fili2 value, in parallel with the three
        /// currency strings HausWaer, FiliWaer and FiliWaer2. Vk_Akt alone also has a _Euro value.
        /// </summary>
        public decimal Vk_Akt { get; set; }
        public decimal Vk_Akt_Euro { get; set; }
        public decimal Vk_Akt_Fili { get; set; }
        public decimal Vk_Akt_Fili2 { get; set; }
        public decimal Vk_Mond { get; set; }
        public decimal Vk_Mond_Fili { get; set; }
        public decimal Vk_Mond_Fili2 { get; set; }
        public decimal Vk_Soll { get; set; }
        public decimal Vk_Soll_Fili { get; set; }
        public decimal Vk_Soll_Fili2 { get; set; }
        public decimal Vk_Redu { get; set; }
        public decimal Vk_Redu_Fili { get; set; }
        public decimal Vk_Redu_Fili2 { get; set; }
        public decimal Ek_Brutto { get; set; }
        public decimal Ek_Netto { get; set; }
        /// <summary>
        /// LaufendeNr, AnzahlArtikel, AnzahlFilialen and EgalisierungsNr are plain ints that start
        /// at 0 on a new instance.
        /// </summary>
        public int LaufendeNr { get; set; }
        public int AnzahlArtikel { get; set; }
        public int AnzahlFilialen { get; set; }
        public int EgalisierungsNr { get; set; }
        public short SeitenwechselIndikator { get; set; }
        /// <summary>
        /// Three independent flags; nothing here stops WechselEtikett and KundenEtikett from both
        /// being true at once.
        /// </summary>
        public bool EtikettDrucken { get; set; }
        public bool WechselEtikett { get; set; }
        public bool KundenEtikett { get; set; }
        /// <summary>
        /// Null on a new instance, since no initializer creates an Art.
        /// </summary>
        public Art Art { get; set; }
    }

    /// <summary>Die Etiketten eines Druckjobs.</summary>
    public class EtikettenErgebnis
    {
        /// <summary>
        /// Holds Etikettendaten, not EtikettDruckDaten. The list is null until it is assigned.
        /// </summary>
        public IList<Etikettendaten> Daten { get; set; }
    }

    /// <summary>Ein Druckauftrag mit seinen Etiketten.</summary>
    public class EtikettenDruckauftrag
    {
        /// <summary>
        /// Brings the dauf columns together with dsvr_rechnername and dsvr_reportname alongside the
        /// label list.
        /// </summary>
        public Druckauftrag Druckauftrag { get; set; }
        /// <summary>
        /// A List&lt;T&gt;, while EtikettenErgebnis uses IList&lt;T&gt;. It is null until assigned.
        /// </summary>
        public List<EtikettDruckDaten> EtikettDruckDaten { get; set; }
    }

    /// <summary>Welcher Druckjob gedruckt werden soll.</summary>
    public class EtikettenDruckParameter
    {
        /// <summary>
        /// The only selector is a job number, with no Mandant beside it.
        /// </summary>
        public int JobNr { get; set; }
    }

    /// <summary>
    /// Artikelangaben zu einem Etikett oder Lieferschein: Ausführung, Barcode und die ART-Felder
    /// des Layouts (ART.Zusatztext, ART.Pflegehinweis, ART.Material).
    /// </summary>
    public class Art
    {
        /// <summary>
        /// A byte, like deti_key_aaus and KeyAaus in DruckjobsEtikettenDaten.
        /// </summary>
        public byte KeyAaus { get; set; }
        public string Barcode { get; set; }
        public string Zusatztext { get; set; }
        public string Pflegehinweis { get; set; }
        public string Material { get; set; }
    }
}
