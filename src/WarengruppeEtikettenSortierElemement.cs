using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Warengruppe</summary>
    public class WarengruppeEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="WarengruppeEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public WarengruppeEtikettenSortierElemement(short key)
            : base("")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element die Warengruppe aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an die Warengruppe ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from an empty string, so a first record with an empty goods group raises no
            // change. Null and empty are treated as different values.
            if (_WertAlt != daten.Warengruppe)
            {
                _WertAlt = daten.Warengruppe;
                return true;
            }

            return false;
        }
    }
}
