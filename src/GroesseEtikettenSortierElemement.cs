using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Größe</summary>
    public class GroesseEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="GroesseEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public GroesseEtikettenSortierElemement(short key)
            : base("")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element die Größe aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an die Größe ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from an empty string, so a first record with an empty size raises no change.
            // Null and empty are treated as different values.
            if (_WertAlt != daten.Groesse)
            {
                _WertAlt = daten.Groesse;
                return true;
            }

            return false;
        }
    }
}
