namespace GlobaleDefinitionen
{
    /// <summary>Angaben des Aufrufers: Mandant, Benutzer, Bearbeiter und Sprache.</summary>
    public class ServerParameter
    {
        public int Mandant { get; set; }
        public string UserId { get; set; }
        public int Editor { get; set; }
        public string Sprache { get; set; }
    }
}
