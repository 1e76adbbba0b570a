/*
 * Djob mirrors a row of table djob. Druckjobs reuses it with no added members for the job list,
 * and DruckjobFilterParameter holds the criteria for that list.
 */
using System;

namespace GlobaleDefinitionen
{
    /// <summary>Ein Druckjob (Tabelle djob).</summary>
    public class Djob : ElementBasis
    {
        public int djob_mandant { get; set; }
        public int djob_jobnr { get; set; }
        public byte djob_art { get; set; }
        public byte djob_typ { get; set; }
        public string djob_userid { get; set; }
        public int djob_editor { get; set; }
        /// <summary>
        /// Both dates and djob_status are nullable, so a job may lack a date, a print date or a
        /// status, while djob_art, djob_typ and djob_druck_typ always hold a byte.
        /// </summary>
        public DateTime? djob_datum { get; set; }
        public DateTime? djob_drdatum { get; set; }
        public byte? djob_status { get; set; }
        public byte djob_druck_typ { get; set; }
        public string djob_ettyp { get; set; }
        public string djob_printername { get; set; }
    }

    /// <summary>Ein Druckjob, wie ihn die Druckjobliste zeigt.</summary>
    public class Druckjobs : Djob
    {
    }

    /// <summary>Filter der Druckjobliste.</summary>
    public class DruckjobFilterParameter
    {
        public string UserId { get; set; }
        public DateTime? DatumVon { get; set; }
        public DateTime? DatumBis { get; set; }
        public bool StatusOffen { get; set; }
    }
}
