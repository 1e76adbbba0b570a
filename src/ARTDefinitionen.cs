using System.Collections.Generic;
using GlobaleDefinitionen;

namespace Implementationen
{
    /// <summary>
    /// Die ART-Felder, die ein Layout verwenden kann, mit ihrem Ausdruck über die Tabellen JART
    /// (Zusatzangaben des Artikels) und domain (Texte der Schlüsselwerte).
    /// </summary>
    public class ARTDefinitionen : Dictionary<string, ListenDefinition>
    {
        public ARTDefinitionen()
        {
            Add("ART.Zusatztext", new ListenDefinition { Feldname = "JART.jart_zusatztext AS 'ART.Zusatztext'" });
            Add("ART.Pflegehinweis", new ListenDefinition { Feldname = "JART.jart_pflege AS 'ART.Pflegehinweis'" });
            Add("ART.Material", new ListenDefinition { Feldname = "domain.domain_text AS 'ART.Material'" });
        }
    }
}
