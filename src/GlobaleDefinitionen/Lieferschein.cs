/*
 * Holds delivery-note data in two shapes. LieferscheinDaten with its LieferscheinGroesse entries
 * carries typed values (ints, decimals, a DateTime), and LieferscheinErgebnis gathers them.
 * Lieferschein is a flat row of mostly strings with twelve numbered size slots.
 * LieferscheinDruckDaten pairs a list of those rows with LDV variables kept per page.
 */
using System;
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>
    /// Ein Lieferschein, wie der Report ihn druckt. Er hat Platz für zwölf Größen; ein Artikel mit
    /// mehr Größen geht auf einem Fortsetzungslieferschein weiter.
    /// </summary>
    public class Lieferschein
    {
        /// <summary>
        /// Matches the twelve Groesse/Menge/Offen slot triples below, 01 to 12. Raising it adds no
        /// slots, since each slot is a property of its own.
        /// </summary>
        public const int AnzahlGroessen = 12;

        /// <summary>
        /// Seite is an int, like the keys of LieferscheinVariablen.Liste, which hold the page
        /// variables by page number.
        /// </summary>
        public int Seite { get; set; }
        public int LsNummer { get; set; }
        public bool Kopie { get; set; }
        public bool IstFortsetzung { get; set; }
        public decimal VkSoll { get; set; }
        public decimal VkAkt { get; set; }
        public Art Art { get; set; }
        /// <summary>
        /// Most T_ properties share a stem with a value property below, such as T_Herst with Herst
        /// or T_VkSoll with the decimal VkSoll. T_Lieferschein, T_ErstelltVon, T_BereitAb,
        /// T_Unterschrift, T_VersandAm and T_EmpfangAm have no such partner.
        /// </summary>
        public string T_Lieferschein { get; set; }
        public string T_Artikel { get; set; }
        public string T_Herst { get; set; }
        public string T_Lagernummer { get; set; }
        public string T_HerstAnr { get; set; }
        public string T_Modell { get; set; }
        public string T_GedrucktAm { get; set; }
        public string T_GebuchtAm { get; set; }
        public string T_ErstelltVon { get; set; }
        public string T_BereitAb { get; set; }
        public string T_Unterschrift { get; set; }
        public string T_VersandAm { get; set; }
        public string T_EmpfangAm { get; set; }
        public string T_VkSoll { get; set; }
        public string T_VkAkt { get; set; }
        public string T_Menge { get; set; }
        public string Status { get; set; }
        public string LieferscheinNummer { get; set; }
        public string Artikel { get; set; }
        public string Herst { get; set; }
        public string HerstKurz { get; set; }
        public string Lagernummer { get; set; }
        public string HerstAnr { get; set; }
        public string Modell { get; set; }
        public string GedrucktAm { get; set; }
        public string GebuchtAm { get; set; }
        /// <summary>
        /// Menge is text here, while LieferscheinDaten.Menge is an int, so a count must be turned
        /// into a string before it is stored on this row.
        /// </summary>
        public string Menge { get; set; }
        public string Groessen { get; set; }
        public string Mengen { get; set; }
        public string LieferscheinBarcode { get; set; }
        public string FiliVon { get; set; }
        public string FiliAn { get; set; }
        public string FiliVonAn { get; set; }
        public string BildnameString { get; set; }
        /// <summary>
        /// Slot 01 of the twelve triples. Size, quantity and open quantity are all strings, like
        /// Groessen and Mengen above.
        /// </summary>
        public string Groesse01 { get; set; }
        public string Menge01 { get; set; }
        public string Offen01 { get; set; }
        public string Groesse02 { get; set; }
        public string Menge02 { get; set; }
        public string Offen02 { get; set; }
        public string Groesse03 { get; set; }
        public string Menge03 { get; set; }
        public string Offen03 { get; set; }
        public string Groesse04 { get; set; }
        public string Menge04 { get; set; }
        public string Offen04 { get; set; }
        public string Groesse05 { get; set; }
        public string Menge05 { get; set; }
        public string Offen05 { get; set; }
        public string Groesse06 { get; set; }
        public string Menge06 { get; set; }
        public string Offen06 { get; set; }
        public string Groesse07 { get; set; }
        public string Menge07 { get; set; }
        public string Offen07 { get; set; }
        public string Groesse08 { get; set; }
        public string Menge08 { get; set; }
        public string Offen08 { get; set; }
        public string Groesse09 { get; set; }
        public string Menge09 { get; set; }
        public string Offen09 { get; set; }
        public string Groesse10 { get; set; }
        public string Menge10 { get; set; }
        public string Offen10 { get; set; }
        public string Groesse11 { get; set; }
        public string Menge11 { get; set; }
        public string Offen11 { get; set; }
        public string Groesse12 { get; set; }
        public string Menge12 { get; set; }
        public string Offen12 { get; set; }
    }

    /// <summary>Die Schlüssel eines Lieferscheinartikels, aus denen der Barcode entsteht.</summary>
    public interface ILieferscheinDaten
    {
        /// <summary>
        /// KeyAgru is an int and KeyAaus a byte, the same types as in IposBarcode, so both copy
        /// over without a cast. IposBarcode keeps only the last six digits of KeyAgru, so 1234567
        /// becomes 234567.
        /// </summary>
        int KeyAgru { get; }
        byte KeyAaus { get; }
    }

    /// <summary>Die Daten eines Lieferscheins: ein Artikel in einer Ausführung zwischen zwei Filialen.</summary>
    public class LieferscheinDaten : ILieferscheinDaten
    {
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public string LsArtikel { get; set; }
        public string Artikelnummer { get; set; }
        public string Hersteller { get; set; }
        public string Herstellernummer { get; set; }
        public string HerstellerAnr { get; set; }
        public string Modell { get; set; }
        public string Lagerplatz { get; set; }
        public DateTime Buchungsdatum { get; set; }
        public int AnFiliFili { get; set; }
        public string AnFiliKurz { get; set; }
        public int VonFiliFili { get; set; }
        public string VonFiliKurz { get; set; }
        public int Menge { get; set; }
        public int MengeOffen { get; set; }
        public bool IstFortsetzung { get; set; }
        public string BildName { get; set; }
        public Art Art { get; set; }
        /// <summary>
        /// Starts as an empty list, unlike LieferscheinDruckDaten.DatenQuelle, which stays null
        /// until it is set.
        /// </summary>
        public List<LieferscheinGroesse> Groessen { get; set; } = new List<LieferscheinGroesse>();
    }

    /// <summary>Eine Größe auf einem Lieferschein mit ihren Mengen und Preisen.</summary>
    public class LieferscheinGroesse
    {
        /// <summary>
        /// PosRef is a byte (0 to 255), but IposBarcode uses PosRef % 100, so 105 prints as 05.
        /// With Mandant 1, KeyAgru 123456, KeyAaus 2 and PosRef 3, the twelve digits are
        /// 011234560203. Weighting them 1,3,1,3... gives a sum of 63, so the check digit is 7.
        /// </summary>
        public byte PosRef { get; set; }
        public string Groesse { get; set; }
        public int Menge { get; set; }
        public int MengeOffen { get; set; }
        public decimal VkSollChargeBrutto { get; set; }
        public decimal VkAktBrutto { get; set; }
    }

    /// <summary>Die Lieferscheine eines Druckauftrags.</summary>
    public class LieferscheinErgebnis
    {
        public List<LieferscheinDaten> Daten { get; set; } = new List<LieferscheinDaten>();
    }

    /// <summary>Die Druckdaten der Lieferscheine: die Lieferscheine und die Variablen jeder Seite.</summary>
    public class LieferscheinDruckDaten
    {
        /// <summary>
        /// Neither property has an initialiser, so both stay null until they are set.
        /// </summary>
        public List<Lieferschein> DatenQuelle { get; set; }
        public LieferscheinVariablen Variablen { get; set; }
    }

    /// <summary>Die Variablen jeder Seite, nach Seitennummer.</summary>
    public class LieferscheinVariablen
    {
        /// <summary>
        /// Keyed by page number. The Dictionary indexer throws KeyNotFoundException for a page with
        /// no entry, and Add throws on a duplicate page.
        /// </summary>
        public Dictionary<int, LDV> Liste { get; set; }
    }

    /// <summary>Die Variablen einer Lieferscheinseite mit ihren vier Plätzen.</summary>
    public class LDV
    {
        /// <summary>
        /// T_An, T_Kopie and T_Fortsetzung serve the whole page. Each of the places LS1 to LS4 has
        /// its own visibility flag, FiliAn, Mengen and Groessen texts, copy and continuation flags,
        /// image name and Art.
        /// </summary>
        public string T_An { get; set; }
        public string T_Kopie { get; set; }
        public string T_Fortsetzung { get; set; }
        public bool L_LS1_sichtbar { get; set; }
        public string T_LS1_FiliAn { get; set; }
        public string T_LS1_Mengen { get; set; }
        public string T_LS1_Groessen { get; set; }
        public bool L_LS1_istKopie { get; set; }
        public bool L_LS1_istFortsetzung { get; set; }
        public string Bildname1 { get; set; }
        public Art Art1 { get; set; }
        public bool L_LS2_sichtbar { get; set; }
        public string T_LS2_FiliAn { get; set; }
        public string T_LS2_Mengen { get; set; }
        public string T_LS2_Groessen { get; set; }
        public bool L_LS2_istKopie { get; set; }
        public bool L_LS2_istFortsetzung { get; set; }
        public string Bildname2 { get; set; }
        public Art Art2 { get; set; }
        public bool L_LS3_sichtbar { get; set; }
        public string T_LS3_FiliAn { get; set; }
        public string T_LS3_Mengen { get; set; }
        public string T_LS3_Groessen { get; set; }
        public bool L_LS3_istKopie { get; set; }
        public bool L_LS3_istFortsetzung { get; set; }
        public string Bildname3 { get; set; }
        public Art Art3 { get; set; }
        public bool L_LS4_sichtbar { get; set; }
        public string T_LS4_FiliAn { get; set; }
        public string T_LS4_Mengen { get; set; }
        public string T_LS4_Groessen { get; set; }
        public bool L_LS4_istKopie { get; set; }
        public bool L_LS4_istFortsetzung { get; set; }
        public string Bildname4 { get; set; }
        public Art Art4 { get; set; }
    }
}
