using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen {
    /// <summary>
    /// Reads the delivery-note report data for a print job, which expects the djob and deti entries
    /// for that job number to exist before the call.
    /// </summary>
    public interface ILieferscheineReportdatenErmittler {
        /// <summary>
        /// Ruft die Reportdaten für den Lieferscheindruck über die Stored Procedure cEDVLIB.RpGetLieferscheinData ab.
        /// <remarks>Eintrag in djob und deti ist vorhanden.</remarks>
        /// </summary>
        /// <param name="serverParameter">Informationen zur Datenbank, Logindaten</param>
        /// <param name="druckAuftragsNummer">Lfd. Nr. die vorher benötigter Einträge in der Datenbank hat.</param>
        /// <returns>Universelle Parameter wie logische Datenbankinformationen und Logausgaben sowie die eigentlichen Lieferscheindaten.</returns>
        LieferscheinDruckDaten ErmittleReportdatenFuer(ServerParameter serverParameter, int druckAuftragsNummer);
    }
}
