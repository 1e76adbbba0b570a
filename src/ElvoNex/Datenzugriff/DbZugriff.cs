/*
 * Runs parameterised SQL through ADO.NET against the connection string named "ElvoNex", whose
 * providerName selects the DbProviderFactory. The three public methods share _Fuehreaus. It opens
 * a fresh connection, builds the command and its parameters, and hands the command to a delegate
 * that executes it. Nothing stays open between calls, so no transaction spans two calls.
 * DbSessionFactory returns a new DbZugriff, which reads the configuration again, for each request.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace ElvoNex.Datenzugriff
{
    /// <summary>Führt SQL mit Parametern auf der Datenbank aus.</summary>
    public interface IDbZugriff
    {
        DataTable LiesTabelle(string sql, IDictionary<string, object> parameter);
        int FuehreAus(string sql, IDictionary<string, object> parameter);
        object LiesWert(string sql, IDictionary<string, object> parameter);
    }

    /// <summary>Gibt Datenbankzugriffe aus.</summary>
    public interface IDbSessionFactory
    {
        IDbZugriff ErstelleZugriff();
    }

    public class DbSessionFactory : IDbSessionFactory
    {
        public IDbZugriff ErstelleZugriff() => new DbZugriff();
    }

    /// <summary>
    /// ADO.NET über DbProviderFactories: die Verbindung "ElvoNex" aus der Konfigurationsdatei mit
    /// dem Provider, den ihr providerName nennt. Jeder Aufruf öffnet eine Verbindung und schließt sie wieder.
    /// </summary>
    public class DbZugriff : IDbZugriff
    {
        public const string Verbindungsname = "ElvoNex";

        private readonly DbProviderFactory _Factory;
        private readonly string _Verbindungstext;

        public DbZugriff()
        {
            // A missing entry fails here, at construction, rather than at the first query.
            var verbindung = ConfigurationManager.ConnectionStrings[Verbindungsname]
                             ?? throw new ConfigurationErrorsException($"Die Verbindung '{Verbindungsname}' fehlt in der Konfiguration.");
            // Factory and connection text are resolved once per instance; later configuration
            // changes only reach new instances.
            _Factory = DbProviderFactories.GetFactory(verbindung.ProviderName);
            _Verbindungstext = verbindung.ConnectionString;
        }

        public DataTable LiesTabelle(string sql, IDictionary<string, object> parameter)
        {
            return _Fuehreaus(sql, parameter, befehl =>
            {
                // Zeile für Zeile statt DataTable.Load, das Zeilen mit gleichem Schlüssel zusammenlegt.
                var tabelle = new DataTable();
                using (var leser = befehl.ExecuteReader())
                {
                    // Every column is typed object, so values keep whatever type the provider
                    // returns. Two result columns with the same name make Columns.Add throw
                    // DuplicateNameException, so queries need distinct aliases.
                    for (var i = 0; i < leser.FieldCount; i++)
                        tabelle.Columns.Add(leser.GetName(i), typeof(object));
                    while (leser.Read())
                    {
                        var werte = new object[leser.FieldCount];
                        // GetValues fills the array in column order, matching the columns added
                        // above; SQL NULLs arrive as DBNull.Value.
                        leser.GetValues(werte);
                        tabelle.Rows.Add(werte);
                    }
                }

                return tabelle;
            });
        }

        public int FuehreAus(string sql, IDictionary<string, object> parameter)
        {
            return _Fuehreaus(sql, parameter, befehl => befehl.ExecuteNonQuery());
        }

        public object LiesWert(string sql, IDictionary<string, object> parameter)
        {
            return _Fuehreaus(sql, parameter, befehl => befehl.ExecuteScalar());
        }

        private TErgebnis _Fuehreaus<TErgebnis>(string sql, IDictionary<string, object> parameter, Func<DbCommand, TErgebnis> ausfuehren)
        {
            using (var verbindung = _Factory.CreateConnection())
            {
                verbindung.ConnectionString = _Verbindungstext;
                verbindung.Open();
                using (var befehl = verbindung.CreateCommand())
                {
                    befehl.CommandText = sql;
                    // A null dictionary runs the command without parameters. Keys are used as
                    // parameter names unchanged, so they must match the placeholders in the SQL,
                    // e.g. "@Mandant".
                    foreach (var wert in parameter ?? new Dictionary<string, object>())
                    {
                        var dbParameter = befehl.CreateParameter();
                        dbParameter.ParameterName = wert.Key;
                        dbParameter.Value = _DbWert(wert.Value);
                        befehl.Parameters.Add(dbParameter);
                    }

                    // The delegate runs while connection and command are still open; a data reader
                    // must be fully consumed inside it, as LiesTabelle does.
                    return ausfuehren(befehl);
                }
            }
        }

        private static object _DbWert(object wert)
        {
            // null becomes DBNull.Value, and an enum becomes its underlying integral value, so
            // DjobStatusEnum.Startklar is sent as its number. Anything else is passed unchanged.
            if (wert == null)
                return DBNull.Value;
            return wert is Enum ? Convert.ChangeType(wert, Enum.GetUnderlyingType(wert.GetType())) : wert;
        }
    }
}
