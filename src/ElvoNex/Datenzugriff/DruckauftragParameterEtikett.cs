using System.Collections.Generic;

namespace ElvoNex.Datenzugriff
{
    /// <summary>Was für einen Etikettendruckauftrag gebraucht wird: die Jobs mit ihrem Layout, der Rechner und die Einstellungen.</summary>
    public class DruckauftragParameterEtikett
    {
        /// <summary>Jobnummer und Layoutname je Job.</summary>
        public Dictionary<int, string> DruckjobsMitLayout { get; set; } = new Dictionary<int, string>();
        /// <summary>Ein Layouteintrag (dsvr) für alle Jobs; 0, um das Layout auf dem Rechner zu suchen.</summary>
        public int KeyDsvr { get; set; }
        public string RechnerName { get; set; }
        public string ReportName { get; set; }
        public int StartEtikett { get; set; }
        public string Sortierung { get; set; }
        public bool DirektDruck { get; set; }
    }
}
