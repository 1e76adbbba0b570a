using System.Collections.Generic;

namespace Implementationen {
    /// <summary>
    /// Kapselt den "Kern" des <see cref="T:Implementationen.ARTStatementErweiterer"/>, da im Report Lieferschein die Erweiterung unangebracht ist.
    /// </summary>
    public interface IARTStatementBereitsteller {
        /// <summary>
        /// Select, Joins and GroupBy hold the statement parts that are produced when
        /// ErstelleStatementBestandteile is called.
        /// </summary>
        string Select { get; }

        string Joins { get; }

        string GroupBy { get; }

        /// <summary>
        /// Builds the Select, Joins and GroupBy parts from the given field, join and extra field
        /// lists.
        /// </summary>
        void ErstelleStatementBestandteile(IList<string> feldliste, IList<string> joinTabellen, IList<string> zusaetzlicheFelder);
    }
}
