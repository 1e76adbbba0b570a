/*
 * Ergebnis carries an outcome kind and a FehlerObjekt, and Ergebnis<T> adds a content value. The
 * static factories set Art and Fehler together, so callers only need to test Erfolgreich or
 * Fehlerhaft.
 */
namespace GlobaleDefinitionen
{
    /// <summary>Ergebnis eines Serviceaufrufs: Erfolg, Fehlschlag oder unerwarteter Fehler mit den Fehlermeldungen.</summary>
    public class Ergebnis
    {
        /// <summary>
        /// Defaults to Erfolg, the first enum member, so a freshly constructed Ergebnis counts as
        /// successful.
        /// </summary>
        public ErgebnisArt Art { get; set; }

        /// <summary>
        /// The Fehlschlag factories replace a null argument with an empty FehlerObjekt.
        /// </summary>
        public FehlerObjekt Fehler { get; set; } = new FehlerObjekt();

        public bool Erfolgreich() => Art == ErgebnisArt.Erfolg;

        /// <summary>
        /// True for both Fehlschlag and UnerwarteterFehler.
        /// </summary>
        public bool Fehlerhaft() => !Erfolgreich();

        public static Ergebnis Erfolg() => new Ergebnis();

        public static Ergebnis Fehlschlag(FehlerObjekt fehler) => new Ergebnis { Art = ErgebnisArt.Fehlschlag, Fehler = fehler ?? new FehlerObjekt() };

        /// <summary>
        /// Puts the text into the second argument of FehlerObjekt, whereas UnerwarteterFehler uses
        /// the first, so the two kinds carry their text in different slots.
        /// </summary>
        public static Ergebnis Fehlschlag(string meldung) => Fehlschlag(new FehlerObjekt(null, meldung));

        public static Ergebnis UnerwarteterFehler(string meldung) => new Ergebnis { Art = ErgebnisArt.UnerwarteterFehler, Fehler = new FehlerObjekt(meldung, null) };

        public override string ToString() => $"{Art}: {Fehler}";
    }

    /// <summary>Ergebnis mit Inhalt.</summary>
    public class Ergebnis<T> : Ergebnis
    {
        public T Inhalt { get; set; }

        public static Ergebnis<T> Erfolg(T inhalt) => new Ergebnis<T> { Inhalt = inhalt };

        public static Ergebnis<T> Fehlschlag(FehlerObjekt fehler, T inhalt) => new Ergebnis<T> { Art = ErgebnisArt.Fehlschlag, Fehler = fehler ?? new FehlerObjekt(), Inhalt = inhalt };

        /// <summary>
        /// Hides the base version so that the result is typed Ergebnis&lt;T&gt;, with Inhalt left
        /// at default(T).
        /// </summary>
        public new static Ergebnis<T> Fehlschlag(string meldung) => Fehlschlag(new FehlerObjekt(null, meldung), default(T));

        public new static Ergebnis<T> UnerwarteterFehler(string meldung) => new Ergebnis<T> { Art = ErgebnisArt.UnerwarteterFehler, Fehler = new FehlerObjekt(meldung, null) };
    }

    public enum ErgebnisArt
    {
        Erfolg,
        Fehlschlag,
        UnerwarteterFehler
    }
}
