using System.Collections.Generic;

namespace Implementationen {
    public interface ILieferscheinDatenErmittlerStatementFabrik {
        /// <summary>
        /// Gibt die JOIN-Listeninhalte des zuletzt zurückgegebenen Lieferschein-Statements zurück.
        /// </summary>
        IList<string> JoinListe { get; set; }
        /// <summary>
        /// Gibt die Feldlistelisteninhalte des zuletzt zurückgegebenen Lieferschein-Statements zurück.
        /// </summary>
        IList<string> Feldliste { get; set; }
        /// <summary>
        /// Returns the statement for one sort order and refreshes JoinListe and Feldliste to match
        /// it.
        /// </summary>
        string HoleLieferscheinStatementFuer(byte sortierung);
    }
}
