/*
 * Declares how delivery-note parameters are built for one print job number, in the same shape as
 * IEtikettenParameterService.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen {
    public interface ILieferscheineParameterService {
        LieferscheineParameter ErstelleFuer(ServerParameter serverParameter, int druckAuftragsNummer);
    }
}
