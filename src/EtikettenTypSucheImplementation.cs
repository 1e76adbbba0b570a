using System;
using System.Collections.Generic;
using ElvoNex;
using ElvoNex.Datenzugriff;
using GlobaleDefinitionen;

namespace Implementationen
{
    public interface IEtikettenTypSucheImplementation
    {
        /// <summary>Übernimmt die Etikettentypen des Etikettendesigners (SEPP), die hier noch fehlen.</summary>
        FehlerObjekt KopiereEtikettenVonSeppInIpos(ServerParameter parameter);
    }

    /// <summary>
    /// Die Etikettentypen: SEPP führt sie in der Tabelle sepp derselben Datenbank, gesucht wird in
    /// der Tabelle etty.
    /// </summary>
    public class EtikettenTypSucheImplementation : IEtikettenTypSucheImplementation
    {
        public FehlerObjekt KopiereEtikettenVonSeppInIpos(ServerParameter parameter)
        {
            try
            {
                new DbZugriff().FuehreAus(@"INSERT INTO etty (etty_mandant, etty_ettyp) SELECT DISTINCT @mandant, sepp_ettyp FROM sepp WHERE NOT EXISTS (SELECT 1 FROM etty WHERE etty_mandant = @mandant AND etty_ettyp = sepp_ettyp)",
                    new Dictionary<string, object> { { "@mandant", parameter.Mandant } });
                return new FehlerObjekt();
            }
            catch (Exception fehler)
            {
                LogSchreiber.SchreibeException(fehler, parameter.UserId, "IPOS");
                return new FehlerObjekt(fehler.Message, null);
            }
        }
    }
}
