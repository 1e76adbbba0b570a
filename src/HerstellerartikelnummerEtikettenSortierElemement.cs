using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Herstellerartikelnummer</summary>
    public class HerstellerartikelnummerEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="HerstellerartikelnummerEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public HerstellerartikelnummerEtikettenSortierElemement(short key)
            : base("")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element die Bestellnummer aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an die Bestellnummer ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Compares Bestellnummer, the supplier article number. An empty first value raises no
            // change, and null and empty are treated as different values.
            if (_WertAlt != daten.Bestellnummer)
            {
                _WertAlt = daten.Bestellnummer;
                return true;
            }

            return false;
        }
    }
}
