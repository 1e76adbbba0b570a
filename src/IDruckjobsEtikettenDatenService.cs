using GlobaleDefinitionen;
using System.Collections.Generic;
using ElvoNex.Datenzugriff;

namespace Implementationen {
    /// <summary>
    /// Interface dieser Anwendung für Datenänderungen mit der Datenbankstruktur <see cref="TL_EtikettenDaten"/>.
    /// </summary>
    public interface IDruckjobsEtikettenDatenService : IImplementation<DruckjobsEtikettenDaten> {
        /// <summary>
        /// Entfernt bereits abgefertigte Etikettendaten aus der Datenbank.
        /// </summary>
        /// <param name="serverParameter">Universelle Parameter wie Verbindungsinformationen.</param>
        /// <param name="etikettenListe">Liste Etikettendaten, die gelöscht werden sollen.</param>
        /// <param name="jobNr">Die Nummer des Jobs der entfernt werden soll. Dies kann bei 'Chargendruck'-Etiketten auch ein Vielfaches der Anzahl der
        /// Exportzeilen sein, da die eigentlie Logik nicht in der DLL sitzt, sondern im SQL-Server als Stored Prozedure liegt (dpPrint.sp_EtiDetiDelete)
        /// und diese - je nach Sortierung - auf bestimmte Ergebnismengen prüft, z.Bsp. ob noch Kommissioniert ist, was im Chargendruck als einzelne Etiketten in TL_EtikettenDaten liegt .</param>
        /// <returns>Ergebnis-Objekt mit Log-Einträgen.</returns>
        Ergebnis LoescheEtikettenDaten(ServerParameter serverParameter, IEnumerable<DruckjobsEtikettenDaten> etikettenListe, int jobNr);

        /// <summary>
        /// Erzeugt aus den Etikettendaten Druckjobs und zugehörige Druckparameter. Diese Berechnung liegt im SQL Server und läuft als
        /// SQL-Stored Procedure ab.
        /// </summary>
        /// <param name="serverParameter">Universelle Parameter wie Verbindungsinformationen.</param>
        /// <param name="etiketten">Eine Liste gewünschter Etiketten aus der Datenbank.</param>
        /// <param name="druckParameter"><see cref="DruckauftragParameterEtikett">Spezielle Parameter für einen Druckauftrag.</see></param>
        /// <returns>Ergebnis-Objekt mit Log-Einträgen.</returns>
        Ergebnis<DruckauftragParameterEtikett> ErzeugeDruckauftraegeFuerEtiketten(ServerParameter serverParameter,
                                                                                  IEnumerable<DruckjobsEtikettenDaten> etiketten,
                                                                                  DruckauftragParameterEtikett druckParameter);
    }
}
