using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen {
    /// <summary>
    /// Hier werden die Daten aus der cEDVLIB.RpGetLieferscheinData aufbereitet. - Eher schlecht gelöst!
    /// </summary>
    public interface ILieferscheinWandler {
        /// <summary>
        /// Converts the raw delivery-note result into print data, using the parameters of the print
        /// job.
        /// </summary>
        LieferscheinDruckDaten Wandle(ServerParameter serverParameter,
                                      LieferscheinErgebnis lieferscheinErgebnis,
                                      LieferscheineParameter lieferscheinParameter);
    }
}
