/*
 * Gathers the data for printing the delivery notes of one print job by chaining five
 * collaborators. It reads the job's parameters and takes the SQL template with the sort order they
 * request. It passes that template, the factory's field and join lists and the requested ART
 * fields to the statement extender, runs the result, and converts the raw rows into
 * LieferscheinDruckDaten. Missing parameters and every exception produce an empty
 * LieferscheinDruckDaten instead of an error.
 */
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Implementationen
{
	public class LieferscheineReportdatenErmittler : ILieferscheineReportdatenErmittler
	{
		#region Felder

		/// <summary>
		/// The field names are upper-cased before this comparison, so the prefix has to stay in
		/// capitals.
		/// </summary>
		private const string _PraefixArtObjekt = "ART.";
		private readonly IDruckParameterErsteller _DruckParameterErsteller;
		private readonly ILieferscheinDatenErmittlerStatementFabrik _StatementFabrik;
		private readonly IARTStatementErweiterer _StatementErweiterer;
		private readonly ILieferscheinDatenErmittler _DatenErmittler;
		private readonly ILieferscheinWandler _Wandler;

		#endregion

		#region Konstruktor

		public LieferscheineReportdatenErmittler()
			: this(
				new DruckParameterErsteller(),
				new LieferscheinDatenErmittlerStatementFabrik(),
				new ARTStatementErweiterer(),
				new LieferscheinDatenErmittler(),
				new LieferscheinWandler()) { }

		public LieferscheineReportdatenErmittler(IDruckParameterErsteller druckParameterErsteller,
											   ILieferscheinDatenErmittlerStatementFabrik statementFabrik,
											   IARTStatementErweiterer statementErweiterer,
											   ILieferscheinDatenErmittler datenErmittler, 
											   ILieferscheinWandler wandler)
		{
			_DruckParameterErsteller = druckParameterErsteller;
			_StatementFabrik = statementFabrik;
			_StatementErweiterer = statementErweiterer;
			_DatenErmittler = datenErmittler;
			_Wandler = wandler;
		}

		#endregion

		#region Implementation of IDruckdatenErmittler

		public LieferscheinDruckDaten ErmittleReportdatenFuer(ServerParameter serverParameter, int druckAuftragsNummer)
		{
			try
			{
				LieferscheineParameter lieferscheinParameter =
					_DruckParameterErsteller.ErstelleFuerLieferscheindruck(serverParameter, druckAuftragsNummer);
				// Without parameters nothing is queried, and the caller gets empty print data.
				if (lieferscheinParameter == null) return new LieferscheinDruckDaten();
				string sql = _StatementFabrik.HoleLieferscheinStatementFuer(lieferscheinParameter.Sortierung);
				IList<string> listeArtObjektFelder = _ErmittleAngezeigteArtObjektFelder(lieferscheinParameter);
				// The extender gets the statement that already contains the sort order, together
				// with the lists the factory filled in its constructor.
				sql = _StatementErweiterer.ErweitereStatement(sql, _StatementFabrik.Feldliste, _StatementFabrik.JoinListe, listeArtObjektFelder);					
				LieferscheinErgebnis ergebnis = _DatenErmittler.Execute(serverParameter, lieferscheinParameter, sql);
				return _Wandler.Wandle(serverParameter, ergebnis, lieferscheinParameter);
			}
			catch (Exception fehler)
			{
				// If serverParameter is null, the log entry uses "User" as user id, so the log
				// call itself cannot throw on it.
				LogSchreiber.SchreibeLogEintrag(LogLevel.Emergency, 
				                                "Fehler beim Holen der Lieferscheindaten.",
                                                serverParameter == null ? "User" : serverParameter.UserId, "IPOS",
				                                fehler);
				return new LieferscheinDruckDaten();
			}
		}

		/// <summary>
		/// Matching ignores case because of ToUpper, so "art.Farbe" and "ART.Farbe" are kept but
		/// "Artikel" is not, since the dot is required. Matching entries keep their original
		/// spelling and order.
		/// </summary>
		private IList<string> _ErmittleAngezeigteArtObjektFelder(LieferscheineParameter lieferscheinParameter)
		{
			return lieferscheinParameter.FeldListe.Where(x => x.ToUpper().StartsWith(_PraefixArtObjekt)).ToList();
		}

		#endregion
	}
}
