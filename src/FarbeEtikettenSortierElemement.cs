using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Farbe</summary>
    public class FarbeEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="FarbeEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public FarbeEtikettenSortierElemement(short key)
            : base("")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element die Farbe aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an die Farbe ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from an empty string, so a first record whose colour is empty raises no
            // change. Null and empty are treated as different values.
            if (_WertAlt != daten.Farbe)
            {
                _WertAlt = daten.Farbe;
                return true;
            }

            return false;
        }
    }
}
