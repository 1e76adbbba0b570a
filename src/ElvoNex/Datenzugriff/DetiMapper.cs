using System;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IDetiMapper : IMapperBasis<Deti>
    {
        /// <summary>Die Zahl der Etikettenzeilen eines Jobs, deren Status nicht der angegebene ist.</summary>
        int ErmittleAnzahlDetis(ServerParameter parameter, int djobNr, int ungleichStatus);
    }

    /// <summary>Die Etikettenzeilen (deti); eine Zeile ist durch Job, Artikel, Ausführung, Filiale und Größe bestimmt.</summary>
    public class DetiMapper : MapperBasis<Deti>, IDetiMapper
    {
        public DetiMapper()
            : base("deti", "deti_mandant", "deti_jobnr", "deti_key_agru", "deti_key_aaus", "deti_key_fili", "deti_pos_ref")
        {
        }

        public int ErmittleAnzahlDetis(ServerParameter parameter, int djobNr, int ungleichStatus)
        {
            return Convert.ToInt32(_LiesWert("SELECT COUNT(*) FROM deti WHERE deti_mandant = @p0 AND deti_jobnr = @p1 AND deti_status <> @p2",
                parameter.Mandant, djobNr, ungleichStatus));
        }
    }
}
