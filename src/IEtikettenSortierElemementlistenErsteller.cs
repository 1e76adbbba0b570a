using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen {
    /// <summary>
    /// Erstellt ein <see cref="IEtikettenSortierElemement"/> nach den übergebenen Sortierschlüssel entsprechend
    /// des jeweiligen 'Seitenumbruchs'-Parameters.
    /// </summary>
    public interface IEtikettenSortierElemementlistenErsteller {
        /// <summary>
        /// Turns the sort string into one sort element per key, each carrying its page-break
        /// setting.
        /// </summary>
        List<IEtikettenSortierElemement> ErstelleListe(string sortierung);
    }
}
