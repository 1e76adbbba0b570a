using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Hersteller</summary>
    public class HerstellerEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="HerstellerEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public HerstellerEtikettenSortierElemement(short key)
            : base("-1")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element der Hersteller aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich der Hersteller ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Compares Lief_lief and not Lief_Kurz. Starting from "-1" makes the first record
            // count as a change.
            if (_WertAlt != daten.Lief_lief)
            {
                _WertAlt = daten.Lief_lief;
                return true;
            }

            return false;
        }
    }
}
