/*
 * Runs a caller-supplied SQL statement for one job and Mandant and turns the result rows into
 * delivery-note data. Rows are grouped by article group, variant, delivery-note article and the
 * two branches. Within a group, rows with the same size position are summed into one
 * LieferscheinGroesse, and the sizes are ordered by position. The sizes are then cut into parts of
 * Lieferschein.AnzahlGroessen, and each part becomes one LieferscheinDaten. All column values go
 * through _Wert, so DBNull and type differences are handled by Spaltenwert.Konvertiere.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface ILieferscheinDatenErmittler
    {
        /// <summary>Führt das Lieferscheinstatement für den Job der Einstellungen aus und fasst die Zeilen zu Lieferscheinen zusammen.</summary>
        LieferscheinErgebnis Execute(ServerParameter parameter, LieferscheineParameter lieferscheinParameter, string sql);
    }

    /// <summary>
    /// Die Zeilen eines Artikels in einer Ausführung mit gleichem Lieferscheinartikel zwischen
    /// denselben Filialen werden ein Lieferschein mit einer Größe je Größenposition; mehr Größen, als
    /// ein Lieferschein Platz hat, gehen auf Fortsetzungslieferscheinen weiter.
    /// </summary>
    public class LieferscheinDatenErmittler : MapperBasis<LieferscheinDaten>, ILieferscheinDatenErmittler
    {
        public LieferscheinDatenErmittler()
            : base("lsbp")
        {
        }

        public LieferscheinErgebnis Execute(ServerParameter parameter, LieferscheineParameter lieferscheinParameter, string sql)
        {
            // The statement must use @Mandant and @JobNr as its parameters. It must also return
            // every column read below, because DataRow indexing throws on an unknown column name.
            var zeilen = DbZugriff.LiesTabelle(sql, new Dictionary<string, object>
            {
                { "@Mandant", parameter.Mandant },
                { "@JobNr", lieferscheinParameter.JobNr }
            }).Rows.Cast<DataRow>();

            var ergebnis = new LieferscheinErgebnis();
            // The key is an anonymous type, so two rows fall into the same group only if all five
            // values are equal.
            foreach (var lieferschein in zeilen.GroupBy(x => new
                     {
                         KeyAgru = _Wert<int>(x, "agru_key_agru"),
                         KeyAaus = _Wert<byte>(x, "aaus_key_aaus"),
                         LsArtikel = _Wert<string>(x, "lsbp_ls_artikel"),
                         An = _Wert<int>(x, "anFiliFili"),
                         Von = _Wert<int>(x, "vonFiliFili")
                     }))
            {
                // Rows of one size position are merged. Menge and MengeOffen are summed, while the
                // size text and both prices come from the first row of that position.
                var groessen = lieferschein.GroupBy(x => _Wert<byte>(x, "grps_pos_ref"))
                    .Select(x => new LieferscheinGroesse
                    {
                        PosRef = x.Key,
                        Groesse = _Wert<string>(x.First(), "grps_druck"),
                        Menge = x.Sum(y => _Wert<int>(y, "lsbp_menge")),
                        MengeOffen = x.Sum(y => _Wert<int>(y, "lsbp_menge_offen")),
                        VkSollChargeBrutto = _Wert<decimal>(x.First(), "bkor_vk_soll_charge_brutto"),
                        VkAktBrutto = _Wert<decimal>(x.First(), "bkor_vk_akt_brutto")
                    })
                    .OrderBy(x => x.PosRef)
                    .ToList();

                // Example: with a capacity of 10 per note, 23 sizes give parts 0, 1 and 2, holding
                // 10, 10 and 3 sizes. Every group has at least one row, so it produces at least
                // one note.
                for (var teil = 0; teil * Lieferschein.AnzahlGroessen < groessen.Count; teil++)
                {
                    var groessenDesTeils = groessen.Skip(teil * Lieferschein.AnzahlGroessen).Take(Lieferschein.AnzahlGroessen).ToList();
                    // All parts of a group take their header data from the group's first row. Only
                    // part 0 is marked as not a continuation.
                    ergebnis.Daten.Add(_ErstelleLieferscheinDaten(lieferschein.First(), groessenDesTeils, teil > 0));
                }
            }

            return ergebnis;
        }

        /// <summary>
        /// Menge and MengeOffen are totals over the sizes of this part only, not of the whole
        /// group.
        /// </summary>
        private static LieferscheinDaten _ErstelleLieferscheinDaten(DataRow zeile, List<LieferscheinGroesse> groessen, bool istFortsetzung)
        {
            return new LieferscheinDaten
            {
                KeyAgru = _Wert<int>(zeile, "agru_key_agru"),
                KeyAaus = _Wert<byte>(zeile, "aaus_key_aaus"),
                LsArtikel = _Wert<string>(zeile, "lsbp_ls_artikel"),
                Artikelnummer = _Wert<string>(zeile, "agru_anr"),
                Hersteller = _Wert<string>(zeile, "lief_kurz"),
                Herstellernummer = _Wert<string>(zeile, "lief_lief"),
                HerstellerAnr = _Wert<string>(zeile, "aaus_lianr"),
                Modell = _Wert<string>(zeile, "agru_libez"),
                Lagerplatz = _Wert<string>(zeile, "aaus_lagerplatz"),
                Buchungsdatum = _Wert<DateTime>(zeile, "bkor_budat"),
                AnFiliFili = _Wert<int>(zeile, "anFiliFili"),
                AnFiliKurz = _Wert<string>(zeile, "anFiliKurz"),
                VonFiliFili = _Wert<int>(zeile, "vonFiliFili"),
                VonFiliKurz = _Wert<string>(zeile, "vonFiliKurz"),
                BildName = _Wert<string>(zeile, "aaus_bild_name"),
                Menge = groessen.Sum(x => x.Menge),
                MengeOffen = groessen.Sum(x => x.MengeOffen),
                IstFortsetzung = istFortsetzung,
                Groessen = groessen,
                Art = ArtSpalten.LiesArt(zeile, "aaus_key_aaus")
            };
        }

        /// <summary>
        /// A DBNull becomes the default of T, for example 0 for int or null for string, following
        /// Spaltenwert.Konvertiere.
        /// </summary>
        private static T _Wert<T>(DataRow zeile, string spalte) => (T)Spaltenwert.Konvertiere(zeile[spalte], typeof(T));
    }
}
