// Stand-in for the shared studio engine's schema model (outside code): tables, columns, indexes,
// constraints, triggers and schemas, read from the data dictionary of the Oracle server stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Oracle;

namespace Devart.SytaTor.DbObjects
{
    /// <summary>Schema objects of one kind; a collection with a loader reads them on first use.</summary>
    public class DbObjectCollection : ICollection
    {
        private readonly Func<IEnumerable<DbObject>> loader;
        private List<DbObject> items;

        public DbObjectCollection() { items = new List<DbObject>(); }
        internal DbObjectCollection(Func<IEnumerable<DbObject>> loader) { this.loader = loader; }

        internal List<DbObject> Items
        {
            get
            {
                if (items == null)
                    items = loader().ToList();
                return items;
            }
        }

        public int Count { get { return Items.Count; } }
        public bool IsSynchronized { get { return false; } }
        public object SyncRoot { get { return this; } }
        public void Add(DbObject item) { Items.Add(item); }
        public void CopyTo(Array array, int index) { ((ICollection)Items).CopyTo(array, index); }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>Reads the objects again on next use (a collection with a loader only).</summary>
        public void Refresh()
        {
            if (loader != null)
                items = null;
        }

        /// <summary>Adds the objects to items, and with recursive the children of those that have some.</summary>
        public void CreateChildren(ArrayList items, object parent, bool recursive, SchemaType schemaType, object filter)
        {
            foreach (DbObject item in Items)
            {
                items.Add(item);
                var schema = item as Oracle.OracleSchema;
                if (recursive && schema != null)
                    schema.Tables.CreateChildren(items, schema, true, schemaType, filter);
            }
        }
    }

    public class DbObjectCollection<T> : DbObjectCollection, IEnumerable<T> where T : DbObject
    {
        public DbObjectCollection() { }
        internal DbObjectCollection(Func<IEnumerable<T>> loader) : base(loader) { }

        public T this[int index] { get { return (T)Items[index]; } }
        IEnumerator<T> IEnumerable<T>.GetEnumerator() { return Items.Cast<T>().GetEnumerator(); }
    }

    public class DbTable : DbObject, IDbTable
    {
        public DbTable(string name) : base(name) { }

        public IDataConnectionSupport ConnectionSupport { get; set; }
        public DbObjectCollection<DbColumn> Columns { get; } = new DbObjectCollection<DbColumn>();
        /// <summary>The table's indexes (OracleIndex for an Oracle table).</summary>
        public DbObjectCollection<DbObject> Indexes { get; } = new DbObjectCollection<DbObject>();
        public DbObjectCollection<DbConstraint> Constraints { get; } = new DbObjectCollection<DbConstraint>();
        /// <summary>The table's triggers (OracleTrigger for an Oracle table).</summary>
        public DbObjectCollection<DbObject> Triggers { get; } = new DbObjectCollection<DbObject>();
        /// <summary>False when a foreign key of another table refers to this one.</summary>
        public bool CanTruncate { get; set; } = true;

        ICollection IDbTable.Constraints { get { return Constraints; } }
        ICollection IDbTable.Triggers { get { return Triggers; } }
    }

    public class DbConstraint : DbObject, IDbConstraint
    {
        public DbConstraint(string name) : base(name) { }
        public virtual string Type { get { return "Constraint"; } }
        /// <summary>The table columns the constraint covers.</summary>
        public DbObjectCollection<DbColumn> Columns { get; } = new DbObjectCollection<DbColumn>();
        public bool Enabled { get; set; } = true;
    }

    public class DbCheckConstraint : DbConstraint
    {
        public DbCheckConstraint(string name) : base(name) { }
        public override string Type { get { return "CheckConstraint"; } }
        /// <summary>The condition as written in the table's definition.</summary>
        public string Condition { get; set; }
    }

    public class DbForeignKey : DbConstraint
    {
        public DbForeignKey(string name) : base(name) { }
        public override string Type { get { return "ForeignKey"; } }
    }
}

namespace Devart.SytaTor.DbObjects.Oracle
{
    public class OracleCheckConstraint : DbCheckConstraint
    {
        public OracleCheckConstraint(string name) : base(name) { }
    }

    public class OracleIndex : DbObject
    {
        public OracleIndex(string name) : base(name) { }
        public bool Unique { get; set; }
        /// <summary>The indexed columns, in index order (the table's own DbColumn objects).</summary>
        public DbObjectCollection<DbColumn> Columns { get; } = new DbObjectCollection<DbColumn>();
    }

    public class OracleTrigger : DbObject
    {
        public OracleTrigger(string name) : base(name) { }
        /// <summary>The triggering events as Oracle writes them, e.g. "INSERT OR UPDATE".</summary>
        public string Event { get; set; }
        public bool Enabled { get; set; } = true;
    }

    public class OracleTable : DbTable
    {
        public const string TableTypeRelational = "TableTypeRelational";
        public const string TableTypeXml = "TableTypeXml";

        public OracleTable(string name) : base(name) { }
        /// <summary>TableTypeXml for an XMLType table, else TableTypeRelational.</summary>
        public string TableType { get; set; } = TableTypeRelational;
    }

    public class OracleSchema : DbObject
    {
        public OracleSchema(string name, Func<OracleSchema, IEnumerable<OracleTable>> loadTables) : base(name)
        {
            Tables = new DbObjectCollection<OracleTable>(() => loadTables(this));
        }

        /// <summary>The schema's tables, by name, read on first use.</summary>
        public DbObjectCollection<OracleTable> Tables { get; }
    }

    /// <summary>Reads the catalog of the server stand-in into the schema model (IDataConnectionSupport.DbObjectManager).</summary>
    public class OracleObjectManager
    {
        private readonly OracleConnectionSupport support;

        public OracleObjectManager(OracleConnectionSupport support)
        {
            this.support = support;
            Schemas = new DbObjectCollection<OracleSchema>(() => LoadSchemas());
        }

        /// <summary>The server's schemas, by name.</summary>
        public DbObjectCollection<OracleSchema> Schemas { get; }

        private IEnumerable<OracleSchema> LoadSchemas()
        {
            support.EnsureOpen();
            return OracleServer.SchemaNames(support.Folder).Select(n => new OracleSchema(n, LoadTables));
        }

        private IEnumerable<OracleTable> LoadTables(OracleSchema schema)
        {
            support.EnsureOpen();
            return DataDictionary.ReadTables(support.Folder, schema.Name).Select(t => CreateTable(schema.Name, t)).ToList();
        }

        private OracleTable CreateTable(string owner, CatalogTable source)
        {
            var table = new OracleTable(source.Name)
            {
                Owner = owner,
                ConnectionSupport = support,
                CanTruncate = !source.Referenced,
                TableType = source.IsXml ? OracleTable.TableTypeXml : OracleTable.TableTypeRelational,
            };
            foreach (CatalogColumn c in source.Columns)
            {
                string name; int? precision, scale; int length;
                OracleServer.ParseType(c.Type, out name, out precision, out scale, out length);
                table.Columns.Add(new DbColumn(c.Name, new DbColumnType(name, precision, scale, length), !c.NotNull) { Owner = owner, Collation = c.Collation });
            }
            Func<string, DbColumn> column = n => table.Columns.FirstOrDefault(c => string.Equals(c.Name, n, StringComparison.OrdinalIgnoreCase));
            foreach (CatalogIndex i in source.Indexes)
            {
                var index = new OracleIndex(i.Name) { Owner = owner, Unique = i.Unique };
                i.Columns.ForEach(n => index.Columns.Add(column(n)));
                table.Indexes.Add(index);
            }
            foreach (ConstraintDefinition c in source.Constraints)
            {
                var check = c as CheckDefinition;
                DbConstraint constraint = check != null
                    ? new OracleCheckConstraint(c.Name) { Condition = check.Condition }
                    : (DbConstraint)new DbForeignKey(c.Name);
                constraint.Owner = owner;
                constraint.Enabled = c.Enabled;
                c.Columns.Select(column).Where(x => x != null).ToList().ForEach(constraint.Columns.Add);
                table.Constraints.Add(constraint);
            }
            foreach (CatalogTrigger t in source.Triggers)
                table.Triggers.Add(new OracleTrigger(t.Name) { Owner = owner, Event = t.Event, Enabled = t.Enabled });
            return table;
        }
    }
}
