using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ElvoNex.Datenzugriff;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Implementationen.Tests
{
    /// <summary>Macht vor jedem Test die Datenbank des Stand-ins neu aus dem Schema und füllt sie mit den Zeilen des Tests.</summary>
    public abstract class Datenbank
    {
        protected Datenbank()
        {
            var datei = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "elvonex-tests.db");
            if (File.Exists(datei))
                File.Delete(datei);
            Sql(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Schema.sql")));
        }

        protected static void Sql(string sql) => new DbZugriff().FuehreAus(sql, new Dictionary<string, object>());

        protected static string Wert(string sql) => Convert.ToString(new DbZugriff().LiesWert(sql, new Dictionary<string, object>()), CultureInfo.InvariantCulture);
    }
}
