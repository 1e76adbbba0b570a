using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>Gibt neue Schlüssel einer Tabelle aus.</summary>
    public interface ISchluesselGeneratorBasis
    {
        /// <summary>Ein neuer Schlüssel der Tabelle für den Mandanten, bei jedem Aufruf ein anderer.</summary>
        int HoleSchluesselFuer(ServerParameter parameter, string tabelle);
    }

    /// <summary>Gibt neue Schlüssel einer festen Tabelle aus.</summary>
    public interface ISchluesselGenerator
    {
        int HoleSchluesselFuer(ServerParameter parameter);
    }

    /// <summary>
    /// Zählt den letzten Schlüssel je Mandant und Tabelle in der Tabelle schl hoch; beim ersten
    /// Aufruf beginnt er nach dem größten Schlüssel &lt;tabelle&gt;_key_&lt;tabelle&gt; der Tabelle.
    /// </summary>
    public class SchluesselGeneratorBasis : MapperBasis<object>, ISchluesselGeneratorBasis
    {
        public SchluesselGeneratorBasis()
            : base("schl")
        {
        }

        public int HoleSchluesselFuer(ServerParameter parameter, string tabelle)
        {
            var geaendert = _FuehreAus("UPDATE schl SET schl_letzter = schl_letzter + 1 WHERE schl_mandant = @p0 AND schl_tabelle = @p1",
                parameter.Mandant, tabelle);
            if (geaendert == 0)
                _FuehreAus($"INSERT INTO schl (schl_mandant, schl_tabelle, schl_letzter) SELECT @p0, @p1, COALESCE(MAX({tabelle}_key_{tabelle}), 0) + 1 FROM {tabelle} WHERE {tabelle}_mandant = @p0",
                    parameter.Mandant, tabelle);

            return System.Convert.ToInt32(_LiesWert("SELECT schl_letzter FROM schl WHERE schl_mandant = @p0 AND schl_tabelle = @p1",
                parameter.Mandant, tabelle));
        }
    }

    /// <summary>Gibt neue Schlüssel der Tabelle aus, die die abgeleitete Klasse nennt.</summary>
    public class SchluesselGenerator : ISchluesselGenerator
    {
        private readonly string _Tabelle;
        private readonly ISchluesselGeneratorBasis _Basis = new SchluesselGeneratorBasis();

        public SchluesselGenerator(string tabelle)
        {
            _Tabelle = tabelle;
        }

        public int HoleSchluesselFuer(ServerParameter parameter) => _Basis.HoleSchluesselFuer(parameter, _Tabelle);
    }
}
