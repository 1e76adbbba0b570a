/*
 * Declares how LieferscheinVariablen are filled from server parameters and LieferscheinDruckDaten.
 */
using GlobaleDefinitionen;

namespace Implementationen {
    public interface ILieferscheinVariablenFueller {
        LieferscheinVariablen Fuelle(ServerParameter serverParameter, LieferscheinDruckDaten lieferscheinDruckDaten);
    }
}
