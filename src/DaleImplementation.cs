/*
 * Data service for Dale records whose behaviour comes entirely from ImplementationenBasis. The
 * constructors only choose the mapper: the parameterless one creates a new DaleMapper, and the
 * third also passes a session factory.
 */
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class DaleImplementation : ImplementationenBasis<Dale, IDaleMapper>, IDaleService
    {
        #region Konstruktoren

        public DaleImplementation()
            : this(new DaleMapper())
        { }

        /// <summary>
        /// Initialisiert das Objekt mit dem eingegebenen Mapper.
        /// </summary>
        public DaleImplementation(IDaleMapper mapper)
            : base(mapper)
        { }

        public DaleImplementation(IDaleMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        { }

        #endregion
    }
}
