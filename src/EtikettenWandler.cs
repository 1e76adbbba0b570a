/*
 * Turns label records into the flat list of print entries for one label run. Wandle resets the
 * instance fields that hold a run's state and loads the sort elements, article format and
 * resources. It then stamps barcodes onto the records' articles and puts leading blank labels
 * first. Each record is passed through every sort element, and an element reporting a change
 * inserts fillers and change labels before the record's data label. Change labels get their counts
 * written back by index once their group ends, and every entry is then numbered in list order.
 * Concurrent calls on one instance would share these fields.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff.Druck;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Druck.Backend;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    /// <summary>Wandelt die übergebenen Etikettendaten in ein Objekt für den Druck um.</summary>
    public class EtikettenWandler : IEtikettenWandler
    {
        ///<summary>Standardkonstruktor</summary>
        public EtikettenWandler() : this(new EtikettenSortierElemementlistenErsteller(), new OptiImplementation()) { }

        /// <summary>Initialisiert ein neues Instanz des <see cref="EtikettenWandler"/> Objekts</summary>
        /// <param name="etikettenSortierElemementlistenErsteller">Implementierung für Erstellung der Sortierelemente für die Sortierung</param>
        /// <param name="optiService">Implementierung für die Ermittlung von Optikeys</param>
        public EtikettenWandler(IEtikettenSortierElemementlistenErsteller etikettenSortierElemementlistenErsteller, IOptiService optiService)
        {
            // Both dependencies are kept for the instance's life; the sort list and article format
            // are fetched through them again on every Wandle call.
            _EtikettenSortierElemementlistenErsteller = etikettenSortierElemementlistenErsteller;
            _OptiService = optiService;
        }

        /// <summary>Wandelt die übergebenene Etikettendaten in ein Objekt für den eigentlichen Etikettendruck um.</summary>
        /// <param name="serverParameter">Serverparameter</param>
        /// <param name="etikettenErgebnis">Etikettendaten</param>
        /// <param name="sortierung">Soritierschlüssel</param>
        /// <param name="anzahlLeereEtiketten">Anzahl leerer Etiketten am Anfang</param>
        public List<EtikettDruckDaten> Wandle(ServerParameter serverParameter, EtikettenErgebnis etikettenErgebnis, string sortierung, int anzahlLeereEtiketten)
        {
            // A new list each run, so a list returned by an earlier call is not touched by the
            // next one; null or empty input returns it empty before any settings are read.
            _Druckdaten = new List<EtikettDruckDaten>();
            if (etikettenErgebnis == null || etikettenErgebnis.Daten == null || !etikettenErgebnis.Daten.Any())
                return _Druckdaten;

            // Must come before the barcodes, because _ErstelleBarcodeAus reads the client number
            // from the _ServerParameter set here.
            _SetzeEinstellungen(serverParameter, sortierung);
            // Writes into the caller's records: each article's Barcode is set on the input objects
            // themselves.
            _ErzeugeBarCodesFuerArtikeldaten(etikettenErgebnis.Daten);
            // Leading blanks come first, so with 2 blanks the first change or data label lands at
            // index 2.
            _Druckdaten.AddRange(_ErzeugeLeerEtiketten(anzahlLeereEtiketten));

            // A null or empty sort list, including one left null by a failed settings load, gives
            // plain data labels with no fillers and no counts.
            if (_Sortliste == null || !_Sortliste.Any())
                return _ErstelleListeOhneTrennEtiketten(serverParameter, etikettenErgebnis, _Druckdaten);

            // Records are taken in the given order and elements compare only neighbours, so equal
            // values that are not adjacent start a new group each time.
            foreach (var etikettendaten in etikettenErgebnis.Daten)
            {
                // Every element is asked about every record, in list order, because
                // IstWertGeaendert also stores the new value; skipping one would leave an old
                // value behind and report a false change later. The element order is also the
                // order of the inserted fillers.
                foreach (var sortierElement in _Sortliste)
                {
                    if (sortierElement.IstWertGeaendert(etikettendaten))
                        _ErstelleEtikett(sortierElement, etikettendaten);
                }

                // The data label follows any fillers and change labels this record triggered.
                _Druckdaten.Add(_ErstelleDruckdaten(etikettendaten));
                // Both counters grow with each data label and reset only when their change label
                // gets its text, so each counts data labels since the last change label of its
                // kind. Trace with a branch change element and branches 1, 1, 2: change label at
                // 0, data at 1 and 2; branch 2 closes index 0 with count 2, adds its change label
                // at 3 and data at 4; after the loop index 3 gets count 1.
                _AnzahlArtikelEtiketten++;
                _AnzahlFilialenEtiketten++;
            }

            // The last open change label of each kind gets its text only after the loop, because
            // its count is complete only here. A position of -1 means no change label was made.
            if (_PosWechselArtikelVorher >= 0)
                _SetzeArtikelWechselText();
            if (_PosWechselFilialeVorher >= 0)
                _SetzeFilialWechselText();

            // Numbers every entry, blanks, fillers and change labels included, replacing the 0 the
            // leading blanks were created with.
            return _ErstelleEtikettenIndex(_Druckdaten);
        }

        /// <summary>
        /// Zero or negative counts give an empty list. Each blank has type Leer1 and is marked not
        /// to print.
        /// </summary>
        private IList<EtikettDruckDaten> _ErzeugeLeerEtiketten(int anzahlLeereEtiketten)
        {
            var liste = new List<EtikettDruckDaten>();
            if (anzahlLeereEtiketten > 0)
            {
                for (var i = 0; i < anzahlLeereEtiketten; i++)
                    liste.Add(new EtikettDruckDaten {EtikettDrucken = false, Ettyp = "Leer1", LaufendeNr = 0});
            }
            return liste;
        }

        private void _ErzeugeBarCodesFuerArtikeldaten(IList<Etikettendaten> etikettendaten)
        {
            // A null record list is skipped; Wandle has already returned for null or empty input.
            if (etikettendaten == null)
                return;
            // If no record has an article, barcodes are skipped. Records without an article get no
            // barcode.
            if (etikettendaten.All(ed => ed.Art == null))
                return;

            // Each barcode combines the client number, the record's KeyAgru and Pos_ref and the
            // article's KeyAaus.
            foreach (var daten in etikettendaten.Where(ed => ed.Art != null))
                daten.Art.Barcode = _ErstelleBarcodeAus(daten.KeyAgru, daten.Art.KeyAaus, daten.Pos_ref);
        }

        /// <summary>
        /// Example: two leading blanks and three data labels get 0 to 4. The list is numbered in
        /// place and then returned.
        /// </summary>
        private List<EtikettDruckDaten> _ErstelleEtikettenIndex(List<EtikettDruckDaten> liste)
        {
            var laufendeNummer = 0;
            foreach (var druckDaten in liste)
                druckDaten.LaufendeNr = laufendeNummer++;
            return liste;
        }

        private List<EtikettDruckDaten> _ErstelleListeOhneTrennEtiketten(ServerParameter serverParameter, EtikettenErgebnis etikettenErgebnis, IList<EtikettDruckDaten> druckDaten)
        {
            // _SetzeEinstellungen has set it already, before anything that can fail.
            _ServerParameter = serverParameter;
            // Data labels in input order only; no fillers are added and the counters stay
            // untouched.
            druckDaten.AddRange(etikettenErgebnis.Daten.Select(_ErstelleDruckdaten));
            // ToList gives a new list holding the same entries, so the result is not the
            // _Druckdaten instance itself.
            return _ErstelleEtikettenIndex(druckDaten.ToList());
        }

        private void _SetzeEinstellungen(ServerParameter serverParameter, string sortierung)
        {
            // Any failure is logged and not thrown. The server parameters and counters are set
            // first, and the sort list only after the resources that change labels need, so when
            // either one fails the labels are made without change labels.
            _ServerParameter = serverParameter;
            // Resetting positions to -1 and counts to 0 keeps the previous run's values from
            // pointing into the new list.
            _PosWechselArtikelVorher = -1;
            _PosWechselFilialeVorher = -1;
            _AnzahlArtikelEtiketten = 0;
            _AnzahlFilialenEtiketten = 0;
            _Sortliste = null;
            try
            {
                // The change texts are looked up in the caller's language; a null serverParameter
                // already fails here and ends in the catch.
                _ResourcenManager = WinWaResourcenManager.ErstelleResourcenManager(serverParameter.Sprache);
                _Sortliste = _EtikettenSortierElemementlistenErsteller.ErstelleListe(sortierung);
                // The article format is read last, so when only this lookup fails, the sort list
                // from the line before stays in use.
                _ArtikelFormatstring = _OptiService.HoleStringWert(serverParameter, Optikey.Ausgabeformat_Artikelnummer);
            }
            catch (Exception ex)
            {
                // A null serverParameter is logged with "###" in place of a user id.
                LogSchreiber.SchreibeLogEintrag(LogLevel.Error, "Fehler beim Ermitteln der Einstellungen für den Etiketenwandler.", serverParameter != null ? serverParameter.UserId : "###", "Ipos", ex);
                // Data and change labels then format the article number with an empty format
                // string.
                _ArtikelFormatstring = "";
            }
        }

        /// <summary>
        /// Adds the fillers the element asks for, then a change label only for the article and
        /// branch change keys; every other key adds fillers alone.
        /// </summary>
        private void _ErstelleEtikett(IEtikettenSortierElemement sortierElemement, Etikettendaten etikettendaten)
        {
            // Fillers go in the order Leer1, Leer2, page break, all ahead of any change label.
            // None of them is counted.
            if (sortierElemement.Leeretikett1Vorwerg)
                _Druckdaten.Add(new EtikettDruckDaten {EtikettDrucken = false, Ettyp = "Leer1"});
            if (sortierElemement.Leeretikett2Vorwerg)
                _Druckdaten.Add(new EtikettDruckDaten {EtikettDrucken = false, Ettyp = "Leer2"});
            if (sortierElemement.IstSeitenwechsel)
                _Druckdaten.Add(new EtikettDruckDaten {EtikettDrucken = false, Ettyp = "Seitenwechsel"});

            switch (sortierElemement.Key)
            {
                case Sortierkriterien.ArtikelEtikett:
                case Sortierkriterien.ArtikelEtikettDesc:
                    // The previous article change label, if there is one, is closed with its
                    // count before its position is overwritten.
                    if (_PosWechselArtikelVorher >= 0)
                        _SetzeArtikelWechselText();

                    // Count before Add is the index the new label gets. It stays valid because
                    // entries are only appended during a run.
                    _PosWechselArtikelVorher = _Druckdaten.Count;
                    _Druckdaten.Add(_ErstelleArtikelWechselEtikett(etikettendaten));
                    break;
                // Same steps for branch change labels, with their own position and counter, so
                // article and branch groups are closed independently.
                case Sortierkriterien.Filialwechseletikett:
                case Sortierkriterien.FilialwechseletikettDesc:
                    if (_PosWechselFilialeVorher >= 0)
                        _SetzeFilialWechselText();

                    _PosWechselFilialeVorher = _Druckdaten.Count;
                    _Druckdaten.Add(_ErstelleFilialWechselEtikett(etikettendaten));
                    break;
            }
        }

        /// <summary>
        /// Relies on _ServerParameter being set, which _SetzeEinstellungen does before the barcodes
        /// are made.
        /// </summary>
        private string _ErstelleBarcodeAus(int keyAgru, byte keyAaus, byte posRef)
        {
            var iposBarcode = new IposBarcode
            {
                Mandant = _ServerParameter.Mandant,
                KeyAgru = keyAgru,
                KeyAaus = keyAaus,
                PosRef = posRef
            };
            return iposBarcode.ErstelleBarcode();
        }

        private void _SetzeFilialWechselText()
        {
            // Takes the still-open change label by its stored index, writes the finished count
            // into it and resets the counter so the next branch group starts at zero.
            var filialwechsel = _Druckdaten[_PosWechselFilialeVorher];
            filialwechsel.AnzahlFilialen = _AnzahlFilialenEtiketten;
            // Built from the Filiale resource, the label's branch, the Menge resource and the
            // count.
            filialwechsel.WechselText = $"{_ResourcenManager["Filiale"]} {filialwechsel.Fili} {_ResourcenManager["Menge"]} {_AnzahlFilialenEtiketten}";
            _AnzahlFilialenEtiketten = 0;
        }

        private void _SetzeArtikelWechselText()
        {
            var artikelwechsel = _Druckdaten[_PosWechselArtikelVorher];
            artikelwechsel.AnzahlArtikel = _AnzahlArtikelEtiketten;
            // Uses the formatted Anr, supplier short name and order number copied onto the label
            // when it was created, plus the count.
            artikelwechsel.WechselText = $"{artikelwechsel.Anr} {_ResourcenManager["Menge"]} {_AnzahlArtikelEtiketten} {_ResourcenManager["Hersteller"]} {artikelwechsel.Lieferant} {_ResourcenManager["Herstellerartnr"]} {artikelwechsel.Bestell_Nr}";
            _AnzahlArtikelEtiketten = 0;
        }

        private EtikettDruckDaten _ErstelleFilialWechselEtikett(Etikettendaten etikettendaten)
        {
            // A change label starts as a full copy of the record's data and differs only in type,
            // flags and text; it is printed but not counted.
            var wechselEtikett = _ErstelleDruckdaten(etikettendaten);
            wechselEtikett.Ettyp = "Wechsel";
            wechselEtikett.WechselEtikett = true;
            wechselEtikett.EtikettDrucken = true;
            wechselEtikett.WechselText = $"{_ResourcenManager["Filiale"]} {etikettendaten.Fili}";
            return wechselEtikett;
        }

        private EtikettDruckDaten _ErstelleArtikelWechselEtikett(Etikettendaten etikettendaten)
        {
            var wechselEtikett = _ErstelleDruckdaten(etikettendaten);
            wechselEtikett.Ettyp = "Wechsel";
            wechselEtikett.WechselEtikett = true;
            wechselEtikett.EtikettDrucken = true;
            wechselEtikett.WechselText = $"{etikettendaten.Anr.FormatiereAus(_ArtikelFormatstring)} {_ResourcenManager["Hersteller"]} {etikettendaten.Lief_Kurz} {_ResourcenManager["Herstellerartnr"]}  {etikettendaten.Bestellnummer}";
            return wechselEtikett;
        }

        /// <summary>
        /// Every string passes through _SetzeString, so null becomes ""; prices, EgalisierungsNr,
        /// Picture and Art are passed over unchanged. KundenEtikett is true only when KundNummer is
        /// non-empty, and Anr is formatted with the article format read in _SetzeEinstellungen.
        /// </summary>
        private EtikettDruckDaten _ErstelleDruckdaten(IEtikettendaten etikettendaten)
        {
            return new EtikettDruckDaten
            {
                Sprache = _ServerParameter.Sprache,
                Warengruppe = _SetzeString(etikettendaten.Warengruppe),
                Warengruppe_Bez = _SetzeString(etikettendaten.Warengruppen_Bez),
                Saison = _SetzeString(etikettendaten.Saison),
                Saison_Bez = _SetzeString(etikettendaten.SaisonBez),
                Lagerplatz = _SetzeString(etikettendaten.Lagerplatz),
                Anr = _SetzeString(etikettendaten.Anr.FormatiereAus(_ArtikelFormatstring)),
                Fili = _SetzeString(etikettendaten.Fili),
                Fili_Bez = _SetzeString(etikettendaten.Fili_Kurz),
                Matchcode = _SetzeString(etikettendaten.Matchcode.ToString()),
                Bildname = _SetzeString(etikettendaten.Bild),
                Picture = etikettendaten.Picture,
                Groesse = _SetzeString(etikettendaten.Groesse),
                Groesse_US = _SetzeString(etikettendaten.Groesse_US),
                Groesse_UK = _SetzeString(etikettendaten.Groesse_UK),
                Groesse_EU = _SetzeString(etikettendaten.Groesse_EU),
                Vk_Akt = etikettendaten.Vk_akt,
                Vk_Akt_Euro = etikettendaten.Vk_akt_EUR,
                Vk_Akt_Fili = etikettendaten.Vk_akt_fili,
                Vk_Akt_Fili2 = etikettendaten.Vk_akt_fili2,
                Vk_Mond = etikettendaten.Vk_mond,
                Vk_Mond_Fili = etikettendaten.Vk_mond_fili,
                Vk_Mond_Fili2 = etikettendaten.Vk_mond_fili2,
                Vk_Soll = etikettendaten.Vk_soll,
                Vk_Soll_Fili = etikettendaten.Vk_soll_fili,
                Vk_Soll_Fili2 = etikettendaten.Vk_soll_fili2,
                Vk_Redu = etikettendaten.Vk_redu,
                Vk_Redu_Fili = etikettendaten.Vk_redu_fili,
                Vk_Redu_Fili2 = etikettendaten.Vk_redu_fili2,
                Barcodedaten = _SetzeString(etikettendaten.BarDaten),
                Code25Int = _SetzeString(etikettendaten.Code25int),
                FremdEan = _SetzeString(etikettendaten.FremdEan),
                Mand_Kurz = _SetzeString(etikettendaten.Mand_kurz),
                HausWaer = _SetzeString(etikettendaten.Hauswaer),
                FiliWaer = _SetzeString(etikettendaten.Filiwaer),
                FiliWaer2 = _SetzeString(etikettendaten.Filiwaer2),
                Waer2 = _SetzeString(etikettendaten.Waer2),
                EgalisierungsNr = etikettendaten.EgalisierungsNr,
                Bestell_Nr = _SetzeString(etikettendaten.Bestellnummer),
                Lieferant = _SetzeString(etikettendaten.Lief_Kurz),
                Lieferanten_Nr = _SetzeString(etikettendaten.Lief_lief),
                Farbe_Nr = _SetzeString(etikettendaten.Farbe),
                Farbe = _SetzeString(etikettendaten.Farbe_Bez),
                Material_Nr = _SetzeString(etikettendaten.Matr),
                Material = _SetzeString(etikettendaten.Matr_Bez),
                Form_Nr = _SetzeString(etikettendaten.Form),
                Form = _SetzeString(etikettendaten.Form_Bez),
                Absatz_Nr = _SetzeString(etikettendaten.Absatz),
                Absatz = _SetzeString(etikettendaten.Absatz_Bez),
                Sohle_Nr = _SetzeString(etikettendaten.Sohle),
                Sohle = _SetzeString(etikettendaten.Sohle_Bez),
                Futter_Nr = _SetzeString(etikettendaten.Futter),
                Futter = _SetzeString(etikettendaten.Futter_Bez),
                Weite_Nr = _SetzeString(etikettendaten.Weite),
                Weite = _SetzeString(etikettendaten.Weite_Bez),
                Lagernummer = _SetzeString(etikettendaten.LagerNum),
                LiefFarbe = _SetzeString(etikettendaten.Farb_Bez),
                LiefFarbe_Nr = _SetzeString(etikettendaten.Farb_Id),
                Trmk = _SetzeString(etikettendaten.Handelsmarke_Bez),
                Trmk_Nr = _SetzeString(etikettendaten.Handelsmarke),
                Model = _SetzeString(etikettendaten.Model),
                Ek_Brutto = etikettendaten.EBrutto,
                Ek_Netto = etikettendaten.EkNetto,
                Groessengang = _SetzeString(etikettendaten.Groessengang),
                Zugabetext = _SetzeString(etikettendaten.Zugabetext),
                LetzterWareneingang = _SetzeString(etikettendaten.LetzterWareneingang),
                EtikettDrucken = true,
                Ettyp = "Daten",
                SeitenwechselIndikator = 0,
                PrinterName = string.Empty,
                WechselEtikett = false,
                WechselText = string.Empty,
                Art = etikettendaten.Art,
                KundenEtikett = !string.IsNullOrEmpty(etikettendaten.KundNummer),
                KundenName = _SetzeString(etikettendaten.KundName),
                KundenNr = _SetzeString(etikettendaten.KundNummer),
                KundenOrt = _SetzeString(etikettendaten.KundOrt)
            };
        }

        private string _SetzeString(string text)
        {
            // Example: null and "" both give "", "abc" stays "abc".
            return string.IsNullOrEmpty(text) ? "" : text;
        }

        private readonly IEtikettenSortierElemementlistenErsteller _EtikettenSortierElemementlistenErsteller;
        private readonly IOptiService _OptiService;
        /// <summary>
        /// Null or empty means no change labels this run; set once per Wandle call.
        /// </summary>
        private List<IEtikettenSortierElemement> _Sortliste;
        private WinWaResourcenManager _ResourcenManager;
        private string _ArtikelFormatstring;
        private ServerParameter _ServerParameter;
        /// <summary>
        /// The list built in the current run; change labels are addressed by index into it until
        /// their text is set.
        /// </summary>
        private List<EtikettDruckDaten> _Druckdaten;
        /// <summary>
        /// Data labels since the last article change label; reset by _SetzeArtikelWechselText.
        /// </summary>
        private int _AnzahlArtikelEtiketten;
        /// <summary>
        /// Data labels since the last branch change label; reset by _SetzeFilialWechselText.
        /// </summary>
        private int _AnzahlFilialenEtiketten;
        /// <summary>
        /// Index of the article change label whose count is still open, or -1 while none has been
        /// made this run.
        /// </summary>
        private int _PosWechselArtikelVorher;
        /// <summary>
        /// Index of the open branch change label, or -1 while none has been made this run.
        /// </summary>
        private int _PosWechselFilialeVorher;
    }
}
