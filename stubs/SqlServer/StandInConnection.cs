// Stand-in for SQL Server: a connection to a SQLite file (Mono.Data.Sqlite).
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>Wraps a SqliteConnection; its commands rewrite T-SQL before they run.</summary>
    public sealed class StandInConnection : DbConnection
    {
        internal SqliteConnection Sqlite { get; } = new SqliteConnection();

        public override string ConnectionString
        {
            get => Sqlite.ConnectionString;
            set => Sqlite.ConnectionString = value;
        }

        public override string Database => Sqlite.Database;

        public override string DataSource => Sqlite.DataSource;

        public override string ServerVersion => Sqlite.ServerVersion;

        public override ConnectionState State => Sqlite.State;

        public override void Open() => Sqlite.Open();

        public override void Close() => Sqlite.Close();

        public override void ChangeDatabase(string databaseName) => Sqlite.ChangeDatabase(databaseName);

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Sqlite.BeginTransaction(isolationLevel);

        /// <summary>
        /// Commands created here rewrite T-SQL for SQLite before they run, which commands from
        /// SqlConnection do not.
        /// </summary>
        protected override DbCommand CreateDbCommand() => new StandInCommand(Sqlite.CreateCommand()) { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Sqlite.Dispose();
            base.Dispose(disposing);
        }
    }
}
