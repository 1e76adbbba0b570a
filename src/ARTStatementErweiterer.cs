/*
 * Fills the placeholders of an SQL template with the fragments that the statement provider builds
 * for the displayed extra fields, and optionally adds an ORDER BY clause.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class ARTStatementErweiterer : IARTStatementErweiterer
    {
        private readonly IARTStatementBereitsteller _StatementBereitsteller;

        public ARTStatementErweiterer() : this(new ARTStatementBereitsteller()) {}

        public ARTStatementErweiterer(IARTStatementBereitsteller statementBereitsteller)
        {
            _StatementBereitsteller = statementBereitsteller;
        }

        public string ErweitereStatement(string sqlStatement, IList<string> feldliste, IList<string> joinTabellen, IList<string> angezeigteFelder)
        {
            // Without a template nothing is built and the provider is not called.
            if (string.IsNullOrEmpty(sqlStatement)) return string.Empty;

            _StatementBereitsteller.ErstelleStatementBestandteile(feldliste, joinTabellen, angezeigteFelder);

            // A leading comma is added only when the base field list is non-empty, because the
            // fragment then follows existing columns. For example, feldliste [a] with Select "b,
            // c" gives ", b, c". An empty fragment removes the placeholder.
            sqlStatement =
                sqlStatement.Replace("<<PlatzhalterFeldListe>>",
                    string.IsNullOrEmpty(_StatementBereitsteller.Select)
                    ? string.Empty
                    : (feldliste.HatElemente()
                        ? ", "
                        : string.Empty) + _StatementBereitsteller.Select);

            sqlStatement =
               sqlStatement.Replace("<<PlatzhalterJoin>>",
               string.IsNullOrEmpty(_StatementBereitsteller.Joins)
               ? string.Empty
               : _StatementBereitsteller.Joins);

            // The GROUP BY fragment follows the same comma rule as the select list.
            sqlStatement =
               sqlStatement.Replace("<<PlatzhalterGroupBy>>",
               string.IsNullOrEmpty(_StatementBereitsteller.GroupBy)
               ? string.Empty
               : (feldliste.HatElemente()
                   ? ", "
                   : string.Empty) + _StatementBereitsteller.GroupBy);

            return sqlStatement;
        }

        /// <summary>
        /// Fills the other placeholders first. It then replaces the ORDER BY placeholder with
        /// "ORDER BY" plus the given elements, or removes it when none are given.
        /// </summary>
        public string ErweitereStatement(string sqlStatement, IList<string> feldliste, IList<string> joinTabellen,
            IList<string> angezeigteFelder, string orderByElemente)
        {
            sqlStatement = ErweitereStatement(sqlStatement, feldliste, joinTabellen, angezeigteFelder);
            sqlStatement = sqlStatement.Replace("<<PlatzhalterOrderBy>>", 
                string.IsNullOrEmpty(orderByElemente)
                ? string.Empty 
                : $"ORDER BY {orderByElemente}");

            return sqlStatement;
        }
    }
}
