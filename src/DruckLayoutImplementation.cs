/*
 * Lists the print layout files available for Bestellbrief, Bilderliste and Kerliste prints, and
 * stores the chosen default layout through the option service. Each public list method picks one
 * or more file name patterns and hands them to a private worker. The worker resolves the reports
 * folder with _ErmittleBasispfadFuerReports, collects the matching file names through the injected
 * file system, and wraps them with a default layout option in a DruckLayout result. Failures are
 * logged under the caller's user id and "IPOS" and returned as an Ergebnis failure instead of
 * being thrown. The option service and file system come from the three-argument constructor, which
 * the parameterless constructor calls with concrete instances.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.ServiceModel;
using ElvoNex;
using ElvoNex.Datenzugriff;
using ElvoNex.Resourcen;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;
using WinWa.IO;
using FehlerNummer = GlobaleDefinitionen.FehlerNummer;

namespace Implementationen
{
	/// <summary>
	///   Implementiert das <see cref="IDruckLayoutService"/>-Interface
	/// </summary>
	public class DruckLayoutImplementation :
		ImplementationenBasis<DruckLayout, IDruckLayoutMapper>, IDruckLayoutService
	{
		#region Felder

		/// <summary>
		/// Used to read the base path option, to load the default layout option for picture lists,
		/// and to save a chosen default layout.
		/// </summary>
		private readonly IOptiService _OptiService;
		/// <summary>
		/// Every path combination, directory check and file search goes through this abstraction,
		/// so any IWinWaFileSystem implementation can be supplied.
		/// </summary>
		private readonly IWinWaFileSystem _FileSystem;

		#endregion

		#region Konstruktor

		/// <summary>
		/// Supplies concrete dependencies: a new mapper, OptiImplementation as option service and
		/// WinWaFileSystem as file system.
		/// </summary>
		public DruckLayoutImplementation() : this(new DruckLayoutMapper(),
												  new OptiImplementation(),
												  new WinWaFileSystem())
		{
		}

		public DruckLayoutImplementation(IDruckLayoutMapper mapper, IDbSessionFactory sessionFactory)
			: base(mapper, sessionFactory)
		{
		}

		public DruckLayoutImplementation(IDruckLayoutMapper mapper, IOptiService optiService, IWinWaFileSystem fileSystem)
			: base(mapper)
		{
			_OptiService = optiService;
			_FileSystem = fileSystem;
		}

		#endregion

		#region Implementation of IDruckLayoutService

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public Ergebnis<DruckLayout> HoleBestellbriefDruckLayouts(ServerParameter serverParameter)
		{
			// The two patterns are searched one after the other, so all BBFA files come before all
			// BBAF files, each group in the order the directory search returns it.
			var listeDateimuster = new List<string> { "BBFA_*.lst", "BBAF_*.lst" };
			return _HoleBestellbriefDruckLayouts(serverParameter, listeDateimuster);
		}

		private Ergebnis<DruckLayout> _HoleBestellbriefDruckLayouts(ServerParameter serverParameter,
																   IEnumerable<string> listeDateimuster)
		{
			try
			{
				// Throws when the base path option is empty or the reports folder is missing; the
				// catch blocks below turn that into a failed result.
				string basispfad = _ErmittleBasispfadFuerReports(serverParameter);
				var dateinamen = new List<string>();
				foreach (string dateimuster in listeDateimuster)
				{
					dateinamen.AddRange(_FileSystem.Directory().GetFilenames(basispfad, dateimuster, false));
				}
				var druckLayout = new DruckLayout
					{
						StandardLayoutOption = new Opti(), 
						Layouts = new ObservableCollection<string>()
					};
				druckLayout.Layouts.AddRange(dateinamen);

				return Ergebnis<DruckLayout>.Erfolg(druckLayout);
			}
			catch (ErgebnisException fehler)
			{
				LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
				return Ergebnis<DruckLayout>.Fehlschlag(fehler.Message);
			}
			catch (Exception fehler)
			{
				LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
				return Ergebnis<DruckLayout>.UnerwarteterFehler(fehler.Message);
			}
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public Ergebnis<DruckLayout> HoleBilderlisteDruckLayouts(ServerParameter serverParameter, int standardLayoutOption)
		{
			var listeDateimuster = new List<string> {"BLD_*.crd"};
			// standardLayoutOption is an option key, not an Opti; _HoleDruckLayouts uses it to
			// look up the default option.
			return _HoleDruckLayouts(serverParameter, standardLayoutOption, listeDateimuster);
		}

		private Ergebnis<DruckLayout> _HoleDruckLayouts(ServerParameter serverParameter, int standardLayoutOption,
																	   IEnumerable<string> listeDateimuster)
		{
			try
			{
				string basispfad = _ErmittleBasispfadFuerReports(serverParameter);
				var dateinamen = new List<string>();
				foreach(string dateimuster in listeDateimuster)
				{
					dateinamen.AddRange(_FileSystem.Directory().GetFilenames(basispfad, dateimuster, false));
				}
				// The key is converted with the invariant culture, so 1234 becomes "1234" on every
				// server culture. Only the first returned option is used, and an empty list leaves
				// StandardLayoutOption null.
				var optionen = _OptiService.HoleOptionenMitKeyListeFuer(serverParameter,
																		standardLayoutOption.ToString(CultureInfo.InvariantCulture));
				var druckLayout = new DruckLayout
					{
						StandardLayoutOption = optionen.FirstOrDefault(),
						Layouts = new ObservableCollection<string>()
					};
				druckLayout.Layouts.AddRange(dateinamen);

				return Ergebnis<DruckLayout>.Erfolg(druckLayout);
			}
			catch (ErgebnisException fehler)
			{
				LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
				return Ergebnis<DruckLayout>.Fehlschlag(fehler.Message);
			}
			catch (Exception fehler)
			{
				LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
				return Ergebnis<DruckLayout>.UnerwarteterFehler(fehler.Message);
			}
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public Ergebnis<DruckLayout> HoleKerlisteDruckLayouts(ServerParameter serverParameter, Opti standardLayoutOption, KerZeitraeume kerZeitraum)
		{
			string dateimuster = _HoleDateimuster(kerZeitraum);
			return _HoleKerlisteDruckLayouts(serverParameter, standardLayoutOption, dateimuster);
		}

		private string _HoleDateimuster(KerZeitraeume kerZeitraum)
		{
			string dateimuster;
			// Jahresabschluss selects "KVJ_*.lst" and Buchungsabschluss selects "KVA_*.lst". Every
			// other enum value, including undefined ones, falls back to "KER_*.lst".
			switch (kerZeitraum)
			{
				case KerZeitraeume.Jahresabschluss:
					dateimuster = "KVJ_*.lst";
					break;
				case KerZeitraeume.Buchungsabschluss:
					dateimuster = "KVA_*.lst";
					break;
				default:
					dateimuster = "KER_*.lst";
					break;
			}

			return dateimuster;
		}

		private Ergebnis<DruckLayout> _HoleKerlisteDruckLayouts(ServerParameter serverParameter, 
															   Opti standardLayoutOption,
															   string dateimuster)
		{
            try
            {
                var dateinamen = new List<string>();
                string basispfad = _ErmittleBasispfadFuerReports(serverParameter);
                dateinamen.AddRange(_FileSystem.Directory().GetFilenames(basispfad, dateimuster, false));
                var druckLayout = new DruckLayout
                    {
                        StandardLayoutOption = standardLayoutOption ?? new Opti(),
                        Layouts = new ObservableCollection<string>()
                    };
                druckLayout.Layouts.AddRange(dateinamen);

                return Ergebnis<DruckLayout>.Erfolg(druckLayout);
            }
            catch (ErgebnisException fehler)
            {
                LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
                return Ergebnis<DruckLayout>.Fehlschlag(fehler.Message);
            }
            catch (Exception fehler)
            {
                LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
                return Ergebnis<DruckLayout>.UnerwarteterFehler(fehler.Message);
            }
		}

		[OperationBehavior(Impersonation = ImpersonationOption.Allowed)]
		public FehlerObjekt SpeichereStandardDruckLayout(ServerParameter serverParameter, Opti standardLayout)
		{
		    try
		    {
                // The option service's FehlerObjekt is passed through unchanged. Only exceptions
                // are turned into a FehlerObjekt, with the message, null as second argument and
                // FehlerNummer.Unbekannt.
                return _OptiService.Speichere(serverParameter, standardLayout);
		    }
		    catch (Exception fehler)
		    {
		        LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
		        return new FehlerObjekt(fehler.Message, null, FehlerNummer.Unbekannt);
		    }
		}

		#endregion

		#region Methoden

		/// <summary>
		/// Builds the reports folder from the string option 5003 plus a "Reports" subfolder, for
		/// example "C:\Basis" becomes "C:\Basis\Reports". Both failure cases are logged at
		/// Emergency before the exception is thrown, so they show up in the log even if a caller
		/// handles the exception differently.
		/// </summary>
		private string _ErmittleBasispfadFuerReports(ServerParameter serverParameter)
		{
			string basispfad = _OptiService.HoleStringWert(serverParameter, 5003);
            // Null, empty and whitespace-only option values all count as missing.
            if (basispfad.IsNullOrWhiteSpace())
			{
				LogSchreiber.SchreibeLogEintrag(LogLevel.Emergency,
				                                "Fehler in DruckLayoutImplementation - _ErmittleBasispfadFuerReports. IposBasisPfad in Optionen nicht festgelegt.",
				                                serverParameter.UserId, "IPOS");
				throw (new ErgebnisUnerwarteterFehler
					("Fehler in DruckLayoutImplementation - _ErmittleBasispfadFuerReports. IposBasisPfad in Optionen nicht festgelegt."));
			}
			basispfad = _FileSystem.Path().Combine(basispfad, "Reports");
			if (!_FileSystem.Directory().Exists(basispfad))
			{
				// The combined path is inserted into the localized resource text, so the log entry
				// and the exception both name the folder that was checked.
				string meldung = string.Format(StaticsResourcen.Resourcen["ReportLayoutsKonntenNichtGeladenWerdenPfadExistiertNicht"], 
                    basispfad);
				LogSchreiber.SchreibeLogEintrag(LogLevel.Emergency, meldung, serverParameter.UserId, "IPOS");
				throw (new ErgebnisFehler(meldung));
			}
			return basispfad;
		}

		#endregion
	}
}
