// Stand-in for the Oracle server (outside code), on SQLite. What Oracle does and SQLite lacks is served
// here:
// - Oracle type names are kept as declared; the multi-word ones SQLite can't parse (TIMESTAMP(n) WITH
//   [LOCAL] TIME ZONE, INTERVAL DAY(p) TO SECOND(s), INTERVAL YEAR(p) TO MONTH, VARCHAR2(n CHAR|BYTE))
//   are written quoted, which SQLite stores and reports without the quotes. CREATE TABLE t OF XMLTYPE
//   makes a table whose one column is SYS_NC_ROWINFO$ XMLTYPE, as Oracle shows an XML table.
// - DDL commits the session's open transaction before and after (the transaction goes on). DUAL is a
//   view of the session; SCHEMA.OBJECT names reach the other schema files (attached under the schema's name).
// - CREATE USER name IDENTIFIED BY ... makes the schema file <NAME>.db.
// - CREATE [OR REPLACE] DIRECTORY name AS 'path': kept in the folder's catalog file
//   _catalog.sqlite, table DIRECTORIES(DIRECTORY_NAME, DIRECTORY_PATH).
// - Triggers (PL/SQL can't run here, so they never fire): CREATE [OR REPLACE] TRIGGER and ALTER TRIGGER
//   name ENABLE|DISABLE are kept in the schema file's table "ORA$TRIGGERS"(TRIGGER_NAME, TABLE_NAME,
//   TRIGGERING_EVENT, STATUS, DESCRIPTION), the event as Oracle writes it ("INSERT OR UPDATE").
// - ALTER TABLE t ENABLE|DISABLE [NO]VALIDATE CONSTRAINT c is kept in the schema file's table
//   "ORA$CONSTRAINTS"(TABLE_NAME, CONSTRAINT_NAME, STATUS). SQLite can't switch one check off, so an
//   INSERT or UPDATE of a table with a disabled constraint runs with SQLite's check enforcement off.
//   Enabling a check with VALIDATE (the default) fails when rows break it. Foreign keys aren't enforced.
// - Collations BINARY_CI and BINARY_AI. Unnamed check constraints and foreign keys are named
//   SYS_C_<TABLE>_<n>; NOT NULL columns give no check constraint here (the column says it is not nullable).
// Values are stored as SQLite integers, reals, texts (dates as yyyy-MM-dd HH:mm:ss.fffffff[zzz],
// INTERVAL DAY TO SECOND as [-][d.]hh:mm:ss[.fffffff], INTERVAL YEAR TO MONTH as +Y-MM) and blobs;
// NUMBER keeps SQLite's precision (integers to 19 digits, others 15 significant digits).
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Devart.Data.Oracle
{
    internal static class OracleServer
    {
        internal const string CatalogFileName = "_catalog.sqlite";
        private const string Id = "(?:\"[^\"]+\"|[A-Za-z][\\w$#]*)";
        private const string QId = "(?:" + Id + "\\s*\\.\\s*)?" + Id;
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        private static readonly Regex[] TypePatterns =
        {
            new Regex(@"(?<![""\w])TIMESTAMP\s*(\(\s*\d+\s*\))?\s+WITH\s+(LOCAL\s+)?TIME\s+ZONE\b", Options),
            new Regex(@"(?<![""\w])INTERVAL\s+DAY\s*(\(\s*\d+\s*\))?\s+TO\s+SECOND(\s*\(\s*\d+\s*\))?", Options),
            new Regex(@"(?<![""\w])INTERVAL\s+YEAR\s*(\(\s*\d+\s*\))?\s+TO\s+MONTH\b", Options),
            new Regex(@"(?<![""\w])N?(VARCHAR2?|CHAR)\s*\(\s*\d+\s+(BYTE|CHAR)\s*\)", Options),
        };
        private static readonly Regex XmlTable = new Regex(@"^\s*CREATE\s+TABLE\s+(?<t>" + QId + @")\s+OF\s+XMLTYPE\b.*$", Options);
        private static readonly Regex CreateIndex = new Regex(@"^(?<c>\s*CREATE\s+(UNIQUE\s+)?INDEX\s+)(?:" + Id + @"\s*\.\s*)?(?<i>" + Id + @")\s+ON\s+(?<s>" + Id + @")\s*\.\s*(?<t>" + Id + ")", Options);
        private static readonly Regex SchemaPrefix = new Regex(@"(?<![\w$#"".])(?<s>" + Id + @")(?=\s*\.\s*[""A-Za-z])", Options);
        private static readonly Regex Dml = new Regex(@"^\s*(INSERT\s+INTO|UPDATE)\s+(?<t>" + QId + ")", Options);

        private static readonly Regex CreateDirectory = new Regex(@"^CREATE\s+(?<r>OR\s+REPLACE\s+)?DIRECTORY\s+(?<n>" + Id + @")\s+AS\s+'(?<p>(?:[^']|'')*)'$", Options);
        private static readonly Regex CreateUser = new Regex(@"^CREATE\s+USER\s+(?<n>" + Id + @")\s+IDENTIFIED\s+BY\s+.+$", Options);
        private static readonly Regex CreateTrigger = new Regex(@"^CREATE\s+(?<r>OR\s+REPLACE\s+)?TRIGGER\s+(?<n>" + QId + @")\s+(BEFORE|AFTER|INSTEAD\s+OF)\s+(?<e>.+?)\s+ON\s+(?<t>" + QId + @")\s.*$", Options);
        private static readonly Regex AlterTrigger = new Regex(@"^ALTER\s+TRIGGER\s+(?<n>" + QId + @")\s+(?<s>ENABLE|DISABLE)$", Options);
        private static readonly Regex AlterConstraint = new Regex(@"^ALTER\s+TABLE\s+(?<t>" + QId + @")\s+(?<s>ENABLE|DISABLE)\s+(?<v>(NO)?VALIDATE\s+)?CONSTRAINT\s+(?<n>" + Id + ")$", Options);
        /// <summary>
        /// The pattern covers CREATE and ALTER only, so DROP, TRUNCATE, RENAME, GRANT and other DDL
        /// get no commit around them here, while Oracle commits before and after every DDL
        /// statement.
        /// </summary>
        private static readonly Regex Ddl = new Regex(@"^\s*(CREATE|ALTER\s)", Options);

        // Mono.Data.Sqlite converts a value by its declared type (a LONG text reads as 0), so the storage class is read from its internals.
        private static readonly MethodInfo GetSqliteType = typeof(SqliteDataReader).GetMethod("GetSQLiteType", BindingFlags.NonPublic | BindingFlags.Instance);
        private static readonly FieldInfo Affinity = GetSqliteType.ReturnType.GetField("Affinity", BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);

        static OracleServer()
        {
            SqliteFunction.RegisterFunction(typeof(BinaryCiCollation));
            SqliteFunction.RegisterFunction(typeof(BinaryAiCollation));
        }

        #region Schema files and names

        /// <summary>The schema names of a server folder: its *.db files.</summary>
        internal static string[] SchemaNames(string folder)
        {
            return Directory.Exists(folder)
                ? Directory.GetFiles(folder, "*.db").Select(Path.GetFileNameWithoutExtension).OrderBy(n => n, StringComparer.Ordinal).ToArray()
                : new string[0];
        }

        internal static string SchemaFile(string folder, string schema)
        {
            string[] names = SchemaNames(folder);
            string name = names.FirstOrDefault(n => n == schema)
                ?? names.FirstOrDefault(n => string.Equals(n, schema, StringComparison.OrdinalIgnoreCase));
            return name == null ? null : Path.Combine(folder, name + ".db");
        }

        internal static string CreateSchemaFile(string folder, string schema)
        {
            string file = Path.Combine(folder, schema + ".db");
            SqliteConnection.CreateFile(file);
            return file;
        }

        /// <summary>An Oracle identifier as the catalog keeps it: quoted as written, unquoted in upper case.</summary>
        internal static string Name(string identifier)
        {
            identifier = identifier.Trim();
            return identifier.StartsWith("\"") ? identifier.Trim('"') : identifier.ToUpperInvariant();
        }

        internal static string Quote(string name) { return "\"" + name.Replace("\"", "\"\"") + "\""; }

        /// <summary>Splits SCHEMA.NAME; the schema is the session's current one when not written.</summary>
        private static void Split(OracleConnection connection, string qualified, out string schema, out string name)
        {
            Match m = Regex.Match(qualified, "^(?:(?<s>" + Id + @")\s*\.\s*)?(?<n>" + Id + ")$");
            schema = m.Groups["s"].Success ? Name(m.Groups["s"].Value) : connection.Database;
            name = Name(m.Groups["n"].Value);
        }

        #endregion

        #region Statements

        internal static int Execute(OracleConnection connection, string sql, params SqliteParameter[] parameters)
        {
            using (var command = new SqliteCommand(sql, connection.Sqlite, connection.Transaction?.Inner))
            {
                command.Parameters.AddRange(parameters);
                return Run(connection, null, () => command.ExecuteNonQuery());
            }
        }

        private static object Scalar(OracleConnection connection, string sql, params SqliteParameter[] parameters)
        {
            using (var command = new SqliteCommand(sql, connection.Sqlite, connection.Transaction?.Inner))
            {
                command.Parameters.AddRange(parameters);
                return Run(connection, null, () => command.ExecuteScalar());
            }
        }

        /// <summary>
        /// Runs a SQLite call, giving its errors as OracleException. For a DML text (ExecuteNonQuery),
        /// also honours disabled constraints.
        /// </summary>
        internal static T Run<T>(OracleConnection connection, string sql, Func<T> action)
        {
            Match dml = Dml.Match(sql == null ? string.Empty : Mask(sql));
            bool ignoreChecks = dml.Success && HasDisabledConstraint(connection, Text(sql, dml.Groups["t"]));
            try
            {
                if (ignoreChecks)
                    Execute(connection, "PRAGMA ignore_check_constraints = 1");
                return action();
            }
            catch (SqliteException e)
            {
                throw OracleException.From(e);
            }
            finally
            {
                if (ignoreChecks)
                    Execute(connection, "PRAGMA ignore_check_constraints = 0");
            }
        }

        /// <summary>Rewrites the Oracle-only parts of a statement for SQLite (see the top of the file).</summary>
        internal static string Translate(OracleConnection connection, string sql)
        {
            Match xml = XmlTable.Match(Mask(sql));
            if (xml.Success)
                sql = "CREATE TABLE " + Text(sql, xml.Groups["t"]) + " (\"SYS_NC_ROWINFO$\" XMLTYPE)";
            // SQLite writes the schema on the index's name: CREATE INDEX SCHEMA.I ON T.
            Match index = CreateIndex.Match(Mask(sql));
            if (index.Success)
                sql = index.Groups["c"].Value + Text(sql, index.Groups["s"]) + "." + Text(sql, index.Groups["i"]) + " ON " + Text(sql, index.Groups["t"]) + sql.Substring(index.Length);
            foreach (Regex pattern in TypePatterns)
                sql = Replace(sql, pattern, Quote);
            var schemas = new Lazy<string[]>(() => SchemaNames(connection.Folder));
            return Replace(sql, SchemaPrefix, text =>
            {
                string schema = Name(text);
                string alias = schema == connection.Database || schemas.Value.Contains(schema) ? connection.SchemaAlias(schema) : null;
                return alias ?? text;
            });
        }

        private static string Text(string sql, Group group) { return sql.Substring(group.Index, group.Length); }

        /// <summary>True for DDL, which Oracle runs between two commits of the session's transaction.</summary>
        internal static bool IsDdl(string sql) { return Ddl.IsMatch(Mask(sql)); }

        /// <summary>Serves the statements SQLite has no form for; false when the statement is for SQLite.</summary>
        internal static bool TryServe(OracleConnection connection, string sql, out int rows)
        {
            rows = 0;
            string text = sql.Trim().TrimEnd(';', '/').Trim();
            Match m;
            if ((m = CreateDirectory.Match(text)).Success)
                ServeCreateDirectory(connection, Name(m.Groups["n"].Value), m.Groups["p"].Value.Replace("''", "'"), m.Groups["r"].Success);
            else if ((m = CreateUser.Match(text)).Success)
            {
                string schema = Name(m.Groups["n"].Value);
                // SchemaFile falls back to a case-insensitive match, so a new user whose name
                // differs only in case from an existing schema file is refused with ORA-01920
                // here; Oracle keeps quoted user names that differ only in case as separate users.
                if (SchemaFile(connection.Folder, schema) != null)
                    throw new OracleException(1920, "user name '" + schema + "' conflicts with another user or role name");
                CreateSchemaFile(connection.Folder, schema);
            }
            else if ((m = CreateTrigger.Match(text)).Success)
                ServeCreateTrigger(connection, m, sql.Trim());
            else if ((m = AlterTrigger.Match(text)).Success)
                TriggerStatement(connection, m.Groups["n"].Value, "UPDATE {0}.\"ORA$TRIGGERS\" SET STATUS = @s WHERE TRIGGER_NAME = @n", Status(m));
            else if ((m = AlterConstraint.Match(text)).Success)
                ServeAlterConstraint(connection, m);
            else
                return false;
            return true;
        }

        private static string Status(Match m) { return m.Groups["s"].Value.ToUpperInvariant() + "D"; }

        private static void ServeCreateDirectory(OracleConnection connection, string name, string path, bool replace)
        {
            WithCatalog(connection, c =>
            {
                if (!replace && Convert.ToInt64(CatalogScalar(c, "SELECT COUNT(*) FROM DIRECTORIES WHERE DIRECTORY_NAME = @n", name)) > 0)
                    throw new OracleException(955, "name is already used by an existing object");
                return Catalog(c, "INSERT OR REPLACE INTO DIRECTORIES VALUES (@n, @p)", name, path);
            });
        }

        private static void ServeCreateTrigger(OracleConnection connection, Match m, string description)
        {
            string schema, name, alias, table = ExistingTable(connection, m.Groups["t"].Value, out alias);
            Split(connection, m.Groups["n"].Value, out schema, out name);
            // "INSERT OR UPDATE OF SAL" gives "INSERT OR UPDATE".
            string events = string.Join(" OR ", Regex.Split(m.Groups["e"].Value, @"\s+OR\s+", Options)
                .Select(e => e.Trim().Split(' ')[0].ToUpperInvariant()));
            EnsureCatalogTables(connection, alias);
            var n = new SqliteParameter("@n", name);
            if (!m.Groups["r"].Success && Convert.ToInt64(Scalar(connection, "SELECT COUNT(*) FROM " + alias + ".\"ORA$TRIGGERS\" WHERE TRIGGER_NAME = @n", n)) > 0)
                throw new OracleException(4081, "trigger '" + name + "' already exists");
            Execute(connection, "INSERT OR REPLACE INTO " + alias + ".\"ORA$TRIGGERS\" VALUES (@n, @t, @e, 'ENABLED', @d)",
                new SqliteParameter("@n", name), new SqliteParameter("@t", table), new SqliteParameter("@e", events), new SqliteParameter("@d", description));
        }

        private static void TriggerStatement(OracleConnection connection, string qualified, string sql, string status)
        {
            string name, alias = CatalogAlias(connection, qualified, out name);
            if (alias == null || Execute(connection, string.Format(sql, alias), new SqliteParameter("@n", name), new SqliteParameter("@s", status)) == 0)
                throw new OracleException(4080, "trigger '" + name + "' does not exist");
        }

        private static void ServeAlterConstraint(OracleConnection connection, Match m)
        {
            string alias, table = ExistingTable(connection, m.Groups["t"].Value, out alias);
            string name = Name(m.Groups["n"].Value);
            string sql = Convert.ToString(Scalar(connection, "SELECT sql FROM " + alias + ".sqlite_master WHERE type = 'table' AND name = @t", new SqliteParameter("@t", table)));
            TableDefinition definition = TableDefinition.Parse(table, sql);
            if (!definition.ConstraintNames.Contains(name, StringComparer.OrdinalIgnoreCase))
                throw new OracleException(2431, "cannot enable or disable constraint (" + name + ") - no such constraint");
            string status = Status(m);
            CheckDefinition check = definition.Checks.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.OrdinalIgnoreCase));
            // Only check constraints are tested against the stored rows; enabling a unique,
            // primary key or foreign key constraint with VALIDATE records ENABLED without reading
            // the data, where Oracle validates the existing rows for those constraints as well.
            if (status == "ENABLED" && check != null && !m.Groups["v"].Value.Trim().Equals("NOVALIDATE", StringComparison.OrdinalIgnoreCase)
                && Convert.ToInt64(Scalar(connection, "SELECT COUNT(*) FROM " + alias + "." + Quote(table) + " WHERE NOT (" + check.Condition + ")")) > 0)
                throw new OracleException(2293, "cannot validate (" + name + ") - check constraint violated");
            EnsureCatalogTables(connection, alias);
            Execute(connection, "INSERT OR REPLACE INTO " + alias + ".\"ORA$CONSTRAINTS\" VALUES (@t, @n, @s)",
                new SqliteParameter("@t", table), new SqliteParameter("@n", name), new SqliteParameter("@s", status));
        }

        /// <summary>The table's name as stored, and the SQLite name of its schema; ORA-00942 when there is none.</summary>
        private static string ExistingTable(OracleConnection connection, string qualified, out string alias)
        {
            string schema, name;
            Split(connection, qualified, out schema, out name);
            alias = connection.SchemaAlias(schema);
            // COLLATE NOCASE lets a quoted lower-case name find an upper-case table and the
            // reverse, whereas Oracle treats "t" and T as two different tables.
            object table = alias == null ? null : Scalar(connection, "SELECT name FROM " + alias + ".sqlite_master WHERE type = 'table' AND name = @t COLLATE NOCASE", new SqliteParameter("@t", name));
            if (table == null || table is DBNull)
                throw new OracleException(942, "table or view does not exist");
            return (string)table;
        }

        /// <summary>
        /// The SQLite name of the schema of SCHEMA.NAME (see Split) when that schema has the catalog
        /// tables, else null; name is the object's name.
        /// </summary>
        private static string CatalogAlias(OracleConnection connection, string qualified, out string name)
        {
            string schema;
            Split(connection, qualified, out schema, out name);
            string alias = connection.SchemaAlias(schema);
            return alias != null && Convert.ToInt64(Scalar(connection, "SELECT COUNT(*) FROM " + alias + ".sqlite_master WHERE name = 'ORA$TRIGGERS'")) > 0 ? alias : null;
        }

        private static void EnsureCatalogTables(OracleConnection connection, string alias)
        {
            Execute(connection, "CREATE TABLE IF NOT EXISTS " + alias + ".\"ORA$TRIGGERS\" (TRIGGER_NAME TEXT PRIMARY KEY, TABLE_NAME TEXT NOT NULL, TRIGGERING_EVENT TEXT NOT NULL, STATUS TEXT NOT NULL, DESCRIPTION TEXT)");
            Execute(connection, "CREATE TABLE IF NOT EXISTS " + alias + ".\"ORA$CONSTRAINTS\" (TABLE_NAME TEXT NOT NULL, CONSTRAINT_NAME TEXT NOT NULL, STATUS TEXT NOT NULL, PRIMARY KEY (TABLE_NAME, CONSTRAINT_NAME))");
        }

        private static bool HasDisabledConstraint(OracleConnection connection, string qualified)
        {
            string name, alias = CatalogAlias(connection, qualified, out name);
            return alias != null
                && Convert.ToInt64(Scalar(connection, "SELECT COUNT(*) FROM " + alias + ".\"ORA$CONSTRAINTS\" WHERE TABLE_NAME = @t COLLATE NOCASE AND STATUS = 'DISABLED'", new SqliteParameter("@t", name))) > 0;
        }

        #endregion

        #region The folder's catalog file (directories)

        private static T WithCatalog<T>(OracleConnection connection, Func<SqliteConnection, T> action)
        {
            using (var catalog = new SqliteConnection("Data Source=" + Path.Combine(connection.Folder, CatalogFileName) + ";Version=3"))
            {
                catalog.Open();
                Catalog(catalog, "CREATE TABLE IF NOT EXISTS DIRECTORIES (DIRECTORY_NAME TEXT PRIMARY KEY, DIRECTORY_PATH TEXT NOT NULL)");
                try
                {
                    return action(catalog);
                }
                catch (SqliteException e)
                {
                    throw OracleException.From(e);
                }
            }
        }

        private static int Catalog(SqliteConnection catalog, string sql, params object[] values)
        {
            using (var command = CatalogCommand(catalog, sql, values))
                return command.ExecuteNonQuery();
        }

        private static object CatalogScalar(SqliteConnection catalog, string sql, params object[] values)
        {
            using (var command = CatalogCommand(catalog, sql, values))
                return command.ExecuteScalar();
        }

        private static SqliteCommand CatalogCommand(SqliteConnection catalog, string sql, object[] values)
        {
            var command = new SqliteCommand(sql, catalog);
            string[] names = { "@n", "@p" };
            for (int i = 0; i < values.Length; i++)
                command.Parameters.Add(new SqliteParameter(names[i], values[i]));
            return command;
        }

        /// <summary>The Oracle directories of a server folder: name and path, by name.</summary>
        internal static IList<KeyValuePair<string, string>> Directories(string folder)
        {
            var result = new List<KeyValuePair<string, string>>();
            string file = Path.Combine(folder, CatalogFileName);
            if (!File.Exists(file))
                return result;
            using (var catalog = new SqliteConnection("Data Source=" + file + ";Version=3;Read Only=True"))
            {
                catalog.Open();
                using (var command = new SqliteCommand("SELECT DIRECTORY_NAME, DIRECTORY_PATH FROM DIRECTORIES ORDER BY DIRECTORY_NAME", catalog))
                using (var reader = command.ExecuteReader())
                    while (reader.Read())
                        result.Add(new KeyValuePair<string, string>(reader.GetString(0), reader.GetString(1)));
            }
            return result;
        }

        #endregion

        #region Text

        /// <summary>Blanks string literals and comments, so patterns match SQL code only.</summary>
        internal static string Mask(string sql)
        {
            char[] chars = sql.ToCharArray();
            for (int i = 0; i < chars.Length; i++)
            {
                int end;
                if (chars[i] == '\'')
                {
                    for (end = i + 1; end < chars.Length; end++)
                    {
                        if (chars[end] != '\'')
                            continue;
                        if (end + 1 < chars.Length && chars[end + 1] == '\'')
                            end++;
                        else
                            break;
                    }
                    Blank(chars, i + 1, end);
                }
                else if (chars[i] == '"')
                    end = sql.IndexOf('"', i + 1) < 0 ? chars.Length : sql.IndexOf('"', i + 1);
                else if (chars[i] == '-' && i + 1 < chars.Length && chars[i + 1] == '-')
                    Blank(chars, i, end = sql.IndexOf('\n', i) < 0 ? chars.Length : sql.IndexOf('\n', i));
                else if (chars[i] == '/' && i + 1 < chars.Length && chars[i + 1] == '*')
                    Blank(chars, i, end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal) < 0 ? chars.Length : sql.IndexOf("*/", i + 2, StringComparison.Ordinal) + 2);
                else
                    continue;
                i = end;
            }
            return new string(chars);
        }

        private static void Blank(char[] chars, int from, int to)
        {
            for (int i = from; i < Math.Min(to, chars.Length); i++)
                chars[i] = ' ';
        }

        /// <summary>Replaces the pattern's matches in the SQL code (found on the masked text).</summary>
        private static string Replace(string sql, Regex pattern, Func<string, string> replacement)
        {
            var result = new StringBuilder();
            int last = 0;
            foreach (Match m in pattern.Matches(Mask(sql)))
            {
                result.Append(sql, last, m.Index - last).Append(replacement(sql.Substring(m.Index, m.Length)));
                last = m.Index + m.Length;
            }
            return result.Append(sql, last, sql.Length - last).ToString();
        }

        #endregion

        #region Values

        private enum Kind { Unknown, Number, Float, Double, Date, Timestamp, TimestampTz, IntervalDS, IntervalYM, Binary, Text }

        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Kind> Kinds = new System.Collections.Concurrent.ConcurrentDictionary<string, Kind>();

        private static Kind KindOf(string declaredType)
        {
            return string.IsNullOrEmpty(declaredType) ? Kind.Unknown : Kinds.GetOrAdd(declaredType, ParseKind);
        }

        private static Kind ParseKind(string declaredType)
        {
            string name; int? precision, scale; int length;
            ParseType(declaredType, out name, out precision, out scale, out length);
            switch (name)
            {
                case "NUMBER": case "FLOAT": case "DECIMAL": case "NUMERIC": case "DEC": case "REAL": case "DOUBLE PRECISION":
                    return Kind.Number;
                case "BINARY_FLOAT": return Kind.Float;
                case "BINARY_DOUBLE": return Kind.Double;
                case "DATE": return Kind.Date;
                case "TIMESTAMP": case "TIMESTAMP WITH LOCAL TIME ZONE": return Kind.Timestamp;
                case "TIMESTAMP WITH TIME ZONE": return Kind.TimestampTz;
                case "INTERVAL DAY TO SECOND": return Kind.IntervalDS;
                case "INTERVAL YEAR TO MONTH": return Kind.IntervalYM;
                // A BFILE is stored and returned here as the bytes themselves, whereas an Oracle
                // BFILE column holds only a locator to a file kept outside the database.
                case "BLOB": case "RAW": case "LONG RAW": case "BFILE": return Kind.Binary;
                default: return Kind.Text;
            }
        }

        /// <summary>
        /// Splits a declared Oracle type into its name without arguments and the catalog's precision,
        /// scale and length: NUMBER(p,s), FLOAT(p), TIMESTAMP(scale), INTERVAL DAY(p) TO SECOND(scale),
        /// INTERVAL YEAR(p) TO MONTH, and the lengths of the character and RAW types.
        /// </summary>
        internal static void ParseType(string declaredType, out string name, out int? precision, out int? scale, out int length)
        {
            string text = declaredType.Trim().Trim('"');
            name = Regex.Replace(Regex.Replace(text, @"\([^)]*\)", " "), @"\s+", " ").Trim().ToUpperInvariant();
            Match m = Regex.Match(text, @"^[^(]*\((?<a>\d+)\s*(?:[A-Z ]*)(?:,\s*(?<b>-?\d+))?\s*\)(?:.*\((?<c>\d+)\))?", Options);
            int? a = m.Success ? int.Parse(m.Groups["a"].Value, CultureInfo.InvariantCulture) : (int?)null;
            int? b = m.Groups["b"].Success ? int.Parse(m.Groups["b"].Value, CultureInfo.InvariantCulture) : (int?)null;
            precision = scale = null;
            length = 0;
            switch (name)
            {
                case "NUMBER": precision = a; scale = a == null ? null : b ?? 0; break;
                case "FLOAT": precision = a ?? 126; break;
                // Oracle reports these as NUMBER: the integer types with scale 0 and no precision.
                case "INTEGER": case "INT": case "SMALLINT": name = "NUMBER"; scale = 0; break;
                case "DECIMAL": case "NUMERIC": case "DEC": name = "NUMBER"; precision = a ?? 38; scale = b ?? 0; break;
                case "VARCHAR2": case "NVARCHAR2": case "VARCHAR": case "RAW": length = a ?? 0; break;
                case "CHAR": case "NCHAR": length = a ?? 1; break;
                // LONG RAW holds up to 2 GB.
                case "LONG RAW": length = int.MaxValue; break;
                case "TIMESTAMP": case "TIMESTAMP WITH TIME ZONE": case "TIMESTAMP WITH LOCAL TIME ZONE": scale = a ?? 6; break;
                case "INTERVAL YEAR TO MONTH": precision = a ?? 2; break;
                case "INTERVAL DAY TO SECOND":
                    Match ds = Regex.Match(text, @"DAY\s*(\(\s*(?<p>\d+)\s*\))?\s+TO\s+SECOND\s*(\(\s*(?<s>\d+)\s*\))?", Options);
                    precision = ds.Groups["p"].Success ? int.Parse(ds.Groups["p"].Value, CultureInfo.InvariantCulture) : 2;
                    scale = ds.Groups["s"].Success ? int.Parse(ds.Groups["s"].Value, CultureInfo.InvariantCulture) : 6;
                    break;
            }
        }

        internal static Type ClrType(string declaredType)
        {
            switch (KindOf(declaredType))
            {
                case Kind.Number: return typeof(decimal);
                case Kind.Float: return typeof(float);
                case Kind.Double: return typeof(double);
                case Kind.Date: return typeof(DateTime);
                case Kind.Timestamp: return typeof(DateTime);
                case Kind.TimestampTz: return typeof(DateTimeOffset);
                case Kind.IntervalDS: return typeof(TimeSpan);
                case Kind.IntervalYM: return typeof(string);
                case Kind.Binary: return typeof(byte[]);
                case Kind.Text: return typeof(string);
                default: return typeof(object);
            }
        }

        /// <summary>A parameter value as SQLite stores it (see the top of the file).</summary>
        internal static object ToStorage(object value)
        {
            if (value == null || value is DBNull)
                return DBNull.Value;
            if (value is OracleNumber)
                return ((OracleNumber)value).IsNull ? DBNull.Value : ToStorage(((OracleNumber)value).Value);
            if (value is OracleDate)
                return ((OracleDate)value).IsNull ? DBNull.Value : ToStorage(((OracleDate)value).Value);
            if (value is OracleTimeStamp)
            {
                var t = (OracleTimeStamp)value;
                return t.IsNull ? DBNull.Value : t.Offset == null ? ToStorage(t.Value) : ToStorage(new DateTimeOffset(t.Value, t.Offset.Value));
            }
            if (value is OracleIntervalDS)
                return ((OracleIntervalDS)value).IsNull ? DBNull.Value : ToStorage(((OracleIntervalDS)value).Value);
            if (value is OracleIntervalYM)
                return ((OracleIntervalYM)value).IsNull ? DBNull.Value : value.ToString();
            if (value is decimal)
            {
                decimal d = (decimal)value;
                return d == decimal.Truncate(d) && d >= long.MinValue && d <= long.MaxValue ? (object)(long)d : d.ToString(CultureInfo.InvariantCulture);
            }
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            if (value is DateTimeOffset)
                return ((DateTimeOffset)value).ToString("yyyy-MM-dd HH:mm:ss.FFFFFFFzzz", CultureInfo.InvariantCulture);
            if (value is TimeSpan)
                return ((TimeSpan)value).ToString("c", CultureInfo.InvariantCulture);
            if (value is bool)
                return (bool)value ? 1L : 0L;
            if (value is float || value is double)
                return Convert.ToDouble(value, CultureInfo.InvariantCulture);
            if (value is ulong)
                return ToStorage((decimal)(ulong)value);
            if (value is IConvertible && value.GetType().IsPrimitive && !(value is char))
                return Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (value is Stream)
            {
                using (var copy = new MemoryStream())
                {
                    ((Stream)value).CopyTo(copy);
                    return copy.ToArray();
                }
            }
            return value is byte[] ? value : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>The stored value as SQLite holds it (long, double, string or byte[]), whatever the declared type.</summary>
        internal static object RawValue(SqliteDataReader reader, int ordinal)
        {
            if (reader.IsDBNull(ordinal))
                return DBNull.Value;
            switch ((TypeAffinity)Affinity.GetValue(GetSqliteType.Invoke(reader, new object[] { ordinal })))
            {
                case TypeAffinity.Int64: return reader.GetInt64(ordinal);
                case TypeAffinity.Double: return reader.GetDouble(ordinal);
                case TypeAffinity.Blob:
                    var bytes = new byte[reader.GetBytes(ordinal, 0, null, 0, 0)];
                    reader.GetBytes(ordinal, 0, bytes, 0, bytes.Length);
                    return bytes;
                default: return reader.GetString(ordinal);
            }
        }

        /// <summary>A stored value as the .NET type of the declared type.</summary>
        internal static object FromStorage(object raw, string declaredType)
        {
            if (raw is DBNull)
                return raw;
            string text = raw as string;
            var invariant = CultureInfo.InvariantCulture;
            switch (KindOf(declaredType))
            {
                case Kind.Unknown:
                    if (raw is string || raw is byte[])
                        return raw;
                    goto case Kind.Number;
                case Kind.Number:
                    return text != null ? decimal.Parse(text, NumberStyles.Float, invariant) : raw is double ? (decimal)(double)raw : (long)raw;
                case Kind.Float: return (float)Convert.ToDouble(raw, invariant);
                case Kind.Double: return Convert.ToDouble(raw, invariant);
                case Kind.Date:
                    DateTime date = DateTime.Parse(text, invariant);
                    return date.AddTicks(-(date.Ticks % TimeSpan.TicksPerSecond));
                case Kind.Timestamp:
                    return DateTime.Parse(text, invariant);
                case Kind.TimestampTz:
                    return DateTimeOffset.Parse(text, invariant, DateTimeStyles.AssumeUniversal);
                case Kind.IntervalDS:
                    return TimeSpan.ParseExact(text, "c", invariant);
                case Kind.IntervalYM:
                    return OracleIntervalYM.Parse(text).ToString();
                case Kind.Binary:
                    return raw as byte[] ?? Encoding.UTF8.GetBytes(Convert.ToString(raw, invariant));
                default:
                    return raw is byte[] ? Encoding.UTF8.GetString((byte[])raw) : Convert.ToString(raw, invariant);
            }
        }

        #endregion

        [SqliteFunction(Name = "BINARY_CI", FuncType = FunctionType.Collation)]
        private sealed class BinaryCiCollation : SqliteFunction
        {
            public override int Compare(string param1, string param2)
            {
                return string.Compare(param1, param2, StringComparison.OrdinalIgnoreCase);
            }
        }

        [SqliteFunction(Name = "BINARY_AI", FuncType = FunctionType.Collation)]
        private sealed class BinaryAiCollation : SqliteFunction
        {
            public override int Compare(string param1, string param2)
            {
                return CultureInfo.InvariantCulture.CompareInfo.Compare(param1, param2, CompareOptions.IgnoreCase | CompareOptions.IgnoreNonSpace);
            }
        }
    }
}
