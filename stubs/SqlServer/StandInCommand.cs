// Stand-in for SQL Server: a command that rewrites T-SQL for SQLite (Mono.Data.Sqlite) and runs it.
using System.Data;
using System.Data.Common;
using Mono.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>Wraps a SqliteCommand; the text is rewritten by <see cref="TSqlUmschreiber"/> when the command runs.</summary>
    public sealed class StandInCommand : DbCommand
    {
        private readonly SqliteCommand _Sqlite;
        private StandInConnection _Verbindung;

        public StandInCommand(SqliteCommand sqlite)
        {
            _Sqlite = sqlite;
        }

        public override string CommandText { get; set; }

        public override int CommandTimeout
        {
            get => _Sqlite.CommandTimeout;
            set => _Sqlite.CommandTimeout = value;
        }

        public override CommandType CommandType
        {
            get => _Sqlite.CommandType;
            set => _Sqlite.CommandType = value;
        }

        public override bool DesignTimeVisible { get; set; }

        public override UpdateRowSource UpdatedRowSource
        {
            get => _Sqlite.UpdatedRowSource;
            set => _Sqlite.UpdatedRowSource = value;
        }

        protected override DbConnection DbConnection
        {
            get => _Verbindung;
            set
            {
                _Verbindung = (StandInConnection)value;
                _Sqlite.Connection = _Verbindung?.Sqlite;
            }
        }

        protected override DbParameterCollection DbParameterCollection => _Sqlite.Parameters;

        protected override DbTransaction DbTransaction
        {
            get => _Sqlite.Transaction;
            set => _Sqlite.Transaction = (SqliteTransaction)value;
        }

        public override void Cancel() => _Sqlite.Cancel();

        public override void Prepare() => _Sqlite.Prepare();

        protected override DbParameter CreateDbParameter() => _Sqlite.CreateParameter();

        public override int ExecuteNonQuery() => _Bereite().ExecuteNonQuery();

        public override object ExecuteScalar() => _Bereite().ExecuteScalar();

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => _Bereite().ExecuteReader(behavior);

        private SqliteCommand _Bereite()
        {
            // The text is rewritten into SQLite syntax on every execution. SQL Server's SqlCommand
            // sends its CommandText unchanged.
            _Sqlite.CommandText = TSqlUmschreiber.Umschreiben(CommandText);
            return _Sqlite;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                _Sqlite.Dispose();
            base.Dispose(disposing);
        }
    }
}
