/*
 * Hands out label and delivery-note print parameters for a print order number by passing each
 * request straight to an injected parameter service, so callers depend on one creator interface
 * instead of two services.
 */
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public class DruckParameterErsteller : IDruckParameterErsteller
    {
        private readonly IEtikettenParameterService _EtikettenParameterService;
        private readonly ILieferscheineParameterService _LieferscheinParameterService;


        /// <summary>
        /// Builds the concrete delivery-note and label parameter implementations for use without
        /// injection.
        /// </summary>
        public DruckParameterErsteller()
            : this(new LieferscheineParameterImplementation(), new EtikettenParameterImplementation())
        {
        }

        public DruckParameterErsteller(ILieferscheineParameterService lieferscheinParameterService, IEtikettenParameterService etikettenParameterService)
        {
            _LieferscheinParameterService = lieferscheinParameterService;
            _EtikettenParameterService = etikettenParameterService;
        }


        #region Implementation of IDruckParameterErsteller
        public EtikettenParameter ErstelleFuerEtikettendruck(ServerParameter serverParameter, int druckAuftragsNummer)
        {
            // Whatever the service returns, including null, is passed back unchanged.
            return _EtikettenParameterService.ErstelleFuer(serverParameter, druckAuftragsNummer);
        }

        public LieferscheineParameter ErstelleFuerLieferscheindruck(ServerParameter serverParameter, int druckAuftragsNummer)
        {
            return _LieferscheinParameterService.ErstelleFuer(serverParameter, druckAuftragsNummer);
        }

        #endregion
    }
}
