/*
 * Searches layout assignments (dsvr) or label types (etty) by text, and looks up a computer's
 * entries for given layouts. The text search reads every match and trims the list afterwards.
 */
using System.Collections.Generic;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDsvrSucheMapper
    {
        /// <summary>
        /// Sucht nach dem Text: auf der Ebene Etiketten die Etikettentypen, sonst die Layouts der
        /// Rechner (auf den Ebenen EtikettenLayout und LieferscheinLayout nur die dieser Ebene).
        /// </summary>
        IList<DsvrSuche> HoleSuchergebnisFuerTyp(ServerParameter parameter, string suchText, int maximaleAnzahlTreffer, GruppierungsebeneTyp gruppierungsebeneTyp, string filter);

        /// <summary>Die Einträge eines Rechners für die genannten Layouts auf der Ebene.</summary>
        IList<DsvrSuche> HoleSuchergebnisFuerTyp(ServerParameter parameter, string rechnerName, IList<string> druckLayouts, GruppierungsebeneTyp gruppierungsebeneTyp);
    }

    public class DsvrSucheMapper : MapperBasis<DsvrSuche>, IDsvrSucheMapper
    {
        public DsvrSucheMapper()
            : base("dsvr", "dsvr_mandant", "dsvr_key_dsvr")
        {
        }

        public IList<DsvrSuche> HoleSuchergebnisFuerTyp(ServerParameter parameter, string suchText, int maximaleAnzahlTreffer, GruppierungsebeneTyp gruppierungsebeneTyp, string filter)
        {
            // The text is matched as a substring via LIKE; a null text gives "%%", which matches
            // every row.
            var muster = "%" + (suchText ?? string.Empty) + "%";
            // On the Etiketten level the label types are read from etty and aliased as dsvr
            // columns so that they fit DsvrSuche.
            var treffer = gruppierungsebeneTyp == GruppierungsebeneTyp.Etiketten
                ? _Lies<DsvrSuche>("SELECT etty_mandant AS dsvr_mandant, etty_ettyp AS dsvr_reportname FROM etty WHERE etty_mandant = @p0 AND etty_ettyp LIKE @p1 ORDER BY etty_ettyp",
                    parameter.Mandant, muster)
                : _Lies<DsvrSuche>("SELECT * FROM dsvr WHERE dsvr_mandant = @p0 AND (dsvr_reportname LIKE @p1 OR dsvr_rechnername LIKE @p1) AND (@p2 = 1 OR dsvr_typ = @p3) ORDER BY dsvr_reportname, dsvr_rechnername",
                    parameter.Mandant, muster, gruppierungsebeneTyp == GruppierungsebeneTyp.Layout, gruppierungsebeneTyp);
            // The limit applies in memory after all matches are read; 0 or a negative number gives
            // an empty list.
            return treffer.Take(maximaleAnzahlTreffer).ToList();
        }

        public IList<DsvrSuche> HoleSuchergebnisFuerTyp(ServerParameter parameter, string rechnerName, IList<string> druckLayouts, GruppierungsebeneTyp gruppierungsebeneTyp)
        {
            // Computer name is compared case-insensitively, report names exactly against the list,
            // and the type must equal the level.
            return _LiesMitFilter<DsvrSuche>("SELECT * FROM dsvr", new[]
            {
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "dsvr_mandant", parameter.Mandant),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "LOWER(dsvr_rechnername)", rechnerName.ToLower()),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.SelectIn, "dsvr_reportname", druckLayouts),
                Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, "dsvr_typ", gruppierungsebeneTyp)
            }).ToList();
        }
    }
}
