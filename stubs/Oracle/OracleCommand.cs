// Stand-in for the Oracle provider's command, parameters and data reader (Devart.Data.Oracle, outside
// code). Statements go to the session's SQLite file after OracleServer has served or translated the
// Oracle-only parts; parameters are named (:name) as in Oracle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using Mono.Data.Sqlite;

namespace Devart.Data.Oracle
{
    public class OracleParameter : DbParameter
    {
        private string name = string.Empty;

        public override DbType DbType { get; set; } = DbType.Object;
        public override ParameterDirection Direction { get; set; } = ParameterDirection.Input;
        public override bool IsNullable { get; set; } = true;
        public override string ParameterName { get { return name; } set { name = value ?? string.Empty; } }
        public override int Size { get; set; }
        public override string SourceColumn { get; set; } = string.Empty;
        public override bool SourceColumnNullMapping { get; set; }
        public override DataRowVersion SourceVersion { get; set; } = DataRowVersion.Current;
        public override object Value { get; set; }
        public override void ResetDbType() { DbType = DbType.Object; }
    }

    public class OracleParameterCollection : DbParameterCollection
    {
        private readonly List<OracleParameter> items = new List<OracleParameter>();

        public new OracleParameter this[string name] { get { return items[IndexOf(name)]; } set { items[IndexOf(name)] = value; } }

        public override int Count { get { return items.Count; } }
        public override object SyncRoot { get { return ((ICollection)items).SyncRoot; } }
        public override int Add(object value) { items.Add((OracleParameter)value); return items.Count - 1; }
        public override void AddRange(Array values) { items.AddRange(values.Cast<OracleParameter>()); }
        public override void Clear() { items.Clear(); }
        public override bool Contains(object value) { return items.Contains(value as OracleParameter); }
        public override bool Contains(string value) { return IndexOf(value) >= 0; }
        public override void CopyTo(Array array, int index) { ((ICollection)items).CopyTo(array, index); }
        public override IEnumerator GetEnumerator() { return items.GetEnumerator(); }
        public override int IndexOf(object value) { return items.IndexOf(value as OracleParameter); }
        public override int IndexOf(string parameterName)
        {
            string bare = (parameterName ?? string.Empty).TrimStart(':');
            return items.FindIndex(p => string.Equals(p.ParameterName.TrimStart(':'), bare, StringComparison.OrdinalIgnoreCase));
        }
        public override void Insert(int index, object value) { items.Insert(index, (OracleParameter)value); }
        public override void Remove(object value) { items.Remove(value as OracleParameter); }
        public override void RemoveAt(int index) { items.RemoveAt(index); }
        public override void RemoveAt(string parameterName) { items.RemoveAt(IndexOf(parameterName)); }
        protected override DbParameter GetParameter(int index) { return items[index]; }
        protected override DbParameter GetParameter(string parameterName) { return this[parameterName]; }
        protected override void SetParameter(int index, DbParameter value) { items[index] = (OracleParameter)value; }
        protected override void SetParameter(string parameterName, DbParameter value) { this[parameterName] = (OracleParameter)value; }
    }

    public class OracleCommand : DbCommand
    {
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public OracleCommand() { }
        public OracleCommand(string commandText, OracleConnection connection) { CommandText = commandText; Connection = connection; }

        public override string CommandText { get; set; } = string.Empty;
        public override int CommandTimeout { get; set; } = 30;
        public override CommandType CommandType { get; set; } = CommandType.Text;
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        public new OracleConnection Connection { get; set; }
        public new OracleParameterCollection Parameters { get { return parameters; } }

        protected override DbConnection DbConnection { get { return Connection; } set { Connection = (OracleConnection)value; } }
        protected override DbParameterCollection DbParameterCollection { get { return parameters; } }
        /// <summary>
        /// The setter ignores its value, so a command always runs in its connection's current
        /// transaction, whereas a provider's command keeps the transaction that is assigned to it.
        /// </summary>
        protected override DbTransaction DbTransaction { get { return Connection?.Transaction; } set { } }

        /// <summary>
        /// Cancel does nothing in this stub, whereas the provider's command tries to stop a
        /// statement that is running.
        /// </summary>
        public override void Cancel() { }
        /// <summary>
        /// Prepare does nothing in this stub, whereas the provider prepares the statement on the
        /// server.
        /// </summary>
        public override void Prepare() { }
        protected override DbParameter CreateDbParameter() { return new OracleParameter(); }

        public override int ExecuteNonQuery()
        {
            OracleConnection connection = OpenConnection();
            OracleTransaction transaction = OracleServer.IsDdl(CommandText) ? connection.Transaction : null;
            transaction?.CommitWork();
            int rows;
            if (!OracleServer.TryServe(connection, CommandText, out rows))
            {
                using (var command = CreateSqliteCommand())
                    rows = OracleServer.Run(connection, CommandText, () => command.ExecuteNonQuery());
            }
            transaction?.CommitWork();
            return rows;
        }

        public override object ExecuteScalar()
        {
            using (var reader = ExecuteReader())
                return reader.Read() ? reader.GetValue(0) : null;
        }

        public new OracleDataReader ExecuteReader() { return (OracleDataReader)ExecuteDbDataReader(CommandBehavior.Default); }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            var command = CreateSqliteCommand();
            return new OracleDataReader(OracleServer.Run(Connection, null, () => command.ExecuteReader(behavior)), command);
        }

        private OracleConnection OpenConnection()
        {
            if (Connection == null || Connection.State != ConnectionState.Open)
                throw new InvalidOperationException("The connection is not open.");
            // Only plain SQL text is accepted, so CommandType.StoredProcedure throws
            // NotSupportedException here, whereas the provider can call stored procedures.
            if (CommandType != CommandType.Text)
                throw new NotSupportedException("Only SQL text commands are served by the stand-in.");
            return Connection;
        }

        private SqliteCommand CreateSqliteCommand()
        {
            var command = new SqliteCommand(OracleServer.Translate(OpenConnection(), CommandText), Connection.Sqlite, Connection.Transaction?.Inner);
            command.CommandTimeout = CommandTimeout;
            // Each parameter is sent as an input value whatever its Direction, so output and
            // return-value parameters never get a value back, unlike with the provider.
            foreach (OracleParameter parameter in parameters)
            {
                string name = parameter.ParameterName.StartsWith(":") ? parameter.ParameterName : ":" + parameter.ParameterName;
                command.Parameters.Add(new SqliteParameter(name, OracleServer.ToStorage(parameter.Value)));
            }
            return command;
        }
    }

    /// <summary>Reads rows; values come back as the .NET types of the columns' declared Oracle types.</summary>
    public class OracleDataReader : DbDataReader
    {
        private readonly SqliteDataReader inner;
        private readonly SqliteCommand command;

        internal OracleDataReader(SqliteDataReader inner, SqliteCommand command)
        {
            this.inner = inner;
            this.command = command;
        }

        public override int Depth { get { return 0; } }
        public override int FieldCount { get { return inner.FieldCount; } }
        public override bool HasRows { get { return inner.HasRows; } }
        public override bool IsClosed { get { return inner.IsClosed; } }
        public override int RecordsAffected { get { return inner.RecordsAffected; } }
        public override object this[int ordinal] { get { return GetValue(ordinal); } }
        public override object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public override bool Read() { return inner.Read(); }
        public override bool NextResult() { return inner.NextResult(); }
        public override void Close() { inner.Close(); command.Dispose(); }
        public override string GetName(int ordinal) { return inner.GetName(ordinal); }
        public override int GetOrdinal(string name) { return inner.GetOrdinal(name); }
        public override IEnumerator GetEnumerator() { return new DbEnumerator(this); }

        /// <summary>The column's Oracle type as declared, or null for an expression.</summary>
        public override string GetDataTypeName(int ordinal)
        {
            string declared = inner.GetDataTypeName(ordinal);
            return string.IsNullOrEmpty(declared) ? null : declared;
        }

        public override Type GetFieldType(int ordinal) { return OracleServer.ClrType(GetDataTypeName(ordinal)); }
        public override bool IsDBNull(int ordinal) { return inner.IsDBNull(ordinal); }

        public override object GetValue(int ordinal)
        {
            return OracleServer.FromStorage(OracleServer.RawValue(inner, ordinal), GetDataTypeName(ordinal));
        }

        public override int GetValues(object[] values)
        {
            int count = Math.Min(values.Length, FieldCount);
            for (int i = 0; i < count; i++)
                values[i] = GetValue(i);
            return count;
        }

        public override bool GetBoolean(int ordinal) { return Convert.ToBoolean(GetValue(ordinal)); }
        public override byte GetByte(int ordinal) { return Convert.ToByte(GetValue(ordinal)); }
        public override char GetChar(int ordinal) { return Convert.ToChar(GetValue(ordinal)); }
        public override DateTime GetDateTime(int ordinal) { return Convert.ToDateTime(GetValue(ordinal)); }
        public override decimal GetDecimal(int ordinal) { return Convert.ToDecimal(GetValue(ordinal)); }
        public override double GetDouble(int ordinal) { return Convert.ToDouble(GetValue(ordinal)); }
        public override float GetFloat(int ordinal) { return Convert.ToSingle(GetValue(ordinal)); }
        public override Guid GetGuid(int ordinal) { return new Guid(GetString(ordinal)); }
        public override short GetInt16(int ordinal) { return Convert.ToInt16(GetValue(ordinal)); }
        public override int GetInt32(int ordinal) { return Convert.ToInt32(GetValue(ordinal)); }
        public override long GetInt64(int ordinal) { return Convert.ToInt64(GetValue(ordinal)); }
        public override string GetString(int ordinal) { return Convert.ToString(GetValue(ordinal), System.Globalization.CultureInfo.InvariantCulture); }

        public override long GetBytes(int ordinal, long dataOffset, byte[] buffer, int bufferOffset, int length)
        {
            return Copy((byte[])GetValue(ordinal), dataOffset, buffer, bufferOffset, length);
        }

        public override long GetChars(int ordinal, long dataOffset, char[] buffer, int bufferOffset, int length)
        {
            return Copy(GetString(ordinal).ToCharArray(), dataOffset, buffer, bufferOffset, length);
        }

        private static long Copy<T>(T[] data, long dataOffset, T[] buffer, int bufferOffset, int length)
        {
            if (buffer == null)
                return data.Length;
            int count = (int)Math.Max(0, Math.Min(length, data.Length - dataOffset));
            Array.Copy(data, dataOffset, buffer, bufferOffset, count);
            return count;
        }
    }
}
