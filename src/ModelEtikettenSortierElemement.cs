using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Model</summary>
    public class ModelEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="ModelEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public ModelEtikettenSortierElemement(short key)
            : base("")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element das Model aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an das Model ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from an empty string, so a first record with an empty model raises no change.
            // Null and empty are treated as different values.
            if (_WertAlt != daten.Model)
            {
                _WertAlt = daten.Model;
                return true;
            }

            return false;
        }
    }
}
