using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Filiale</summary>
    public class FilialeEtikettenSortierElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="FilialeEtikettenSortierElemement"/> Objekts</summary>
        /// <param name="key">Sortierlement</param>
        public FilialeEtikettenSortierElemement(short key)
            : base("-1")
        {
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element die Filiale aktualisiert werden kann.</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn sich an die Filiale ändert</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from "-1", so the first record always counts as a change unless its branch is
            // "-1".
            if (_WertAlt != daten.Fili)
            {
                _WertAlt = daten.Fili;
                return true;
            }

            return false;
        }
    }
}
