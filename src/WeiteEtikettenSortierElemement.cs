using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Weite</summary>
    public class WeiteEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="WeiteEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public WeiteEtikettenSortierElemement(short key)
            : base("")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element die Weite aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an die Weite ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from an empty string, so a first record with an empty width raises no change.
            // Null and empty are treated as different values.
            if (_WertAlt != daten.Weite)
            {
                _WertAlt = daten.Weite;
                return true;
            }

            return false;
        }
    }
}
