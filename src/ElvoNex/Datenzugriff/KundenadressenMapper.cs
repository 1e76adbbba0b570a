/*
 * Reads the customers of the caller's Mandant that match a filter. A second query then reads the
 * addresses of exactly those customers, and each customer is paired in memory with its own
 * addresses. Both queries go through _LiesMitFilter of MapperBasis.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IKundenadressenMapper : IMapperBasis<Kundenadressen>
    {
        /// <summary>Die Kunden (kund), auf die der Filter passt, jeder mit seinen Adressen (adre).</summary>
        ObservableCollection<Kundenadressen> LadeAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter);
    }

    public class KundenadressenMapper : MapperBasis<Kundenadressen>, IKundenadressenMapper
    {
        /// <summary>
        /// Only the table name kund is given, with no key columns. The base methods therefore work
        /// on kund with a Mandant condition on kund_mandant.
        /// </summary>
        public KundenadressenMapper()
            : base("kund")
        {
        }

        public ObservableCollection<Kundenadressen> LadeAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter)
        {
            // The Mandant condition is added to the caller's criteria. Concat requires filter to
            // be non-null here; a null filter throws ArgumentNullException.
            var desMandanten = Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "kund_mandant", parameter.Mandant);
            var kunden = _LiesMitFilter<Kund>("SELECT * FROM kund", filter.Concat(new[] { desMandanten }));
            // The keys of the customers just read become a SelectIn list. If no customer matched,
            // _Bedingung produces "1 = 0" and no addresses are read.
            var adressen = _LiesMitFilter<Adre>("SELECT * FROM adre", new[]
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "adre_mandant", parameter.Mandant),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "adre_key_kund", kunden.Select(x => x.kund_key_kund).ToList())
            });

            // Customers keep the order of the first query. Each one gets the addresses whose
            // adre_key_kund equals its key; a customer without addresses gets an empty collection.
            return new ObservableCollection<Kundenadressen>(kunden.Select(kunde => new Kundenadressen
            {
                Kundendaten = kunde,
                Adressen = new ObservableCollection<Adre>(adressen.Where(x => x.adre_key_kund == kunde.kund_key_kund))
            }));
        }
    }
}
