/*
 * Serves customers with their addresses by handing each call to the IKundenadressenMapper held by
 * ImplementationenBasis. The parameterless constructor supplies a KundenadressenMapper, and the
 * other accepts any mapper, such as a test double.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>Die Kunden mit ihren Adressen.</summary>
    public class KundenadressenImplementation : ImplementationenBasis<Kundenadressen, IKundenadressenMapper>, IKundenadressenService
    {
        public KundenadressenImplementation()
            : this(new KundenadressenMapper())
        {
        }

        public KundenadressenImplementation(IKundenadressenMapper mapper)
            : base(mapper)
        {
        }

        public ObservableCollection<Kundenadressen> LadeAlleFuerFilter(ServerParameter serverParameter, IList<Filterkriterium> filter)
        {
            // Runs before Mapper is read, with the same serverParameter that is then passed on to
            // the mapper call.
            _ErstelleBenoetigtenMapper(serverParameter);
            return Mapper.LadeAlleFuerFilter(serverParameter, filter);
        }
    }
}
