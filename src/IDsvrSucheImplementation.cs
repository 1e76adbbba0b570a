using System.Collections.Generic;
using GlobaleDefinitionen;
using System.Collections.ObjectModel;

namespace Implementationen {
    /// <summary>
    /// Basiert auf dem ISucheImplementation-Interface und erweitert dies um die Methode <see cref="M:Implementationen.DsvrSucheImplementation.HoleSuchergebnisFuer"/>.
    /// </summary>
    public interface IDsvrSucheImplementation : ISucheImplementation {
        /// <summary>
        /// Searches print layouts for one machine name, limited to the given layouts and grouped at
        /// the given level.
        /// </summary>
        Ergebnis<ObservableCollection<DsvrSuche>> HoleSuchergebnisFuer(ServerParameter serverParameter, string rechnerName, IList<string> druckLayouts, GruppierungsebeneTyp gruppierungsebeneTyp);
    }
}
