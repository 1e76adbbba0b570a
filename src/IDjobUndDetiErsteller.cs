/*
 * Declares one creation step that takes server parameters, a sequence of label data and label
 * print parameters, and yields an Ergebnis carrying DruckauftragParameterEtikett.
 */
using System.Collections.Generic;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen {
    public interface IDjobUndDetiErsteller {
        Ergebnis<DruckauftragParameterEtikett> Erstelle(ServerParameter serverParameter,
                                                        IEnumerable<DruckjobsEtikettenDaten> listeDruckjobsEtikettenDaten,
                                                        DruckauftragParameterEtikett druckParameter);
    }
}
