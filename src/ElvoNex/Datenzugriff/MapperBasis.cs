/*
 * A generic table mapper. Rows are read into objects by matching column names to property names.
 * Objects are written back by reflecting over the properties whose names start with the table name
 * and an underscore. SQL is built as text, while values are always bound as named parameters: @p0,
 * @p1 … for positional values and @f0, @f1 … for filter values, so both can share one dictionary.
 * Public operations run through _MitFehlerbehandlung, which resets AktuelleFehlermeldungen, then
 * logs and records an exception instead of throwing it. The database access is created on first
 * use unless InitialisiereMapper has set one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using GlobaleDefinitionen;

namespace ElvoNex.Datenzugriff
{
    /// <summary>Lesen, Speichern und Löschen der Elemente einer Tabelle.</summary>
    public interface IMapperBasis<T>
    {
        /// <summary>Die Fehler des letzten Aufrufs; nie null.</summary>
        FehlerObjekt AktuelleFehlermeldungen { get; }

        void InitialisiereMapper(IDbZugriff dbZugriff);

        ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter);

        FehlerObjekt Speichere(ServerParameter parameter, T element);

        FehlerObjekt SpeichereListe(ServerParameter parameter, IEnumerable<T> liste);

        FehlerObjekt Loesche(ServerParameter parameter, T element);
    }

    /// <summary>
    /// Bildet die öffentlichen Eigenschaften <c>&lt;tabelle&gt;_&lt;spalte&gt;</c> von T auf die
    /// Tabelle ab; die Schlüsselspalten nennt der Mapper. Speichere richtet sich nach dem
    /// <see cref="ElementStatus"/>. Fehler der Datenbank landen in
    /// <see cref="AktuelleFehlermeldungen"/> und im zurückgegebenen <see cref="FehlerObjekt"/>.
    /// Ohne übergebenen Zugriff öffnet der Mapper die Verbindung aus der Konfiguration.
    /// </summary>
    public abstract class MapperBasis<T> : IMapperBasis<T> where T : new()
    {
        private IDbZugriff _DbZugriff;

        /// <summary>
        /// The key names are used both as column names in WHERE clauses and as property names of T.
        /// Passing no keys is allowed by the signature.
        /// </summary>
        protected MapperBasis(string tabelle, params string[] schluessel)
        {
            Tabelle = tabelle;
            Schluessel = schluessel;
        }

        protected string Tabelle { get; }

        protected string[] Schluessel { get; }

        public FehlerObjekt AktuelleFehlermeldungen { get; protected set; } = new FehlerObjekt();

        /// <summary>
        /// The default access is created only once. A later call to InitialisiereMapper replaces
        /// it.
        /// </summary>
        protected IDbZugriff DbZugriff => _DbZugriff ?? (_DbZugriff = new DbZugriff());

        /// <summary>Das SELECT, mit dem HoleAlleFuerFilter liest; Filter und Mandant werden als WHERE angehängt.</summary>
        protected virtual string Select => $"SELECT * FROM {Tabelle}";

        /// <summary>Die Spalten des ORDER BY von HoleAlleFuerFilter; null für keine Sortierung.</summary>
        protected virtual string Reihenfolge => null;

        public virtual void InitialisiereMapper(IDbZugriff dbZugriff)
        {
            _DbZugriff = dbZugriff;
        }

        /// <summary>Die Elemente des Mandanten aus dem Parameter, auf die der Filter passt.</summary>
        public virtual ObservableCollection<T> HoleAlleFuerFilter(ServerParameter parameter, IList<Filterkriterium> filter)
        {
            // Every read is restricted to the parameter's Mandant, on top of the caller's
            // criteria. This requires a column named <tabelle>_mandant.
            var desMandanten = Filterkriterium.FilterkriteriumFuer(Filtertyp.Und, Operator.Gleich, Tabelle + "_mandant", parameter.Mandant);
            // A null filter counts as no criteria. If the read throws, _MitFehlerbehandlung
            // returns null; the next line turns that into an empty collection, and the error is
            // left in AktuelleFehlermeldungen.
            var ergebnis = _MitFehlerbehandlung(() => _LiesMitFilter<T>(Select, (filter ?? new List<Filterkriterium>()).Append(desMandanten), Reihenfolge));
            return ergebnis ?? new ObservableCollection<T>();
        }

        public virtual FehlerObjekt Speichere(ServerParameter parameter, T element)
        {
            // A single element is saved as a one-element list, so it gets the same error handling
            // and result.
            return SpeichereListe(parameter, new[] { element });
        }

        public virtual FehlerObjekt SpeichereListe(ServerParameter parameter, IEnumerable<T> liste)
        {
            // An exception stops the loop, so the remaining elements are not processed. The true
            // returned inside is discarded; the caller gets AktuelleFehlermeldungen.
            _MitFehlerbehandlung(() =>
            {
                foreach (var element in liste)
                    _Speichere(element);
                return true;
            });
            return AktuelleFehlermeldungen;
        }

        public virtual FehlerObjekt Loesche(ServerParameter parameter, T element)
        {
            // _SchluesselBedingung fills werte while the string is being built. Its @p0, @p1 …
            // names therefore line up with the key values passed to _FuehreAus.
            _MitFehlerbehandlung(() => _FuehreAus($"DELETE FROM {Tabelle} WHERE {_SchluesselBedingung(element, out var werte)}", werte));
            return AktuelleFehlermeldungen;
        }

        private void _Speichere(T element)
        {
            // An element that is not an ElementBasis has no status, so it is treated as Geaendert
            // and updated.
            var status = (element as ElementBasis)?.Status ?? ElementStatus.Geaendert;
            var spalten = _Spalten(typeof(T));
            object[] werte;
            switch (status)
            {
                // Neu and Eingefuegt both insert every table-prefixed property, keys included.
                // Example: with properties t_a and t_b, the statement is "INSERT INTO t (t_a, t_b)
                // VALUES (@p0, @p1)".
                case ElementStatus.Neu:
                case ElementStatus.Eingefuegt:
                    werte = spalten.Select(x => x.GetValue(element)).ToArray();
                    var namen = string.Join(", ", spalten.Select(x => x.Name));
                    var platzhalter = string.Join(", ", spalten.Select((x, i) => "@p" + i));
                    _FuehreAus($"INSERT INTO {Tabelle} ({namen}) VALUES ({platzhalter})", werte);
                    break;
                case ElementStatus.Geloescht:
                    _FuehreAus($"DELETE FROM {Tabelle} WHERE {_SchluesselBedingung(element, out werte)}", werte);
                    break;
                default:
                    // In an update, the non-key columns take @p0 … @p(n-1) and the keys continue
                    // from @pn. Example: 3 changeable columns and 2 keys give SET … @p0..@p2 WHERE
                    // k1 = @p3 AND k2 = @p4. The value array is built in the same order.
                    var aenderbar = spalten.Where(x => !Schluessel.Contains(x.Name, StringComparer.OrdinalIgnoreCase)).ToList();
                    var bedingung = _SchluesselBedingung(element, out var schluesselWerte, aenderbar.Count);
                    var zuweisungen = string.Join(", ", aenderbar.Select((x, i) => $"{x.Name} = @p{i}"));
                    _FuehreAus($"UPDATE {Tabelle} SET {zuweisungen} WHERE {bedingung}",
                        aenderbar.Select(x => x.GetValue(element)).Concat(schluesselWerte).ToArray());
                    break;
            }
        }

        private string _SchluesselBedingung(T element, out object[] werte, int ersterIndex = 0)
        {
            // Key names must match property names exactly. GetProperty is case-sensitive here,
            // unlike the prefix test in _Spalten.
            var eigenschaften = Schluessel.Select(x => typeof(T).GetProperty(x)).ToList();
            werte = eigenschaften.Select(x => x.GetValue(element)).ToArray();
            return string.Join(" AND ", Schluessel.Select((x, i) => $"{x} = @p{ersterIndex + i}"));
        }

        private List<PropertyInfo> _Spalten(Type typ)
        {
            // Only public instance properties that can be both read and written are columns. The
            // prefix test ignores case, and properties without the prefix are never written.
            return typ.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(x => x.CanRead && x.CanWrite && x.Name.StartsWith(Tabelle + "_", StringComparison.OrdinalIgnoreCase))
                .ToList();
        }

        /// <summary>Führt einen Aufruf aus und legt einen Fehler in AktuelleFehlermeldungen ab, statt ihn zu werfen.</summary>
        protected TErgebnis _MitFehlerbehandlung<TErgebnis>(Func<TErgebnis> aufruf)
        {
            // The error object is replaced before each call, so it only ever describes the current
            // operation, even after a success.
            AktuelleFehlermeldungen = new FehlerObjekt();
            try
            {
                return aufruf();
            }
            catch (Exception fehler)
            {
                LogSchreiber.SchreibeException(fehler, null, GetType().Name);
                // Only the exception message is stored; the full exception goes to the log.
                AktuelleFehlermeldungen.Add(fehler.Message, null);
                // On failure the caller gets the default of TErgebnis, for example null for a
                // collection.
                return default(TErgebnis);
            }
        }

        /// <summary>Liest mit einem SELECT, dem die Filterkriterien als WHERE angehängt werden.</summary>
        protected ObservableCollection<TElement> _LiesMitFilter<TElement>(string select, IEnumerable<Filterkriterium> filter, string orderBy = null) where TElement : new()
        {
            var parameter = new Dictionary<string, object>();
            // _Where adds its @f values to the same dictionary that is then passed to LiesTabelle.
            // ORDER BY is appended only when orderBy is given.
            var sql = select + _Where(filter, parameter) + (string.IsNullOrEmpty(orderBy) ? string.Empty : " ORDER BY " + orderBy);
            return _Wandle<TElement>(DbZugriff.LiesTabelle(sql, parameter));
        }

        /// <summary>Führt eine Anweisung aus, der die Filterkriterien als WHERE angehängt werden; die Werte sind @p0, @p1 ...</summary>
        protected int _FuehreAusMitFilter(string anweisung, IEnumerable<Filterkriterium> filter, params object[] werte)
        {
            // Positional values are named @p0 … first, then the filter adds @f0 … to the same
            // dictionary. The different prefixes keep the two sets of names from colliding.
            var parameter = _Parameter(werte);
            return DbZugriff.FuehreAus(anweisung + _Where(filter, parameter), parameter);
        }

        private static string _Where(IEnumerable<Filterkriterium> filter, IDictionary<string, object> parameter)
        {
            // All criteria are joined with AND; the Filtertyp of a criterion is not read here. No
            // criteria, or a null filter, gives no WHERE at all.
            var bedingungen = (filter ?? Enumerable.Empty<Filterkriterium>()).Select(x => _Bedingung(x, parameter)).ToList();
            return bedingungen.Any() ? " WHERE " + string.Join(" AND ", bedingungen) : string.Empty;
        }

        private static string _Bedingung(Filterkriterium kriterium, IDictionary<string, object> parameter)
        {
            string NeuerParameter(object wert)
            {
                // Names are numbered by how many @f entries already exist, giving @f0, @f1 … in
                // order. @p entries are not counted.
                var name = "@f" + parameter.Count(x => x.Key.StartsWith("@f"));
                parameter.Add(name, wert);
                return name;
            }

            switch (kriterium.Operator)
            {
                case Operator.GroesserGleich:
                    return $"{kriterium.Tabellenfeld} >= {NeuerParameter(kriterium.Wert)}";
                case Operator.KleinerGleich:
                    return $"{kriterium.Tabellenfeld} <= {NeuerParameter(kriterium.Wert)}";
                // An empty value list yields "1 = 0", which matches no row, so the invalid form
                // "IN ()" is never produced.
                case Operator.SelectIn:
                    var namen = _Elemente(kriterium.Wert).Select(NeuerParameter).ToList();
                    return namen.Any() ? $"{kriterium.Tabellenfeld} IN ({string.Join(", ", namen)})" : "1 = 0";
                // Every other operator, Gleich included, becomes an equality test. A null value
                // becomes IS NULL, because "= NULL" would match nothing in SQL.
                default:
                    return kriterium.Wert == null ? $"{kriterium.Tabellenfeld} IS NULL" : $"{kriterium.Tabellenfeld} = {NeuerParameter(kriterium.Wert)}";
            }
        }

        /// <summary>Die Werte eines SelectIn: die Elemente einer Aufzählung oder eines kommagetrennten Texts.</summary>
        private static IEnumerable<object> _Elemente(object wert)
        {
            // Empty entries are dropped, entries are trimmed, and integer text becomes long.
            // Example: "3, 7,,abc" gives 3L, 7L and "abc".
            if (wert is string text)
                return text.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(x => x.Trim())
                    .Select(x => long.TryParse(x, NumberStyles.Integer, CultureInfo.InvariantCulture, out var zahl) ? (object)zahl : x);
            // The string case is checked first because a string is itself an IEnumerable of
            // characters. Any other single value becomes a one-element list.
            return wert is IEnumerable liste ? liste.Cast<object>() : new[] { wert };
        }

        protected ObservableCollection<TElement> _Lies<TElement>(string sql, params object[] werte) where TElement : new()
        {
            return _Wandle<TElement>(DbZugriff.LiesTabelle(sql, _Parameter(werte)));
        }

        protected int _FuehreAus(string sql, params object[] werte)
        {
            return DbZugriff.FuehreAus(sql, _Parameter(werte));
        }

        protected object _LiesWert(string sql, params object[] werte)
        {
            return DbZugriff.LiesWert(sql, _Parameter(werte));
        }

        /// <summary>Die Werte als Parameter @p0, @p1 ...</summary>
        private static IDictionary<string, object> _Parameter(object[] werte)
        {
            // The position in the array gives the name. Example: ("x", 5) gives @p0 = "x" and @p1
            // = 5.
            return werte.Select((x, i) => new { Name = "@p" + i, Wert = x }).ToDictionary(x => x.Name, x => x.Wert);
        }

        /// <summary>Füllt je Zeile ein Element: jede Spalte in die gleichnamige Eigenschaft (Groß-/Kleinschreibung egal).</summary>
        protected static ObservableCollection<TElement> _Wandle<TElement>(DataTable tabelle) where TElement : new()
        {
            var ergebnis = new ObservableCollection<TElement>();
            // Column-to-property matches are worked out once per table, not once per row. Columns
            // without a writable property of the same name are skipped.
            var eigenschaften = tabelle.Columns.Cast<DataColumn>()
                .Select(x => new { Spalte = x, Eigenschaft = typeof(TElement).GetProperty(x.ColumnName, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase) })
                .Where(x => x.Eigenschaft != null && x.Eigenschaft.CanWrite)
                .ToList();

            foreach (DataRow zeile in tabelle.Rows)
            {
                var element = new TElement();
                foreach (var zuordnung in eigenschaften)
                    zuordnung.Eigenschaft.SetValue(element, Spaltenwert.Konvertiere(zeile[zuordnung.Spalte], zuordnung.Eigenschaft.PropertyType));
                ergebnis.Add(element);
            }

            return ergebnis;
        }
    }

    /// <summary>Wandelt Werte der Datenbank in die Typen der Eigenschaften.</summary>
    public static class Spaltenwert
    {
        /// <summary>Wandelt einen Wert der Datenbank in den Typ einer Eigenschaft.</summary>
        public static object Konvertiere(object wert, Type ziel)
        {
            // For Nullable<X>, the checks below work on X.
            var typ = Nullable.GetUnderlyingType(ziel) ?? ziel;
            // For null or DBNull, non-nullable value types get their default (0, false). Nullable
            // and reference types get null.
            if (wert == null || wert is DBNull)
                return ziel.IsValueType && Nullable.GetUnderlyingType(ziel) == null ? Activator.CreateInstance(ziel) : null;
            // A value that already has the target type is returned unchanged.
            if (typ.IsInstanceOfType(wert))
                return wert;
            // Enums go through Int64, so numeric columns of any integer width map onto the enum.
            if (typ.IsEnum)
                return Enum.ToObject(typ, Convert.ToInt64(wert, CultureInfo.InvariantCulture));
            if (typ == typeof(DateTime))
                return Convert.ToDateTime(wert, CultureInfo.InvariantCulture);
            // From text, "1" is true, as is "true" in any case, since bool.TryParse ignores case.
            // Any other text is false. Non-text sources such as the number 1 fall through to
            // ChangeType.
            if (typ == typeof(bool) && wert is string text)
                return text == "1" || bool.TryParse(text, out var wahr) && wahr;
            // Everything else uses ChangeType with the invariant culture. A value that cannot be
            // converted, such as "abc" to int, throws.
            return Convert.ChangeType(wert, typ, CultureInfo.InvariantCulture);
        }
    }
}
