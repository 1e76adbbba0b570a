using System.Collections.Generic;

namespace Implementationen {
    /// <summary>
    /// Wraps an existing SELECT statement so that the JART and domain tables are joined in, and
    /// reports the fields and joins used.
    /// </summary>
    public interface IARTStatementErweiterer {
        /// <summary>
        /// Erstellt für das als Parameter übergebene SQL-Statement eine um die Tabellen 'JART' und 'domain' erweiterte Version
        /// </summary>
        /// <param name="sqlStatement">Das das Statement erzeugende Statement ("SELECT ...").</param>
        /// <param name="feldliste">Eine Liste mit Feldbezeichnungen, die in der 'SELECT'-Klausel des neuen Statements enthalten sind.</param>
        /// <param name="joinTabellen">Eine Liste mit allen Tabellen, auf denen eine Erweiterung (JOIN...) stattfindet.</param>
        /// <param name="angezeigteFelder">Eine Liste mit Feldern, die später auch in der Anzeige (Grid,Preview) enthalten sein sollen.</param>
        /// <returns>Das SQL-Statement inkl. aller Erweiterungen.</returns>
        string ErweitereStatement(string sqlStatement, IList<string> feldliste, IList<string> joinTabellen, IList<string> angezeigteFelder);
        /// <summary>
        /// Same as the overload above, plus the given ORDER BY elements for the extended statement.
        /// </summary>
        string ErweitereStatement(string sqlStatement, IList<string> feldliste, IList<string> joinTabellen, IList<string> angezeigteFelder, string orderByElemente);
    }
}
