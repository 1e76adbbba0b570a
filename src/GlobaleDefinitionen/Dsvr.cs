namespace GlobaleDefinitionen
{
    /// <summary>Ein Layout, das auf einem Rechner eingerichtet ist (Tabelle dsvr).</summary>
    public class Dsvr : ElementBasis
    {
        public int dsvr_mandant { get; set; }
        public int dsvr_key_dsvr { get; set; }
        public string dsvr_rechnername { get; set; }
        public string dsvr_reportname { get; set; }
        public string dsvr_drucker { get; set; }
        public byte dsvr_typ { get; set; }
    }

    /// <summary>Ein Treffer der Layoutsuche.</summary>
    public class DsvrSuche : Dsvr, IAbbildung
    {
    }

    /// <summary>Eine Variable, die ein Layout eines Rechners verwendet (Tabelle dsvb).</summary>
    public class Dsvb : ElementBasis
    {
        public int dsvb_mandant { get; set; }
        public int dsvb_key_dsvr { get; set; }
        public string dsvb_variable { get; set; }
    }

    /// <summary>Eine Option (Tabelle opti).</summary>
    public class Opti : ElementBasis
    {
        public int opti_mandant { get; set; }
        public int opti_key { get; set; }
        public string opti_wert { get; set; }
    }
}
