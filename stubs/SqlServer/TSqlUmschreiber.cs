// Stand-in for SQL Server: rewrites the T-SQL forms that the project's statements use into SQLite.
using System.Text.RegularExpressions;

namespace SqlServerStandIn
{
    /// <summary>
    /// Rewrites exactly these T-SQL forms and nothing else:
    /// IF OBJECT_ID('tempdb..#T') IS NOT NULL DROP TABLE #T -> DROP TABLE IF EXISTS T;
    /// SELECT ... INTO #T FROM -> CREATE TEMP TABLE T AS SELECT ... FROM; #T -> T; dbo. dropped;
    /// CONVERT(VARCHAR(n), x) -> SUBSTR(CAST(x AS TEXT), 1, n), which keeps the first n characters
    /// as SQL Server does; ';' between the statements of a batch
    /// (before a new line that starts with SELECT, DROP or CREATE).
    /// </summary>
    public static class TSqlUmschreiber
    {
        private const RegexOptions _Optionen = RegexOptions.IgnoreCase | RegexOptions.Singleline;

        public static string Umschreiben(string sql)
        {
            if (string.IsNullOrEmpty(sql))
                return sql;

            sql = Regex.Replace(sql, @"IF\s+OBJECT_ID\s*\(\s*'tempdb\.\.#\w+'\s*\)\s+IS\s+NOT\s+NULL\s+DROP\s+TABLE\s+#(\w+)", "DROP TABLE IF EXISTS $1", _Optionen);
            sql = Regex.Replace(sql, @"\bSELECT\b((?:(?!\bSELECT\b).)*?)\bINTO\s+#(\w+)\s+FROM\b", "CREATE TEMP TABLE $2 AS SELECT$1 FROM", _Optionen);
            sql = Regex.Replace(sql, @"#(\w+)", "$1");
            sql = Regex.Replace(sql, @"\bdbo\.", string.Empty, RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bCONVERT\s*\(\s*VARCHAR\s*\(\s*(\d+)\s*\)\s*,\s*([^()]+?)\s*\)", "SUBSTR(CAST($2 AS TEXT), 1, $1)", RegexOptions.IgnoreCase);
            sql = sql.Trim();
            return Regex.Replace(sql, @"(?<!;\s*)\n(?=[ \t]*(SELECT|DROP|CREATE)\b)", ";\n", RegexOptions.IgnoreCase);
        }
    }
}
