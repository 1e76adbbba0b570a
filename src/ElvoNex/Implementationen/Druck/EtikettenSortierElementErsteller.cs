/*
 * Maps a numeric sort key to the sort element that watches one label field for changes while
 * labels are laid out. Each criterion and its Desc form share one element class. The key is stored
 * on the element unchanged, so the element and its later users can still tell the two apart. Every
 * element gets the same three flags: blank label 1, blank label 2 and page break, which
 * EtikettenWandler inserts when the element reports a change. Each call builds a new element,
 * whose stored comparison value starts at its class's own initial value.
 */
using System;
using GlobaleDefinitionen;
using Implementationen;

namespace ElvoNex.Implementationen.Druck
{
    /// <summary>Erstelle Sortierelemente</summary>
    public class EtikettenSortierElementErsteller : IEtikettenSortierElementErsteller
    {
        /// <summary>Hole das Sortierelement mit entsprechendem Schlüssel</summary>
        /// <param name="key">Sortierschlüssel</param>
        /// <param name="leer1">Vorwerg Leeretikett? (1)</param>
        /// <param name="leer2">Vorwerg Leeretikett? (2)</param>
        /// <param name="seitenumbruch">Seitenwechsel?</param>
        public IEtikettenSortierElemement HoleSortierElement(short key, bool leer1, bool leer2, bool seitenumbruch)
        {
            // Cases fall through in pairs, so ascending and descending keys build the same class
            // and differ only in the Key they carry.
            switch (key)
            {
                // Article number grouping; the element keeps the key, so the direction travels
                // with it.
                case Sortierkriterien.Artikel:
                case Sortierkriterien.ArtikelDesc:
                    return new ArtikelNrEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Egalisierung number grouping, with the same three flags.
                case Sortierkriterien.EgalisierungNr:
                case Sortierkriterien.EgalisierungNrDesc:
                    return new EgalisierungsNrEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // The colour element compares Farbe against the last value it saw and stores each
                // new value, so only a switch between neighbouring records counts.
                case Sortierkriterien.Farbe:
                case Sortierkriterien.FarbeDesc:
                    return new FarbeEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // The branch element starts at "-1", so the first record with any other Fili, null
                // included, reports a change.
                case Sortierkriterien.Filiale:
                case Sortierkriterien.FilialeDesc:
                    return new FilialeEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Compares the Groesse field of each record with the previous one.
                case Sortierkriterien.Groesse:
                case Sortierkriterien.GroesseDesc:
                    return new GroesseEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Compares the Handelsmarke code field, not Handelsmarke_Bez.
                case Sortierkriterien.Handelsmarke:
                case Sortierkriterien.HandelsmarkeDesc:
                    return new HandelsmarkeEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Manufacturer grouping compares Lief_lief, starting from "-1", so the first
                // record normally reports a change.
                case Sortierkriterien.Hersteller:
                case Sortierkriterien.HerstellerDesc:
                    return new HerstellerEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // The manufacturer article number element compares Bestellnummer.
                case Sortierkriterien.Herstellerartikelnummer:
                case Sortierkriterien.HerstellerartikelnummerDesc:
                    return new HerstellerartikelnummerEtikettenSortierElemement(key)
                                {
                                    Leeretikett1Vorwerg = leer1,
                                    Leeretikett2Vorwerg = leer2,
                                    IstSeitenwechsel = seitenumbruch
                                };
                // Compares the Model field of neighbouring records.
                case Sortierkriterien.Model:
                case Sortierkriterien.ModelDesc:
                    return new ModelEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // The new-entry date criterion maps to the creation date element.
                case Sortierkriterien.NeuAufnahmedatum:
                case Sortierkriterien.NeuAufnahmedatumDesc:
                    return new AnlagedatumEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Compares Warengruppe, the group code, not its description.
                case Sortierkriterien.Warengruppe:
                case Sortierkriterien.WarengruppeDesc:
                    return new WarengruppeEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Compares the Weite field of neighbouring records.
                case Sortierkriterien.Weite:
                case Sortierkriterien.WeiteDesc:
                    return new WeiteEtikettenSortierElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // EtikettenWandler recognises this key pair by Key and inserts an article change
                // label whenever this element reports a change.
                case Sortierkriterien.ArtikelEtikett:
                case Sortierkriterien.ArtikelEtikettDesc:
                    return new ArtikeletikettElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Like the branch element, this compares Fili starting from "-1"; EtikettenWandler
                // adds a branch change label on each change it reports.
                case Sortierkriterien.Filialwechseletikett:
                case Sortierkriterien.FilialwechseletikettDesc:
                    return new FilialwechseletikettElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Both customer keys share one element that reports a change only when switching
                // between records with and without a customer. A null KeyKund counts as -1, so 5
                // then 7 is no change, 5 then null is one, and the first record reports a change
                // only if it has a customer. A KeyKund of 0 matches neither side and never reports
                // a change.
                case Sortierkriterien.KundenEtikettKunde:
                case Sortierkriterien.KundenEtikettArtikel:
                    return new KundenEtikettElemement(key)
                    {
                        Leeretikett1Vorwerg = leer1,
                        Leeretikett2Vorwerg = leer2,
                        IstSeitenwechsel = seitenumbruch,
                    };
                // Unknown keys throw instead of returning null, so a caller never gets an element
                // without a known criterion.
                default:
                    throw new ArgumentOutOfRangeException($"Keine Sortierung mit Schlüssel {key} vorhanden");
            }
        }
    }
}
