/*
 * Creates the delivery note print parameters for a print job by passing the call to the mapper,
 * which either the caller supplies or the parameterless constructor creates.
 */
using System;
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
	/// <summary>
	/// Implementierung der Methoden für den <see cref="ILieferscheineParameterService"/>
	/// </summary>
	public class LieferscheineParameterImplementation :
		ImplementationenBasis<LieferscheineParameter, ILieferscheineParameterMapper>, ILieferscheineParameterService
	{
		#region Konstruktor

		public LieferscheineParameterImplementation() : this(new LieferscheineParameterMapper())
		{
		}

		public LieferscheineParameterImplementation(ILieferscheineParameterMapper mapper) : base(mapper)
		{
		}

		public LieferscheineParameterImplementation(ILieferscheineParameterMapper mapper, IDbSessionFactory sessionFactory)
			: base(mapper, sessionFactory)
		{
		}

		#endregion

		#region Implementation of ILieferscheineParameterService

		/// <summary>
		/// Erstellt die für den Lieferscheindruck benötigten Parameter
		/// </summary>
		/// <param name="serverParameter">Die Server-Parameter</param>
		/// <param name="druckAuftragsNummer">Die Druckauftragsnummer</param>
		public LieferscheineParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer)
		{
		    // Every exception from the mapper is logged under the user and "IPOS" and turned into
		    // null, so callers have to treat a null result as a failure.
		    try
		    {
                return Mapper.ErstelleFuer(serverParameter, druckAuftragsNummer);
		    }
		    catch (Exception fehler)
		    {
		        LogSchreiber.SchreibeException(fehler, serverParameter.UserId, "IPOS");
		        return null;
		    }
		}

		#endregion
	}
}
