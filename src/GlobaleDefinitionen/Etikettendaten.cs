/*
 * IEtikettendaten offers a read-only view of a label's source fields, and Etikettendaten
 * implements it with setters plus four members the interface lacks. Many names differ from
 * similar-looking fields of EtikettDruckDaten, for instance Warengruppen_Bez against
 * Warengruppe_Bez and Lief_Kurz against Lieferant. Any copy between the two types therefore cannot
 * rely on matching names.
 */
using System;

namespace GlobaleDefinitionen
{
    /// <summary>Die Felder eines Etiketts, aus denen die Druckdaten entstehen.</summary>
    public interface IEtikettendaten
    {
        /// <summary>
        /// Getters only, so code that receives an IEtikettendaten can read the label through it but
        /// not change it.
        /// </summary>
        string Warengruppe { get; }
        string Warengruppen_Bez { get; }
        string Saison { get; }
        string SaisonBez { get; }
        string Lagerplatz { get; }
        string Anr { get; }
        string Fili { get; }
        string Fili_Kurz { get; }
        string Matchcode { get; }
        /// <summary>
        /// Bild and Picture are two distinct strings, and the interface keeps both.
        /// </summary>
        string Bild { get; }
        string Picture { get; }
        string Groesse { get; }
        string Groesse_US { get; }
        string Groesse_UK { get; }
        string Groesse_EU { get; }
        string BarDaten { get; }
        /// <summary>
        /// Spelled Code25int here and Code25Int in EtikettDruckDaten; C# names are case-sensitive,
        /// so these are different names.
        /// </summary>
        string Code25int { get; }
        string FremdEan { get; }
        string Mand_kurz { get; }
        string Hauswaer { get; }
        string Filiwaer { get; }
        string Filiwaer2 { get; }
        string Waer2 { get; }
        string Bestellnummer { get; }
        string Lief_Kurz { get; }
        string Lief_lief { get; }
        string Farbe { get; }
        string Farbe_Bez { get; }
        string Matr { get; }
        string Matr_Bez { get; }
        string Form { get; }
        string Form_Bez { get; }
        string Absatz { get; }
        string Absatz_Bez { get; }
        string Sohle { get; }
        string Sohle_Bez { get; }
        string Futter { get; }
        string Futter_Bez { get; }
        string Weite { get; }
        string Weite_Bez { get; }
        string LagerNum { get; }
        string Farb_Bez { get; }
        string Farb_Id { get; }
        string Handelsmarke { get; }
        string Handelsmarke_Bez { get; }
        string Model { get; }
        string Groessengang { get; }
        string Zugabetext { get; }
        string LetzterWareneingang { get; }
        /// <summary>
        /// The customer fields are strings too, including KundNummer.
        /// </summary>
        string KundNummer { get; }
        string KundName { get; }
        string KundOrt { get; }
        /// <summary>
        /// The prices are decimal, so sums and comparisons stay exact in base ten rather than
        /// binary floating point.
        /// </summary>
        decimal Vk_akt { get; }
        decimal Vk_akt_EUR { get; }
        decimal Vk_akt_fili { get; }
        decimal Vk_akt_fili2 { get; }
        decimal Vk_mond { get; }
        decimal Vk_mond_fili { get; }
        decimal Vk_mond_fili2 { get; }
        decimal Vk_soll { get; }
        decimal Vk_soll_fili { get; }
        decimal Vk_soll_fili2 { get; }
        decimal Vk_redu { get; }
        decimal Vk_redu_fili { get; }
        decimal Vk_redu_fili2 { get; }
        decimal EBrutto { get; }
        decimal EkNetto { get; }
        /// <summary>
        /// An int, matching EgalisierungsNr in EtikettDruckDaten.
        /// </summary>
        int EgalisierungsNr { get; }
        /// <summary>
        /// The one member of a class type besides the strings. It may be null, because
        /// Etikettendaten creates no Art by default.
        /// </summary>
        Art Art { get; }
    }

    /// <summary>Ein Etikett: ein Stück eines Artikels in einer Größe und Filiale.</summary>
    public class Etikettendaten : IEtikettendaten
    {
        /// <summary>
        /// Every property has a public setter, so an instance is filled field by field. All strings
        /// start as null and all numbers start as 0.
        /// </summary>
        public string Warengruppe { get; set; }
        public string Warengruppen_Bez { get; set; }
        public string Saison { get; set; }
        public string SaisonBez { get; set; }
        public string Lagerplatz { get; set; }
        public string Anr { get; set; }
        public string Fili { get; set; }
        public string Fili_Kurz { get; set; }
        public string Matchcode { get; set; }
        public string Bild { get; set; }
        public string Picture { get; set; }
        public string Groesse { get; set; }
        public string Groesse_US { get; set; }
        public string Groesse_UK { get; set; }
        public string Groesse_EU { get; set; }
        public string BarDaten { get; set; }
        public string Code25int { get; set; }
        public string FremdEan { get; set; }
        public string Mand_kurz { get; set; }
        public string Hauswaer { get; set; }
        public string Filiwaer { get; set; }
        public string Filiwaer2 { get; set; }
        public string Waer2 { get; set; }
        public string Bestellnummer { get; set; }
        public string Lief_Kurz { get; set; }
        public string Lief_lief { get; set; }
        public string Farbe { get; set; }
        public string Farbe_Bez { get; set; }
        public string Matr { get; set; }
        public string Matr_Bez { get; set; }
        public string Form { get; set; }
        public string Form_Bez { get; set; }
        public string Absatz { get; set; }
        public string Absatz_Bez { get; set; }
        public string Sohle { get; set; }
        public string Sohle_Bez { get; set; }
        public string Futter { get; set; }
        public string Futter_Bez { get; set; }
        public string Weite { get; set; }
        public string Weite_Bez { get; set; }
        public string LagerNum { get; set; }
        public string Farb_Bez { get; set; }
        public string Farb_Id { get; set; }
        public string Handelsmarke { get; set; }
        public string Handelsmarke_Bez { get; set; }
        public string Model { get; set; }
        public string Groessengang { get; set; }
        public string Zugabetext { get; set; }
        public string LetzterWareneingang { get; set; }
        public string KundNummer { get; set; }
        public string KundName { get; set; }
        public string KundOrt { get; set; }
        /// <summary>
        /// Vk_akt_EUR is the only price with a EUR variant, next to the _fili and _fili2 variants
        /// that each price group has.
        /// </summary>
        public decimal Vk_akt { get; set; }
        public decimal Vk_akt_EUR { get; set; }
        public decimal Vk_akt_fili { get; set; }
        public decimal Vk_akt_fili2 { get; set; }
        public decimal Vk_mond { get; set; }
        public decimal Vk_mond_fili { get; set; }
        public decimal Vk_mond_fili2 { get; set; }
        public decimal Vk_soll { get; set; }
        public decimal Vk_soll_fili { get; set; }
        public decimal Vk_soll_fili2 { get; set; }
        public decimal Vk_redu { get; set; }
        public decimal Vk_redu_fili { get; set; }
        public decimal Vk_redu_fili2 { get; set; }
        public decimal EBrutto { get; set; }
        public decimal EkNetto { get; set; }
        public int EgalisierungsNr { get; set; }
        public Art Art { get; set; }
        /// <summary>
        /// The members from here on are not in IEtikettendaten, so code that holds only the
        /// interface cannot read KeyAgru, Pos_ref, KeyKund or Editdat.
        /// </summary>
        public int KeyAgru { get; set; }
        /// <summary>
        /// A byte, like PosRef and deti_pos_ref, so values stay within 0 to 255.
        /// </summary>
        public byte Pos_ref { get; set; }
        /// <summary>
        /// Nullable, unlike KeyAgru, so null can stand for no key at all rather than 0.
        /// </summary>
        public int? KeyKund { get; set; }
        /// <summary>
        /// Not nullable, so an unset Editdat reads as DateTime.MinValue.
        /// </summary>
        public DateTime Editdat { get; set; }
    }
}
