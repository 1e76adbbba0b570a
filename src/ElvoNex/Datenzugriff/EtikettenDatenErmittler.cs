/*
 * Produces label data for a print job from a SQL template that joins the open label rows
 * (deti_status 0) with article, variant, size, branch, supplier and tenant data. The long Execute
 * takes SQL already built from the template (LiesSelectStatement, Feldliste, JoinListe). The short
 * one fills the placeholders with nothing and a sort order. Execute then repeats each row once per
 * piece, maps the rows to Etikettendaten and fills each one's Art from the same row through
 * ArtSpalten.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IEtikettenDatenErmittler
    {
        /// <summary>Das Etikettenstatement mit den Platzhaltern für Felder, Joins und Sortierung.</summary>
        string LiesSelectStatement();

        /// <summary>Die Spalten des Statements.</summary>
        IList<string> Feldliste { get; }

        /// <summary>Die Tabellen, die das Statement verbindet.</summary>
        IList<string> JoinListe { get; }

        /// <summary>Führt das erweiterte Statement für den Job der Einstellungen aus: ein Etikett je Stück.</summary>
        EtikettenErgebnis Execute(ServerParameter parameter, EtikettenParameter etikettenParameter, string sql);

        /// <summary>Führt das Statement ohne Erweiterung aus, nach der Sortierung der Einstellungen geordnet.</summary>
        EtikettenErgebnis Execute(ServerParameter parameter, EtikettenParameter etikettenParameter);

        void InitialisiereAusfuehrer(IDbZugriff dbZugriff);
    }

    /// <summary>Liest die Etiketten eines Druckjobs aus den Etikettenzeilen (deti) mit Artikel, Ausführung, Größe, Filiale, Lieferant und Mandant.</summary>
    public class EtikettenDatenErmittler : MapperBasis<Etikettendaten>, IEtikettenDatenErmittler
    {
        private const string _Statement = @"
SELECT deti_key_agru AS KeyAgru, deti_key_aaus AS KeyAaus, deti_pos_ref AS pos_ref, deti_menge AS Menge,
       COALESCE(deti_key_kund, -1) AS KeyKund, deti_editdat AS editdat, deti_vk_akt AS Vk_akt, deti_mond AS Vk_mond,
       deti_soll AS Vk_soll, deti_redu AS Vk_redu, deti_ek_brutto AS EBrutto, deti_ek_netto AS EkNetto,
       agru_anr AS anr, COALESCE(agru_libez, '') AS Matchcode, agru_wgr AS Warengruppe, agru_saison AS Saison,
       agru_trmk AS Handelsmarke, agru_model AS Model, aaus_lianr AS Bestellnummer, aaus_farbe AS Farbe,
       aaus_weite AS Weite, aaus_lagerplatz AS Lagerplatz, aaus_kontrnr AS KontrNr, aaus_kontrnr AS EgalisierungsNr,
       aaus_bild_name AS Bild, grps_druck AS Groesse, fili_fili AS fili, fili_kurz AS Fili_Kurz,
       lief_lief, lief_kurz AS Lief_Kurz, lief_vedes_nr AS vedes_lieferantenanr, mand_kurz AS Mand_kurz, mand_waer AS Hauswaer
       <<PlatzhalterFeldListe>>
 FROM deti
  JOIN agru ON agru_mandant = deti_mandant AND agru_key_agru = deti_key_agru
  JOIN aaus ON aaus_mandant = deti_mandant AND aaus_key_agru = deti_key_agru AND aaus_key_aaus = deti_key_aaus
  JOIN grps ON grps_mandant = deti_mandant AND grps_gg = agru_gg AND grps_pos_ref = deti_pos_ref
  JOIN fili ON fili_mandant = deti_mandant AND fili_key_fili = deti_key_fili
  JOIN lief ON lief_mandant = deti_mandant AND lief_key_lief = agru_key_lief
  JOIN mand ON mand_mandant = deti_mandant
  <<PlatzhalterJoin>>
 WHERE deti_mandant = @Mandant
   AND deti_jobnr = @JobNr
   AND deti_status = 0
 <<PlatzhalterOrderBy>>
";

        public EtikettenDatenErmittler()
            : base("deti")
        {
        }

        /// <summary>
        /// The aliases of the template's select list, in the same order; the list must change along
        /// with _Statement.
        /// </summary>
        public IList<string> Feldliste { get; } = new List<string>
        {
            "KeyAgru", "KeyAaus", "pos_ref", "Menge", "KeyKund", "editdat", "Vk_akt", "Vk_mond", "Vk_soll", "Vk_redu", "EBrutto", "EkNetto",
            "anr", "Matchcode", "Warengruppe", "Saison", "Handelsmarke", "Model", "Bestellnummer", "Farbe", "Weite", "Lagerplatz",
            "KontrNr", "EgalisierungsNr", "Bild", "Groesse", "fili", "Fili_Kurz", "lief_lief", "Lief_Kurz", "vedes_lieferantenanr",
            "Mand_kurz", "Hauswaer"
        };

        /// <summary>
        /// The tables the template joins.
        /// </summary>
        public IList<string> JoinListe { get; } = new List<string> { "deti", "agru", "aaus", "grps", "fili", "lief", "mand" };

        public string LiesSelectStatement() => _Statement;

        public void InitialisiereAusfuehrer(IDbZugriff dbZugriff) => InitialisiereMapper(dbZugriff);

        public EtikettenErgebnis Execute(ServerParameter parameter, EtikettenParameter etikettenParameter)
        {
            // Sortierung 2 sorts by branch, then article number and size position; any other value
            // sorts by article number first.
            var orderBy = etikettenParameter.Sortierung == 2 ? "fili, anr, pos_ref" : "anr, pos_ref, fili";
            // Empty extra fields and joins leave the template's own columns; the ORDER BY uses the
            // aliases.
            var sql = _Statement.Replace("<<PlatzhalterFeldListe>>", string.Empty)
                .Replace("<<PlatzhalterJoin>>", string.Empty)
                .Replace("<<PlatzhalterOrderBy>>", "ORDER BY " + orderBy);
            return Execute(parameter, etikettenParameter, sql);
        }

        public EtikettenErgebnis Execute(ServerParameter parameter, EtikettenParameter etikettenParameter, string sql)
        {
            // Only tenant and job are bound, so a caller's SQL can use no other parameters.
            var zeilen = DbZugriff.LiesTabelle(sql, new Dictionary<string, object>
            {
                { "@Mandant", parameter.Mandant },
                { "@JobNr", etikettenParameter.JobNr }
            });

            // Clone copies the columns but no rows.
            var stuecke = zeilen.Clone();
            foreach (DataRow zeile in zeilen.Rows)
            {
                // Each row is imported Menge times: Menge 3 gives three identical labels, and
                // Menge 0 or less gives none. Menge is converted anew on every pass of the loop.
                for (var stueck = 0; stueck < (int)Spaltenwert.Konvertiere(zeile["Menge"], typeof(int)); stueck++)
                    stuecke.ImportRow(zeile);
            }

            // daten[i] is paired with stuecke.Rows[i], which holds only while _Wandle returns one
            // element per row in row order.
            var daten = _Wandle<Etikettendaten>(stuecke);
            for (var i = 0; i < daten.Count; i++)
                daten[i].Art = ArtSpalten.LiesArt(stuecke.Rows[i], "KeyAaus");

            return new EtikettenErgebnis { Daten = daten };
        }
    }

    /// <summary>Füllt das Art-Objekt einer Zeile: die Ausführung und jede Spalte "ART.&lt;Feld&gt;" in das gleichnamige Feld.</summary>
    internal static class ArtSpalten
    {
        public static Art LiesArt(DataRow zeile, string spalteKeyAaus)
        {
            // KeyAaus is converted to byte, so the column value must fit in 0 to 255.
            var art = new Art { KeyAaus = (byte)Spaltenwert.Konvertiere(zeile[spalteKeyAaus], typeof(byte)) };
            // Columns aliased like "ART.Material", as in ARTDefinitionen, are matched regardless
            // of case.
            foreach (var spalte in zeile.Table.Columns.Cast<DataColumn>().Where(x => x.ColumnName.ToUpper().StartsWith("ART.")))
            {
                // Substring(4) drops "ART."; "ART.material" still finds the property Material
                // because the lookup ignores case.
                var feld = typeof(Art).GetProperty(spalte.ColumnName.Substring(4), BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                // A column without a matching property is skipped; a value that is not a string,
                // including DBNull, is written as null.
                feld?.SetValue(art, zeile[spalte] as string);
            }

            return art;
        }
    }
}
