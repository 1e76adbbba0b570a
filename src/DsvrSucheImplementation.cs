using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;
using GlobaleDefinitionen.Extensions;

namespace Implementationen
{
    /// <summary>Stellt die Funktionalität für die DSvr Suche zur Verfügung.</summary>
    [GruppierungsebeneTypKennzeichen(GruppierungsebeneTyp.Etiketten)]
    [GruppierungsebeneTypKennzeichen(GruppierungsebeneTyp.Layout)]
    public class DsvrSucheImplementation : IDsvrSucheImplementation, ISucheImplementation
    {
        ///<summary>Standardkonstruktor</summary>
        public DsvrSucheImplementation()
            : this(new EtikettenTypSucheImplementation(), new DsvrSucheMapper())
        {
        }

        ///<summary>Konstruktor für Testzwecke</summary>
        public DsvrSucheImplementation(IEtikettenTypSucheImplementation etikettenTypSucheImplementation, IDsvrSucheMapper sucheMapper)
        {
            _EtikettenTypSucheImplementation = etikettenTypSucheImplementation;
            _DsvrSucheMapper = sucheMapper;
        }

        /// <summary>Holt die Suchergebnisse für die DSvr Suche zurück.</summary>
        /// <param name="parameter">Serverparameter</param>
        /// <param name="suchText">Zu filterdender Suchbegriff</param>
        /// <param name="maximaleAnzahlTreffer">Maximale Treffermenge</param>
        /// <param name="gruppierungsebeneTyp">Gewählte Suchebene</param>
        /// <param name="filter">nicht verwende (Parameter wird für diese Suche nicht ausgewertet!)</param>
        /// <returns>Ergebnisliste der Suche</returns>
        public Ergebnis<ObservableCollection<IAbbildung>> HoleSuchergebnisFuer(ServerParameter parameter, string suchText, int maximaleAnzahlTreffer, GruppierungsebeneTyp gruppierungsebeneTyp, string filter = "")
        {
            // Label types are copied before every search. If the copy fails or returns null, a
            // failure with an empty list is returned.
            var erg = _EtikettenTypSucheImplementation.KopiereEtikettenVonSeppInIpos(parameter);
            if (erg == null || erg.HatFehler())
                return Ergebnis<ObservableCollection<IAbbildung>>.Fehlschlag(erg, new ObservableCollection<IAbbildung>());

            // The filter argument is ignored, and an empty filter is always passed on.
            var daten = _DsvrSucheMapper.HoleSuchergebnisFuerTyp(parameter, suchText, maximaleAnzahlTreffer, gruppierungsebeneTyp, "");
            if (daten == null)
                return Ergebnis<ObservableCollection<IAbbildung>>.Erfolg(new ObservableCollection<IAbbildung>());
            return Ergebnis<ObservableCollection<IAbbildung>>.Erfolg(new ObservableCollection<IAbbildung>(daten));
        }

        /// <summary>Holt die Layouts zurück die sich auf dem Server befinden soll.</summary>
        /// <param name="serverParameter">Serverparameter</param>
        /// <param name="rechnerName">Rechnername des Clients</param>
        /// <param name="druckLayouts">Soll-Liste der Layouts</param>
        /// <param name="gruppierungsebeneTyp">Gewählter Gruppierungstyp</param>
        public Ergebnis<ObservableCollection<DsvrSuche>> HoleSuchergebnisFuer(ServerParameter serverParameter, string rechnerName, System.Collections.Generic.IList<string> druckLayouts, GruppierungsebeneTyp gruppierungsebeneTyp)
        {
            // Label types are copied first here as well, and a failed copy again gives a failure
            // with an empty list.
            var erg = _EtikettenTypSucheImplementation.KopiereEtikettenVonSeppInIpos(serverParameter);
            if (erg == null || erg.HatFehler())
                return Ergebnis<ObservableCollection<DsvrSuche>>.Fehlschlag(erg, new ObservableCollection<DsvrSuche>());

            var daten = _DsvrSucheMapper.HoleSuchergebnisFuerTyp(serverParameter, rechnerName, druckLayouts, gruppierungsebeneTyp);
            // A null result from the mapper is returned as an empty collection, never as null.
            if (daten == null)
                return Ergebnis<ObservableCollection<DsvrSuche>>.Erfolg(new ObservableCollection<DsvrSuche>());
            return Ergebnis<ObservableCollection<DsvrSuche>>.Erfolg(new ObservableCollection<DsvrSuche>(daten));
        }

        private readonly IEtikettenTypSucheImplementation _EtikettenTypSucheImplementation;
        private readonly IDsvrSucheMapper _DsvrSucheMapper;
    }
}
