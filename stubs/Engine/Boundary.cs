// Stand-in for the shared studio engine's database contracts (outside code).
using System;

namespace Devart.SytaTor
{
    public enum StorageKind { Unknown, Empty, Database, File, Project, Snapshot, VersionControl }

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
        public DbObject Owner { get; set; }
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
    }
}

namespace Devart.SytaTor.Compare
{
    public class CollationInfo
    {
        public string Name { get; set; }
    }
}
