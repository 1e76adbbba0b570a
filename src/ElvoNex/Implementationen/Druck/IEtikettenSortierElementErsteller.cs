/*
 * Declares a factory contract that builds one sort element from a short key and the flags leer1,
 * leer2 and seitenumbruch.
 */
using GlobaleDefinitionen;

namespace ElvoNex.Implementationen.Druck {
    /// <summary>
    /// Eine Factory für <see cref="global::Implementationen.IEtikettenSortierElemement"/>en.
    /// </summary>
    public interface IEtikettenSortierElementErsteller {
        global::Implementationen.IEtikettenSortierElemement HoleSortierElement(short key, bool leer1, bool leer2, bool seitenumbruch);
    }
}
