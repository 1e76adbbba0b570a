/*
 * Services pass each data operation on to a mapper of type TMapper, for example one built on
 * MapperBasis. Before every operation, _ErstelleBenoetigtenMapper gives the mapper a new access
 * from the session factory if the service was built with one. Without a factory, the mapper keeps
 * the access set by InitialisiereImplementation, or its own default. Speichere and SpeichereListe
 * let a subclass fill in keys through _TrageSchluesselEinIn before the mapper writes.
 * _BehandleException and its typed form log an exception and turn it into a failed Ergebnis, which
 * subclasses can return.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ServiceModel;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>Die Datenoperationen, die jeder Service für seine Elemente anbietet.</summary>
    [ServiceContract]
    public interface IImplementation<T>
    {
        [OperationContract]
        ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter);

        [OperationContract]
        FehlerObjekt Speichere(ServerParameter parameter, T element);

        [OperationContract]
        FehlerObjekt SpeichereListe(ServerParameter parameter, IEnumerable<T> liste);

        [OperationContract]
        FehlerObjekt Loesche(ServerParameter parameter, T element);

        /// <summary>
        /// This member has no OperationContract attribute, so it is not part of the service
        /// contract. It is only called on the server, to hand the database access to the mapper.
        /// </summary>
        void InitialisiereImplementation(IDbZugriff dbZugriff);
    }

    /// <summary>
    /// Basis der Services: reicht die Datenoperationen an den Mapper weiter und wandelt Ausnahmen in
    /// fehlgeschlagene Ergebnisse.
    /// </summary>
    public abstract class ImplementationenBasis<T, TMapper> : IImplementation<T> where TMapper : IMapperBasis<T>
    {
        /// <summary>
        /// May be null, for example through the one-argument constructor. In that case the mapper's
        /// access is never replaced between calls.
        /// </summary>
        private readonly IDbSessionFactory _SessionFactory;

        protected ImplementationenBasis(TMapper mapper)
            : this(mapper, null)
        {
        }

        protected ImplementationenBasis(TMapper mapper, IDbSessionFactory sessionFactory)
        {
            Mapper = mapper;
            _SessionFactory = sessionFactory;
        }

        protected TMapper Mapper { get; }

        public virtual void InitialisiereImplementation(IDbZugriff dbZugriff)
        {
            Mapper.InitialisiereMapper(dbZugriff);
        }

        public ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter)
        {
            // The mapper must have its access before it reads, so this step runs first.
            _ErstelleBenoetigtenMapper(parameter);
            return Mapper.HoleAlleFuerFilter(parameter, filter);
        }

        public FehlerObjekt Speichere(ServerParameter parameter, T element)
        {
            _ErstelleBenoetigtenMapper(parameter);
            // Keys are entered before the mapper runs, so the mapper sees them when it writes the
            // element.
            _TrageSchluesselEinIn(parameter, element);
            return Mapper.Speichere(parameter, element);
        }

        public FehlerObjekt SpeichereListe(ServerParameter parameter, IEnumerable<T> liste)
        {
            _ErstelleBenoetigtenMapper(parameter);
            // Every element gets its keys before the whole list is handed to the mapper. The
            // sequence is therefore enumerated here and again by the mapper.
            foreach (var element in liste)
                _TrageSchluesselEinIn(parameter, element);
            return Mapper.SpeichereListe(parameter, liste);
        }

        public FehlerObjekt Loesche(ServerParameter parameter, T element)
        {
            _ErstelleBenoetigtenMapper(parameter);
            return Mapper.Loesche(parameter, element);
        }

        /// <summary>Trägt vor dem Speichern den Schlüssel eines neuen Elements ein; die Basis tut nichts.</summary>
        protected virtual void _TrageSchluesselEinIn(ServerParameter parameter, T element)
        {
        }

        /// <summary>Gibt dem Mapper einen Zugriff aus der Session-Factory, wenn der Service eine hat.</summary>
        protected void _ErstelleBenoetigtenMapper(ServerParameter parameter)
        {
            // Each call replaces the mapper's access with a newly created one. The previous access
            // is not reused.
            if (_SessionFactory != null)
                Mapper.InitialisiereMapper(_SessionFactory.ErstelleZugriff());
        }

        protected Ergebnis _BehandleException(ServerParameter parameter, Exception fehler)
        {
            // The user id is logged only when a parameter is given; with a null parameter, null is
            // passed instead.
            LogSchreiber.SchreibeException(fehler, parameter?.UserId, "IPOS");
            // An ErgebnisFehler becomes a failure with its own errors. An
            // ErgebnisUnerwarteterFehler keeps its error object but is marked UnerwarteterFehler.
            // Any other exception is reduced to its message.
            switch (fehler)
            {
                case ErgebnisFehler ergebnisFehler:
                    return Ergebnis.Fehlschlag(ergebnisFehler.Fehler);
                case ErgebnisUnerwarteterFehler unerwartet:
                    return new Ergebnis { Art = ErgebnisArt.UnerwarteterFehler, Fehler = unerwartet.Fehler };
                default:
                    return Ergebnis.UnerwarteterFehler(fehler.Message);
            }
        }

        protected Ergebnis<TInhalt> _BehandleTypedException<TInhalt>(ServerParameter parameter, Exception fehler)
        {
            var ergebnis = _BehandleException(parameter, fehler);
            // Only Art and Fehler are copied, so the typed result carries no content.
            return new Ergebnis<TInhalt> { Art = ergebnis.Art, Fehler = ergebnis.Fehler };
        }
    }
}
