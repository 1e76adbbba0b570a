using System;

namespace GlobaleDefinitionen
{
    /// <summary>Eine Ausnahme, die der Service in ein fehlgeschlagenes <see cref="Ergebnis"/> wandelt.</summary>
    public abstract class ErgebnisException : Exception
    {
        protected ErgebnisException(FehlerObjekt fehler) : base(fehler.ToString())
        {
            Fehler = fehler;
        }

        public FehlerObjekt Fehler { get; }
    }

    /// <summary>Ein erwarteter Fehler, dessen Meldung der Anwender sieht.</summary>
    public class ErgebnisFehler : ErgebnisException
    {
        public ErgebnisFehler(string meldung) : base(new FehlerObjekt(null, meldung))
        {
        }
    }

    /// <summary>Ein unerwarteter Fehler; keine <see cref="ErgebnisException"/>, damit er nicht als Fehlschlag endet.</summary>
    public class ErgebnisUnerwarteterFehler : Exception
    {
        public ErgebnisUnerwarteterFehler(string meldung) : this(new FehlerObjekt(meldung, null))
        {
        }

        public ErgebnisUnerwarteterFehler(FehlerObjekt fehler) : base(fehler.ToString())
        {
            Fehler = fehler;
        }

        public FehlerObjekt Fehler { get; }
    }
}
