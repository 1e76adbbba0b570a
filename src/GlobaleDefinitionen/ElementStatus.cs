namespace GlobaleDefinitionen
{
    /// <summary>
    /// Bearbeitungsstand eines Elements; bestimmt, was Speichere mit ihm tut: Neu und Eingefuegt
    /// werden eingefügt, Geloescht gelöscht, Geaendert, der Stand jedes gelesenen Elements,
    /// geändert.
    /// </summary>
    public enum ElementStatus
    {
        Geaendert,
        Neu,
        Eingefuegt,
        Geloescht
    }

    /// <summary>Basis der Datenbankelemente.</summary>
    public abstract class ElementBasis
    {
        public ElementStatus Status { get; set; }
    }
}
