/*
 * Creates a follow-up label print job from a list of label rows that belong to one existing job.
 * Erstelle validates the input, loads that job, resolves the layout and checks that a print server
 * entry exists for it. It then copies the job, writes the rows back to the old job with status 9
 * and as new rows under the new job with status 0, all in one save. Finally it recalculates the
 * old job's status and returns the new job number with its layout. A missing layout returns a
 * failed result, while every other failure surfaces as ErgebnisUnerwarteterFehler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    public class DjobUndDetiErsteller : IDjobUndDetiErsteller
    {
        private readonly IDjobService _DjobService;
        private readonly IDetiService _DetiService;
        private readonly IDsvrService _DsvrService;

        public DjobUndDetiErsteller() : this(new DjobImplementation(), new DetiImplementation(), new DsvrImplementation()){}

        public DjobUndDetiErsteller(IDjobService djobService, IDetiService detiService, IDsvrService dsvrService)
        {
            _DjobService = djobService;
            _DetiService = detiService;
            _DsvrService = dsvrService;
        }

        public Ergebnis<DruckauftragParameterEtikett> Erstelle(ServerParameter serverParameter, IEnumerable<DruckjobsEtikettenDaten> listeDruckjobsEtikettenDaten, DruckauftragParameterEtikett druckauftragParameter)
        {
            try
            {
                // The job number comes from the first row only; the DjobNr values of the other
                // rows are not read.
                var aktuelleDjobNr = _PruefeGueltigeEingaben(druckauftragParameter, listeDruckjobsEtikettenDaten);
                var aktuellerDjob = _PruefeObAusgewaehlterDjobExistiert(serverParameter, aktuelleDjobNr);

                // PruefeObAusgewaehltesLayoutVorhanden
                druckauftragParameter.ReportName = _ErmittleVorhandenesLayout(druckauftragParameter.ReportName, aktuellerDjob);
                // ReportName was resolved just above, so this check already sees any fallback
                // layout taken from the job.
                var ergebnisUeberpruefungLayout = _PruefeObAusgewaehltesLayoutAufDemRechnerExistiert(
                    serverParameter, druckauftragParameter);

                // A missing layout is returned as a failed result rather than thrown, and this
                // happens before anything is written.
                if (!ergebnisUeberpruefungLayout.Erfolgreich())
                    return Ergebnis<DruckauftragParameterEtikett>.Fehlschlag(ergebnisUeberpruefungLayout.Fehler, null);

                // ErstelleNeuenDjob
                var neueDjobNr = _KopiereDjobEintrag(serverParameter, aktuelleDjobNr, druckauftragParameter.ReportName);
                // Both lists are built from the same rows. The old job gets status 9 with
                // ElementStatus.Geaendert, and the new job gets status 0 with ElementStatus.Neu.
                var neueDetis = _ErstelleEtikettenAusDruckjobsEtikettenDaten(listeDruckjobsEtikettenDaten, aktuelleDjobNr, 9, ElementStatus.Geaendert);
                var neueDetisFuerNeuenDruckjob = _ErstelleEtikettenAusDruckjobsEtikettenDaten(listeDruckjobsEtikettenDaten, neueDjobNr, 0, ElementStatus.Neu);

                // Both lists are stored with a single SpeichereListe call.
                _SpeichereAenderungen(serverParameter, neueDetis, neueDetisFuerNeuenDruckjob);
                // This runs after the labels are saved, because the new status depends on counting
                // those labels.
                _SetzeNeuenDjobStatus(serverParameter, ref aktuellerDjob);

                // Replaces any previous dictionary. The new one holds only the new job with its
                // layout.
                druckauftragParameter.DruckjobsMitLayout = new Dictionary<int, string>
                {
                    { neueDjobNr, druckauftragParameter.ReportName }
                };

                return Ergebnis<DruckauftragParameterEtikett>.Erfolg(druckauftragParameter);
            }
            catch (Exception exception)
            {
                // Every exception, including the validation ones thrown by the helpers below, is
                // logged with the user id. It is then rethrown as ErgebnisUnerwarteterFehler,
                // carrying the original message.
                var meldung = $"Fehler beim Erstellen eines Djob- und Deti-Eintrages in DjobUndDetiErsteller - Erstelle. {exception.Message}";
                LogSchreiber.SchreibeException(LogLevel.Fehler, exception, serverParameter.UserId, "IPOS");
                throw new ErgebnisUnerwarteterFehler(meldung);
            }
        }

        private Ergebnis _PruefeObAusgewaehltesLayoutAufDemRechnerExistiert(ServerParameter serverParameter, DruckauftragParameterEtikett druckauftragParameter)
        {
            List<Filterkriterium> whereKlausel;

            // Without a print server key, the entry is searched by client, computer name and
            // report name. With a key, it is searched by client and key only.
            if (druckauftragParameter.KeyDsvr <= 0)
            {
                whereKlausel = new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Zahl, Operator.Gleich, "dsvr_mandant", serverParameter.Mandant),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Zahl, Operator.Gleich, "dsvr_rechnername", druckauftragParameter.RechnerName),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Zahl, Operator.Gleich, "dsvr_reportname", druckauftragParameter.ReportName)
                };
            }
            else
            {
                whereKlausel = new List<Filterkriterium>
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Zahl, Operator.Gleich, "dsvr_mandant", serverParameter.Mandant),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Zahl, Operator.Gleich, "dsvr_key_dsvr", druckauftragParameter.KeyDsvr),
                };
            }

            // Only the existence of a matching entry matters, so the first one found is enough.
            var uebereinstimmendesDruckserver = _DsvrService.HoleAlleFuerFilter(serverParameter, whereKlausel).FirstOrDefault();

            return uebereinstimmendesDruckserver == null
                ? Ergebnis.Fehlschlag(string.Format(StaticsResourcen.Resourcen["DruckjobsFehlendeLayoutsAufDemRechner"], druckauftragParameter.RechnerName, druckauftragParameter.ReportName))
                : Ergebnis.Erfolg();
        }

        private void _SetzeNeuenDjobStatus(ServerParameter serverParameter, ref Djob aktuellerDjob)
        {
            var neuerStatus = _ErmittleNeuenDjobStatus(serverParameter, aktuellerDjob.djob_jobnr);

            // Nothing is saved when the status is unchanged or the job already has status 9.
            if(neuerStatus == aktuellerDjob.djob_status || aktuellerDjob.djob_status == 9) return;
            
            aktuellerDjob.djob_status = (byte?)neuerStatus;
            var ergebnisSpeicherung = _DjobService.Speichere(serverParameter, aktuellerDjob);
            // A failed save is thrown and ends up in the catch block of Erstelle.
            if (ergebnisSpeicherung.HatFehler()) throw new Exception(ergebnisSpeicherung.ToString());
        }

        private int _ErmittleNeuenDjobStatus(ServerParameter serverParameter, int aktuelleDjobNr)
        {
            // The count is called with 9. A result above zero yields status 6 and zero yields 9;
            // for example, a count of 3 gives 6.
            var anzahlDetisMitStatus9 = _DetiService.ErmittleAnzahlDetis(serverParameter, aktuelleDjobNr, 9);
            return anzahlDetisMitStatus9 > 0
                ? 6
                : 9;
        }

        private string _ErmittleVorhandenesLayout(string layout, Djob aktuellerDjob)
        {
            // An empty layout argument falls back to the job's djob_ettyp. If both are empty, an
            // exception stops the process.
            var vorhandenesLayout = string.IsNullOrEmpty(layout)
                ? aktuellerDjob.djob_ettyp
                : layout;

            if (string.IsNullOrEmpty(vorhandenesLayout))
                throw new Exception(string.Format("Layout darf nicht leer sein. Kopieren des Layouts mit der Djobnr {0} nicht möglich.", aktuellerDjob.djob_jobnr));

            return vorhandenesLayout;
        }

        private int _KopiereDjobEintrag(ServerParameter serverParameter, int aktuelleDjobNr, string layout)
        {
            var neueDjobNr = _DjobService.KopiereDjobEintrag(serverParameter, aktuelleDjobNr, layout);

            // The copy counts as failed when the returned number is zero or negative.
            if (neueDjobNr <= 0) throw new Exception("Djob konnte nicht kopiert werden.");

            return neueDjobNr;
        }

        private int _PruefeGueltigeEingaben(DruckauftragParameterEtikett druckauftragParameter, IEnumerable<DruckjobsEtikettenDaten> listeDruckjobsEtikettenDaten)
        {
            // Rejects an empty list and a missing computer name before any database access.
            if (!listeDruckjobsEtikettenDaten.HatElemente())
                throw new Exception("Etikettenliste ist leer.");

            if(string.IsNullOrEmpty(druckauftragParameter.RechnerName))
                throw new Exception("Rechner wurde nicht ausgewählt.");

            return listeDruckjobsEtikettenDaten.First().DjobNr;
        }

        private IList<Deti> _ErstelleEtikettenAusDruckjobsEtikettenDaten(IEnumerable<DruckjobsEtikettenDaten> etiketten, int djobNr, byte status, ElementStatus elementStatus)
        {
            var listeDetis = new List<Deti>();

            foreach (var etikett in etiketten)
            {
                var neuesDeti = _ErzeugeDetiObjekt(etikett);

                neuesDeti.deti_jobnr = djobNr;
                neuesDeti.deti_status = status;
                neuesDeti.Status = elementStatus;

                listeDetis.Add(neuesDeti);
            }

            return listeDetis;
        }

        private void _SpeichereAenderungen(ServerParameter serverParameter, IList<Deti> originalEtiketten, IEnumerable<Deti> neueEtiketten)
        {
            // AddRange changes the list passed in, so afterwards the first list also contains the
            // new rows.
            originalEtiketten.AddRange(neueEtiketten);

            var ergebnisAenderungsspeicherung = _DetiService.SpeichereListe(serverParameter, originalEtiketten);

            if (ergebnisAenderungsspeicherung.HatFehler()) throw new Exception(ergebnisAenderungsspeicherung.ToString());
        }


        private Djob _PruefeObAusgewaehlterDjobExistiert(ServerParameter serverParameter, int aktuelleDjobNr)
        {
            var whereDjobJobNr = new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Zahl, Operator.Gleich, "djob_jobnr", aktuelleDjobNr)
            };
            var aktuelleDjobs = _DjobService.HoleAlleFuerFilter(serverParameter, whereDjobJobNr);

            // Exactly one job must match the number; finding none or several aborts the process.
            if(!aktuelleDjobs.HatElemente() || aktuelleDjobs.Count != 1) throw new Exception("Konnte keinen Djob ermitteln.");

            var aktuellerDjob = aktuelleDjobs.First();

            // A loaded job with number zero is rejected as well.
            if(aktuellerDjob.djob_jobnr == 0) throw new Exception("Konnte keinen Djob ermitteln. djob_jobnr = 0");

            return aktuellerDjob;
        }

        private Deti _ErzeugeDetiObjekt(DruckjobsEtikettenDaten etikett)
        {
            // Copies only the row's business fields. The job number and both statuses are set by
            // the caller for each target job.
            return new Deti
            {
                deti_mandant = etikett.Mandant,
                deti_key_agru = etikett.KeyAgru,
                deti_key_aaus = etikett.KeyAaus,
                deti_key_fili = etikett.KeyFili,
                deti_pos_ref = etikett.PosRef,
                deti_buchart = etikett.Buchart,
                deti_aktion = etikett.Aktion,
                deti_vk_ab = etikett.VkAb,
                deti_menge = etikett.Menge,
                deti_vk_akt = etikett.VkAkt,
                deti_mond = etikett.Uvp,
                deti_soll = etikett.VkSoll,
                deti_redu = etikett.VkRedu,
                deti_anlagedatum = etikett.Anlagedatum,
                deti_editdat = etikett.EditDat,
                deti_ek_brutto = etikett.EkBrutto,
                deti_ek_netto = etikett.EkNetto
            };
        }
    }
}
