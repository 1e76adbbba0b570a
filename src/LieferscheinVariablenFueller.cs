/*
 * Converts the flat list of delivery notes prepared for printing into per-page print variables.
 * The result holds one LDV per distinct page number, keyed by that page, with up to four slots
 * filled from the notes on that page. Fuelle first loads the localized labels for the server's
 * language and stores the print data in a field. It then walks the pages in ascending order and
 * fills slots 1 to 4 in the order the notes appear in DatenQuelle. The labels, the data and the
 * result dictionary live in instance fields that each call to Fuelle overwrites.
 */
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using Implementationen;

namespace Implementationen
{
    public class LieferscheinVariablenFueller : ILieferscheinVariablenFueller
    {
        private readonly IWinWaResourcenManager _ResourcenManager;
        private readonly IBildpfadOrganisator _BildpfadOrganisator;

        /// <summary>
        /// Set by Fuelle before any page is built; the helper methods read it instead of taking it
        /// as a parameter.
        /// </summary>
        private LieferscheinDruckDaten _LieferscheinDruckDaten;
        private LieferscheinVariablen _Lieferscheinvariablen;
        /// <summary>
        /// Localized labels loaded by _InitialisiereTexte and copied into every page's variables.
        /// </summary>
        private string _An;
        private string _Kopie;
        private string _Fortsetzung;

        public LieferscheinVariablenFueller()
            : this(new WinWaResourcenManager(), new BildpfadOrganisator())
        {
        }

        public LieferscheinVariablenFueller(IWinWaResourcenManager resourcenManager,
                                            IBildpfadOrganisator bildpfadOrganisator)
        {
            _ResourcenManager = resourcenManager;
            _BildpfadOrganisator = bildpfadOrganisator;
        }

        public LieferscheinVariablen Fuelle(ServerParameter serverParameter,
                                            LieferscheinDruckDaten lieferscheinDruckDaten)
        {
            // Null data or an empty DatenQuelle returns a fresh LieferscheinVariablen without
            // touching the resources, so its Liste is not set here.
            if (_EsSindKeineDruckdatenHinterlegt(lieferscheinDruckDaten))
                return new LieferscheinVariablen();

            // Must run before the pages are built, because every slot fill copies _An, _Kopie and
            // _Fortsetzung.
            _InitialisiereTexte(serverParameter);

            _LieferscheinDruckDaten = lieferscheinDruckDaten;
            return _ErstelleLieferscheinVariablenFuerDruck();
        }

        private LieferscheinVariablen _ErstelleLieferscheinVariablenFuerDruck()
        {
            _Lieferscheinvariablen = new LieferscheinVariablen
                                     {Liste = new Dictionary<int, LDV>()};

            var zuDruckendeSeiten = _ErmittleZuDruckendeSeiten();

            foreach (var seite in zuDruckendeSeiten)
                _ErstelleLieferscheinVariablenFuerEineSeite(seite);

            return _Lieferscheinvariablen;
        }

        private List<int> _ErmittleZuDruckendeSeiten()
        {
            // Distinct page numbers in ascending order; e.g. notes on pages 2, 1, 2 give [1, 2].
            // Because the pages are distinct, the Dictionary.Add in
            // _ErstelleDruckVariablenFuerEineSeite never meets a duplicate key.
            return _LieferscheinDruckDaten.DatenQuelle.OrderBy(l => l.Seite)
                                          .Select(l => l.Seite)
                                          .Distinct()
                                          .ToList();
        }

        private void _ErstelleLieferscheinVariablenFuerEineSeite(int seite)
        {
            var lieferscheineFuerEineSeite = _ErmittleLieferscheineFuerEineSeite(seite);
            _ErstelleDruckVariablenFuerEineSeite(seite, lieferscheineFuerEineSeite);
        }

        private List<Lieferschein> _ErmittleLieferscheineFuerEineSeite(int seite)
        {
            // Where keeps the DatenQuelle order, so the first note of the page goes into slot 1.
            return _LieferscheinDruckDaten.DatenQuelle.Where(l => l.Seite == seite)
                                          .ToList();
        }

        private void _ErstelleDruckVariablenFuerEineSeite(int seite,
                                                          IList<Lieferschein> lieferscheineFuerEineSeite)
        {
            var variablen = new LDV();

            // Position is 1-based to match the slot numbers; the list itself is addressed with
            // position - 1.
            for (var position = 1; position <= lieferscheineFuerEineSeite.Count; position++)
                _FuelleVariablenFuerPosition(position, lieferscheineFuerEineSeite, variablen);

            _Lieferscheinvariablen.Liste.Add(seite, variablen);
        }

        private void _FuelleVariablenFuerPosition(int position,
                                                  IList<Lieferschein> lieferscheineFuerEineSeite,
                                                  LDV variablen)
        {
            variablen.T_An = _An;
            variablen.T_Kopie = _Kopie;
            variablen.T_Fortsetzung = _Fortsetzung;

            var index = position - 1;

            // A position beyond 4 matches no case, so a fifth note on a page only sets the labels
            // again and gets no slot. Each case marks its slot visible; slots without a note keep
            // the LDV defaults.
            switch (position)
            {
                case 1:
                    variablen.L_LS1_sichtbar = true;
                    variablen.T_LS1_FiliAn = lieferscheineFuerEineSeite[index].FiliAn;
                    variablen.T_LS1_Mengen = lieferscheineFuerEineSeite[index].Menge;
                    variablen.T_LS1_Groessen = lieferscheineFuerEineSeite[index].Groessen;
                    variablen.L_LS1_istKopie = lieferscheineFuerEineSeite[index].Kopie;
                    variablen.L_LS1_istFortsetzung = lieferscheineFuerEineSeite[index].IstFortsetzung;
                    variablen.Bildname1 = lieferscheineFuerEineSeite[index].BildnameString;
                    variablen.Art1 = lieferscheineFuerEineSeite[index].Art;
                    break;

                case 2:
                    variablen.L_LS2_sichtbar = true;
                    variablen.T_LS2_FiliAn = lieferscheineFuerEineSeite[index].FiliAn;
                    variablen.T_LS2_Mengen = lieferscheineFuerEineSeite[index].Menge;
                    variablen.T_LS2_Groessen = lieferscheineFuerEineSeite[index].Groessen;
                    variablen.L_LS2_istKopie = lieferscheineFuerEineSeite[index].Kopie;
                    variablen.L_LS2_istFortsetzung = lieferscheineFuerEineSeite[index].IstFortsetzung;
                    variablen.Bildname2 = lieferscheineFuerEineSeite[index].BildnameString;
                    variablen.Art2 = lieferscheineFuerEineSeite[index].Art;
                    break;

                case 3:
                    variablen.L_LS3_sichtbar = true;
                    variablen.T_LS3_FiliAn = lieferscheineFuerEineSeite[index].FiliAn;
                    variablen.T_LS3_Mengen = lieferscheineFuerEineSeite[index].Menge;
                    variablen.T_LS3_Groessen = lieferscheineFuerEineSeite[index].Groessen;
                    variablen.L_LS3_istKopie = lieferscheineFuerEineSeite[index].Kopie;
                    variablen.L_LS3_istFortsetzung = lieferscheineFuerEineSeite[index].IstFortsetzung;
                    variablen.Bildname3 = lieferscheineFuerEineSeite[index].BildnameString;
                    variablen.Art3 = lieferscheineFuerEineSeite[index].Art;
                    break;

                case 4:
                    variablen.L_LS4_sichtbar = true;
                    variablen.T_LS4_FiliAn = lieferscheineFuerEineSeite[index].FiliAn;
                    variablen.T_LS4_Mengen = lieferscheineFuerEineSeite[index].Menge;
                    variablen.T_LS4_Groessen = lieferscheineFuerEineSeite[index].Groessen;
                    variablen.L_LS4_istKopie = lieferscheineFuerEineSeite[index].Kopie;
                    variablen.L_LS4_istFortsetzung = lieferscheineFuerEineSeite[index].IstFortsetzung;
                    variablen.Bildname4 = lieferscheineFuerEineSeite[index].BildnameString;
                    variablen.Art4 = lieferscheineFuerEineSeite[index].Art;
                    break;
            }
        }

        private void _InitialisiereTexte(ServerParameter serverParameter)
        {
            // The culture is set first so the following lookups return text in the server's
            // language.
            _ResourcenManager.SetzeKulturAusSprache(serverParameter.Sprache);
            _An = _ResourcenManager["an"];
            _Kopie = _ResourcenManager["Kopie"];
            _Fortsetzung = _ResourcenManager["Fortsetzung"];
        }

        private bool _EsSindKeineDruckdatenHinterlegt(
            LieferscheinDruckDaten lieferscheinDruckDaten)
        {
            // The null check comes first so DatenQuelle is never read on a null object.
            return lieferscheinDruckDaten == null
                   || !lieferscheinDruckDaten.DatenQuelle.HatElemente();
        }
    }
}
