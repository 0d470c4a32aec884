// Stand-in for the shared studio engine's script builders (outside code): the text of an Oracle
// script, and the builder of a direct run that sends each statement to the server as well.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Devart.Data.Oracle;
using Devart.SytaTor.Compare.Cache;

namespace Devart.SytaTor.Compare
{
    /// <summary>
    /// An Oracle script: comments, SQL*Plus commands and statements, one a line; parameters are
    /// written as Oracle literals.
    /// </summary>
    public class TextScriptBuilder : IScriptBuilder
    {
        private static readonly Regex ParameterPattern = new Regex(@":(\w+)", RegexOptions.Compiled);
        private readonly StringBuilder text = new StringBuilder();

        public virtual void AppendComment(string comment)
        {
            foreach (string line in (comment ?? string.Empty).Split('\n'))
                text.Append("-- ").Append(line.TrimEnd('\r')).AppendLine();
        }

        public virtual void AppendCommand(string command)
        {
            text.AppendLine(command);
        }

        public virtual void AppendStatement(string statement)
        {
            text.AppendLine(statement);
        }

        public virtual void AppendStatement(string statement, IDictionary<string, object> parameters)
        {
            text.AppendLine(FormatStatement(statement, parameters));
        }

        public string GetScript()
        {
            return text.ToString();
        }

        /// <summary>The statement with each named parameter replaced by its value's literal.</summary>
        public static string FormatStatement(string statement, IDictionary<string, object> parameters)
        {
            if (parameters == null || parameters.Count == 0)
                return statement;
            return ParameterPattern.Replace(statement, m =>
            {
                object value;
                return parameters.TryGetValue(m.Groups[1].Value, out value) ? FormatLiteral(value) : m.Value;
            });
        }

        /// <summary>An Oracle literal of a .NET or provider value.</summary>
        public static string FormatLiteral(object value)
        {
            CultureInfo c = CultureInfo.InvariantCulture;
            if (value == null || value is DBNull || IsProviderNull(value))
                return "NULL";
            if (value is string || value is char)
                return "'" + value.ToString().Replace("'", "''") + "'";
            if (value is bool)
                return (bool)value ? "1" : "0";
            if (value is double)
                return ((double)value).ToString("R", c);
            if (value is float)
                return ((float)value).ToString("R", c);
            if (value is OracleNumber)
                return ((OracleNumber)value).Value.ToString(c);
            if (value is IConvertible && !(value is DateTime))
                return Convert.ToString(value, c);
            if (value is DateTime)
                return FormatDate((DateTime)value);
            if (value is OracleDate)
                return FormatDate(((OracleDate)value).Value);
            if (value is DateTimeOffset)
                return FormatTimeStamp(((DateTimeOffset)value).DateTime, ((DateTimeOffset)value).Offset);
            if (value is OracleTimeStamp)
                return FormatTimeStamp(((OracleTimeStamp)value).Value, ((OracleTimeStamp)value).Offset);
            if (value is TimeSpan)
                return "TO_DSINTERVAL('" + new OracleIntervalDS((TimeSpan)value) + "')";
            if (value is OracleIntervalDS || value is OracleIntervalYM)
                return (value is OracleIntervalDS ? "TO_DSINTERVAL('" : "TO_YMINTERVAL('") + value + "')";
            if (value is Guid)
                value = ((Guid)value).ToByteArray();
            byte[] bytes = value as byte[];
            if (bytes != null)
                return "HEXTORAW('" + string.Concat(bytes.Select(b => b.ToString("X2"))) + "')";
            return "'" + Convert.ToString(value, c).Replace("'", "''") + "'";
        }

        /// <summary>True for a null of the Oracle provider's value types.</summary>
        internal static bool IsProviderNull(object value)
        {
            return (value is OracleNumber && ((OracleNumber)value).IsNull)
                || (value is OracleDate && ((OracleDate)value).IsNull)
                || (value is OracleTimeStamp && ((OracleTimeStamp)value).IsNull)
                || (value is OracleIntervalDS && ((OracleIntervalDS)value).IsNull)
                || (value is OracleIntervalYM && ((OracleIntervalYM)value).IsNull);
        }

        private static string FormatDate(DateTime value)
        {
            return "TO_DATE('" + value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "', 'YYYY-MM-DD HH24:MI:SS')";
        }

        private static string FormatTimeStamp(DateTime value, TimeSpan? offset)
        {
            string text = value.ToString("yyyy-MM-dd HH:mm:ss.fffffff", CultureInfo.InvariantCulture);
            if (offset == null)
                return "TO_TIMESTAMP('" + text + "', 'YYYY-MM-DD HH24:MI:SS.FF7')";
            TimeSpan o = offset.Value;
            string zone = (o < TimeSpan.Zero ? "-" : "+") + o.Duration().ToString("hh\\:mm", CultureInfo.InvariantCulture);
            return "TO_TIMESTAMP_TZ('" + text + " " + zone + "', 'YYYY-MM-DD HH24:MI:SS.FF7 TZH:TZM')";
        }
    }

    /// <summary>
    /// The builder of a direct run: each statement goes to the server, with its parameters bound,
    /// in the run's transaction when there is one; the script terminator is not sent. Comments and
    /// tool commands belong to scripts only, and no text is kept.
    /// </summary>
    public class DirectScriptBuilder : TextScriptBuilder
    {
        private readonly DbConnection connection;

        public DirectScriptBuilder(DbConnection connection)
        {
            this.connection = connection;
        }

        /// <summary>The transaction the statements run in, or null for each to commit on its own.</summary>
        public DbTransaction Transaction { get; set; }

        public override void AppendComment(string comment)
        {
        }

        public override void AppendCommand(string command)
        {
        }

        public override void AppendStatement(string statement)
        {
            AppendStatement(statement, null);
        }

        public override void AppendStatement(string statement, IDictionary<string, object> parameters)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = statement.TrimEnd().TrimEnd(';');
                command.Transaction = Transaction;
                if (parameters != null)
                {
                    foreach (KeyValuePair<string, object> parameter in parameters)
                    {
                        DbParameter p = command.CreateParameter();
                        p.ParameterName = parameter.Key;
                        p.Value = parameter.Value ?? DBNull.Value;
                        command.Parameters.Add(p);
                    }
                }
                command.ExecuteNonQuery();
            }
        }
    }
}
