// Stand-in for SQL Server: a DbProviderFactory whose connections and commands run on a SQLite file
// through Mono.Data.Sqlite, after rewriting the T-SQL forms the project's statements use.
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>Registered in &lt;system.data&gt;&lt;DbProviderFactories&gt; under the invariant name SqlServerStandIn.</summary>
    public sealed class StandInFactory : DbProviderFactory
    {
        public static readonly StandInFactory Instance = new StandInFactory();

        public override DbConnection CreateConnection() => new StandInConnection();

        public override DbCommand CreateCommand() => new StandInCommand(new SqliteCommand());

        public override DbParameter CreateParameter() => new SqliteParameter();
    }
}
