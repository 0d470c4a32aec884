// Stand-in for the Oracle server's data dictionary (outside code): reads a schema file of the SQLite
// server stand-in the way ALL_TABLES, ALL_TAB_COLUMNS, ALL_INDEXES, ALL_CONSTRAINTS and ALL_TRIGGERS
// show a schema. Columns, nullability and indexes come from SQLite's catalog; check constraints and
// collations from the CREATE TABLE text; enabled states and triggers from the "ORA$CONSTRAINTS" and
// "ORA$TRIGGERS" tables described at the top of OracleServer.cs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace Devart.Data.Oracle
{
    internal class ConstraintDefinition
    {
        public string Name;
        public List<string> Columns = new List<string>();
        public bool Enabled = true;
    }

    internal sealed class CheckDefinition : ConstraintDefinition
    {
        public string Condition;
    }

    internal sealed class ForeignKeyDefinition : ConstraintDefinition
    {
    }

    /// <summary>What a CREATE TABLE text says beyond SQLite's catalog: check constraints, foreign keys, collations, constraint names.</summary>
    internal sealed class TableDefinition
    {
        private const string Id = "(?:\"[^\"]+\"|[A-Za-z_][\\w$#]*)";
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline | RegexOptions.CultureInvariant;

        /// <summary>The check constraints and foreign keys, in the order written.</summary>
        public readonly List<ConstraintDefinition> Constraints = new List<ConstraintDefinition>();
        public readonly Dictionary<string, string> Collations = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly List<string> ConstraintNames = new List<string>();

        public IEnumerable<CheckDefinition> Checks { get { return Constraints.OfType<CheckDefinition>(); } }

        public static TableDefinition Parse(string table, string sql)
        {
            var definition = new TableDefinition();
            string masked = OracleServer.Mask(sql ?? string.Empty);
            int open = masked.IndexOf('(');
            if (open < 0)
                return definition;
            var items = new List<KeyValuePair<int, int>>();
            int depth = 0, start = open + 1;
            for (int i = open; i < masked.Length; i++)
            {
                if (masked[i] == '"')
                    i = masked.IndexOf('"', i + 1) < 0 ? masked.Length : masked.IndexOf('"', i + 1);
                else if (masked[i] == '(')
                    depth++;
                else if (masked[i] == ')' && --depth == 0 || masked[i] == ',' && depth == 1)
                {
                    items.Add(new KeyValuePair<int, int>(start, i - start));
                    start = i + 1;
                    if (depth == 0)
                        break;
                }
            }
            var columns = new List<string>();
            var found = new List<KeyValuePair<string, ConstraintDefinition>>();
            foreach (var item in items)
            {
                string code = masked.Substring(item.Key, item.Value).Trim();
                string text = sql.Substring(item.Key, item.Value).Trim();
                bool tableLevel = Regex.IsMatch(code, @"^(CONSTRAINT|CHECK|PRIMARY|UNIQUE|FOREIGN)\b", Options);
                string column = tableLevel ? null : OracleServer.Name(Regex.Match(code, "^" + Id).Value);
                if (column != null)
                {
                    columns.Add(column);
                    Match collate = Regex.Match(code, @"\bCOLLATE\s+(?<c>" + Id + ")", Options);
                    if (collate.Success)
                        definition.Collations[column] = OracleServer.Name(collate.Groups["c"].Value);
                }
                foreach (Match name in Regex.Matches(code, @"\bCONSTRAINT\s+(?<n>" + Id + ")", Options))
                    definition.ConstraintNames.Add(OracleServer.Name(name.Groups["n"].Value));
                foreach (Match check in Regex.Matches(code, Named + @"\bCHECK\s*\(", Options))
                {
                    int end = Closing(code, check.Index + check.Length - 1);
                    found.Add(new KeyValuePair<string, ConstraintDefinition>(column, new CheckDefinition
                    {
                        Name = ConstraintName(check),
                        Condition = text.Substring(check.Index + check.Length, end - check.Index - check.Length).Trim(),
                    }));
                }
                Match key = Regex.Match(code, Named + (tableLevel ? @"\bFOREIGN\s+KEY\s*\((?<c>[^)]*)\)\s*" : "") + @"\bREFERENCES\s+(?:" + Id + @"\s*\.\s*)?" + Id, Options);
                if (key.Success)
                {
                    var foreignKey = new ForeignKeyDefinition { Name = ConstraintName(key) };
                    if (tableLevel)
                        foreignKey.Columns = key.Groups["c"].Value.Split(',').Select(c => OracleServer.Name(c)).ToList();
                    found.Add(new KeyValuePair<string, ConstraintDefinition>(column, foreignKey));
                }
            }
            int unnamed = 0;
            foreach (var pair in found)
            {
                ConstraintDefinition constraint = pair.Value;
                // A constraint written without a name gets SYS_C_ plus the upper-cased table name
                // and a count that runs per table, e.g. SYS_C_EMP_1 and SYS_C_EMP_2 for two
                // unnamed checks of EMP. Oracle's own generated names are SYS_C followed by a
                // number that is unique across the database.
                if (constraint.Name == null)
                    definition.ConstraintNames.Add(constraint.Name = string.Format("SYS_C_{0}_{1}", table.ToUpperInvariant(), ++unnamed));
                // A column's own constraint covers that column; a table's check covers the columns its condition names.
                var check = constraint as CheckDefinition;
                if (pair.Key != null)
                    constraint.Columns = new List<string> { pair.Key };
                else if (check != null)
                {
                    string condition = OracleServer.Mask(check.Condition);
                    check.Columns = columns.Where(c => Regex.Matches(condition, Id).Cast<Match>().Any(m => string.Equals(OracleServer.Name(m.Value), c, StringComparison.OrdinalIgnoreCase))).ToList();
                }
                definition.Constraints.Add(constraint);
            }
            return definition;
        }

        private const string Named = @"(?:\bCONSTRAINT\s+(?<n>" + Id + @")\s+)?";

        private static string ConstraintName(Match m)
        {
            return m.Groups["n"].Success ? OracleServer.Name(m.Groups["n"].Value) : null;
        }

        private static int Closing(string code, int open)
        {
            int depth = 0;
            for (int i = open; i < code.Length; i++)
            {
                if (code[i] == '(')
                    depth++;
                else if (code[i] == ')' && --depth == 0)
                    return i;
            }
            return code.Length;
        }
    }

    internal sealed class CatalogColumn
    {
        public string Name;
        public string Type;
        public bool NotNull;
        public string Collation;
    }

    internal sealed class CatalogIndex
    {
        public string Name;
        public bool Unique;
        public List<string> Columns = new List<string>();
    }

    internal sealed class CatalogTrigger
    {
        public string Name;
        public string Event;
        public bool Enabled;
    }

    internal sealed class CatalogTable
    {
        public string Name;
        public readonly List<CatalogColumn> Columns = new List<CatalogColumn>();
        public readonly List<CatalogIndex> Indexes = new List<CatalogIndex>();
        public List<ConstraintDefinition> Constraints = new List<ConstraintDefinition>();
        public readonly List<CatalogTrigger> Triggers = new List<CatalogTrigger>();
        /// <summary>A foreign key of another table refers to this one (Oracle then refuses TRUNCATE).</summary>
        public bool Referenced;
        /// <summary>An XMLType table: its one column is SYS_NC_ROWINFO$ XMLTYPE.</summary>
        public bool IsXml { get { return Columns.Count == 1 && Columns[0].Name == "SYS_NC_ROWINFO$" && Columns[0].Type.ToUpperInvariant() == "XMLTYPE"; } }
    }

    internal static class DataDictionary
    {
        /// <summary>The tables of a schema file, by name; an unknown schema has none.</summary>
        public static List<CatalogTable> ReadTables(string folder, string schema)
        {
            var tables = new List<CatalogTable>();
            string file = OracleServer.SchemaFile(folder, schema);
            if (file == null)
                return tables;
            using (var connection = new SqliteConnection("Data Source=" + file + ";Version=3;Read Only=True"))
            {
                connection.Open();
                var sqls = Rows(connection, "SELECT name, sql FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite\\_%' ESCAPE '\\' AND name NOT LIKE 'ORA$%' ORDER BY name");
                bool hasCatalog = Rows(connection, "SELECT name FROM sqlite_master WHERE name = 'ORA$TRIGGERS'").Count > 0;
                var referenced = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var row in sqls)
                {
                    string name = (string)row[0];
                    var table = new CatalogTable { Name = name };
                    TableDefinition definition = TableDefinition.Parse(name, row[1] as string);
                    var pk = new List<string>();
                    foreach (var column in Rows(connection, "PRAGMA table_info(" + OracleServer.Quote(name) + ")"))
                    {
                        string columnName = (string)column[1];
                        string collation;
                        definition.Collations.TryGetValue(columnName, out collation);
                        table.Columns.Add(new CatalogColumn { Name = columnName, Type = column[2] as string ?? string.Empty, NotNull = Convert.ToInt64(column[3]) != 0, Collation = collation });
                        if (Convert.ToInt64(column[5]) > 0)
                            pk.Add(columnName);
                    }
                    foreach (var index in Rows(connection, "PRAGMA index_list(" + OracleServer.Quote(name) + ")"))
                    {
                        var catalogIndex = new CatalogIndex { Name = (string)index[1], Unique = Convert.ToInt64(index[2]) != 0 };
                        catalogIndex.Columns.AddRange(Rows(connection, "PRAGMA index_info(" + OracleServer.Quote(catalogIndex.Name) + ")").Select(c => c[2] as string).Where(c => c != null));
                        table.Indexes.Add(catalogIndex);
                    }
                    // An INTEGER PRIMARY KEY is SQLite's rowid and has no index of its own; Oracle would show one.
                    if (pk.Count == 1 && !table.Indexes.Any(i => i.Columns.SequenceEqual(pk)))
                        table.Indexes.Add(new CatalogIndex { Name = "SYS_PK_" + name.ToUpperInvariant(), Unique = true, Columns = pk });
                    // Every table that another table's foreign key refers to is marked, whether or
                    // not that key is enabled. Oracle refuses TRUNCATE only while an enabled
                    // foreign key refers to the table.
                    foreach (var key in Rows(connection, "PRAGMA foreign_key_list(" + OracleServer.Quote(name) + ")"))
                        if (!string.Equals((string)key[2], name, StringComparison.OrdinalIgnoreCase))
                            referenced.Add((string)key[2]);
                    table.Constraints = definition.Constraints;
                    // If the file has no ORA$TRIGGERS table, this stub reads neither catalog
                    // table, so every constraint stays enabled and the table shows no triggers.
                    // Oracle's views always give each constraint's real status and list every
                    // trigger of the table.
                    if (hasCatalog)
                    {
                        foreach (var state in Rows(connection, "SELECT CONSTRAINT_NAME, STATUS FROM \"ORA$CONSTRAINTS\" WHERE TABLE_NAME = @t COLLATE NOCASE", name))
                            foreach (var constraint in table.Constraints.Where(c => string.Equals(c.Name, (string)state[0], StringComparison.OrdinalIgnoreCase)))
                                constraint.Enabled = (string)state[1] != "DISABLED";
                        foreach (var trigger in Rows(connection, "SELECT TRIGGER_NAME, TRIGGERING_EVENT, STATUS FROM \"ORA$TRIGGERS\" WHERE TABLE_NAME = @t COLLATE NOCASE ORDER BY TRIGGER_NAME", name))
                            table.Triggers.Add(new CatalogTrigger { Name = (string)trigger[0], Event = (string)trigger[1], Enabled = (string)trigger[2] == "ENABLED" });
                    }
                    tables.Add(table);
                }
                foreach (var table in tables)
                    table.Referenced = referenced.Contains(table.Name);
            }
            return tables;
        }

        private static List<object[]> Rows(SqliteConnection connection, string sql, string table = null)
        {
            var rows = new List<object[]>();
            using (var command = new SqliteCommand(sql, connection))
            {
                if (table != null)
                    command.Parameters.Add(new SqliteParameter("@t", table));
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        for (int i = 0; i < row.Length; i++)
                            row[i] = OracleServer.RawValue(reader, i);
                        rows.Add(row);
                    }
                }
            }
            return rows;
        }
    }
}
