namespace GlobaleDefinitionen
{
    /// <summary>Status eines Druckjobs (djob_status) und eines Druckauftrags (dauf_status).</summary>
    public enum DjobStatusEnum : byte
    {
        Startklar = 1,
        DruckauftragAngelegt = 2,
        DruckauftragGedruckt = 3,
        Fehlerdruck = 4,
        ManuellUnterbrochen = 5
    }

    /// <summary>Status eines Druckjobs aus Sicht der Druckjobliste; gleiche Werte wie <see cref="DjobStatusEnum"/>.</summary>
    public enum Druckjobstatus
    {
        DruckeAnAmsGesendet = DjobStatusEnum.DruckauftragAngelegt
    }

    /// <summary>Status eines Druckauftrags (dauf_status); gleiche Werte wie <see cref="DjobStatusEnum"/>.</summary>
    public enum DaufStatusEnum : byte
    {
        DruckauftragAngelegt = DjobStatusEnum.DruckauftragAngelegt,
        Fehlerdruck = DjobStatusEnum.Fehlerdruck
    }

    public enum DjobDrucktypEnum : byte
    {
        Etikettendruck = 1,
        Lieferscheindruck = 2
    }

    /// <summary>Art eines Druckjobs (djob_art).</summary>
    public enum djobart
    {
        Etiketten = 1
    }

    /// <summary>Typ eines Druckjobs (djob_typ).</summary>
    public enum djobstyp
    {
        Eigen = 1
    }

    public enum KerZeitraeume
    {
        Standard,
        Jahresabschluss,
        Buchungsabschluss
    }
}
