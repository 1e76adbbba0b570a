/*
 * Service for Dauf records built on ImplementationenBasis. It adds two mapper calls that catch
 * every exception and convert it into a return value instead of letting it propagate.
 */
using System;
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
	public class DaufImplementation : ImplementationenBasis<Dauf, IDaufMapper>, IDaufService
	{
		#region Konstruktoren

		public DaufImplementation()
			: this(new DaufMapper())
		{ }

		/// <summary>
		/// Initialisiert das Objekt mit dem eingegebenen Mapper.
		/// </summary>
		public DaufImplementation(IDaufMapper mapper)
			: base(mapper)
		{ }

        public DaufImplementation(IDaufMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
		{ }

		#endregion

	    public bool WirdReferenziert(ServerParameter serverParameter, string report)
	    {
	        try
	        {
	            return Mapper.WirdReferenziert(serverParameter, report);
	        }
	        catch (Exception)
	        {
	            // Any failure is reported as referenced, so a failed check never answers that the
	            // report is unreferenced.
	            return true;
	        }
	    }

	    public FehlerObjekt LoescheReportZuordnungen(ServerParameter serverParameter, string reportName)
	    {
	        var fehlerObjekt = new FehlerObjekt();
	        try
	        {
	            Mapper.LoescheReportZuordnungen(serverParameter, reportName);
	            // An empty FehlerObjekt signals success. On failure the same message is passed as
	            // both arguments of Add.
	            return fehlerObjekt;
	        }
	        catch (Exception)
	        {
	            var meldung = $"Das Loeschen der Zuordnungen für {reportName} ist fehlgeschlagen.";
	            fehlerObjekt.Add(meldung, meldung);
	            return fehlerObjekt;
	        }
	    }
    }
}
