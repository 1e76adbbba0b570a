/*
 * Service for Djob records on top of ImplementationenBasis. Its three own methods forward directly
 * to the mapper with no checks or exception handling, so mapper exceptions reach the caller.
 */
using ElvoNex.Backend.Basis;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class DjobImplementation : ImplementationenBasis<Djob, IDjobMapper>, IDjobService
    {
        #region Konstruktoren

        public DjobImplementation()
            : this(new DjobMapper())
        { }

        /// <summary>
        /// Initialisiert das Objekt mit dem eingegebenen Mapper.
        /// </summary>
        public DjobImplementation(IDjobMapper mapper)
            : base(mapper)
        { }

        public DjobImplementation(IDjobMapper mapper, IDbSessionFactory sessionFactory)
            : base(mapper, sessionFactory)
        { }

        #endregion

        public int ErmittleMaxDjobNr(ServerParameter serverParameter)
        {
            return Mapper.ErmittleMaxDjobNr(serverParameter);
        }

        /// <summary>
        /// Returns the mapper's number for the copied job. DjobUndDetiErsteller treats a value of
        /// zero or below as a failed copy.
        /// </summary>
        public int KopiereDjobEintrag(ServerParameter serverParameter, int djobNr, string djobEttyp)
        {
            return Mapper.KopiereDjobEintrag(serverParameter, djobNr, djobEttyp);
        }

        public Djob HoleLetztenEtikettenDruckjobFuerEditor(ServerParameter serverParameter)
        {
            return Mapper.HoleLetztenEtikettenDruckjobFuerEditor(serverParameter);
        }
    }
}
