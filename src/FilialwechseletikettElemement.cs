using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Implementierung des Sortierelements für Filialwechseletiketten</summary>
    public class FilialwechseletikettElemement : EtikettenSortierElemement<string>
    {
        /// <summary>Initialisiert eine neue Instanz des <see cref="FilialwechseletikettElemement"/> Objekts</summary>
        /// <param name="key">Eindeutiger Sortierschlüssel</param>
        public FilialwechseletikettElemement(short key)
            : base("-1")
        {
            // Reacts to branch changes in the same way as the branch sort element. The wandler
            // treats this key specially and inserts a counted branch change label.
            IstLeeretikett = false;
            Key = key;
        }

        /// <summary>Prüft ob gegenüber dem übergebenen Element ein Filialwechseletikett gedruckt werden soll</summary>
        /// <param name="daten">Prüfelement</param>
        /// <returns>true wenn ein neues Filialwechseletikett gedruckt werden soll.</returns>
        public override bool IstWertGeaendert(Etikettendaten daten)
        {
            // Starts from "-1", so the first record always opens a branch change label.
            if (_WertAlt != daten.Fili)
            {
                _WertAlt = daten.Fili;
                return true;
            }

            return false;
        }
    }
}
