// Stand-in for the shared studio engine's connection support, the user's connection list, the Oracle
// database provider and the comparison service (outside code), on the Oracle provider stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Devart.Data.Oracle;
using Devart.Shell;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.Oracle;

namespace Devart
{
    public static class Guard
    {
        public static void ArgumentNotNull(object value, string paramName)
        {
            if (value == null)
                throw new ArgumentNullException(paramName);
        }
    }
}

namespace Devart.SytaTor.DbObjects.Oracle
{
    /// <summary>An Oracle connection and its catalog, for the engine.</summary>
    public class OracleConnectionSupport : IDataConnectionSupport
    {
        private OracleConnection connection;
        private readonly OracleObjectManager objectManager;

        public OracleConnectionSupport(string connectionString)
        {
            ConnectionString = connectionString;
            objectManager = new OracleObjectManager(this);
        }

        public string ConnectionString { get; }
        public string Database { get { return new OracleConnection(ConnectionString).Database; } }
        public DbConnection Connection { get { return connection; } }
        public bool IsOpen { get { return connection != null && connection.State == ConnectionState.Open; } }
        public object DbObjectManager { get { return objectManager; } }
        internal string Folder { get { return new OracleConnection(ConnectionString).Folder; } }

        public void Open()
        {
            var opening = new OracleConnection(ConnectionString);
            opening.Open();
            Close();
            connection = opening;
        }

        public void Close()
        {
            connection?.Dispose();
            connection = null;
        }

        internal void EnsureOpen()
        {
            if (!IsOpen)
                Open();
        }

        public DbConnection CreateConnection() { return new OracleConnection(ConnectionString); }

        public string[] GetDatabaseNames(bool refresh)
        {
            if (refresh)
                objectManager.Schemas.Refresh();
            return objectManager.Schemas.Select(s => s.Name).OrderBy(n => n, StringComparer.Ordinal).ToArray();
        }

        public void CreateChildren(ArrayList items, object parent, bool recursive, SchemaType schemaType, object filter)
        {
            if (parent == null)
            {
                objectManager.Schemas.CreateChildren(items, null, recursive, schemaType, filter);
                return;
            }
            string name = parent is DbObject ? ((DbObject)parent).Name : Convert.ToString(parent);
            OracleSchema schema = objectManager.Schemas.FirstOrDefault(s => s.Name == name);
            schema?.Tables.CreateChildren(items, schema, recursive, schemaType, filter);
        }

        public object GetProperty(string name)
        {
            return name == "Schemas" ? objectManager.Schemas : null;
        }

        /// <summary>The names of the server's Oracle directories (CREATE DIRECTORY), sorted.</summary>
        public string[] GetDirectoryNames()
        {
            EnsureOpen();
            return OracleServer.Directories(Folder).Select(d => d.Key).ToArray();
        }
    }
}

namespace Devart.SytaTor
{
    public static class QueryHelper
    {
        /// <summary>Runs a statement on the support's connection (opened if needed); gives the rows affected.</summary>
        public static int ExecuteNonQuery(IDataConnectionSupport connectionSupport, string sql)
        {
            Guard.ArgumentNotNull(connectionSupport, "connectionSupport");
            if (!connectionSupport.IsOpen)
                connectionSupport.Open();
            using (DbCommand command = connectionSupport.Connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>A named Oracle connection of the user's list.</summary>
    public class DataConnection : IDataConnection
    {
        private IDataConnectionSupport connectionSupport;

        public DataConnection(string name, string connectionString)
        {
            Name = name;
            ConnectionString = connectionString;
        }

        public string Name { get; }
        public string ConnectionString { get; }
        /// <summary>The provider's name, as IDatabaseProviderService knows it.</summary>
        public string Provider { get { return OracleDatabaseProvider.ProviderName; } }

        public IDataConnectionSupport ConnectionSupport
        {
            get { return connectionSupport ?? (connectionSupport = new OracleConnectionSupport(ConnectionString)); }
        }

        public override string ToString() { return Name; }
    }

    /// <summary>The user's named connections, kept in connections.xml in the shell's settings folder.</summary>
    public static class DataConnectionRegistry
    {
        public static string FilePath { get { return Path.Combine(ServiceManager.SettingsFolder, "connections.xml"); } }

        /// <summary>The connections in the order they were added (new objects on each call).</summary>
        public static IList<DataConnection> GetConnections()
        {
            if (!File.Exists(FilePath))
                return new List<DataConnection>();
            return XDocument.Load(FilePath).Root.Elements("Connection")
                .Select(e => new DataConnection((string)e.Attribute("Name"), (string)e.Attribute("ConnectionString"))).ToList();
        }

        public static DataConnection Find(string name)
        {
            return GetConnections().FirstOrDefault(c => c.Name == name);
        }

        /// <summary>Adds a connection, or replaces the one of the same name, and saves the list.</summary>
        public static DataConnection Add(string name, string connectionString)
        {
            Guard.ArgumentNotNull(name, "name");
            var connections = GetConnections().Where(c => c.Name != name).ToList();
            var connection = new DataConnection(name, connectionString);
            connections.Add(connection);
            Save(connections);
            return connection;
        }

        private static void Save(IEnumerable<DataConnection> connections)
        {
            Directory.CreateDirectory(ServiceManager.SettingsFolder);
            new XDocument(new XElement("Connections", connections.Select(c => new XElement("Connection",
                new XAttribute("Name", c.Name), new XAttribute("Provider", c.Provider), new XAttribute("ConnectionString", c.ConnectionString ?? string.Empty))))).Save(FilePath);
        }
    }

    public class OracleDatabaseProvider : IDatabaseProvider
    {
        public const string ProviderName = "Oracle";

        /// <summary>"ConnectionString" gives a connection string builder, "Connection" a new closed connection.</summary>
        public object CreateObject(string name)
        {
            if (name == "ConnectionString")
                return new OracleConnectionStringBuilder();
            if (name == "Connection")
                return new OracleConnection();
            throw new NotSupportedException("The Oracle provider makes no '" + name + "' object.");
        }
    }

    /// <summary>The database providers the shell knows: Oracle only.</summary>
    public class DatabaseProviderService : IDatabaseProviderService
    {
        private readonly IDatabaseProvider oracle = new OracleDatabaseProvider();

        public IDatabaseProvider this[string providerName]
        {
            get
            {
                if (string.Equals(providerName, OracleDatabaseProvider.ProviderName, StringComparison.OrdinalIgnoreCase))
                    return oracle;
                throw new MessageException("The database provider '" + providerName + "' is not installed.");
            }
        }
    }
}

namespace Devart.SytaTor.Compare
{
    public interface IComparisonService
    {
        /// <summary>The container the comparison engine resolves its classes from.</summary>
        IIocContainer Container { get; }
    }

    /// <summary>The comparison engine's service; its container is the shell's global one.</summary>
    public class ComparisonService : IComparisonService
    {
        public IIocContainer Container { get { return ServiceManager.GetContainer(Guid.Empty); } }
    }

    public class CompareHelper
    {
        private static readonly string[] Collations = { "BINARY", "BINARY_CI", "BINARY_AI", "USING_NLS_COMP" };

        /// <summary>The Oracle collation of that name (any case), or null for one the server doesn't have.</summary>
        public CollationInfo FindCollationInfo(string collation)
        {
            string name = Collations.FirstOrDefault(c => string.Equals(c, collation, StringComparison.OrdinalIgnoreCase));
            if (name == null)
                return null;
            return new CollationInfo { Name = name, CaseSensitive = !name.EndsWith("_CI") && !name.EndsWith("_AI"), AccentSensitive = !name.EndsWith("_AI") };
        }
    }
}
