/*
 * Loads label print data for a print job and fills in customer number, name and place for labels
 * that carry a customer key. HoleFuer works through a fixed chain of private steps that
 * communicate through instance fields. The parameters are checked and stored, then a sort option
 * and the print job record are read, label parameters are built from them, and only then is the
 * label data retriever run and its rows turned into print records. HoleEtikettenDatenFuer skips
 * the job lookup and runs a caller-supplied statement instead. Because each call overwrites the
 * stored fields, one instance carries state from its latest call.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using Implementationen.Interfaces;

namespace Implementationen
{

    public class EtikettDruckDatenImplementation : ImplementationenBasis<EtikettDruckDaten, IEtikettDruckDatenMapper>, IEtikettDruckDatenService
    {
        private readonly IEtikettenDatenErmittler _EtikettenDatenErmittler;
        private readonly IOptiService _OptiImplementation;
        private readonly IDjobService _DjobImplementation;
        private readonly IKundenadressenService _KundenadressenService;
        /// <summary>
        /// Per-call state written by the _Pruefe and _Hole steps and read by the later steps;
        /// HoleEtikettenDatenFuer refreshes only _ServerParameter.
        /// </summary>
        private ServerParameter _ServerParameter;
        private EtikettenDruckParameter _EtikettenDruckParameter;
        private EtikettenParameter _EtikettenParameter;
        private Byte _Sortierung;
        private Djob _Djob;

        /// <summary>
        /// Builds concrete mapper, retriever, option, job and customer-address implementations.
        /// </summary>
        public EtikettDruckDatenImplementation()
            : this(new EtikettDruckDatenMapper(), new EtikettenDatenErmittler(), new OptiImplementation(), new DjobImplementation(),new KundenadressenImplementation())
        {
        }

        public EtikettDruckDatenImplementation(IEtikettDruckDatenMapper mapper, IEtikettenDatenErmittler etikettenDatenErmittler, IOptiService optiImplementation, IDjobService djobImplementation, IKundenadressenService kunde)
            : base(mapper)
        {
            _EtikettenDatenErmittler = etikettenDatenErmittler;
            _OptiImplementation = optiImplementation;
            _DjobImplementation = djobImplementation;
            this._KundenadressenService = kunde;
        }

        public EtikettDruckDatenImplementation(IEtikettDruckDatenMapper mapper, IDbSessionFactory sessionFactory, IEtikettenDatenErmittler etikettenDatenErmittler, IOptiService optiImplementation, IDjobService djobImplementation, IKundenadressenService kunde)
            : base(mapper, sessionFactory)
        {
            _EtikettenDatenErmittler = etikettenDatenErmittler;
            _OptiImplementation = optiImplementation;
            _DjobImplementation = djobImplementation;
            this._KundenadressenService = kunde;
        }

        #region Overrides of ImplementationenBasis<EtikettDruckDaten,EtikettDruckDatenMapper>
        public override void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            // With a null access object nothing is initialized, neither the base nor any of the
            // four dependencies.
            if (dbZugriff == null)
            {
                return;
            }
            
            base.InitialisiereImplementation(dbZugriff);

            // The retriever and the three services each get the same access object as the base.
            _EtikettenDatenErmittler.InitialisiereAusfuehrer(dbZugriff);
            _OptiImplementation.InitialisiereImplementation(dbZugriff);
            _DjobImplementation.InitialisiereImplementation(dbZugriff);
            _KundenadressenService.InitialisiereImplementation(dbZugriff);
            
        }
        #endregion

        #region Implementation of IEtikettDruckDatenService

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public ObservableCollection<EtikettDruckDaten> HoleFuer(ServerParameter serverParameter, EtikettenDruckParameter etikettenDruckParameter)
        {
            // Order matters: the checks store _ServerParameter and _EtikettenDruckParameter,
            // _HoleSortierung and _HoleDruckJob read them, and _ErstelleParameter needs
            // _Sortierung from the step before.
            _PruefeParameter(serverParameter, etikettenDruckParameter);
            _HoleSortierung();
            _HoleDruckJob();
            _ErstelleParameter();

            var ergebnis = _EtikettenDatenErmittler.Execute(_ServerParameter, _EtikettenParameter);
            var daten = ergebnis.Daten;

            // Customer data is written into the retrieved rows before they are copied into print
            // records, so the customer fields reach _ErstelleEtikettDruckDaten.
            if (daten != null)
                _ErmittelKunden(daten);

            return _ErstellListe(ergebnis.Daten);
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public EtikettenErgebnis HoleEtikettenDatenFuer(ServerParameter serverParameter, EtikettenParameter etikettenParameter, string sqlStatement)
        {
            _PruefeServerParameter(serverParameter);

            // The statement comes from the caller; only the server parameter is checked and
            // stored, while the label parameters are passed through as given.
            var ergebnis = _EtikettenDatenErmittler.Execute(_ServerParameter, etikettenParameter, sqlStatement);
            var daten = ergebnis == null ? null : ergebnis.Daten;

            if (daten != null)
                _ErmittelKunden(daten);

            // The result is returned as the retriever produced it, including null, with customer
            // fields filled in on its rows.
            return ergebnis;
        }

        private void _ErmittelKunden(IEnumerable<Etikettendaten> daten)
        {
            // Rows whose KeyKund is null or -1 are left without customer data. The query is
            // deferred, so it is evaluated again by Any, by the address lookup and by the loop.
            var kundenEtiketts = daten.Where(x => x.KeyKund != -1 && x.KeyKund != null);
            if (!kundenEtiketts.Any())
                return;

            var kundenAdressliste = _ErmittelKundenadressen(kundenEtiketts);

            // Rows whose customer has no loaded address record are skipped; rows whose customer
            // has no address with adre_ansart 1 keep the customer number but get no name or place.
            foreach (var etikett in kundenEtiketts)
            {
                var dKunde = kundenAdressliste.FirstOrDefault(x => x.Kundendaten.kund_key_kund == etikett.KeyKund);
                if (dKunde == null)
                    continue;

                etikett.KundNummer = dKunde.Kundendaten.kund_kund.ToString();
                var adresse = dKunde.Adressen.FirstOrDefault(x => x.adre_ansart == 1);
                if (adresse == null)
                    continue;

                etikett.KundOrt = adresse.adre_ort;
                // The name falls back to adre_firma when adre_name1 is null or empty.
                etikett.KundName = string.IsNullOrEmpty(adresse.adre_name1) ? adresse.adre_firma : adresse.adre_name1;
            }
        }

        private ObservableCollection<Kundenadressen> _ErmittelKundenadressen(IEnumerable<Etikettendaten> liste)
        {
            // Builds a comma-separated key list for an IN filter; keys 5, 7 and 5 give the filter
            // value "5,7" because duplicates are dropped first.
            var kundenListe = liste.Select(x => x.KeyKund.ToString()).Distinct().ToList();
            string kundenFilter = string.Empty;

            foreach (string kunde in kundenListe)
            {
                if (!string.IsNullOrEmpty(kundenFilter))
                    kundenFilter += ",";

                kundenFilter += kunde;
            }
            var filter = Filterkriterium.FilterkriterienFuer(Filtertyp.Kunde, Operator.SelectIn, "kund_key_kund", kundenFilter);

            // Uses the server parameter stored by the calling public method.
            return _KundenadressenService.LadeAlleFuerFilter(_ServerParameter, filter);
        }

        private void _HoleDruckJob()
        {
            // Cleared first so a lookup with no result list leaves null rather than the job from
            // an earlier call; when several jobs match, the first one is used.
            _Djob = null;
            var filter = _ErstellDJobFilter();
            var druckJobliste = _DjobImplementation.HoleAlleFuerFilter(_ServerParameter, filter);

            if (druckJobliste == null)
                return;

            _Djob = druckJobliste.FirstOrDefault();
        }

        private IList<Filterkriterium> _ErstellDJobFilter()
        {
            return new List<Filterkriterium>
            {
                new Filterkriterium
                {
                    // Matches print jobs whose djob_jobnr equals the job number from the stored
                    // print parameters.
                    Tabellenfeld = "djob_jobnr",
                    Operator = Operator.Gleich,
                    Wert = _EtikettenDruckParameter.JobNr
                }
            };

        }

        private ObservableCollection<EtikettDruckDaten> _ErstellListe(IList<Etikettendaten> daten)
        {
            var etikettDruckDatenListe = new ObservableCollection<EtikettDruckDaten>();

            // A null or empty row list gives an empty collection, never null.
            if (daten != null && daten.Any())
            {
                foreach (var etikett in daten)
                    etikettDruckDatenListe.Add(_ErstelleEtikettDruckDaten(etikett));
            }
            return etikettDruckDatenListe;
        }

        private void _HoleSortierung()
        {
            // Reads option 125 with a default of 1 and narrows it to a byte for the label
            // parameters.
            _Sortierung = (Byte)_OptiImplementation.HoleIntWertMitDefault(_ServerParameter, 125, 1);
        }

        private void _PruefeParameter(ServerParameter serverParameter, EtikettenDruckParameter etikettenDruckParameter)
        {
            _PruefeServerParameter(serverParameter);
            _PruefeEtikettenDruckParameter(etikettenDruckParameter);
        }

        private void _PruefeServerParameter(ServerParameter serverParameter)
        {
            // Throws before storing, so a null argument leaves the previously stored value in
            // place.
            if (serverParameter == null)
                throw new ArgumentNullException("serverParameter");

            _ServerParameter = serverParameter;
        }

        private void _PruefeEtikettenDruckParameter(EtikettenDruckParameter etikettenDruckParameter)
        {
            if (etikettenDruckParameter == null)
                throw new ArgumentNullException("etikettenDruckParameter");

            _EtikettenDruckParameter = etikettenDruckParameter;
        }

        private void _ErstelleParameter()
        {
            _EtikettenParameter = new EtikettenParameter
            {
                JobNr = _EtikettenDruckParameter.JobNr,
                Sprache = _ServerParameter.Sprache,
                Sortierung = _Sortierung,
                Filiale = null
            };
        }

        private EtikettDruckDaten _ErstelleEtikettDruckDaten(Etikettendaten daten)
        {
            // Copies one retrieved row into a print record. Every record is marked for printing
            // and takes label type, page change indicator and printer name from the job record
            // found by _HoleDruckJob. It is flagged as a customer label exactly when a customer
            // number was filled in.
            return new EtikettDruckDaten
            {
                Warengruppe = daten.Warengruppe,
                Warengruppe_Bez = daten.Warengruppen_Bez,
                Saison = daten.Saison,
                Saison_Bez = daten.SaisonBez,
                Anr = daten.Anr,
                Fili = daten.Fili,
                Matchcode = daten.Matchcode.ToString(),
                Bildname = daten.Bild,
                Groesse = daten.Groesse,
                Vk_Akt = daten.Vk_akt,
                Vk_Akt_Fili = daten.Vk_akt_fili,
                Vk_Akt_Fili2 = daten.Vk_akt_fili2,
                Vk_Akt_Euro = daten.Vk_akt_EUR,
                Vk_Mond = daten.Vk_mond,
                Vk_Mond_Fili = daten.Vk_mond_fili,
                Vk_Mond_Fili2 = daten.Vk_mond_fili2,
                Vk_Soll = daten.Vk_soll,
                Vk_Soll_Fili = daten.Vk_soll_fili,
                Vk_Soll_Fili2 = daten.Vk_soll_fili2,
                Vk_Redu = daten.Vk_redu,
                Vk_Redu_Fili = daten.Vk_redu_fili,
                Vk_Redu_Fili2 = daten.Vk_redu_fili2,
                Barcodedaten = daten.BarDaten,
                Code25Int = daten.Code25int,
                Mand_Kurz = daten.Mand_kurz,
                HausWaer = daten.Hauswaer,
                FiliWaer = daten.Filiwaer,
                FiliWaer2 = daten.Filiwaer2,
                Waer2 = daten.Waer2,
                Bestell_Nr = daten.Bestellnummer,
                Lieferant = daten.Lief_Kurz,
                Farbe_Nr = daten.Farbe,
                EtikettDrucken = true,
                Ettyp = _Djob.djob_ettyp,
                SeitenwechselIndikator = _Djob.djob_druck_typ,
                PrinterName = _Djob.djob_printername,
                Trmk = daten.Handelsmarke,
                Groessengang = daten.Groessengang,
                KundenEtikett = !string.IsNullOrEmpty(daten.KundNummer),
                KundenName = daten.KundName,
                KundenNr = daten.KundNummer,
                KundenOrt = daten.KundOrt
            };
        }
        #endregion
    }
}
