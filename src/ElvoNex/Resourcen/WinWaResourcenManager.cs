/*
 * Looks up report texts by key in a culture held by each instance, while all instances share one
 * ResourceManager. ErstelleResourcenManager builds an instance and sets its culture from a
 * language code in one step.
 */
using System.Globalization;
using System.Resources;

namespace ElvoNex.Resourcen
{
    /// <summary>Liefert die Reporttexte in einer Sprache.</summary>
    public interface IWinWaResourcenManager
    {
        string this[string schluessel] { get; }

        /// <summary>Stellt die Sprache ein ("de", "en", "en-GB" ...); eine leere oder unbekannte Sprache gibt Deutsch.</summary>
        void SetzeKulturAusSprache(string sprache);
    }

    /// <summary>Die Reporttexte aus WinWaResourcen.resx.</summary>
    public class WinWaResourcenManager : IWinWaResourcenManager
    {
        private static readonly ResourceManager _Manager = new ResourceManager("Implementationen.ElvoNex.Resourcen.WinWaResourcen", typeof(WinWaResourcenManager).Assembly);

        /// <summary>
        /// Stays invariant until a language is set, so lookups fall back to the neutral resources.
        /// </summary>
        private CultureInfo _Kultur = CultureInfo.InvariantCulture;

        public static WinWaResourcenManager ErstelleResourcenManager(string sprache)
        {
            var manager = new WinWaResourcenManager();
            manager.SetzeKulturAusSprache(sprache);
            return manager;
        }

        public string this[string schluessel] => _Manager.GetString(schluessel, _Kultur);

        public void SetzeKulturAusSprache(string sprache)
        {
            try
            {
                // Blank or whitespace input keeps the invariant culture. Otherwise the trimmed
                // code is used, so " en-GB " becomes en-GB. A name the platform rejects throws
                // CultureNotFoundException, which is caught below.
                _Kultur = string.IsNullOrWhiteSpace(sprache) ? CultureInfo.InvariantCulture : new CultureInfo(sprache.Trim());
            }
            catch (CultureNotFoundException)
            {
                _Kultur = CultureInfo.InvariantCulture;
            }
        }
    }
}
