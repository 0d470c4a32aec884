// Stand-in for the Oracle provider's connection (Devart.Data.Oracle, outside code). There is no Oracle
// server here: a connection opens the SQLite file of its schema through Mono.Data.Sqlite. The
// connection string's Server (or Data Source, Host) names a folder; each schema is <SCHEMA>.db in it
// and User Id is the current schema. Any password is accepted (the stand-in has no accounts). SYS and
// SYSTEM always exist; other schemas are made with CREATE USER name IDENTIFIED BY password.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using Mono.Data.Sqlite;

namespace Devart.Data.Oracle
{
    /// <summary>The Oracle connection string: Server and User Id.</summary>
    public class OracleConnectionStringBuilder : DbConnectionStringBuilder
    {
        public OracleConnectionStringBuilder() { }
        public OracleConnectionStringBuilder(string connectionString) { ConnectionString = connectionString; }

        /// <summary>The server; in the stand-in, the folder that holds the schema files.</summary>
        public string Server
        {
            get { return Get("Server") ?? Get("Data Source") ?? Get("Host") ?? string.Empty; }
            set { this["Server"] = value; }
        }

        public string UserId
        {
            get { return Get("User Id") ?? Get("User ID") ?? Get("UID") ?? Get("User") ?? string.Empty; }
            set { this["User Id"] = value; }
        }

        private string Get(string key)
        {
            object value;
            return TryGetValue(key, out value) ? Convert.ToString(value) : null;
        }
    }

    /// <summary>An Oracle error: Code is the ORA number.</summary>
    public class OracleException : DbException
    {
        public OracleException(int code, string message, Exception inner = null)
            : base(string.Format("ORA-{0:00000}: {1}", code, message), inner)
        {
            Code = code;
        }

        public int Code { get; }

        /// <summary>Gives a SQLite error the ORA number Oracle uses for the same fault.</summary>
        internal static OracleException From(SqliteException e)
        {
            string text = e.Message;
            var known = new[]
            {
                Tuple.Create("UNIQUE constraint failed", 1, "unique constraint violated"),
                Tuple.Create("CHECK constraint failed", 2290, "check constraint violated"),
                Tuple.Create("NOT NULL constraint failed", 1400, "cannot insert NULL"),
                Tuple.Create("no such table", 942, "table or view does not exist"),
                Tuple.Create("no such column", 904, "invalid identifier"),
                Tuple.Create("already exists", 955, "name is already used by an existing object"),
                Tuple.Create("syntax error", 900, "invalid SQL statement"),
            };
            var match = known.FirstOrDefault(k => text.IndexOf(k.Item1, StringComparison.OrdinalIgnoreCase) >= 0);
            string detail = text.Replace("\r", "").Replace("\n", ": ");
            return match == null ? new OracleException(0, detail, e) : new OracleException(match.Item2, match.Item3 + " (" + detail + ")", e);
        }
    }

    public class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;
        internal SqliteTransaction Inner { get; private set; }

        internal OracleTransaction(OracleConnection connection, SqliteTransaction inner)
        {
            this.connection = connection;
            Inner = inner;
        }

        public override IsolationLevel IsolationLevel { get { return Inner.IsolationLevel; } }
        protected override DbConnection DbConnection { get { return connection; } }

        /// <summary>Commits the work so far and goes on in a new transaction, as Oracle does before DDL.</summary>
        internal void CommitWork()
        {
            Inner.Commit();
            Inner = connection.Sqlite.BeginTransaction();
        }

        public override void Commit()
        {
            Inner.Commit();
            connection.Transaction = null;
        }

        public override void Rollback()
        {
            Inner.Rollback();
            connection.Transaction = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && connection.Transaction == this)
                connection.Transaction = null;
            if (disposing)
                Inner.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>A session with the server stand-in: the current schema's file, other schemas attached by name.</summary>
    public class OracleConnection : DbConnection
    {
        /// <summary>SQLite's default limit of attached files.</summary>
        private const int MaxAttached = 10;
        private string connectionString = string.Empty;
        private readonly HashSet<string> attached = new HashSet<string>(StringComparer.Ordinal);

        public OracleConnection() { }
        public OracleConnection(string connectionString) { ConnectionString = connectionString; }

        public override string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value ?? string.Empty; }
        }

        private OracleConnectionStringBuilder Settings { get { return new OracleConnectionStringBuilder(connectionString); } }

        /// <summary>The current schema: the user name in upper case, as Oracle keeps unquoted names.</summary>
        public override string Database { get { return Settings.UserId.ToUpperInvariant(); } }
        public override string DataSource { get { return Settings.Server; } }
        public override string ServerVersion { get { return "SQLite " + SqliteConnection.SQLiteVersion + " (Oracle stand-in)"; } }
        public override ConnectionState State { get { return Sqlite == null ? ConnectionState.Closed : ConnectionState.Open; } }

        internal SqliteConnection Sqlite { get; private set; }
        internal OracleTransaction Transaction { get; set; }
        internal string Folder { get { return Path.GetFullPath(DataSource); } }

        public override void Open()
        {
            if (Sqlite != null)
                throw new InvalidOperationException("The connection is already open.");
            if (string.IsNullOrEmpty(DataSource) || !Directory.Exists(DataSource))
                throw new OracleException(12541, "TNS:no listener (no server folder '" + DataSource + "')");
            string schema = Database;
            if (schema.Length == 0)
                throw new OracleException(1017, "invalid username/password; logon denied");
            string file = OracleServer.SchemaFile(Folder, schema);
            if (file == null && (schema == "SYS" || schema == "SYSTEM"))
                file = OracleServer.CreateSchemaFile(Folder, schema);
            if (file == null)
                throw new OracleException(1017, "invalid username/password; logon denied");

            var sqlite = new SqliteConnection("Data Source=" + file + ";Version=3;FailIfMissing=True");
            sqlite.Open();
            Sqlite = sqlite;
            // DUAL lives in the session only, so the schema files stay untouched.
            OracleServer.Execute(this, "CREATE TEMP VIEW DUAL AS SELECT 'X' AS DUMMY");
            OnStateChange(new StateChangeEventArgs(ConnectionState.Closed, ConnectionState.Open));
        }

        public override void Close()
        {
            if (Sqlite == null)
                return;
            Transaction = null;
            attached.Clear();
            Sqlite.Dispose();
            Sqlite = null;
            OnStateChange(new StateChangeEventArgs(ConnectionState.Open, ConnectionState.Closed));
        }

        public override void ChangeDatabase(string databaseName)
        {
            throw new NotSupportedException("Change the User Id of the connection string instead.");
        }

        public new OracleTransaction BeginTransaction() { return (OracleTransaction)BeginDbTransaction(IsolationLevel.ReadCommitted); }

        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            if (Sqlite == null)
                throw new InvalidOperationException("The connection is not open.");
            // SQLite can't attach a file inside a transaction: every schema is attached beforehand.
            foreach (string schema in OracleServer.SchemaNames(Folder))
                SchemaAlias(schema);
            Transaction = new OracleTransaction(this, Sqlite.BeginTransaction());
            return Transaction;
        }

        public new OracleCommand CreateCommand() { return new OracleCommand { Connection = this }; }
        protected override DbCommand CreateDbCommand() { return CreateCommand(); }

        /// <summary>
        /// The SQLite name under which a schema is reached in this session: "main" for the current
        /// schema, the schema's own name for another schema file (attached on first use), or null
        /// when no such schema exists.
        /// </summary>
        internal string SchemaAlias(string schema)
        {
            if (string.Equals(schema, Database, StringComparison.Ordinal))
                return "main";
            if (attached.Contains(schema))
                return OracleServer.Quote(schema);
            string file = OracleServer.SchemaFile(Folder, schema);
            if (file == null || attached.Count >= MaxAttached - 1 || Transaction != null)
                return null;
            OracleServer.Execute(this, "ATTACH DATABASE @file AS " + OracleServer.Quote(schema), new SqliteParameter("@file", file));
            attached.Add(schema);
            return OracleServer.Quote(schema);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                Close();
            base.Dispose(disposing);
        }
    }
}
