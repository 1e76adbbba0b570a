/*
 * Creates, reads and removes print jobs (Dauf records) for label and delivery-note printing, and
 * keeps the related Djob rows in step. The two creation methods first resolve which report layout
 * (Dsvr key) each job uses. They then build one Dauf plus one settings record per entry of the
 * job-to-layout dictionary: Daee for labels, Dale for delivery notes. All Dauf records are saved
 * before any settings record, and the settings are saved only if that first save succeeded. The
 * completion and deletion methods remove Dauf rows first, then update, delete or reset the
 * matching Djob rows. Every service method turns exceptions into an Ergebnis through the base
 * class handlers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex.Datenzugriff;
using ElvoNex.GlobaleDefinitionen;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using Djob = GlobaleDefinitionen.Djob;
using System.Collections.ObjectModel;
using System.ServiceModel;

namespace Implementationen
{
    /// <summary>
    /// The base class supplies the Mapper property used for Dauf reads, deletes and status changes,
    /// and the _BehandleException and _BehandleTypedException handlers that each service method
    /// uses in its catch block.
    /// </summary>
    public class DruckauftragImplementation : ImplementationenBasis<Druckauftrag, IDruckauftragMapper>, IDruckauftragService, IImplementation<Druckauftrag>
    {
        #region Felder

        /// <summary>
        /// Collaborators are assigned only by the injecting constructor. The constructor taking a
        /// session factory leaves them all unset, so methods that reach any of them need one of the
        /// other two constructors.
        /// </summary>
        private readonly ISchluesselGeneratorBasis _SchluesselGenerator;
        private readonly IDaufMapper _DaufMapper;
        private readonly IDjobMapper _DjobMapper;
        private readonly IEtikettenReportdatenErmittler _EtikettenDatenErmittler;
        private readonly ILieferscheineReportdatenErmittler _LieferscheinReportdatenErmittler;
        private readonly IDaufService _DaufImplementation;
        private readonly IDaleService _DaleImplementation;
        private readonly IDaeeService _DaeeImplementation;
        private readonly IDruckjobsEtikettenDatenService _DruckjobsEtikettenDatenImplementation;
        private readonly IDsvrSucheImplementation _DsvrSucheImplementation;

        #endregion

        #region Ctor

        /// <summary>
        /// Chains to the injecting constructor, supplying a new concrete instance for every
        /// collaborator.
        /// </summary>
        public DruckauftragImplementation()
            : this(new DruckauftragMapper(),
            new DaufMapper(),
            new DjobMapper(),
            new EtikettenReportdatenErmittler(),
            new LieferscheineReportdatenErmittler(),
            new SchluesselGeneratorBasis(),
            new DaufImplementation(),
            new DaleImplementation(),
            new DaeeImplementation(),
            new DruckjobsEtikettenDatenImplementation(),
            new DsvrSucheImplementation())
        {
        }

        /// <summary>
        /// Only passes the mapper and session factory to the base class and assigns none of the
        /// fields below.
        /// </summary>
        public DruckauftragImplementation(IDruckauftragMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        {
        }

        /// <summary>
        /// Standardkonstruktor mit injizierten Objekten
        /// </summary>
        public DruckauftragImplementation(IDruckauftragMapper mapper,
            IDaufMapper daufMapper,
            IDjobMapper djobMapper,
            IEtikettenReportdatenErmittler etikettenDatenErmittler,
            ILieferscheineReportdatenErmittler lieferscheinReportdatenErmittler,            
            ISchluesselGeneratorBasis schluesselGenerator,
            IDaufService daufService,
            IDaleService daleService,
            IDaeeService daeeService,
            IDruckjobsEtikettenDatenService druckjobsEtikettenDatenService,
            IDsvrSucheImplementation dsvrSucheImplementation)
            : base(mapper)
        {
            _DaufMapper = daufMapper;
            _DjobMapper = djobMapper;
            _EtikettenDatenErmittler = etikettenDatenErmittler;
            _LieferscheinReportdatenErmittler = lieferscheinReportdatenErmittler;
            _SchluesselGenerator = schluesselGenerator;
            _DaufImplementation = daufService;
            _DaleImplementation = daleService;
            _DaeeImplementation = daeeService;
            _DruckjobsEtikettenDatenImplementation = druckjobsEtikettenDatenService;
            _DsvrSucheImplementation = dsvrSucheImplementation;
        }

        #endregion


        #region IDruckauftragService

        /// <summary>
        /// Creates one label print job per entry of DruckjobsMitLayout, whose key is the job number
        /// and whose value is the layout name. Each job gets a Daee settings record sharing its
        /// Dauf key.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis ErzeugeDruckauftrag(ServerParameter serverParameter, ElvoNex.Datenzugriff.DruckauftragParameterEtikett druckauftragParameter)
        {
            try
            {
                // hole ggf den key des DRUCKReportVers
                var ergebnisDruckLayoutPruefung = _ErmittleVorhandeneDruckLayouts(serverParameter, druckauftragParameter.KeyDsvr, druckauftragParameter.DruckjobsMitLayout, druckauftragParameter.RechnerName, GruppierungsebeneTyp.EtikettenLayout);

                // The records are only collected here. Nothing is written until the loop has
                // produced a key and settings for every entry, so a failing layout lookup stops
                // the call before any save.
                var daufListe = new List<Dauf>();
                var daeeListe = new List<Daee>();

                foreach (var druckjobsMitLayout in druckauftragParameter.DruckjobsMitLayout)
                {
                    // With a nonzero KeyDsvr every job uses that key; otherwise the layout list
                    // fetched above is searched for the job's own layout name.
                    var keyDsvr = _ErmittleKeyDsvr(druckauftragParameter.KeyDsvr, druckauftragParameter.RechnerName, druckjobsMitLayout.Value, ergebnisDruckLayoutPruefung);
                    var dauf = _ErstelleDruckauftrag(serverParameter, keyDsvr, druckjobsMitLayout.Key, DjobDrucktypEnum.Etikettendruck, druckauftragParameter.DirektDruck);
                    var daee = _ErstelleDruckeinstellungFuerEtikett(serverParameter, dauf.dauf_key_dauf, druckauftragParameter.Sortierung, druckauftragParameter.StartEtikett);

                    daufListe.Add(dauf);
                    daeeListe.Add(daee);
                }

                // Dauf rows are saved before the Daee rows that reference their keys. If the Dauf
                // save reports errors, the settings are skipped entirely.
                var erg = _DaufImplementation.SpeichereListe(serverParameter, daufListe);

                if (!erg.HatFehler())
                    erg.AddRange(_DaeeImplementation.SpeichereListe(serverParameter, daeeListe));

                // Any error in the combined result becomes a generic unexpected error with an
                // empty message, so the individual messages collected in erg are not passed to the
                // caller.
                return erg.HatFehler() ? Ergebnis.UnerwarteterFehler(string.Empty) : Ergebnis.Erfolg();
            }
            catch (Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        /// <summary>
        /// Resolves the Dsvr key for one job. A nonzero key passed in wins, and druckLayouts may
        /// then be null because it is never touched. Otherwise the first row whose computer name
        /// and report name match case-insensitively is used. For example, "PC01" and "Etikett"
        /// match a row holding "pc01" and "ETIKETT". First throws when nothing matches, and a null
        /// reportName throws at ToLower; the caller's catch turns both into an error result.
        /// </summary>
        private int _ErmittleKeyDsvr(int keyDsvr, string rechnerName, string reportName, ObservableCollection<DsvrSuche> druckLayouts)
        {
            if (keyDsvr != 0)
                return keyDsvr;

            rechnerName = rechnerName.ToLower();
            reportName = reportName.ToLower();

            return druckLayouts.First(x => x.dsvr_rechnername.ToLower() == rechnerName && x.dsvr_reportname.ToLower() == reportName).dsvr_key_dsvr;
        }

        /// <summary>
        /// Returns null when a fixed Dsvr key was given, since no lookup is then needed. Otherwise
        /// it fetches the Dsvr rows for the distinct, non-empty layout names and returns them only
        /// if one row came back per name. A failed search throws ErgebnisUnerwarteterFehler, and
        /// missing layouts throw ErgebnisFehler; both end in the calling method's catch block.
        /// </summary>
        private ObservableCollection<DsvrSuche> _ErmittleVorhandeneDruckLayouts(ServerParameter serverParameter, int keyDsvr, Dictionary<int, string> druckjobsMitLayout, string rechnerName, GruppierungsebeneTyp gruppierungsebeneTyp)
        {
            if (keyDsvr != 0) return null;

            // Distinct matters for the count check below. Three jobs using "A", "A" and "B" give
            // two declared names, so two result rows count as complete.
            var declaredLayouts = druckjobsMitLayout.Select(x => x.Value).Where(x => !string.IsNullOrEmpty(x)).Distinct().ToList();

            var reportErgebnis = _DsvrSucheImplementation.HoleSuchergebnisFuer(serverParameter, rechnerName, declaredLayouts, gruppierungsebeneTyp);

            if (reportErgebnis == null || !reportErgebnis.Erfolgreich())
                throw new ErgebnisUnerwarteterFehler("Fehler in DruckauftragImplementation - _PruefeDruckLayout. Fehler beim Auslesen des Drucklayouts.");

            // Auf vorhandene Layouts prüfen
            if (reportErgebnis.Inhalt.Count == declaredLayouts.Count)
                return reportErgebnis.Inhalt;

            // Lists the declared names with no exactly matching report name, using case-sensitive
            // Contains. For example, declared {"A","B"} with one returned row for "A" reports "B",
            // one name per line in the resource message.
            var layoutsNichtVorhanden = declaredLayouts.Where(x => !reportErgebnis.Inhalt.Select(y => y.dsvr_reportname).Contains(x)).ToList();

            throw new ErgebnisFehler(string.Format(StaticsResourcen.Resourcen["DruckjobsFehlendeLayoutsAufDemRechner"], rechnerName, string.Join(Environment.NewLine, layoutsNichtVorhanden)));
        }

        /// <summary>
        /// Draws a fresh key from the "dauf" sequence on every call, so each job in a batch gets
        /// its own Dauf key. The key is known before saving so the settings record can point to it.
        /// The initial status is the byte value of DjobStatusEnum.DruckauftragAngelegt.
        /// </summary>
        private Dauf _ErstelleDruckauftrag(ServerParameter serverParameter, int keyDsvr, int jobNr, DjobDrucktypEnum druckTyp, bool direktdruck)
        {
            int keyDauf = _SchluesselGenerator.HoleSchluesselFuer(serverParameter, "dauf");
            return new Dauf
            {
                Status = ElementStatus.Neu,
                dauf_mandant = serverParameter.Mandant,
                dauf_key_dauf = keyDauf,
                dauf_key_dsvr = keyDsvr,
                dauf_jobnr = jobNr,
                dauf_anlagedatum = DatumsHelper.Jetzt(),
                dauf_status = (byte)DjobStatusEnum.DruckauftragAngelegt,
                dauf_editor = serverParameter.Editor,
                dauf_editdat = DatumsHelper.Jetzt(),
                dauf_direktdruck = direktdruck
            };
        }

        /// <summary>
        /// Builds the label settings for one Dauf key. The start label is stored as a byte, so only
        /// values from 0 to 255 fit.
        /// </summary>
        private Daee _ErstelleDruckeinstellungFuerEtikett(ServerParameter serverParameter, int keyDauf, string sortierung, int startEtikett)
        {
            return new Daee
            {
                daee_mandant = serverParameter.Mandant,
                daee_key_dauf = keyDauf,
                daee_sortierung = sortierung,
                daee_start_etikett = (byte)startEtikett,
                daee_editor = serverParameter.Editor,
                daee_editdat = DatumsHelper.Jetzt(),
                Status = ElementStatus.Neu
            };
        }

        /// <summary>
        /// Delivery-note counterpart of ErzeugeDruckauftrag. It uses the LieferscheinLayout group
        /// for the layout check, always creates jobs with direct printing off, and pairs each Dauf
        /// with a Dale record.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis ErzeugeDruckauftragFuerLieferscheine(ServerParameter parameter, ElvoNex.GlobaleDefinitionen.DruckauftragParameterLieferschein druckauftragParameter)
        {
            try
            {
                // hole ggf den key des DRUCKReportVers
                var ergebnisDruckLayoutPruefung = _ErmittleVorhandeneDruckLayouts(parameter, druckauftragParameter.KeyDsvr, druckauftragParameter.DruckjobsMitLayout, druckauftragParameter.RechnerName,
                    GruppierungsebeneTyp.LieferscheinLayout);

                var daufListe = new List<Dauf>();
                var daleListe = new List<Dale>();

                foreach (var druckjobsMitLayout in druckauftragParameter.DruckjobsMitLayout)
                {
                    var keyDsvr = _ErmittleKeyDsvr(druckauftragParameter.KeyDsvr, druckauftragParameter.RechnerName, druckjobsMitLayout.Value, ergebnisDruckLayoutPruefung);
                    var dauf = _ErstelleDruckauftrag(parameter, keyDsvr, druckjobsMitLayout.Key, DjobDrucktypEnum.Lieferscheindruck, false);
                    var dale = _ErstelleDruckeinstellungFuerLieferschein(parameter, dauf.dauf_key_dauf, druckauftragParameter);

                    daufListe.Add(dauf);
                    daleListe.Add(dale);
                }

                // The same order applies as for labels: Dale rows are saved only if all Dauf rows
                // were saved without errors.
                var erg = _DaufImplementation.SpeichereListe(parameter, daufListe);

                if (!erg.HatFehler())
                    erg.AddRange(_DaleImplementation.SpeichereListe(parameter, daleListe));

                return erg.HatFehler() ? Ergebnis.UnerwarteterFehler(string.Empty) : Ergebnis.Erfolg();
            }
            catch (Exception ex)
            {
                return _BehandleException(parameter, ex);
            }
        }

        /// <summary>
        /// Copies copies, sorting and page-break settings from the request into a new Dale linked
        /// to the given Dauf key.
        /// </summary>
        private Dale _ErstelleDruckeinstellungFuerLieferschein(ServerParameter parameter, int keyDauf, ElvoNex.GlobaleDefinitionen.DruckauftragParameterLieferschein druckauftragParameter)
        {
            var druckeinstellungLieferschein = new Dale();

            druckeinstellungLieferschein.dale_mandant = parameter.Mandant;
            druckeinstellungLieferschein.dale_key_dauf = keyDauf;
            druckeinstellungLieferschein.dale_kopie = druckauftragParameter.Kopie;
            // A page break is forced for every sorting except MengenPositionRabatt, and only for
            // that sorting does the Seitenumbruch flag decide. So MengenPositionRabatt with
            // Seitenumbruch false gives false, while any other sorting gives true regardless of
            // the flag.
            druckeinstellungLieferschein.dale_seitenumbruch = druckauftragParameter.Sortierung != LieferscheinSortierungEnum.MengenPositionRabatt || druckauftragParameter.Seitenumbruch;
            druckeinstellungLieferschein.dale_sortierung = (byte)druckauftragParameter.Sortierung;
            druckeinstellungLieferschein.dale_editor = parameter.Editor;
            druckeinstellungLieferschein.dale_editdat = DatumsHelper.Jetzt();
            druckeinstellungLieferschein.Status = ElementStatus.Neu;

            return druckeinstellungLieferschein;
        }

        /// <summary>
        /// Reads all print jobs, then checks the mapper's current error list. Mapper errors yield
        /// an unexpected-error result even when data came back.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis<ObservableCollection<Druckauftrag>> HoleDruckauftraege(ServerParameter serverParameter)
        {
            try
            {
                var daten = Mapper.HoleDruckauftraege(serverParameter);
                return Mapper.AktuelleFehlermeldungen.HatFehler()
                ? Ergebnis<ObservableCollection<Druckauftrag>>.UnerwarteterFehler(string.Empty)
                : Ergebnis<ObservableCollection<Druckauftrag>>.Erfolg(daten);
            }
            catch (Exception ex)
            {
                return _BehandleTypedException<ObservableCollection<Druckauftrag>>(serverParameter, ex);
            }
        }

        /// <summary>
        /// Unlike HoleDruckauftraege, the mapper's error list is not checked here; only an
        /// exception turns into an error result.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis<Druckauftrag> HoleDruckauftragFuer(ServerParameter serverParameter, string rechnerName)
        {
            try
            {
                return Ergebnis<Druckauftrag>.Erfolg(Mapper.HoleDruckauftragFuer(serverParameter, rechnerName));
            }
            catch (Exception ex)
            {
                return _BehandleTypedException<Druckauftrag>(serverParameter, ex);
            }
        }

        /// <summary>
        /// Returns the label report data gathered for the given print-job number, wrapped as a
        /// success.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis<IList<EtikettDruckDaten>> HoleEtikettenFuer(ServerParameter serverParameter, int druckauftragNummer)
        {
            try
            {
                return Ergebnis<IList<EtikettDruckDaten>>.Erfolg(_EtikettenDatenErmittler.ErmittleReportdatenFuer(serverParameter, druckauftragNummer));
            }
            catch (Exception ex)
            {
                return _BehandleTypedException<IList<EtikettDruckDaten>>(serverParameter, ex);
            }
        }
        
        /// <summary>
        /// Combines the job header for this computer and job number with its label data in one
        /// object, so a client gets both in a single call. ToList copies the gathered data into a
        /// List for the EtikettDruckDaten property.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis<EtikettenDruckauftrag> HoleEtikettenDruckauftragFuer(ServerParameter serverParameter, string rechnerName, int druckauftragNummer)
        {
            try
            {
                var druckauftrag = Mapper.HoleEtikettenDruckauftragFuer(serverParameter, rechnerName, druckauftragNummer);
                var druckdaten = _EtikettenDatenErmittler.ErmittleReportdatenFuer(serverParameter, druckauftragNummer);

                var druckauftragMitDruckdaten = new EtikettenDruckauftrag
                {
                    Druckauftrag = druckauftrag,
                    EtikettDruckDaten = druckdaten.ToList()
                };

                return Ergebnis<EtikettenDruckauftrag>.Erfolg(druckauftragMitDruckdaten);
            }
            catch (Exception ex)
            {
                return _BehandleTypedException<EtikettenDruckauftrag>(serverParameter, ex);
            }
        }

        /// <summary>
        /// Returns the delivery-note report data for the given print-job number, wrapped as a
        /// success.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis<LieferscheinDruckDaten> HoleLieferscheineFuer(ServerParameter serverParameter, int druckauftragNummer)
        {
            try
            {
                return Ergebnis<LieferscheinDruckDaten>.Erfolg(_LieferscheinReportdatenErmittler.ErmittleReportdatenFuer(serverParameter, druckauftragNummer));
            }
            catch (Exception ex)
            {
                return _BehandleTypedException<LieferscheinDruckDaten>(serverParameter, ex);
            }
        }

        /// <summary>
        /// Called once a job has printed. The Dauf row is deleted first, and on failure the Djob
        /// rows are left untouched. For a job that was not printed directly, the Djob row is then
        /// marked printed with the current time. For a direct print, all Djob rows with that job
        /// number are deleted instead.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis DruckauftragIstGedruckt(ServerParameter serverParameter, Druckauftrag druckauftrag)
        {
            try
            {
                // physikalisch löschen
                var ergDaufGeloescht = LoescheDruckauftraege(serverParameter, new List<int> {druckauftrag.dauf_key_dauf});
                if (!ergDaufGeloescht.Erfolgreich())
                    return ergDaufGeloescht;

                if(!druckauftrag.dauf_direktdruck)
                    _DjobMapper.AktualisiereStatus(serverParameter, _ErzeugeDjobElementFuerStatusGedruckt(druckauftrag));
                else
                    _DjobMapper.LoescheFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Equal, Operator.Gleich, "djob_jobnr", druckauftrag.dauf_jobnr));

                // The Djob mapper reports failures through AktuelleFehlermeldungen rather than a
                // return value, so it is read after the update or delete; a null list counts as no
                // error.
                if (_DjobMapper.AktuelleFehlermeldungen != null && _DjobMapper.AktuelleFehlermeldungen.HatFehler())
                    return Ergebnis.Fehlschlag(_DjobMapper.AktuelleFehlermeldungen);

                return Ergebnis.Erfolg();
            }
            catch (Exception ex)
            {
                return _BehandleTypedException<LieferscheinDruckDaten>(serverParameter, ex);
            }
        }

        /// <summary>
        /// Marks the job as failed by writing the Fehlerdruck status and the error text carried in
        /// druckauftrag onto its Dauf row. The mapper's error list then decides the result.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis DruckauftragKannNichtGedrucktWerden(ServerParameter serverParameter, Druckauftrag druckauftrag)
        {
            try
            {
                _DaufMapper.AktualisiereStatus(serverParameter, _ErzeugeDaufElementFuerStatusFehler(serverParameter, druckauftrag));
                if (_DaufMapper.AktuelleFehlermeldungen != null && _DaufMapper.AktuelleFehlermeldungen.HatFehler())
                    return Ergebnis.Fehlschlag(_DaufMapper.AktuelleFehlermeldungen);

                return Ergebnis.Erfolg();
            }
            catch (Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        /// <summary>
        /// Manual deletion removes the Dauf rows and then resets the status of the affected Djob
        /// rows. If the delete fails, no Djob is changed.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis LoescheManuellDruckauftraege(ServerParameter serverParameter, IList<Druckauftrag> druckauftraege)
        {
            try
            {
                var daufKeys = druckauftraege.Select(ad => ad.dauf_key_dauf).ToList();
                
                var ergebnis = LoescheDruckauftraege(serverParameter, daufKeys);
                if (!ergebnis.Erfolgreich())                
                    return ergebnis;

                // Job numbers are deduplicated because several print jobs can share one Djob. For
                // example, jobs with numbers 5, 5 and 7 give the filter value "5,7" for both
                // lookups.
                var djobKeys = druckauftraege.Select(da => da.dauf_jobnr).Distinct().ToList();
                var etikettenDaten = _DruckjobsEtikettenDatenImplementation.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Equal, Operator.SelectIn, "deti_jobNr", string.Join(",", djobKeys)));
                var djob = _DjobMapper.HoleAlleFuerFilter(serverParameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Equal, Operator.SelectIn, "djob_jobnr", string.Join(",", djobKeys)));

                var fehlerObjekt = _SetzeDruckJobStatusZurueck(serverParameter, djob, etikettenDaten);
                if (fehlerObjekt != null && fehlerObjekt.HatFehler())
                    return Ergebnis.Fehlschlag(fehlerObjekt);

                return Ergebnis.Erfolg();
            }
            catch (Exception ex)
            {
                return _BehandleException(serverParameter, ex);
            }
        }

        /// <summary>
        /// Decides the new status of each Djob from its print date and its label data, then writes
        /// the three groups in three calls. A null parameter, a null or empty job list, or null
        /// label data returns an empty FehlerObjekt, which the caller treats as success.
        /// </summary>
        private FehlerObjekt _SetzeDruckJobStatusZurueck(ServerParameter serverParameter, IList<Djob> druckJobs, ObservableCollection<DruckjobsEtikettenDaten> etikettenDaten)
        {
            if (serverParameter == null || druckJobs==null || !druckJobs.Any() || etikettenDaten == null)
                return new FehlerObjekt();

            var erledigtIds = new List<int>();
            var druckjobsId = new List<int>();
            var unterbrocheneDrucksIds = new List<int>();

            foreach (var druckJob in druckJobs)            
            {            
                // A job without a print date whose labels carry more than one distinct DetiStatus
                // was stopped partway. For example, statuses {1,2} put it in the
                // ManuellUnterbrochen group. A dated job with mixed statuses falls through to the
                // branches below.
                if (etikettenDaten.Where(ed => ed.DjobNr == druckJob.djob_jobnr).GroupBy(ed => ed.DetiStatus).Count() > 1 && !druckJob.djob_drdatum.HasValue)
                    unterbrocheneDrucksIds.Add(druckJob.djob_jobnr);
                else
                {
                    // Undated jobs with uniform or no label data go back to Startklar so they can
                    // be printed again.
                    if (!druckJob.djob_drdatum.HasValue)
                        druckjobsId.Add(druckJob.djob_jobnr);
                    else
                    {
                        // Dated jobs are set to DruckauftragGedruckt unless they already hold that
                        // status. A job with a null status is included, and one already printed is
                        // left out of every group.
                        if (!druckJob.djob_status.HasValue || druckJob.djob_status != (byte)DjobStatusEnum.DruckauftragGedruckt)
                            erledigtIds.Add(druckJob.djob_jobnr);
                    }
                }
            }

            // All three updates run even when a group is empty. Their error lists are merged into
            // the first result, which is returned as the single FehlerObjekt.
            var erg = _DjobMapper.AktualisiereStatusFuerDjobs(serverParameter, druckjobsId, DjobStatusEnum.Startklar);
            var ergebnisUnterbrochen = _DjobMapper.AktualisiereStatusFuerDjobs(serverParameter, unterbrocheneDrucksIds, DjobStatusEnum.ManuellUnterbrochen);
            var ergebnisErledigt = _DjobMapper.AktualisiereStatusFuerDjobs(serverParameter, erledigtIds, DjobStatusEnum.DruckauftragGedruckt);

            erg.Fehlermeldungen.AddRange(ergebnisUnterbrochen.Fehlermeldungen);
            erg.Fehlermeldungen.AddRange(ergebnisErledigt.Fehlermeldungen);

            return erg;
        }

        /// <summary>
        /// Deletes the Dauf rows with the given keys through the base mapper. On error it returns
        /// the FehlerLoescheDruckauftrag resource text rather than the mapper's own messages.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis LoescheDruckauftraege(ServerParameter parameter, IList<int> listeDaufNummer)
        {
            try
            {
                var fehlerObjekt = Mapper.LoescheDruckauftraege(parameter, listeDaufNummer);

                return fehlerObjekt.HatFehler()
                    ? Ergebnis.Fehlschlag(StaticsResourcen.Resourcen["FehlerLoescheDruckauftrag"])
                    : Ergebnis.Erfolg();
            }
            catch (Exception ex)
            {
                return _BehandleException(parameter, ex);
            }
        }

        /// <summary>
        /// Finds every Dauf whose job number is in the list and deletes those rows by their Dauf
        /// keys through LoescheDruckauftraege.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis LoescheDruckauftraegeAnhandDjobNummer(ServerParameter parameter, IList<int> listeDjobNummer)
        {
            try
            {
                var daufDaten = _DaufMapper.HoleAlleFuerFilter(parameter, new List<Filterkriterium> { Filterkriterium.FilterkriteriumFuer(Filtertyp.Equal, Operator.SelectIn, "dauf_jobnr", listeDjobNummer) });

                return LoescheDruckauftraege(parameter, daufDaten.Select(x => x.dauf_key_dauf).ToList());
            }
            catch (Exception ex)
            {
                return _BehandleException(parameter, ex);
            }
        }
        
        /// <summary>
        /// Sets the given status on all listed Dauf keys in one mapper call. On error it returns
        /// the FehlerWiederholeDruckauftrag resource text.
        /// </summary>
        [OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
        public Ergebnis SetzeDruckauftraegeStatus(ServerParameter parameter, IList<int> druckauftragKeys, DaufStatusEnum druckauftragStatus)
        {
            try
            {
                var fehlerObjekt = Mapper.AktualisiereDruckauftraegeStatus(parameter, druckauftragKeys, druckauftragStatus);

                return fehlerObjekt.HatFehler() ? Ergebnis.Fehlschlag(StaticsResourcen.Resourcen["FehlerWiederholeDruckauftrag"]) : Ergebnis.Erfolg();
            }
            catch (Exception ex)
            {
                return _BehandleException(parameter, ex);
            }
        }

        /// <summary>
        /// Builds a partial Dauf carrying only the key, the Fehlerdruck status, the error text and
        /// the editor fields, which AktualisiereStatus uses to update the existing row. The
        /// timestamp comes from DateTime.Now.
        /// </summary>
        private Dauf _ErzeugeDaufElementFuerStatusFehler(ServerParameter serverParameter, Druckauftrag druckauftrag)
        {
            return new Dauf
            {
                dauf_mandant = serverParameter.Mandant,
                dauf_key_dauf = druckauftrag.dauf_key_dauf,
                dauf_status = (byte)DjobStatusEnum.Fehlerdruck,
                dauf_fehler = druckauftrag.dauf_fehler,
                dauf_editor = serverParameter.Editor,
                dauf_editdat = DateTime.Now
            };
        }

        /// <summary>
        /// Builds a partial Djob identified by client and job number, with the printed status and
        /// the current time as print date. The client is taken from druckauftrag.Mandant, not from
        /// the server parameters.
        /// </summary>
        private Djob _ErzeugeDjobElementFuerStatusGedruckt(Druckauftrag druckauftrag)
        {
            return new Djob
            {
                djob_mandant = druckauftrag.Mandant,
                djob_jobnr = druckauftrag.dauf_jobnr,
                djob_status = (byte)DjobStatusEnum.DruckauftragGedruckt,
                djob_drdatum = DateTime.Now
            };
        }
        #endregion
    }
}
