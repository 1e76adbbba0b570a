/*
 * Collects the data for a label report from a print order number. ErmittleReportdatenFuer obtains
 * the label parameters; when there are some, the private steps take the retriever's base select
 * statement. They extend it with the retriever's non-empty fields and joins, the requested
 * non-empty fields and an ORDER BY built from the sort list, then run it through the label print
 * data service, which also fills in customer data. Picture names are then cleared unless the field
 * list asks for "Picture", and the label converter turns the result into print records using the
 * sort list and the number of blank labels. Failures are logged as warnings and rethrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class EtikettenReportdatenErmittler : IEtikettenReportdatenErmittler
    {
        private readonly IEtikettenWandler _EtikettenWandler;
        private readonly IEtikettenDatenErmittler _EtikettenDatenErmittler;
        private readonly IDruckParameterErsteller _DruckParameterErsteller;
        private readonly IARTStatementErweiterer _StatementErweiterer;
        private readonly IEtikettDruckDatenService _EtikettDruckDatenService;

        public EtikettenReportdatenErmittler()
            : this(new EtikettenWandler(), new EtikettenDatenErmittler(), new DruckParameterErsteller(), new ARTStatementErweiterer(), new EtikettDruckDatenImplementation())
        {
        }

        public EtikettenReportdatenErmittler(IEtikettenWandler etikettenWandler, IEtikettenDatenErmittler etikettenDatenErmittler, IDruckParameterErsteller druckParameterErsteller, IARTStatementErweiterer statementErweiterer, IEtikettDruckDatenService etikettDruckDatenService)
        {
            _EtikettenWandler = etikettenWandler;
            _EtikettenDatenErmittler = etikettenDatenErmittler;
            _DruckParameterErsteller = druckParameterErsteller;
            _StatementErweiterer = statementErweiterer;
            _EtikettDruckDatenService = etikettDruckDatenService;
        }

        #region Implementation of IEtikettenReportdatenErmittler
        public IList<EtikettDruckDaten> ErmittleReportdatenFuer(ServerParameter serverParameter, int druckAuftragsNummer)
        {
            try
            {
                // A null parameter result, which the label parameter service returns after logging
                // its own error, yields an empty list rather than an exception.
                var etikettendruckParameter = _DruckParameterErsteller.ErstelleFuerEtikettendruck(serverParameter, druckAuftragsNummer);
                return etikettendruckParameter == null ? new List<EtikettDruckDaten>() : _ErmittleReportdatenFuer(serverParameter, etikettendruckParameter);
            }
            catch (Exception ex)
            {
                // Logs with the user id, or "User" when no server parameter was given, then
                // rethrows so the caller still sees the original exception.
                LogSchreiber.SchreibeLogEintrag(LogLevel.Warn, "Fehler beim Holen der Etikettendaten.", serverParameter == null ? "User" : serverParameter.UserId, "IPOS", ex);
                throw;
            }
        }
        #endregion


        private IList<EtikettDruckDaten> _ErmittleReportdatenFuer(ServerParameter serverParameter, EtikettenParameter etikettenParameter)
        {
            // The statement starts from the retriever's base select; empty field names from both
            // the retriever's list and the requested list are filtered out before the extension
            // call below.
            var selectStatement = _EtikettenDatenErmittler.LiesSelectStatement();
            // An empty or null sort list gives an empty ORDER BY text, passed on as is.
            string orderBy = _HoleOrderByStatement(etikettenParameter.Sortierungsliste);

            //Hier alles rein, was hinzugefügt werden muss.
            selectStatement = _StatementErweiterer.ErweitereStatement(selectStatement, _EtikettenDatenErmittler.Feldliste.Where(x => !string.IsNullOrEmpty(x)).ToList(), _EtikettenDatenErmittler.JoinListe, etikettenParameter.FeldListe.Where(x => !string.IsNullOrEmpty(x)).ToList(), orderBy);


            // The label data service runs the extended statement and fills in customer number,
            // name and place.
            var etikettenErgebnis = _EtikettDruckDatenService.HoleEtikettenDatenFuer(serverParameter, etikettenParameter, selectStatement);
            // Runs before conversion so the converter already sees cleared picture names.
            _EntferneBildNamenFallsNichtBenoetigt(etikettenErgebnis, etikettenParameter);
            return _EtikettenWandler.Wandle(serverParameter,etikettenErgebnis, etikettenParameter.Sortierungsliste, etikettenParameter.AnzahlLeereEtiketten);
        }


        /// <summary>
        /// Maps each comma-separated sort code to a column, adding DESC for the descending codes,
        /// and joins them with ", ". For "3,20,99": 3 gives lief_lief, 20 appends anr DESC and the
        /// unknown 99 adds nothing, giving "lief_lief, anr DESC".
        /// </summary>
        private string _HoleOrderByStatement(string sortierungsliste)
        {
            if (string.IsNullOrEmpty(sortierungsliste))
                return string.Empty;

            string sortStatement = string.Empty;
            string sort = string.Empty;
            // Codes are compared as exact strings, so a code with surrounding spaces such as " 20"
            // falls to the default and is ignored.
            foreach (var sortIndex in sortierungsliste.Split(','))
            {
                switch (sortIndex)
                {
                    case "3": //Lieferant aufst
                        sort = "lief_lief";
                        break;
                    case "4": //Lieferant abst
                        sort = "lief_lief DESC";
                        break;
                    case "7": //Inventar-Nr. aufst.
                        sort = "Bestellnummer";
                        break;
                    case "8": //Inventar-Nr. abs.
                        sort = "Bestellnummer DESC";
                        break;

                    case "9": //Warengruppe aufst
                        sort = "Warengruppe";
                        break;
                    case "10": //Warengruppe abst
                        sort = "Warengruppe DESC";
                        break;
                    case "17": //HSNr. aufst.
                        sort = "Model";
                        break;
                    case "18": //HSNr. abs.
                        sort = "Model DESC";
                        break;
                    case "19": //ArtikelNr. aufst.
                        sort = "anr";
                        break;
                    case "20": //ArtikelNr. abs.
                        sort = "anr DESC";
                        break;
                    case "21": //Farbe aufst.
                        sort = "Farbe";
                        break;
                    case "22": //Farbe abs.
                        sort = "Farbe DESC";
                        break;
                    case "25": //Hst aufst.
                        sort = "Handelsmarke";
                        break;
                    case "26": //Hst abs.
                        sort = "Handelsmarke DESC";
                        break;
                    case "31": //Größe aufst.
                        sort = "Weite";
                        break;
                    case "32": //Größe abs.
                        sort = "Weite DESC";
                        break;
                    case "33": //Filiale aufst.
                        sort = "fili";
                        break;
                    case "34": //Filiale abs.
                        sort = "fili DESC";
                        break;
                    case "35": //PosRef aufst
                        sort = "pos_ref";
                        break;
                    case "36": //PosRef abs
                        sort = "pos_ref DESC";
                        break;
                    case "37": //KontrNr aufst
                        sort = "KontrNr";
                        break;
                    case "38": //KontrNr abst
                        sort = "KontrNr DESC";
                        break;
                    case "41": //Datum
                        sort = "editdat";
                        break;
                    case "42": //Datum
                        sort = "editdat DESC";
                        break;
                    case "87": //Item No aufst
                        sort = "vedes_lieferantenanr";
                        break;
                    case "88": //Item No abst
                        sort = "vedes_lieferantenanr DESC";
                        break;
                    // Unknown codes produce an empty part, which the join below skips.
                    default:
                        sort = string.Empty;
                        break;
                }

                // If leading codes are unknown, the statement stays empty and the first known code
                // starts it, so no leading comma appears; the same empty result comes back when no
                // code is known.
                if (string.IsNullOrEmpty(sortStatement))
                    sortStatement = sort;
                else if (!string.IsNullOrEmpty(sort))
                    sortStatement = sortStatement + ", " + sort;
            }

            return sortStatement;
        }

        private void _EntferneBildNamenFallsNichtBenoetigt(EtikettenErgebnis etikettenErgebnis, EtikettenParameter etikettenParameter)
        {
            // An empty or missing row list needs no clearing.
            if (!_IstErgebnisGueltig(etikettenErgebnis))
                return;

            // Picture names are blanked on every row when the requested field list does not
            // contain exactly "Picture".
            if (!etikettenParameter.FeldListe.Contains("Picture"))
                etikettenErgebnis.Daten.ToList().ForEach(x => x.Bild = string.Empty);
        }

        private bool _IstErgebnisGueltig(EtikettenErgebnis etikettenErgebnis)
        {
            // True only when the result has at least one row.
            return etikettenErgebnis.Daten != null && etikettenErgebnis.Daten.Any();
        }
    }
}
