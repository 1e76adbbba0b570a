/*
 * Converts the raw delivery-note rows of a LieferscheinErgebnis into printable Lieferschein
 * objects and then into per-page print variables. Wandle stores the inputs and localized settings
 * in fields. _Wandle then walks the rows in order, giving each note a page (Seite) and a slot
 * (LsNummer, 1 to 4). It optionally adds a copy right after each note and starts a new page on a
 * branch change when the parameters ask for it. Each Lieferschein gets localized labels, formatted
 * values, barcodes and per-size fields written by reflection. Finally the collected list is handed
 * to the ILieferscheinVariablenFueller, whose result becomes Variablen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class LieferscheinWandler : ILieferscheinWandler
    {
        private readonly IWinWaResourcenManager _ResourcenManager;
        private readonly IOptiService _OptiService;
        private readonly ILieferscheinVariablenFueller _LieferscheinVariablenFueller;

        /// <summary>
        /// Per-call state, set by _Initialisiere and read by the helpers, so _Initialisiere must
        /// run before _Wandle.
        /// </summary>
        private ServerParameter _ServerParameter;
        private LieferscheinErgebnis _LieferscheinErgebnis;
        private LieferscheineParameter _LieferscheinParameter;
        private LieferscheinDruckDaten _LieferscheinDruckDaten;

        /// <summary>
        /// Page and slot for the next note; _LsNummer runs from 1 to 4 and wraps to 1 on the next
        /// page.
        /// </summary>
        private int _Seite;
        private int _LsNummer;
        /// <summary>
        /// Branch numbers of the last note that counted for page breaks; -1 means no row has been
        /// seen yet.
        /// </summary>
        private int _AnFilialeAlt;
        private int _VonFilialeAlt;
        private string _ArtikelFormatstring;

        public LieferscheinWandler()
            : this(new OptiImplementation(), new WinWaResourcenManager(),
                   new LieferscheinVariablenFueller())
        {
        }

        public LieferscheinWandler(IOptiService optiService,
                                   IWinWaResourcenManager resourcenManager,
                                   ILieferscheinVariablenFueller lieferscheinVariablenFueller)
        {
            _OptiService = optiService;
            _ResourcenManager = resourcenManager;
            _LieferscheinVariablenFueller = lieferscheinVariablenFueller;
        }

        public LieferscheinDruckDaten Wandle(ServerParameter serverParameter,
                                             LieferscheinErgebnis lieferscheinErgebnis,
                                             LieferscheineParameter lieferscheinParameter)
        {
            _Initialisiere(serverParameter, lieferscheinErgebnis, lieferscheinParameter);

            return _Wandle();
        }

        private void _Initialisiere(ServerParameter serverParameter,
                                    LieferscheinErgebnis lieferscheinErgebnis,
                                    LieferscheineParameter lieferscheinParameter)
        {
            _ServerParameter = serverParameter;
            _LieferscheinErgebnis = lieferscheinErgebnis;
            _LieferscheinParameter = lieferscheinParameter;
            // A new container on every call, so notes from an earlier call are not carried over.
            _LieferscheinDruckDaten = new LieferscheinDruckDaten
                                      {
                                          DatenQuelle = new List<Lieferschein>(),
                                          Variablen = new LieferscheinVariablen()
                                      };

            // Set before any label lookup here or in _ErzeugeLieferschein, so all texts come in
            // the server's language.
            _ResourcenManager.SetzeKulturAusSprache(serverParameter.Sprache);

            // Reads the article number format string from its option for the given server
            // parameters.
            _ArtikelFormatstring = _OptiService.HoleStringWert(serverParameter, Optikey.Ausgabeformat_Artikelnummer);
        }

        private LieferscheinDruckDaten _Wandle()
        {
            // Counters are reset on every call, so page and slot numbering start at 1.
            _Seite = 1;
            _LsNummer = 1;
            _AnFilialeAlt = -1;
            _VonFilialeAlt = -1;

            foreach (var lsDaten in _LieferscheinErgebnis.Daten)
            {
                _ErstelleLieferscheinFuer(lsDaten);
            }

            // The variables are computed only after all notes exist, since the filler groups them
            // by the Seite values assigned here.
            _LieferscheinDruckDaten.Variablen = _LieferscheinVariablenFueller.Fuelle(_ServerParameter,
                                                                                     _LieferscheinDruckDaten);
            return _LieferscheinDruckDaten;
        }

        private void _ErstelleLieferscheinFuer(LieferscheinDaten lsDaten)
        {
            // Seeds the branch numbers from the first row, so that row never triggers a page break
            // in _SeitenumbruchErstellen.
            if (_AnFilialeAlt == -1 || _VonFilialeAlt == -1)
            {
                _AnFilialeAlt = lsDaten.AnFiliFili;
                _VonFilialeAlt = lsDaten.VonFiliFili;
            }

            // The page break is decided before the note is created, because _ErzeugeLieferschein
            // copies the current _Seite and _LsNummer.
            _SeitenumbruchErstellen(lsDaten);

            _LieferscheinDruckDaten.DatenQuelle.Add(_ErzeugeLieferschein(lsDaten));

            _ErstelleLsNummer();

            // A copy takes its own slot right after the original; with the original in slot 4, the
            // copy lands in slot 1 of the next page.
            if (_LieferscheinParameter.Kopie)
            {
                _LieferscheinDruckDaten.DatenQuelle.Add(_ErzeugeLieferscheinKopie(lsDaten));
                _ErstelleLsNummer();
            }
        }

        private Lieferschein _ErzeugeLieferscheinKopie(LieferscheinDaten lsDaten)
        {
            var lieferschein = _ErzeugeLieferschein(lsDaten);
            // Built exactly like the original, including barcodes and print time; only the Kopie
            // flag differs.
            lieferschein.Kopie = true;

            return lieferschein;
        }

        private void _SeitenumbruchErstellen(LieferscheinDaten lsDaten)
        {
            // Without page breaks, notes simply fill four slots per page regardless of branch.
            if (!_LieferscheinParameter.Seitenumbruch)
                return;

            // Sortierung 3 breaks only when AnFiliFili changes and 4 only when VonFiliFili
            // changes; 1, 2 and any other value break when either changes. Only the compared
            // number is updated, so under 3 _VonFilialeAlt keeps the value from the first row.
            switch (_LieferscheinParameter.Sortierung)
            {
                case 1:
                case 2:
                    if (_AnFilialeAlt != lsDaten.AnFiliFili || _VonFilialeAlt != lsDaten.VonFiliFili)
                    {
                        _AnFilialeAlt = lsDaten.AnFiliFili;
                        _VonFilialeAlt = lsDaten.VonFiliFili;
                        _SetzeLsNummerUndSeite();
                    }
                    break;
                case 3:
                    if (_AnFilialeAlt != lsDaten.AnFiliFili)
                    {
                        _AnFilialeAlt = lsDaten.AnFiliFili;
                        _SetzeLsNummerUndSeite();
                    }
                    break;
                case 4:
                    if (_VonFilialeAlt != lsDaten.VonFiliFili)
                    {
                        _VonFilialeAlt = lsDaten.VonFiliFili;
                        _SetzeLsNummerUndSeite();
                    }
                    break;
                default:
                    if (_AnFilialeAlt != lsDaten.AnFiliFili || _VonFilialeAlt != lsDaten.VonFiliFili)
                    {
                        _AnFilialeAlt = lsDaten.AnFiliFili;
                        _VonFilialeAlt = lsDaten.VonFiliFili;
                        _SetzeLsNummerUndSeite();
                    }
                    break;
            }
        }

        private void _SetzeLsNummerUndSeite()
        {
            // LsNummer 1 means the current page has no notes yet (at the start or just after a
            // wrap), so no empty page is inserted. Example: after three notes LsNummer is 4 and a
            // branch change moves to the next page. After four notes _ErstelleLsNummer has already
            // moved on, so nothing more happens.
            if (_LsNummer == 1)
                return;

            _Seite++;
            _LsNummer = 1;
        }

        private void _ErstelleLsNummer()
        {
            _LsNummer++;

            // Slot 5 does not exist: after the fourth note on a page, LsNummer 5 becomes 1 and
            // Seite goes up by one.
            if (_LsNummer == 5)
            {
                _LsNummer = 1;
                _Seite++;
            }
        }

        private Lieferschein _ErzeugeLieferschein(LieferscheinDaten lsDaten)
        {
            // Status is "G" when MengeOffen is 0 and "T" otherwise. VkSoll and VkAkt come from the
            // size with the lowest PosRef; First throws if Groessen is empty, so every row needs
            // at least one size. The print time uses DatumsHelper.Jetzt in dd.MM.yy HH:mm, the
            // booking date dd.MM.yyyy.
            var lieferschein = new Lieferschein
                               {
                                   Status = (lsDaten.MengeOffen == 0) ? "G" : "T",
                                   Seite = _Seite,
                                   LsNummer = _LsNummer,
                                   IstFortsetzung = lsDaten.IstFortsetzung,
                                   T_Lieferschein = _ResourcenManager["Lieferschein"],
                                   LieferscheinNummer = lsDaten.LsArtikel,
                                   T_Artikel = _ResourcenManager["Artikel"],
                                   Artikel = lsDaten.Artikelnummer.FormatiereAus(_ArtikelFormatstring),
                                   T_Herst = _ResourcenManager["Hersteller"],
                                   Herst = string.Format("{0} ({1})", lsDaten.Hersteller,
                                                         lsDaten.Herstellernummer),
                                   HerstKurz = lsDaten.Hersteller,
                                   T_Lagernummer = _ResourcenManager["Lagernummer"],
                                   Lagernummer = lsDaten.Lagerplatz,
                                   T_HerstAnr = _ResourcenManager["Herstellerartikelnummer"],
                                   HerstAnr = lsDaten.HerstellerAnr,
                                   T_Modell = _ResourcenManager["Modell"],
                                   Modell = lsDaten.Modell,
                                   T_GedrucktAm = _ResourcenManager["GedrucktAm"],
                                   GedrucktAm = DatumsHelper.Jetzt()
                                                            .ToString("dd.MM.yy HH:mm"),
                                   T_GebuchtAm = _ResourcenManager["GebuchtAm"],
                                   GebuchtAm = lsDaten.Buchungsdatum.ToString("dd.MM.yyyy"),
                                   T_ErstelltVon = _ResourcenManager["ErstellerVon"],
                                   T_BereitAb = _ResourcenManager["BereitAb"],
                                   T_Unterschrift = _ResourcenManager["Unterschrift"],
                                   T_VersandAm = _ResourcenManager["VersandAm"],
                                   T_EmpfangAm = _ResourcenManager["EmpfangAm"],
                                   T_VkSoll = _ResourcenManager["vksoll"],
                                   VkSoll =
                                       lsDaten.Groessen.OrderBy(g => g.PosRef).First()
                                              .VkSollChargeBrutto,
                                   T_VkAkt = _ResourcenManager["VkAkt"],
                                   VkAkt =
                                       lsDaten.Groessen.OrderBy(g => g.PosRef).First()
                                              .VkAktBrutto,
                                   T_Menge = _ResourcenManager["Menge"],
                                   Menge = lsDaten.Menge.ToString(CultureInfo.InvariantCulture),
                                   LieferscheinBarcode = string.Empty,
                                   FiliVon = lsDaten.VonFiliFili.ToString(),
                                   FiliAn = lsDaten.AnFiliFili.ToString(),
                                   BildnameString = lsDaten.BildName,
                                   FiliVonAn = string.Format("{0} ({1}) -> {2} ({3})",
                                                             lsDaten.VonFiliKurz.Trim(),
                                                             lsDaten.VonFiliFili,
                                                             lsDaten.AnFiliKurz.Trim(),
                                                             lsDaten.AnFiliFili),
                                   Art = lsDaten.Art
                               };

            // Order matters: _ErstelleGroessenUndMengen replaces lsDaten.Groessen on the input
            // object with a list sorted by PosRef, so the barcode and per-size steps below see the
            // sizes in that order.
            _ErstelleGroessenUndMengen(lieferschein, lsDaten);
            _ErstelleIposBarcode(lieferschein, lsDaten);
            _TrageMengeUndGroessenEin(lieferschein, lsDaten);

            return lieferschein;
        }

        private void _ErstelleIposBarcode(Lieferschein lieferschein,
                                          LieferscheinDaten lsDaten)
        {
            // After sorting, the first size has the lowest PosRef. With no sizes,
            // LieferscheinBarcode stays empty and Art.Barcode is not set.
            var minGroesse = lsDaten.Groessen.FirstOrDefault();
            if (minGroesse == null)
                return;

            var barcode = _ErstelleBarcodeAus(lsDaten, minGroesse.PosRef);

            // The note's own barcode reuses LieferscheinNummer, while Art.Barcode gets the
            // IposBarcode built from Mandant, KeyAgru, KeyAaus and the lowest PosRef.
            lieferschein.LieferscheinBarcode = lieferschein.LieferscheinNummer;
            lieferschein.Art.Barcode = barcode;
        }

        private string _ErstelleBarcodeAus(ILieferscheinDaten lsDaten,
                                           byte minPosRef)
        {
            var iposBarcode = new IposBarcode
                              {
                                  Mandant = _ServerParameter.Mandant,
                                  KeyAgru = lsDaten.KeyAgru,
                                  KeyAaus = lsDaten.KeyAaus,
                                  PosRef = minPosRef
                              };

            return iposBarcode.ErstelleBarcode();
        }

        private void _ErstelleGroessenUndMengen(Lieferschein lieferschein, LieferscheinDaten lsDaten)
        {
            // Reassigns the row's Groessen, which the later steps and a second call for a copy
            // rely on.
            lsDaten.Groessen = lsDaten.Groessen.OrderBy(g => g.PosRef).ToList();

            var minGroesse = lsDaten.Groessen.First();
            var maxGroesse = lsDaten.Groessen.Last();

            // Example: sizes '38' at PosRef 1 and '42' at PosRef 3 give the GroesseKurz label,
            // then 38, then 42, separated by spaces. These are the sizes with the lowest and
            // highest PosRef, not the smallest and largest values.
            lieferschein.Groessen = string.Format("{0} {1} {2}", _ResourcenManager["GroesseKurz"],
                                                  minGroesse.Groesse, maxGroesse.Groesse);

            lieferschein.Mengen = string.Format("{0} {1}", _ResourcenManager["Menge"], lsDaten.Menge);
        }

        private void _TrageMengeUndGroessenEin(Lieferschein lieferschein,
                                               LieferscheinDaten lsDaten)
        {
            // Writes each size, quantity and open quantity into the properties numbered after its
            // position; PadLeft makes the third size go to Groesse03, Menge03 and Offen03.
            for (var counter = 1; counter <= lsDaten.Groessen.Count; counter++)
            {
                _TrageGroesseEin("Groesse" + counter.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), lieferschein,
                                 lsDaten.Groessen[counter - 1].Groesse);

                _TrageMengeEin("Menge" + counter.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), lieferschein,
                               lsDaten.Groessen[counter - 1].Menge);

                _TrageOffeneMengeEin("Offen" + counter.ToString(CultureInfo.InvariantCulture).PadLeft(2, '0'), lieferschein,
                                     lsDaten.Groessen[counter - 1].MengeOffen);
            }
        }

        private void _TrageGroesseEin(string name, Lieferschein lieferschein, string groesse)
        {
            // Properties are looked up by name. If Lieferschein has no such writable property, the
            // value is silently dropped, so sizes beyond the declared properties are not printed.
            var groessenEigenschaft = _ErmittlePropertyFuer(name, lieferschein);

            if (groessenEigenschaft != null && groessenEigenschaft.CanWrite)
                groessenEigenschaft.SetValue(lieferschein, groesse, null);
        }

        private void _TrageMengeEin(string name, Lieferschein lieferschein, int menge)
        {
            var mengenEigenschaft = _ErmittlePropertyFuer(name, lieferschein);

            // Quantities are stored as invariant-culture strings, so the target property must be
            // of type string.
            if (mengenEigenschaft != null && mengenEigenschaft.CanWrite)
                mengenEigenschaft.SetValue(lieferschein, menge.ToString(CultureInfo.InvariantCulture), null);
        }

        private void _TrageOffeneMengeEin(string name, Lieferschein lieferschein, int menge)
        {
            var mengenEigenschaft = _ErmittlePropertyFuer(name, lieferschein);

            if (mengenEigenschaft != null && mengenEigenschaft.CanWrite)
                mengenEigenschaft.SetValue(lieferschein, menge.ToString(CultureInfo.InvariantCulture), null);
        }

        private PropertyInfo _ErmittlePropertyFuer(string name,
                                                   Lieferschein lieferschein)
        {
            // Only public instance properties are found, and the name must match exactly,
            // including case.
            return lieferschein.GetType()
                               .GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
        }
    }
}
