/*
 * Declares a conversion of an EtikettenErgebnis into a list of EtikettDruckDaten, driven by a sort
 * string and a count of empty labels.
 */
using System.Collections.Generic;
using GlobaleDefinitionen;

public interface IEtikettenWandler {
    List<EtikettDruckDaten> Wandle(ServerParameter serverParameter,
                                   EtikettenErgebnis etikettenErgebnis,
                                   string sortierung,
                                   int anzahlLeereEtiketten);
}
