// Stand-in for the shared studio engine's data synchronization contracts (outside code): the
// event arguments, the compared object, the statement sink and the synchronization context.
using System;
using System.Collections.Generic;

namespace Devart.SytaTor
{
    /// <summary>How far a run has got: records done of the records to do.</summary>
    public class ProgressEventArgs : EventArgs
    {
        public ProgressEventArgs(long position, long total)
        {
            Position = position;
            Total = total;
        }

        public long Position { get; }

        public long Total { get; }
    }

    /// <summary>
    /// Where the statements of a synchronization go: into the text of a script, or straight to the
    /// target server. Parameters are named in the statement text (":p0") and given by name.
    /// </summary>
    public interface IScriptBuilder
    {
        /// <summary>A comment line (kept in a script; not sent to a server).</summary>
        void AppendComment(string comment);

        /// <summary>A tool command such as SET or PROMPT (kept in a script; not sent to a server).</summary>
        void AppendCommand(string command);

        /// <summary>A statement with its terminator, as a script holds it.</summary>
        void AppendStatement(string statement);

        /// <summary>A statement with its terminator whose parameters are given by name.</summary>
        void AppendStatement(string statement, IDictionary<string, object> parameters);

        /// <summary>The script text so far, parameter values written as literals.</summary>
        string GetScript();
    }
}

namespace Devart.SytaTor.Compare
{
    public class OutputMessageEventArgs : EventArgs
    {
        public OutputMessageEventArgs(string message)
        {
            Message = message;
        }

        public string Message { get; }
    }

    /// <summary>A statement failed. A handler may ask that further errors of the run be ignored.</summary>
    public class ComparisonErrorEventArgs : EventArgs
    {
        public ComparisonErrorEventArgs(Exception exception, string statement)
        {
            Exception = exception;
            Statement = statement;
        }

        public Exception Exception { get; }

        public string Statement { get; }

        /// <summary>Set by a handler: later errors of the run are not raised (they still show in the output).</summary>
        public bool IgnoreAll { get; set; }
    }

    /// <summary>The statements that end a unit of work.</summary>
    public enum StatementType
    {
        Commit,
        Rollback
    }

    /// <summary>
    /// A table pair being synchronized: the target table and the columns whose values the records
    /// of the storages hold, in that order.
    /// </summary>
    public interface IComparisonObject
    {
        string Name { get; }

        IList<string> ColumnNames { get; }
    }

    /// <summary>How the result of a synchronization is delivered.</summary>
    public enum SynchronizeType
    {
        /// <summary>The statements run against the target.</summary>
        Execute,
        /// <summary>The statements are written to a script file.</summary>
        SaveScript,
        /// <summary>The script is opened in an editor of the shell.</summary>
        OpenScript
    }

    /// <summary>A synchronization the user set up (the context of its option group controller).</summary>
    public interface IDataSynchronization
    {
    }

    /// <summary>A synchronization between two storages, in one of two directions.</summary>
    public interface IStorageSynchronization
    {
        bool SourceToTargetDirection { get; }

        object SourceProvider { get; }

        object TargetProvider { get; }
    }

    /// <summary>The metadata of one side of a synchronization read from a live database.</summary>
    public class DatabaseMetadataProvider
    {
        public DatabaseMetadataProvider(IDataConnectionSupport connectionSupport)
        {
            ConnectionSupport = connectionSupport;
        }

        public IDataConnectionSupport ConnectionSupport { get; }
    }
}
