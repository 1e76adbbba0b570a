/*
 * Turns a comma-separated string of numeric sort keys into a list of sort elements, each built by
 * the injected element factory. The keys 43/44, 77/78 and 83/84 add no element of their own.
 * Instead they set pending flags (leer1, leer2, seitenumbruch), which are handed to the factory
 * with the next key that produces an element and then cleared.
 */
using System;
using System.Collections.Generic;
using ElvoNex.Implementationen.Druck;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class EtikettenSortierElemementlistenErsteller : IEtikettenSortierElemementlistenErsteller
    {
        /// <summary>
        /// Factory that turns a key plus the pending flags into one element; the parameterless
        /// constructor supplies a default EtikettenSortierElementErsteller.
        /// </summary>
        private IEtikettenSortierElementErsteller _SortierElementErsteller;

        public EtikettenSortierElemementlistenErsteller()
            : this(new EtikettenSortierElementErsteller())
        {
        }

        public EtikettenSortierElemementlistenErsteller(IEtikettenSortierElementErsteller sortierElementErsteller)
        {
            _SortierElementErsteller = sortierElementErsteller;
        }

        public List<IEtikettenSortierElemement> ErstelleListe(string sortierung)
        {
            var listeDerSortierElemente = new List<IEtikettenSortierElemement>();
            // Null, empty or blank input yields an empty list rather than an exception.
            if (string.IsNullOrWhiteSpace(sortierung))
                return listeDerSortierElemente;

            var leer1 = false;
            var leer2 = false;
            var seitenumbruch = false;

            // Convert.ToInt16 throws FormatException for a non-numeric part and OverflowException
            // outside the short range, so one bad entry aborts the whole list.
            foreach (var sortierschluesselText in sortierung.Split(','))
            {
                var sortierSchluessel = Convert.ToInt16(sortierschluesselText);

                // A plain key is skipped unless a flag is pending or it is one of the four
                // Sortierkriterien constants. Example: "43,7" sets leer1 on 43, then adds element
                // 7 with leer1 true; "7" alone yields nothing unless 7 equals one of those
                // constants.
                if (_SollKeinSortierelementErstelltWerden(leer1, leer2, seitenumbruch, sortierSchluessel))
                {
                }
                else if (_SortierSchluesselIstEinElement(sortierSchluessel))
                {
                    listeDerSortierElemente.Add(_SortierElementErsteller.HoleSortierElement(sortierSchluessel, leer1, leer2, seitenumbruch));
                    leer1 = false;
                    leer2 = false;
                    seitenumbruch = false;
                }
                else if (sortierSchluessel == 43 || sortierSchluessel == 44)
                {
                    leer1 = true;
                    leer2 = false;
                }
                else if (sortierSchluessel == 77 || sortierSchluessel == 78)
                {
                    leer1 = false;
                    leer2 = true;
                }
                else if (sortierSchluessel == 83 || sortierSchluessel == 84)
                    seitenumbruch = true;
            }

            return listeDerSortierElemente;
        }

        private bool _SortierSchluesselIstEinElement(short sortierSchluessel)
        {
            return sortierSchluessel != 43 && sortierSchluessel != 44 && sortierSchluessel != 77 &&
                   sortierSchluessel != 78 && sortierSchluessel != 83 && sortierSchluessel != 84;
        }

        private static bool _SollKeinSortierelementErstelltWerden(bool leer1, bool leer2, bool seitenumbruch,
                                                                short sortierSchluessel)
        {
            return !leer1 && !leer2 && !seitenumbruch &&
                   sortierSchluessel != Sortierkriterien.ArtikelEtikett && sortierSchluessel != Sortierkriterien.ArtikelEtikettDesc &&
                   sortierSchluessel != Sortierkriterien.Filialwechseletikett &&
                   sortierSchluessel != Sortierkriterien.FilialwechseletikettDesc && sortierSchluessel != 43 && sortierSchluessel != 44 &&
                   sortierSchluessel != 77 && sortierSchluessel != 78 && sortierSchluessel != 83 &&
                   sortierSchluessel != 84;
        }
    }
}
