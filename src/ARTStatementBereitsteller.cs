/*
 * Builds SELECT, JOIN and GROUP BY fragments for extra report fields that are looked up by key in
 * a definition dictionary. ErstelleStatementBestandteile resets all three parts and maps each
 * requested key to its definition's field expression. Expressions already in the caller's field
 * list are skipped; the rest go into the select list, and their part before "AS" goes into the
 * group-by list. The join generator builds joins for those columns only when something was
 * selected. The properties return the parts of the most recent call, so read them after that call.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class ARTStatementBereitsteller : IARTStatementBereitsteller
    {
        private readonly Dictionary<string, ListenDefinition> _ARTDefinitionen;
        private readonly ISqlJoinErzeuger _SqlJoinErzeuger;

        private IList<string> _VorhandeneFelder;
        private IList<string> _Select;
        private string _Joins;
        private IList<string> _GroupBy;

        public string Select
        {
            get { return string.Join(", ", _Select.ToArray()); }
        }

        public string Joins => _Joins;

        public string GroupBy => string.Join(", ", _GroupBy.ToArray());

        public ARTStatementBereitsteller() : this(new ARTDefinitionen(), new SqlJoinErzeuger()) {}

        public ARTStatementBereitsteller(Dictionary<string, ListenDefinition> artDefinitionen, ISqlJoinErzeuger sqlJoinErzeuger)
        {
            _ARTDefinitionen = artDefinitionen;
            _SqlJoinErzeuger = sqlJoinErzeuger;
        }

        public void ErstelleStatementBestandteile(IList<string> feldliste, IList<string> joinTabellen, IList<string> zusaetzlicheFelder)
        {
            _InitialisiereStatementBestandteile();
            
            // Leaves all three parts empty when no extra keys were requested or no definitions
            // exist.
            if(_EsWurdenKeineZusaetzlichenFelderEingetragen(zusaetzlicheFelder)) return;

            _VorhandeneFelder = feldliste;

            foreach (var zusaetzlicheFeld in zusaetzlicheFelder)
            {
                _ErweitereFeldlisteUm(zusaetzlicheFeld);
            }

            if(!_Select.HatElemente()) return;

            _ErstelleSqlJoins(joinTabellen);
        }

        private void _ErstelleSqlJoins(IList<string> joinTabellen)
        {
            _SqlJoinErzeuger.Initialisiere();
            _SqlJoinErzeuger.TrageGejointeTabellenEin(joinTabellen);
            _SqlJoinErzeuger.JoineSpaltenFuer(new List<Auswertungsgruppierungsebene>(), Select);
            _Joins = _SqlJoinErzeuger.LiesJoinStatement();
        }

        private void _ErweitereFeldlisteUm(string feldname)
        {
            // Keys without a definition are ignored silently.
            if(!_ARTDefinitionen.ContainsKey(feldname)) return;

            var artDefinition = _ARTDefinitionen[feldname];

            // The field is skipped when the caller's field list already contains the identical
            // expression, so the column is not selected twice.
            if(_FelddefinitionIstBereitsEnthalten(artDefinition.Feldname)) return;

            _Select.Add(artDefinition.Feldname);
            _GroupBy.Add(_ErmittleGroupByFeld(artDefinition.Feldname));
        }

        private string _ErmittleGroupByFeld(string feldname)
        {
            // Keeps the expression before the alias. For example, "x.name AS Name" splits into
            // "x.name " and " Name", which gives "x.name". The split is case-sensitive.
            return Regex.Split(feldname, "AS").First().Trim();
        }

        private bool _FelddefinitionIstBereitsEnthalten(string feldname)
        {
            return _VorhandeneFelder.Any(x => x.Equals(feldname));
        }

        private bool _EsWurdenKeineZusaetzlichenFelderEingetragen(IEnumerable<string> zusaetzlicheVariablen)
        {
            return !zusaetzlicheVariablen.HatElemente() || !_ARTDefinitionen.HatElemente();
        }

        private void _InitialisiereStatementBestandteile()
        {
            _Select = new List<string>();
            _Joins = string.Empty;
            _GroupBy = new List<string>();
        }
    }
}
