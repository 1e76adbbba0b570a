/*
 * Builds the SQL batch that loads delivery note print data and exposes the field and join lists
 * that belong to it. The constructor fills Feldliste and JoinListe first and then stores the
 * statement template. HoleLieferscheinStatementFuer returns a copy of the template with the ORDER
 * BY clause filled in for the chosen sort order. The field list, join and group by placeholders
 * are left in the returned text for the caller to fill. Feldliste and JoinListe have public
 * setters, so a caller can replace either one after construction.
 */
using System;
using System.Collections.Generic;

namespace Implementationen
{
	public class LieferscheinDatenErmittlerStatementFabrik : ILieferscheinDatenErmittlerStatementFabrik
	{
		#region Felder

		private const string _StandardSortierungsFelder = "lsbp_ls_artikel, agru_key_agru, aaus_key_aaus, grps_pos_ref";
		private string _SqlHoleLieferscheindaten;

		#endregion

		#region Eigenschaften

		public IList<string> Feldliste { get; set; }
		
		public IList<string> JoinListe { get; set; }
		
		#endregion

		#region Konstruktor

		public LieferscheinDatenErmittlerStatementFabrik()
		{
			_InitialisiereListe();
			_DefiniereSqlStatements();
		}

		#endregion

		#region Methoden

		private void _InitialisiereListe()
		{
			// These names match the fixed select list of the template's second query, in the same
			// order.
			Feldliste = new List<string>
							{
								"agru_key_agru",
								"aaus_key_aaus",
								"grps_pos_ref ",
								"lief_lief",
								"lief_kurz",
								"agru_anr",
								"agru_libez",
								"aaus_lianr",
								"lsbp_ls_artikel",
								"aaus_lagerplatz",
								"bkor_budat",
								"anFiliFili",
								"anFiliKurz",
								"vonFiliFili",
								"vonFiliKurz",
								"grps_druck",
								"lsbp_menge",
								"lsbp_menge_offen",
								"bkor_vk_soll_charge_brutto",
								"bkor_vk_akt_brutto",
								"benu_login",
								"aaus_bild_name",
								"data_mandant",
								"data_key_agru",
								"data_key_aaus",
								"data_pos_ref"
							};

			// These are the tables the second query already joins, by table prefix.
			JoinListe = new List<string>()
						{
							"agru",
							"aaus",
							"grps",
							"lief"
						};
		}

		/// <summary>
		/// Example: sortierung 2 puts " ORDER BY vonFiliFili, anFiliFili, agru_anr" in place of the
		/// order by placeholder.
		/// </summary>
		public string HoleLieferscheinStatementFuer(byte sortierung)
		{
			string orderBy = " ORDER BY ";
			switch (sortierung)
			{
				case 1:
					orderBy += "aaus_lianr, agru_anr, vonFiliFili, anFiliFili";
					break;
				case 2:
					orderBy += "vonFiliFili, anFiliFili, agru_anr";
					break;
				case 3:
					orderBy += "vonFiliFili, anFiliFili, aaus_lagerplatz";
					break;
				case 4:
					orderBy += "anFiliFili, vonFiliFili, agru_anr";
					break;
				default:
					// Any byte outside 1 to 4, including 0, raises an ArgumentException that
					// contains the value.
					throw new ArgumentException("Sortierung nicht vorhanden: " + sortierung);
			}
			// Replace returns a new string, so the stored template keeps its placeholder and every
			// call starts from the unchanged template.
			return (_SqlHoleLieferscheindaten.Replace("<<PlatzhalterOrderBy>>", orderBy));
		}

		private void _DefiniereSqlStatements()
		{
			// The first query groups the delivery note positions of one mandant and job number
			// (@Mandant, @JobNr) by article keys, position, both branches, posting data and
			// editor, sums the open and total quantities, and writes the rows to a temporary
			// table. The second query joins that table with agru, aaus, grps and lief for
			// descriptive columns. The leading drop clears a temporary table left over in the same
			// session, and the trailing drop removes the new one.
			_SqlHoleLieferscheindaten =
			                            @"
IF OBJECT_ID('tempdb..#TmpLSDaten') IS NOT NULL
   DROP TABLE #TmpLsDaten

SELECT lsbk_mandant, lsbp_key_agru, lsbp_key_aaus, lsbp_pos_ref, lsbp_ls_artikel, bkor_budat, AF.fili_fili AS 'anFiliFili', AF.fili_kurz AS 'anFiliKurz',
       VF.fili_fili As 'vonFiliFili', VF.fili_kurz AS 'vonFiliKurz', SUM(lsbp_menge) AS 'lsbp_menge',
       SUM(lsbp_menge_offen) AS 'lsbp_menge_offen', bkor_vk_soll_charge_brutto, bkor_vk_akt_brutto, benu_login,
       lsbk_mandant AS 'data_mandant', lsbp_key_agru AS 'data_key_agru', lsbp_key_aaus AS 'data_key_aaus', lsbp_pos_ref AS 'data_pos_ref'
 INTO #TmpLsDaten
 FROM dbo.lsbk
   JOIN dbo.lsbp ON lsbp_mandant = lsbk_mandant AND lsbp_key_lsbk = lsbk_key_lsbk
   JOIN dbo.fili AF ON AF.fili_mandant = lsbp_mandant AND AF.fili_key_fili = lsbp_key_fili_an
   JOIN dbo.fili VF ON VF.fili_mandant = lsbp_mandant AND VF.fili_key_fili = lsbp_key_fili_von
   JOIN dbo.bkor ON bkor_mandant = lsbp_mandant AND bkor_nummer = lsbp_bkor_nummer
   JOIN dbo.benu ON benu_userid = lsbk_editor
 WHERE lsbk_mandant = @Mandant
   AND lsbk_djobnr  = @JobNr
 GROUP BY lsbp_key_agru, lsbp_key_aaus, lsbp_pos_ref,
         lsbp_ls_artikel, bkor_budat, AF.fili_fili, AF.fili_kurz,
         VF.fili_fili, VF.fili_kurz, bkor_vk_soll_charge_brutto, bkor_vk_akt_brutto, benu_login, lsbk_mandant

SELECT agru_key_agru, aaus_key_aaus, grps_pos_ref, lief_lief, lief_kurz, agru_anr, agru_libez,
       aaus_lianr, lsbp_ls_artikel, aaus_lagerplatz, bkor_budat, anFiliFili, anFiliKurz,
       vonFiliFili, vonFiliKurz, grps_druck, lsbp_menge,
       lsbp_menge_offen, bkor_vk_soll_charge_brutto, bkor_vk_akt_brutto, benu_login,
       CONVERT(VARCHAR(20), aaus_bild_name) AS 'aaus_bild_name',
       data_mandant, data_key_agru, data_key_aaus, data_pos_ref
       <<PlatzhalterFeldListe>>
 FROM #TmpLsDaten
  JOIN dbo.agru ON agru_mandant = lsbk_mandant AND agru_key_agru = lsbp_key_agru
  JOIN dbo.aaus ON aaus_mandant = lsbk_mandant AND aaus_key_agru = lsbp_key_agru AND aaus_key_aaus = lsbp_key_aaus
  JOIN dbo.grps ON grps_mandant = lsbk_mandant AND grps_gg = agru_gg AND grps_pos_ref = lsbp_pos_ref
  JOIN dbo.lief ON lief_mandant = lsbk_mandant AND lief_key_lief = agru_key_lief
  <<PlatzhalterJoin>>
 GROUP BY agru_key_agru, aaus_key_aaus, grps_pos_ref, lief_lief, lief_kurz, agru_anr, agru_libez,
       aaus_lianr, lsbp_ls_artikel, aaus_lagerplatz, bkor_budat, anFiliFili, anFiliKurz,
       vonFiliFili, vonFiliKurz, grps_druck, lsbp_menge,
       lsbp_menge_offen, bkor_vk_soll_charge_brutto, bkor_vk_akt_brutto, benu_login,
       aaus_bild_name, data_mandant, data_key_agru, data_key_aaus, data_pos_ref
       <<PlatzhalterGroupBy>> 
 <<PlatzhalterOrderBy>>
DROP TABLE #TmpLsDaten
";
		}

		#endregion
	}
}
