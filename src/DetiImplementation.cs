/*
 * Service for Deti records on top of ImplementationenBasis. Besides the constructors that pick the
 * mapper, it only forwards the count query to the mapper.
 */
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class DetiImplementation : ImplementationenBasis<Deti, IDetiMapper>, IDetiService
    {
        #region Konstruktoren

        public DetiImplementation()
            : this(new DetiMapper())
        { }

        /// <summary>
        /// Initialisiert das Objekt mit dem eingegebenen Mapper.
        /// </summary>
        public DetiImplementation(IDetiMapper mapper)
            : base(mapper)
        { }

        public DetiImplementation(IDetiMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        { }

        #endregion

        /// <summary>
        /// Passes all three arguments to the mapper unchanged and returns its count as is.
        /// </summary>
        public int ErmittleAnzahlDetis(ServerParameter serverParameter, int djobNr, int ungleichStatus)
        {
            return Mapper.ErmittleAnzahlDetis(serverParameter, djobNr, ungleichStatus);
        }
    }
}
