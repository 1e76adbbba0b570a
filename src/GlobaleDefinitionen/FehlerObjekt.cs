/*
 * Collects error messages as Fehlermeldung entries in one list. An object counts as failed as soon
 * as the list holds any entry, so callers build it up with Add or AddRange and test HatFehler at
 * the end.
 */
using System.Collections.Generic;
using System.Linq;

namespace GlobaleDefinitionen
{
    /// <summary>Sammelt Fehlermeldungen; ohne Meldung gilt es als fehlerfrei.</summary>
    public class FehlerObjekt
    {
        public FehlerObjekt()
        {
        }

        public FehlerObjekt(string meldung, string anzeigetext, FehlerNummer nummer = FehlerNummer.Unbekannt)
        {
            Add(meldung, anzeigetext, nummer);
        }

        public List<Fehlermeldung> Fehlermeldungen { get; set; } = new List<Fehlermeldung>();

        public bool HatFehler() => Fehlermeldungen.Any();

        public void Add(string meldung, string anzeigetext, FehlerNummer nummer = FehlerNummer.Unbekannt)
        {
            Fehlermeldungen.Add(new Fehlermeldung { Meldung = meldung, Anzeigetext = anzeigetext, Nummer = nummer });
        }

        public void AddRange(FehlerObjekt fehlerObjekt)
        {
            // A null argument is skipped, so a call that returned no FehlerObjekt can be merged
            // without a check of its own.
            if (fehlerObjekt != null)
                Fehlermeldungen.AddRange(fehlerObjekt.Fehlermeldungen);
        }

        public override string ToString() => string.Join(System.Environment.NewLine, Fehlermeldungen);
    }

    public class Fehlermeldung
    {
        public string Meldung { get; set; }
        public string Anzeigetext { get; set; }
        public FehlerNummer Nummer { get; set; }

        /// <summary>
        /// Anzeigetext wins whenever it is not null, even when it is empty; Meldung shows only when
        /// Anzeigetext is null.
        /// </summary>
        public override string ToString() => Anzeigetext ?? Meldung;
    }

    public enum FehlerNummer
    {
        Unbekannt
    }
}
