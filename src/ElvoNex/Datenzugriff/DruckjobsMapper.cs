/*
 * Serves print jobs as Druckjobs objects and wraps results in Ergebnis. Reads go through its own
 * base, while status changes and deletes are passed to an inner DjobMapper over the same djob
 * table. InitialisiereMapper gives that inner mapper the same database access. Errors are taken
 * from whichever mapper did the work.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDruckjobsMapper : IMapperBasis<Druckjobs>
    {
        /// <summary>Die Jobs des Mandanten einer Art und eines Typs, auf die der Filter passt.</summary>
        Ergebnis<ObservableCollection<Druckjobs>> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter, int art, int typ);

        Ergebnis SetzeDruckjobStatus(ServerParameter parameter, IList<int> listeDjobnummer, int status);

        /// <summary>Löscht die Jobs mit ihren Etiketten.</summary>
        Ergebnis LoescheDruckjobs(ServerParameter parameter, IList<int> listeDjobnummer);
    }

    public class DruckjobsMapper : MapperBasis<Druckjobs>, IDruckjobsMapper
    {
        /// <summary>
        /// Receives its database access only through InitialisiereMapper below.
        /// </summary>
        private readonly DjobMapper _DjobMapper = new DjobMapper();

        public DruckjobsMapper()
            : base("djob", "djob_mandant", "djob_jobnr")
        {
        }

        public override void InitialisiereMapper(IDbZugriff dbZugriff)
        {
            base.InitialisiereMapper(dbZugriff);
            _DjobMapper.InitialisiereMapper(dbZugriff);
        }

        public Ergebnis<ObservableCollection<Druckjobs>> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter, int art, int typ)
        {
            // Adds art and type as AND criteria to the caller's filter and calls the base
            // two-argument overload; the caller's list is not changed.
            var jobs = HoleAlleFuerFilter(parameter, filter.Concat(new[]
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "djob_art", art),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "djob_typ", typ)
            }).ToList());

            // On error the result carries the messages and no list; otherwise the jobs are sorted
            // by job number in memory.
            return AktuelleFehlermeldungen.HatFehler()
                ? Ergebnis<ObservableCollection<Druckjobs>>.Fehlschlag(AktuelleFehlermeldungen, null)
                : Ergebnis<ObservableCollection<Druckjobs>>.Erfolg(new ObservableCollection<Druckjobs>(jobs.OrderBy(x => x.djob_jobnr)));
        }

        public Ergebnis SetzeDruckjobStatus(ServerParameter parameter, IList<int> listeDjobnummer, int status)
        {
            // The int is cast straight to DjobStatusEnum.
            var fehler = _DjobMapper.AktualisiereStatusFuerDjobs(parameter, listeDjobnummer, (DjobStatusEnum)status);
            return fehler.HatFehler() ? Ergebnis.Fehlschlag(fehler) : Ergebnis.Erfolg();
        }

        public Ergebnis LoescheDruckjobs(ServerParameter parameter, IList<int> listeDjobnummer)
        {
            // The filter holds only the job numbers; DjobMapper adds the tenant when deleting and
            // removes the label rows first.
            _DjobMapper.LoescheFuerFilter(parameter, Filterkriterium.FilterkriterienFuer(Filtertyp.Und, Operator.SelectIn, "djob_jobnr", listeDjobnummer));
            // The errors live on the inner mapper, so they are read from _DjobMapper, not from
            // this mapper.
            return _DjobMapper.AktuelleFehlermeldungen.HatFehler() ? Ergebnis.Fehlschlag(_DjobMapper.AktuelleFehlermeldungen) : Ergebnis.Erfolg();
        }
    }
}
