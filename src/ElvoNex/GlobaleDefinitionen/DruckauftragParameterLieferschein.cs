using System.Collections.Generic;

namespace ElvoNex.GlobaleDefinitionen
{
    /// <summary>Was für einen Lieferscheindruckauftrag gebraucht wird: die Jobs mit ihrem Layout, der Rechner und die Einstellungen.</summary>
    public class DruckauftragParameterLieferschein
    {
        public Dictionary<int, string> DruckjobsMitLayout { get; set; } = new Dictionary<int, string>();
        public int KeyDsvr { get; set; }
        public string RechnerName { get; set; }
        public LieferscheinSortierungEnum Sortierung { get; set; }
        public bool Kopie { get; set; }
        public bool Seitenumbruch { get; set; }
    }

    /// <summary>Die Sortierungen des Lieferscheindrucks (dale_sortierung).</summary>
    public enum LieferscheinSortierungEnum : byte
    {
        /// <summary>Nach Herstellerartikelnummer und Artikel.</summary>
        MengenPositionRabatt = 1,
        /// <summary>Nach abgebender, dann empfangender Filiale und Artikel.</summary>
        VonFilialeAnFiliale = 2,
        /// <summary>Nach abgebender, dann empfangender Filiale und Lagerplatz.</summary>
        VonFilialeLagerplatz = 3,
        /// <summary>Nach empfangender, dann abgebender Filiale und Artikel.</summary>
        AnFilialeVonFiliale = 4
    }
}
