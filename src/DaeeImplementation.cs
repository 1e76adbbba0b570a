/*
 * Data service for Daee records whose behaviour comes entirely from ImplementationenBasis. The
 * constructors only choose the mapper: the parameterless one creates a new DaeeMapper, and the
 * third also passes a session factory.
 */
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class DaeeImplementation : ImplementationenBasis<Daee, IDaeeMapper>, IDaeeService
    {
        #region Konstruktoren

        public DaeeImplementation()
            : this(new DaeeMapper())
        { }

        /// <summary>
        /// Initialisiert das Objekt mit dem eingegebenen Mapper.
        /// </summary>
        public DaeeImplementation(IDaeeMapper mapper)
            : base(mapper)
        { }

        public DaeeImplementation(IDaeeMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        { }

        #endregion
    }
}
