/*
 * Data access for print jobs (djob), keyed by tenant and job number. New job numbers are the
 * current maximum plus one. The status updates and the delete run inside _MitFehlerbehandlung, and
 * the status update for several jobs reports its errors back from AktuelleFehlermeldungen.
 * Deleting removes a job's label rows (deti) before the job itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDjobMapper : IMapperBasis<Djob>
    {
        int ErmittleMaxDjobNr(ServerParameter parameter);

        /// <summary>Kopiert einen Druckjob mit neuem Layout unter der nächsten Jobnummer und gibt sie zurück; 0, wenn es den Job nicht gibt.</summary>
        int KopiereDjobEintrag(ServerParameter parameter, int djobNr, string djobEttyp);

        /// <summary>Der Etikettendruckjob des aufrufenden Bearbeiters mit der höchsten Nummer, oder null.</summary>
        Djob HoleLetztenEtikettenDruckjobFuerEditor(ServerParameter parameter);

        /// <summary>Setzt Status und Druckdatum eines Jobs.</summary>
        void AktualisiereStatus(ServerParameter parameter, Djob djob);

        FehlerObjekt AktualisiereStatusFuerDjobs(ServerParameter parameter, IList<int> jobnummern, DjobStatusEnum status);

        /// <summary>Löscht die Jobs, auf die der Filter passt, mit ihren Etiketten.</summary>
        void LoescheFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter);
    }

    public class DjobMapper : MapperBasis<Djob>, IDjobMapper
    {
        public DjobMapper()
            : base("djob", "djob_mandant", "djob_jobnr")
        {
        }

        public int ErmittleMaxDjobNr(ServerParameter parameter)
        {
            // COALESCE gives 0 for a tenant without jobs, so the first new job becomes number 1.
            return Convert.ToInt32(_LiesWert("SELECT COALESCE(MAX(djob_jobnr), 0) FROM djob WHERE djob_mandant = @p0", parameter.Mandant));
        }

        public int KopiereDjobEintrag(ServerParameter parameter, int djobNr, string djobEttyp)
        {
            var neueDjobNr = ErmittleMaxDjobNr(parameter) + 1;
            // INSERT … SELECT copies the source row within the tenant. The copy gets the new
            // number (@p2), the caller's editor, the current time, no print date, status Startklar
            // and the new label type (@p6). Art, type, user, print type and printer are taken
            // over.
            var kopiert = _FuehreAus(@"INSERT INTO djob (djob_mandant, djob_jobnr, djob_art, djob_typ, djob_userid, djob_editor, djob_datum, djob_drdatum, djob_status, djob_druck_typ, djob_ettyp, djob_printername) SELECT djob_mandant, @p2, djob_art, djob_typ, djob_userid, @p3, @p4, NULL, @p5, djob_druck_typ, @p6, djob_printername FROM djob WHERE djob_mandant = @p0 AND djob_jobnr = @p1",
                parameter.Mandant, djobNr, neueDjobNr, parameter.Editor, DatumsHelper.Jetzt(), DjobStatusEnum.Startklar, djobEttyp);
            // Exactly one inserted row means the source existed: with maximum 41 the copy is job
            // 42. Zero rows, for an unknown job, return 0.
            return kopiert == 1 ? neueDjobNr : 0;
        }

        public Djob HoleLetztenEtikettenDruckjobFuerEditor(ServerParameter parameter)
        {
            // Sorted newest first, so FirstOrDefault picks the highest job number; null when the
            // editor has no label job.
            return _Lies<Djob>("SELECT * FROM djob WHERE djob_mandant = @p0 AND djob_editor = @p1 AND djob_art = @p2 ORDER BY djob_jobnr DESC",
                parameter.Mandant, parameter.Editor, djobart.Etiketten).FirstOrDefault();
        }

        public void AktualisiereStatus(ServerParameter parameter, Djob djob)
        {
            // The key comes from the job object, not from parameter.
            _MitFehlerbehandlung(() => _FuehreAus("UPDATE djob SET djob_status = @p2, djob_drdatum = @p3 WHERE djob_mandant = @p0 AND djob_jobnr = @p1",
                djob.djob_mandant, djob.djob_jobnr, djob.djob_status, djob.djob_drdatum));
        }

        public FehlerObjekt AktualisiereStatusFuerDjobs(ServerParameter parameter, IList<int> jobnummern, DjobStatusEnum status)
        {
            // status is passed as the extra value for @p0 in the SET clause; the rows are limited
            // to the given job numbers of the caller's tenant.
            _MitFehlerbehandlung(() => _FuehreAusMitFilter("UPDATE djob SET djob_status = @p0", _JobsDesMandanten(parameter, jobnummern), status));
            return AktuelleFehlermeldungen;
        }

        public void LoescheFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter)
        {
            _MitFehlerbehandlung(() =>
            {
                // The filter is resolved to job numbers first, because the deti rows can only be
                // matched by number.
                var jobs = HoleAlleFuerFilter(parameter, filter).Select(x => x.djob_jobnr).ToList();
                // Label rows are deleted before their jobs, by tenant and the collected numbers.
                _FuehreAusMitFilter("DELETE FROM deti", new[]
                {
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "deti_mandant", parameter.Mandant),
                    Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "deti_jobnr", jobs)
                });
                // The djob delete is restricted to the same tenant and numbers; its result becomes
                // the lambda's value.
                return _FuehreAusMitFilter("DELETE FROM djob", _JobsDesMandanten(parameter, jobs));
            });
        }

        private static IList<Filterkriterium> _JobsDesMandanten(ServerParameter parameter, IList<int> jobnummern)
        {
            return new List<Filterkriterium>
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "djob_mandant", parameter.Mandant),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "djob_jobnr", jobnummern)
            };
        }
    }
}
