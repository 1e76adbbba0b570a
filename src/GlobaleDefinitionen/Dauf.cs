/*
 * Row classes for print orders and their settings. Dauf mirrors table dauf. Druckauftrag adds a
 * Mandant alias plus a computer name and a report name. Daee and Dale each carry a dauf_key_dauf
 * column beside their label or delivery-note settings.
 */
using System;

namespace GlobaleDefinitionen
{
    /// <summary>Ein Druckauftrag für den Druckserver eines Rechners (Tabelle dauf).</summary>
    public class Dauf : ElementBasis
    {
        public int dauf_mandant { get; set; }
        public int dauf_key_dauf { get; set; }
        public int dauf_key_dsvr { get; set; }
        public int dauf_jobnr { get; set; }
        public DateTime dauf_anlagedatum { get; set; }
        public byte dauf_status { get; set; }
        public string dauf_fehler { get; set; }
        public bool dauf_direktdruck { get; set; }
        public int dauf_editor { get; set; }
        public DateTime dauf_editdat { get; set; }
    }

    /// <summary>Ein Druckauftrag mit dem Layout und dem Rechner, für den er bestimmt ist.</summary>
    public class Druckauftrag : Dauf
    {
        /// <summary>
        /// Reads and writes dauf_mandant itself, so both names always show the same value.
        /// </summary>
        public int Mandant
        {
            get => dauf_mandant;
            set => dauf_mandant = value;
        }

        /// <summary>
        /// Named like the dsvr columns rather than the dauf columns; these are the only members
        /// that Druckauftrag adds besides Mandant.
        /// </summary>
        public string dsvr_rechnername { get; set; }
        public string dsvr_reportname { get; set; }
    }

    /// <summary>Die Einstellungen eines Etikettendruckauftrags (Tabelle daee).</summary>
    public class Daee : ElementBasis
    {
        public int daee_mandant { get; set; }
        public int daee_key_dauf { get; set; }
        /// <summary>
        /// Stored as a string, unlike dale_sortierung, which is a byte.
        /// </summary>
        public string daee_sortierung { get; set; }
        public byte daee_start_etikett { get; set; }
        public int daee_editor { get; set; }
        public DateTime daee_editdat { get; set; }
    }

    /// <summary>Die Einstellungen eines Lieferscheindruckauftrags (Tabelle dale).</summary>
    public class Dale : ElementBasis
    {
        public int dale_mandant { get; set; }
        public int dale_key_dauf { get; set; }
        /// <summary>
        /// Holds a LieferscheinSortierungEnum value as a byte. The enum's members run from 1 to 4,
        /// so the default 0 matches none of them.
        /// </summary>
        public byte dale_sortierung { get; set; }
        public bool dale_kopie { get; set; }
        public bool dale_seitenumbruch { get; set; }
        public int dale_editor { get; set; }
        public DateTime dale_editdat { get; set; }
    }
}
