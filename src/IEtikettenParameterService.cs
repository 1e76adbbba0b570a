/*
 * Declares how label parameters are built from server parameters and one print job number.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen {
    public interface IEtikettenParameterService {
        EtikettenParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer);
    }
}
