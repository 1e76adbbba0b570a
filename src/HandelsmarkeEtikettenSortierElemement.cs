using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Handelsmarke</summary>
    public class HandelsmarkeEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="HandelsmarkeEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public HandelsmarkeEtikettenSortierElemement(short key)
            : base("")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element die Handelsmarke aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an die Handelsmarke ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from an empty string, so a first record with an empty trade mark raises no
            // change. Null and empty are treated as different values.
            if (_WertAlt != daten.Handelsmarke)
            {
                _WertAlt = daten.Handelsmarke;
                return true;
            }

            return false;
        }
    }
}
