using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Kundenetiketten</summary>
    public class KundenEtikettElemement : EtikettenSortierElemement<int>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="KundenEtikettElemement"/> Objekts</summary>
        /// <param name="key">Eindeutiger Sortierschlüssel</param>
        public KundenEtikettElemement(short key)
            :base(-1)
        {
            IstLeeretikett = false;
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element zwischen Etiketten mit und ohne Kunde gewechselt wird</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn zwischen Etiketten mit und ohne Kunde gewechselt wird.</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // A missing customer key counts as -1. Keys of 0 or below that are not -1 match
            // neither condition, so they never cause a change.
            var refDaten = daten.KeyKund??-1;
            // Only a switch between having a customer and having none counts as a change. Going
            // from customer 5 to customer 7 does not.
            if ((_WertAlt == -1 && refDaten > 0) ||
                (_WertAlt > 0 && refDaten == -1))
            {
                _WertAlt = refDaten;
                return true;
            }
            return false;
        }
    }
}
