/*
 * Print jobs are handled as service operations that allow impersonation. For labels, records are
 * read per job number through the label-data service, which then builds print-order parameters;
 * the print-order service creates the orders, and on success the mapper marks the jobs as sent.
 * Delivery-note jobs follow the same path with their own order creation. Deleting jobs removes
 * their print orders first and the jobs only afterwards. Every public method catches exceptions
 * and turns them into a failed Ergebnis through the base handlers.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.ServiceModel;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using Operator = GlobaleDefinitionen.Operator;

namespace Implementationen
{
    public class DruckjobsImplementation : ImplementationenBasis<Druckjobs, IDruckjobsMapper>, IDruckjobsService
    {
        /// <summary>
        /// Creates and deletes print orders, and is called before job status changes or job
        /// deletion.
        /// </summary>
        private readonly IDruckauftragService _DruckauftragImplementation;
        /// <summary>
        /// Reads label records, builds print-order parameters and deletes label records.
        /// </summary>
        private readonly IDruckjobsEtikettenDatenService _DruckjobsEtikettenDatenImplementation;

        /// <summary>
        /// Wires the default mapper, print-order service and label-data service through the
        /// three-argument constructor.
        /// </summary>
        public DruckjobsImplementation() :
            this(new DruckjobsMapper(), new DruckauftragImplementation(),
                new DruckjobsEtikettenDatenImplementation())
        {
        }

        public DruckjobsImplementation(IDruckjobsMapper mapper,
            IDbSessionFactory sessionFactory) :
            base(mapper, sessionFactory)
        {
        }

        public DruckjobsImplementation(IDruckjobsMapper mapper,
            IDruckauftragService druckauftragService, IDruckjobsEtikettenDatenService druckjobsEtikettenDatenImplementation) :
            base(mapper)
        {
            _DruckauftragImplementation = druckauftragService;
            _DruckjobsEtikettenDatenImplementation = druckjobsEtikettenDatenImplementation;
        }

        /// <summary>
        ///     <see cref="IDruckjobsService.HoleEtikettenDaten" />
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis<ObservableCollection<DruckjobsEtikettenDaten>> HoleEtikettenDaten(ServerParameter serverParameter,
            int djobnummer)
        {
            try
            {
                // A single And criterion, deti_jobnr equal to djobnummer, selects every label
                // record of that one job.
                var filterkriterien = new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "deti_jobnr", djobnummer)
                };

                // The filtered records are wrapped unchanged in a successful result.
                return Ergebnis<ObservableCollection<DruckjobsEtikettenDaten>>.Erfolg(
                    _DruckjobsEtikettenDatenImplementation.HoleAlleFuerFilter(serverParameter, filterkriterien));
            }
            catch (System.Exception ex)
            {
                return _BehandleTypedException<ObservableCollection<DruckjobsEtikettenDaten>>(serverParameter, ex);
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis HoleDatenUndErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(
            ServerParameter serverParameter,
            List<int> djobnummern, int keyDsvr, string rechnerName, string reportName, int startEtikett,
            string sortierung)
        {
            try
            {
                // Errors are collected across jobs so that one failing job does not stop the
                // remaining ones.
                var fehlerObjekt = new FehlerObjekt();
                foreach (var djobnr in djobnummern)
                {
                    var filterkriterien = new List<Filterkriterium>
                    {
                        Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "deti_jobnr", djobnr)
                    };

                    var daten =
                        _DruckjobsEtikettenDatenImplementation.HoleAlleFuerFilter(serverParameter, filterkriterien);

                    // Records whose DjobEttyp is "LS" are left out, and all remaining records of
                    // the job are passed on together.
                    var nichtLs = daten.Where(x => x.DjobEttyp != "LS").ToList();
                    var djobUndDeti = nichtLs.FirstOrDefault();

                    // A job with no records, or only "LS" records, is skipped without an error.
                    if (djobUndDeti == null) continue;
                    // The layout dictionary holds one entry, taken from the first remaining
                    // record: its job number mapped to its label type. A null report name becomes
                    // an empty string.
                    var druckParameter = new DruckauftragParameterEtikett
                    {
                        DruckjobsMitLayout =
                            new Dictionary<int, string> { { djobUndDeti.DjobNr, djobUndDeti.DjobEttyp } },
                        KeyDsvr = keyDsvr,
                        RechnerName = rechnerName,
                        ReportName = reportName ?? string.Empty,
                        StartEtikett = startEtikett,
                        Sortierung = sortierung
                    };

                    // Each job runs the full two-stage path with its own parameters, so orders and
                    // status changes for earlier jobs are already done when a later job fails.
                    var ergebnis =
                        ErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(serverParameter, nichtLs, druckParameter);
                    if (ergebnis.Fehlerhaft())
                        fehlerObjekt.AddRange(ergebnis.Fehler);
                }

                // Collected errors are thrown and then converted by the catch below. For example,
                // with jobs 5, 6 and 7 where only 6 fails, jobs 5 and 7 are processed but the
                // caller gets a failure.
                if (fehlerObjekt.HatFehler())
                    throw new ErgebnisUnerwarteterFehler(fehlerObjekt);
                return Ergebnis.Erfolg();
            }
            catch (System.Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis LoescheEtikettenDaten(ServerParameter serverParameter,
            IEnumerable<DruckjobsEtikettenDaten> etikettenListe, int jobNr)
        {
            try
            {
                // This wrapper adds only the conversion of exceptions that escape the delegate.
                return _DruckjobsEtikettenDatenImplementation.LoescheEtikettenDaten(serverParameter, etikettenListe,
                    jobNr);
            }
            catch (System.Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis ErzeugeNeueDruckJobsUndAuftraegeFuerEtiketten(ServerParameter serverParameter,
            IEnumerable<DruckjobsEtikettenDaten> etiketten,
            DruckauftragParameterEtikett druckParameter)
        {
            try
            {
                // First stage: the label-data service builds the print-order parameter. Only when
                // it succeeds does its content go to ErzeugeDruckauftraegeFuerEtiketten; otherwise
                // its errors are returned and no order is created.
                var ergebnis =
                    _DruckjobsEtikettenDatenImplementation.ErzeugeDruckauftraegeFuerEtiketten(serverParameter, etiketten,
                        druckParameter);
                return ergebnis.Erfolgreich() ? ErzeugeDruckauftraegeFuerEtiketten(serverParameter, ergebnis.Inhalt) :
                    Ergebnis.Fehlschlag(ergebnis.Fehler);
            }
            catch (System.Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis ErzeugeDruckauftraegeFuerEtiketten(ServerParameter serverParameter,
            DruckauftragParameterEtikett druckParameter)
        {
            try
            {
                // Throws ErgebnisFehler when DruckjobsMitLayout has no keys. The catch below turns
                // it into a failure before any order is attempted.
                _PruefeListeDjobnummer(druckParameter.DruckjobsMitLayout.Select(x => x.Key));

                var ergebnisDruckauftrag = _DruckauftragImplementation.ErzeugeDruckauftrag(serverParameter,
                    druckParameter);
                // Status DruckeAnAmsGesendet is set for every key of DruckjobsMitLayout, but only
                // after the print order succeeded. A failed order result is returned unchanged and
                // the status stays as it was.
                return ergebnisDruckauftrag.Erfolgreich() ? (Mapper.SetzeDruckjobStatus(serverParameter,
                    druckParameter.DruckjobsMitLayout.Select(x => x.Key).ToList(), (int)Druckjobstatus.DruckeAnAmsGesendet)) : ergebnisDruckauftrag;
            }
            catch (System.Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis ErzeugeDruckauftraegeFuerLieferscheine(ServerParameter serverParameter,
            DruckauftragParameterLieferschein druckParameter)
        {
            try
            {
                // Same order of steps as for labels: key check, order creation, then status update
                // only on success.
                _PruefeListeDjobnummer(druckParameter.DruckjobsMitLayout.Select(x => x.Key));
                var ergebnisDruckauftrag =
                    _DruckauftragImplementation.ErzeugeDruckauftragFuerLieferscheine(serverParameter, druckParameter);
                return ergebnisDruckauftrag.Erfolgreich() ?
                    Mapper.SetzeDruckjobStatus(serverParameter, druckParameter.DruckjobsMitLayout.Select(x => x.Key).ToList(),
                        (int)Druckjobstatus.DruckeAnAmsGesendet) : ergebnisDruckauftrag;
            }
            catch (System.Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        /// <summary>
        ///     <see cref="IDruckjobsService.SetzeDruckauftragStatus(ServerParameter,System.Collections.Generic.IList{int},int)" />
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis SetzeDruckauftragStatus(ServerParameter serverParameter, IList<int> listeDjobnummer, int status)
        {
            try
            {
                // An empty list is rejected before the mapper is called.
                _PruefeListeDjobnummer(listeDjobnummer);
                return Mapper.SetzeDruckjobStatus(serverParameter, listeDjobnummer, status);
            }
            catch (System.Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        /// <summary>
        ///     <see cref="IDruckjobsService.LoescheDruckjobs(ServerParameter,System.Collections.Generic.IList{int})" />
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis LoescheDruckjobs(ServerParameter serverParameter, IList<int> listeDjobnummer)
        {
            try
            {
                // Print orders of the jobs are removed before the jobs themselves. The jobs are
                // deleted only if that step succeeds, so a failure leaves the jobs in place.
                var ergebnis = _DruckauftragImplementation.LoescheDruckauftraegeAnhandDjobNummer(serverParameter,
                    listeDjobnummer);

                return ergebnis.Erfolgreich() ? Mapper.LoescheDruckjobs(serverParameter, listeDjobnummer) : ergebnis;
            }
            catch (System.Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        /// <summary>
        /// <see cref="IDruckjobsService.HoleDruckjobs"/>
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis<ObservableCollection<Druckjobs>> HoleDruckjobs(ServerParameter serverParameter,
            DruckjobFilterParameter filterParameter)
        {
            try
            {
                // Every criterion is optional and combined with And. With no criteria, only the
                // fixed restrictions of the mapper call apply.
                var filterkriterien = new List<Filterkriterium>();

                if (filterParameter.UserId != null)
                    filterkriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich,
                        "djob_userid",
                        filterParameter.UserId));

                // The lower date bound goes through SetzeZeitAufTagesAnfang and the upper one
                // through SetzeZeitAufTagesEnde, applied to djob_datum with GroesserGleich and
                // KleinerGleich.
                if (filterParameter.DatumVon != null)
                    filterkriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und,
                        Operator.GroesserGleich, "djob_datum",
                        filterParameter.DatumVon.Value.SetzeZeitAufTagesAnfang()));

                if (filterParameter.DatumBis != null)
                    filterkriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und,
                        Operator.KleinerGleich, "djob_datum",
                        filterParameter.DatumBis.Value.SetzeZeitAufTagesEnde()));

                // Open status filters on Startklar; without this flag, jobs of every status are
                // returned.
                if (filterParameter.StatusOffen)
                    filterkriterien.Add(Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich,
                        "djob_status", (int)DjobStatusEnum.Startklar));

                // Besides the criteria, the mapper receives djobart.Etiketten and djobstyp.Eigen
                // as ints, so the query is always limited to those values.
                return Mapper.HoleAlleFuerFilter(serverParameter, filterkriterien, (int)djobart.Etiketten,
                    (int)djobstyp.Eigen);
            }
            catch (System.Exception ex)
            {
                return _BehandleTypedException<ObservableCollection<Druckjobs>>(serverParameter, ex);
            }
        }

        /// <summary>
        /// Throws ErgebnisFehler with the resource text EsWurdenKeineDruckjobsAusgewaehlt when the
        /// sequence has no elements, according to HatElemente.
        /// </summary>
        private void _PruefeListeDjobnummer(IEnumerable<int> listeDjobnummer)
        {
            if (!listeDjobnummer.HatElemente()) throw new ErgebnisFehler(StaticsResourcen.Resourcen["EsWurdenKeineDruckjobsAusgewaehlt"]);
        }
    }
}
