/*
 * Maps options keyed by Mandant and option key. Speichere turns a changed option that is not yet
 * in the table into a new one, so saving inserts it instead of updating nothing.
 */
using System.Linq;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    public interface IOptiMapper : IMapperBasis<Opti>
    {
    }

    /// <summary>Die Optionen (opti); eine Option, die es noch nicht gibt, wird beim Speichern angelegt.</summary>
    public class OptiMapper : MapperBasis<Opti>, IOptiMapper
    {
        public OptiMapper()
            : base("opti", "opti_mandant", "opti_key")
        {
        }

        public override FehlerObjekt Speichere(ServerParameter parameter, Opti element)
        {
            // The existence check uses both key columns. Only Geaendert is switched, and the
            // status of the caller's element is changed in place. SpeichereListe is not
            // overridden, so lists are saved without this check.
            if (element.Status == ElementStatus.Geaendert
                && !_Lies<Opti>("SELECT * FROM opti WHERE opti_mandant = @p0 AND opti_key = @p1", element.opti_mandant, element.opti_key).Any())
                element.Status = ElementStatus.Neu;
            return base.Speichere(parameter, element);
        }
    }
}
