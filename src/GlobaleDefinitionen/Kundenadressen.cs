using System.Collections.ObjectModel;

namespace GlobaleDefinitionen
{
    /// <summary>Ein Kunde mit seinen Adressen.</summary>
    public class Kundenadressen : ElementBasis
    {
        public Kund Kundendaten { get; set; }
        public ObservableCollection<Adre> Adressen { get; set; } = new ObservableCollection<Adre>();
    }

    /// <summary>Ein Kunde (Tabelle kund).</summary>
    public class Kund : ElementBasis
    {
        public int kund_mandant { get; set; }
        public int kund_key_kund { get; set; }
        public int kund_kund { get; set; }
    }

    /// <summary>Eine Adresse eines Kunden (Tabelle adre); Anschriftart 1 ist die Hauptadresse.</summary>
    public class Adre : ElementBasis
    {
        public int adre_mandant { get; set; }
        public int adre_key_kund { get; set; }
        public byte adre_ansart { get; set; }
        public string adre_name1 { get; set; }
        public string adre_firma { get; set; }
        public string adre_ort { get; set; }
    }
}
