/*
 * Creates label print parameters for a print order number by handing the request to its mapper,
 * logging any failure instead of passing it on.
 */
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class EtikettenParameterImplementation : ImplementationenBasis<EtikettenParameter, IEtikettenParameterMapper>, IEtikettenParameterService
    {
        public EtikettenParameterImplementation()
            : this(new EtikettenParameterMapper())
        {
        }

        public EtikettenParameterImplementation(IEtikettenParameterMapper mapper)
            : base(mapper)
        {
        }

        public EtikettenParameterImplementation(IEtikettenParameterMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        {
        }

        #region Implementation of IEtikettenParameterService

        public EtikettenParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer)
        {
            try
            {
                return Mapper.ErstelleFuer(serverParameter, druckAuftragsNummer);
            }
            catch (System.Exception ex)
            {
                // Every exception is logged with the caller's user id and "IPOS" and turned into a
                // null result, which the report data retriever treats as no labels.
                LogSchreiber.SchreibeException(ex, serverParameter.UserId, "IPOS");
                return null;
            }
        }
        #endregion
    }
}
