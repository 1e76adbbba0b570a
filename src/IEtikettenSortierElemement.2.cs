using GlobaleDefinitionen;

namespace Implementationen {
    /// <summary>
    /// Stellt Methoden und Eigenschaften für ein <see cref="Etikett"/> bereit, um den Druck entsprechend der Sortierung vorzunehmen.
    /// </summary>
    public interface IEtikettenSortierElemement {
        /// <summary>
        /// Die Lfd.-Nr. des Etiketts welches für die Sortierung verwendet werden soll.
        /// </summary>
        short Key { get; }

        /// <summary>
        /// Ein Oberflächen-Checkbox-Parameter, der bestimmt, ob bei einem Seitenwechsel ein Leeretikett gedruckt werden soll.
        /// <remarks>
        /// Achtung: Wird via Eigenschaft 'Leeretikett1Vorwerg' vorgenommen.
        /// </remarks>
        /// </summary>
        bool Leeretikett1Vorwerg { get; set; }
        
        /// <summary>
        /// Ein Oberflächen-Checkbox-Parameter, der bestimmt, ob bei einem Seitenwechsel ein Leeretikett gedruckt werden soll.
        /// <remarks>
        /// Achtung: Wird via Eigenschaft 'Leeretikett2Vorwerg' vorgenommen.
        /// </remarks>
        /// </summary>
        bool Leeretikett2Vorwerg { get; set; }
        
        /// <summary>
        /// Eigenschaft, die Auskunft gibt, ob diese Instanz ein Leeretikett-Platzhalter ist, welches als letztes einer Liste <see cref="IEtikettenSortierElemement"/> sein muss.
        /// <remarks>
        /// Achtung: Wird manuell von <see cref="EtikettenSortierElementlistenErsteller"/> gesetzt.
        /// </remarks>
        /// <remarks>
        /// Wird weder gespeichert, noch in irgendwelche Reports eingebunden.
        /// </remarks>
        /// </summary>
        bool IstLeeretikett { get; }

        /// <summary>
        /// Eigenschaft, die bestimmt, ob ein Artikel-Element aus der Datenbank bei einer Änderung dieser Instanz zu einem Seitenwechsel gedruckt werden soll.
        /// <remarks>
        /// Achtung: Wird manuell von <see cref="EtikettenSortierElementlistenErsteller"/> gesetzt - ist also OK, wenn man ein "new" benutzt.
        /// </remarks>
        /// </summary>
        bool IstSeitenwechsel { get; set; }

        /// <summary>
        /// Bestimmt, ob der Algorithmus mit dem die SQL-Stored Procedure den Seitenwechsel berechnet für einen Schlüssel ein entsprechendes Datenelement gefunden wurde.
        /// </summary>
        /// <param name="daten">Ein Etikettendaten-Element. <see cref="Etiketten.ZusatztextAlt"/> wird von der Implementation nicht genutzt.</param>
        /// <returns><code>true</code>, wenn der Key genutzt wird; <code>false</code>, wenn nicht.</returns>
        bool IstWertGeaendert(Etikettendaten daten);
    }
}
