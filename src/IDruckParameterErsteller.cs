/*
 * Declares two builders that derive print parameters for one print job number, one for label
 * printing and one for delivery-note printing.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen {
    public interface IDruckParameterErsteller {
        EtikettenParameter ErstelleFuerEtikettendruck(ServerParameter serverParameter, int druckAuftragsNummer);
        LieferscheineParameter ErstelleFuerLieferscheindruck(ServerParameter serverParameter, int druckAuftragsNummer);
    }
}
