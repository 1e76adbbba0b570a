/*
 * Deti mirrors a row of table deti. DruckjobsEtikettenDaten repeats most of its fields under
 * readable names and adds DjobEttyp.
 */
using System;

namespace GlobaleDefinitionen
{
    /// <summary>Eine Etikettenzeile eines Druckjobs (Tabelle deti).</summary>
    public class Deti : ElementBasis
    {
        public int deti_mandant { get; set; }
        public int deti_jobnr { get; set; }
        public int deti_key_agru { get; set; }
        /// <summary>
        /// A byte, while deti_key_agru and deti_key_fili are int, so this key must stay within 0 to
        /// 255.
        /// </summary>
        public byte deti_key_aaus { get; set; }
        public int deti_key_fili { get; set; }
        public byte deti_pos_ref { get; set; }
        public byte deti_status { get; set; }
        public byte deti_buchart { get; set; }
        public string deti_aktion { get; set; }
        /// <summary>
        /// The only nullable date here, so a row may have no deti_vk_ab. When deti_anlagedatum and
        /// deti_editdat are unset, they read as DateTime.MinValue.
        /// </summary>
        public DateTime? deti_vk_ab { get; set; }
        public int deti_menge { get; set; }
        public decimal deti_vk_akt { get; set; }
        public decimal deti_mond { get; set; }
        public decimal deti_soll { get; set; }
        public decimal deti_redu { get; set; }
        public DateTime deti_anlagedatum { get; set; }
        public DateTime deti_editdat { get; set; }
        public decimal deti_ek_brutto { get; set; }
        public decimal deti_ek_netto { get; set; }
    }

    /// <summary>Eine Etikettenzeile mit den Angaben ihres Druckjobs.</summary>
    public class DruckjobsEtikettenDaten : ElementBasis
    {
        public int Mandant { get; set; }
        public int DjobNr { get; set; }
        /// <summary>
        /// Named after djob_ettyp of Djob rather than after any deti column.
        /// </summary>
        public string DjobEttyp { get; set; }
        public byte DetiStatus { get; set; }
        public int KeyAgru { get; set; }
        public byte KeyAaus { get; set; }
        public int KeyFili { get; set; }
        public byte PosRef { get; set; }
        public byte Buchart { get; set; }
        public string Aktion { get; set; }
        /// <summary>
        /// Nullable like deti_vk_ab, so a missing date can be represented here too.
        /// </summary>
        public DateTime? VkAb { get; set; }
        public int Menge { get; set; }
        public decimal VkAkt { get; set; }
        public decimal Uvp { get; set; }
        public decimal VkSoll { get; set; }
        public decimal VkRedu { get; set; }
        public DateTime Anlagedatum { get; set; }
        public DateTime EditDat { get; set; }
        public decimal EkBrutto { get; set; }
        public decimal EkNetto { get; set; }
    }
}
