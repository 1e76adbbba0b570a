using System.Collections.Generic;
using GlobaleDefinitionen;

/// <summary>Schnittstelle für die Reportdatenermittlung.</summary>
public interface IEtikettenReportdatenErmittler
{
    /// <summary>Ermittle die Druckdaten</summary>
    /// <param name="serverParameter">Serverparameter</param>
    /// <param name="druckAuftragsNummer">Druckauftragsnummer</param>
    IList<EtikettDruckDaten> ErmittleReportdatenFuer(ServerParameter serverParameter, int druckAuftragsNummer);
}
