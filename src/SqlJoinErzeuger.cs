/*
 * Builds the LEFT JOIN clauses for the JART and domain columns that a field list uses, and skips
 * every table the statement already joins. Initialisiere must be called first, because both lists
 * are created only there. After that, TrageGejointeTabellenEin records the tables already present,
 * JoineSpaltenFuer appends the missing joins, and LiesJoinStatement returns them joined by spaces.
 * Table names are compared in lower case.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface ISqlJoinErzeuger
    {
        void Initialisiere();

        /// <summary>Die Tabellen, die das Statement schon verbindet.</summary>
        void TrageGejointeTabellenEin(IList<string> tabellen);

        /// <summary>Verbindet jede Tabelle, deren Spalten die Feldliste verwendet.</summary>
        void JoineSpaltenFuer(IList<Auswertungsgruppierungsebene> gruppierungsebenen, string feldliste);

        string LiesJoinStatement();
    }

    /// <summary>
    /// Erzeugt die JOINs der Tabellen JART und domain für die ART-Felder; domain hängt an JART, die
    /// an agru hängt.
    /// </summary>
    public class SqlJoinErzeuger : ISqlJoinErzeuger
    {
        /// <summary>
        /// The order matters. JART is listed before domain, so its join is emitted first, and the
        /// domain join refers to JART columns.
        /// </summary>
        private static readonly (string Tabelle, string Join)[] _Joins =
        {
            ("JART", "LEFT JOIN JART ON JART.jart_mandant = agru_mandant AND JART.jart_key_agru = agru_key_agru"),
            ("domain", "LEFT JOIN domain ON domain.domain_mandant = JART.jart_mandant AND domain.domain_typ = 'MATR' AND domain.domain_wert = JART.jart_material")
        };

        private List<string> _GejointeTabellen;
        private List<string> _Joinliste;

        public void Initialisiere()
        {
            _GejointeTabellen = new List<string>();
            _Joinliste = new List<string>();
        }

        public void TrageGejointeTabellenEin(IList<string> tabellen)
        {
            _GejointeTabellen.AddRange(tabellen.Select(x => x.ToLower()));
        }

        public void JoineSpaltenFuer(IList<Auswertungsgruppierungsebene> gruppierungsebenen, string feldliste)
        {
            var text = feldliste.ToLower();
            // A table counts as used when the lowered field list contains its name followed by a
            // dot. For example, "domain.domain_text" selects domain.
            var benoetigt = _Joins.Where(x => text.Contains(x.Tabelle.ToLower() + ".")).Select(x => x.Tabelle).ToList();
            // domain is joined on JART columns, so it pulls JART in as well. A duplicate entry
            // here does no harm, because benoetigt is only asked Contains.
            if (benoetigt.Contains("domain"))
                benoetigt.Add("JART");

            // Iterating _Joins rather than benoetigt keeps JART ahead of domain. Each table added
            // here is skipped by later calls until the next Initialisiere.
            foreach (var join in _Joins.Where(x => benoetigt.Contains(x.Tabelle) && !_GejointeTabellen.Contains(x.Tabelle.ToLower())))
            {
                _Joinliste.Add(join.Join);
                _GejointeTabellen.Add(join.Tabelle.ToLower());
            }
        }

        public string LiesJoinStatement() => string.Join(" ", _Joinliste);
    }
}
