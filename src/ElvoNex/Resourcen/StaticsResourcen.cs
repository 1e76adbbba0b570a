/*
 * Exposes one shared instance whose indexer looks up a message text by key through a single static
 * ResourceManager. The culture is the thread's current UI culture at the moment of each lookup.
 */
using System.Globalization;
using System.Resources;

namespace ElvoNex.Resourcen
{
    /// <summary>Die Meldungstexte (StaticsResourcen.resx) in der Sprache der aktuellen Oberflächenkultur.</summary>
    public class StaticsResourcen
    {
        private static readonly ResourceManager _Manager = new ResourceManager("Implementationen.ElvoNex.Resourcen.StaticsResourcen", typeof(StaticsResourcen).Assembly);

        public static StaticsResourcen Resourcen { get; } = new StaticsResourcen();

        public string this[string schluessel] => _Manager.GetString(schluessel, CultureInfo.CurrentUICulture);
    }
}
