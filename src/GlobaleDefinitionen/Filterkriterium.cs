/*
 * Describes one filter condition as a field name, an Operator, a Filtertyp and an untyped value.
 * Two factories build a single criterion or a one-element list of it.
 */
using System.Collections.Generic;

namespace GlobaleDefinitionen
{
    /// <summary>Eine Bedingung der WHERE-Klausel: Tabellenfeld, Operator und Wert.</summary>
    public class Filterkriterium
    {
        public Filtertyp Filtertyp { get; set; }
        public Operator Operator { get; set; }
        public string Tabellenfeld { get; set; }
        public object Wert { get; set; }

        public static Filterkriterium FilterkriteriumFuer(Filtertyp filtertyp, Operator op, string tabellenfeld, object wert)
        {
            return new Filterkriterium { Filtertyp = filtertyp, Operator = op, Tabellenfeld = tabellenfeld, Wert = wert };
        }

        /// <summary>
        /// Wraps one criterion in a new list for calls that take a list, such as
        /// IKundenadressenService.LadeAlleFuerFilter.
        /// </summary>
        public static List<Filterkriterium> FilterkriterienFuer(Filtertyp filtertyp, Operator op, string tabellenfeld, object wert)
        {
            return new List<Filterkriterium> { FilterkriteriumFuer(filtertyp, op, tabellenfeld, wert) };
        }
    }

    public enum Filtertyp
    {
        Equal,
        Und,
        Zahl,
        Kunde
    }

    public enum Operator
    {
        Gleich,
        GroesserGleich,
        KleinerGleich,
        SelectIn
    }
}
