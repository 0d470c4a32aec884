// Stand-in for the shared studio engine's database contracts (outside code).
using System;
using System.Collections;
using System.Data.Common;

namespace Devart.SytaTor
{
    public enum StorageKind { Unknown, Empty, Database, File, Project, Snapshot, VersionControl }

    /// <summary>The kinds of schema objects a catalog read creates: Data is the objects that hold rows (tables).</summary>
    public enum SchemaType { Data }

    public interface IDbColumnType
    {
        string Name { get; }
        int? Precision { get; }
        int? Scale { get; }
        int Length { get; }
    }

    public interface IDbColumn
    {
        string Name { get; }
        IDbColumnType DataType { get; }
        bool Nullable { get; }
    }

    /// <summary>A table of the schema model.</summary>
    public interface IDbTable
    {
        string Name { get; }
        /// <summary>OWNER.NAME.</summary>
        string FullName { get; }
        /// <summary>The table's IDbConstraint objects.</summary>
        ICollection Constraints { get; }
        /// <summary>The table's triggers.</summary>
        ICollection Triggers { get; }
    }

    public interface IDbConstraint
    {
        string Name { get; }
        /// <summary>"CheckConstraint" or "ForeignKey".</summary>
        string Type { get; }
    }

    /// <summary>A named connection the user keeps.</summary>
    public interface IDataConnection
    {
        string Name { get; }
        IDataConnectionSupport ConnectionSupport { get; }
    }

    /// <summary>The engine's access to one database connection and its catalog.</summary>
    public interface IDataConnectionSupport
    {
        string ConnectionString { get; }
        /// <summary>The current database (for Oracle, the current schema).</summary>
        string Database { get; }
        /// <summary>The support's own connection, open after Open().</summary>
        DbConnection Connection { get; }
        bool IsOpen { get; }
        void Open();
        void Close();
        /// <summary>A new, closed connection with the same connection string.</summary>
        DbConnection CreateConnection();
        /// <summary>The databases (schemas) of the server, sorted; refresh re-reads them.</summary>
        string[] GetDatabaseNames(bool refresh);
        /// <summary>
        /// Adds the child objects of parent (a schema object or name; null for the server, whose children
        /// are the schemas) to items, and with recursive their children as well. The filter is unused.
        /// </summary>
        void CreateChildren(ArrayList items, object parent, bool recursive, SchemaType schemaType, object filter);
        /// <summary>"Schemas" gives the schemas (a DbObjectCollection); other names give null.</summary>
        object GetProperty(string name);
        /// <summary>The object that reads the catalog into the schema model.</summary>
        object DbObjectManager { get; }
    }

    public interface IDatabaseProvider
    {
        /// <summary>"ConnectionString" gives the provider's connection string builder.</summary>
        object CreateObject(string name);
    }

    public interface IDatabaseProviderService
    {
        /// <summary>Throws MessageException for an unknown provider.</summary>
        IDatabaseProvider this[string providerName] { get; }
    }
}

namespace Devart.SytaTor.DbObjects
{
    public class DbObject
    {
        public DbObject(string name) { Name = name; }
        public string Name { get; set; }
        /// <summary>The schema that owns the object.</summary>
        public string Owner { get; set; }
        /// <summary>OWNER.NAME, or the name alone when there is no owner.</summary>
        public virtual string FullName { get { return string.IsNullOrEmpty(Owner) ? Name : Owner + "." + Name; } }
        public override string ToString() { return Name; }
    }

    public class DbColumnType : IDbColumnType
    {
        public DbColumnType(string name, int? precision, int? scale, int length)
        {
            Name = name; Precision = precision; Scale = scale; Length = length;
        }
        public string Name { get; }
        public int? Precision { get; }
        public int? Scale { get; }
        public int Length { get; }
    }

    public class DbColumn : DbObject, IDbColumn
    {
        public DbColumn(string name, IDbColumnType dataType, bool nullable) : base(name)
        {
            DataType = dataType; Nullable = nullable;
        }
        public IDbColumnType DataType { get; }
        public bool Nullable { get; }
        /// <summary>The column's collation, or null when it has none.</summary>
        public string Collation { get; set; }
    }
}

namespace Devart.SytaTor.Compare
{
    public class CollationInfo
    {
        public string Name { get; set; }
        /// <summary>False when values that differ only in letter case compare equal.</summary>
        public bool CaseSensitive { get; set; } = true;
        /// <summary>False when values that differ only in accents compare equal.</summary>
        public bool AccentSensitive { get; set; } = true;
    }
}
