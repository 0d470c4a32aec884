// Stand-in for the shared studio engine's data synchronization strategies (outside code): the
// strategy interfaces and the strategy classes on one line (common <- data <- script <- direct).
// The Oracle flavour only: statements in Oracle syntax, sent to the server stand-in or written
// to a script.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.Oracle;

namespace Devart.SytaTor.Compare
{
    public interface ISynchronizationStrategy
    {
        event EventHandler<ProgressEventArgs> Progress;
        event EventHandler<ComparisonErrorEventArgs> Error;
        IOptionGroup Options { get; set; }
        bool Silent { get; }
        void ProcessCustomAction(StatementType statementType);
        void SetSessionOptions();
        void RestoreSessionOptions();
        void Cancel();
    }

    public interface IScriptSynchronizationStrategy
    {
        IScriptBuilder ScriptBuilder { get; }
        void GenerateScriptHeader(IProductInfo productInfo);
    }

    public interface IDataSynchronizationStrategy : ISynchronizationStrategy
    {
        event EventHandler<OutputMessageEventArgs> Output;
        IDataConnectionSupport SourceConnectionSupport { get; set; }
        IDataConnectionSupport TargetConnectionSupport { get; set; }
        string Name { get; set; }
        string SourceSchema { get; set; }
        string TargetSchema { get; set; }
        bool CancelRequested { get; }
        bool IgnoreAllErrors { get; }
        string OperationStatus { get; set; }
        void PreProcessObjects();
        void PostProcessObjects();
        void PreProcessObject(IComparisonObject comparisonObject);
        void PostProcessObject(IComparisonObject comparisonObject);
        void Initialize(IDataSerializer dataSerializer);
        void Deinitialize();
        void DisableObjects(string schema, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap);
        void EnableObjects(string schema, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap);
        IRecordsCache OpenCacheForReading(string cacheName, Guid cacheId);
        void OutputFinishMessage(bool success, int count, int total);
        void ProcessObjectsBeforeTransaction(ICollection<IDbTable> processingObjects);
        void ProcessObjectsAfterTransaction(ICollection<IDbTable> tables);
        void ProcessDdlTriggers(string schema, bool enable, IList<string> targetEnabledDdlTriggers, int timeout);
        void ProcessInserts(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage sourceStorage, ISyncRecordsStorage targetStorage);
        void ProcessDeletes(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage sourceStorage, ISyncRecordsStorage targetStorage, ISyncRecordsStorage extraStorage);
        void ProcessUpdates(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage storage);
    }

    /// <summary>A data synchronization that runs against the target or writes a script, as its options say.</summary>
    public interface IDataDirectSynchronizationStrategy : IDataSynchronizationStrategy, IScriptSynchronizationStrategy
    {
    }

    /// <summary>
    /// What every synchronization has: its options, progress and error events, cancellation and
    /// the end of a unit of work.
    /// </summary>
    public abstract class CommonSynchronizationStrategy
    {
        public event EventHandler<ProgressEventArgs> Progress;

        public event EventHandler<ComparisonErrorEventArgs> Error;

        public IOptionGroup Options { get; set; }

        /// <summary>True while no one answers errors: each one only goes to the output.</summary>
        public bool Silent
        {
            get { return Error == null; }
        }

        public bool CancelRequested { get; protected set; }

        public void Cancel()
        {
            CancelRequested = true;
        }

        /// <summary>Ends the unit of work: commits or rolls back what was sent since it began.</summary>
        public abstract void ProcessCustomAction(StatementType statementType);

        public virtual void SetSessionOptions()
        {
        }

        public virtual void RestoreSessionOptions()
        {
        }

        /// <summary>An option's value, or the given default when there are no options or the group has no such option.</summary>
        protected T GetOption<T>(string name, T defaultValue)
        {
            if (Options == null)
                return defaultValue;
            try
            {
                object value = Options.GetValue(name);
                return value is T ? (T)value : defaultValue;
            }
            catch (ArgumentException)
            {
                return defaultValue;
            }
        }

        protected void OnProgress(long position, long total)
        {
            Progress?.Invoke(this, new ProgressEventArgs(position, total));
        }

        protected void OnError(ComparisonErrorEventArgs e)
        {
            Error?.Invoke(this, e);
        }

        /// <summary>Drops every handler of the events.</summary>
        protected virtual void ClearHandlers()
        {
            Progress = null;
            Error = null;
        }
    }

    /// <summary>
    /// Writes the rows of records storages to the target table by table: statements in Oracle
    /// syntax (names quoted, with the schema prefix when the options ask), the tables' triggers and
    /// constraints disabled around the run when the options ask, errors raised as events and the
    /// whole run rolled back on the first one when RollbackOnError is set.
    /// </summary>
    public abstract class DataSynchronizationStrategy : CommonSynchronizationStrategy
    {
        private long objectProcessed;
        private bool failed;

        public event EventHandler<OutputMessageEventArgs> Output;

        public IDataConnectionSupport SourceConnectionSupport { get; set; }

        public IDataConnectionSupport TargetConnectionSupport { get; set; }

        public string Name { get; set; }

        public string SourceSchema { get; set; }

        public string TargetSchema { get; set; }

        public bool IgnoreAllErrors { get; private set; }

        public string OperationStatus { get; set; }

        /// <summary>Where statements go.</summary>
        protected abstract IScriptBuilder Statements { get; }

        /// <summary>True when a failing statement rolls back the run.</summary>
        protected bool RollbackOnError
        {
            get { return GetOption("RollbackOnError", false); }
        }

        /// <summary>Makes the strategy ready for a run: cleared state.</summary>
        public virtual void Initialize(IDataSerializer dataSerializer)
        {
            CancelRequested = false;
            IgnoreAllErrors = false;
            failed = false;
        }

        /// <summary>Ends the run: its handlers are dropped and what it holds is released.</summary>
        public virtual void Deinitialize()
        {
            ClearHandlers();
        }

        protected override void ClearHandlers()
        {
            base.ClearHandlers();
            Output = null;
        }

        public virtual void PreProcessObjects()
        {
            OnOutput(string.Format(CompareSR.Synchronization_Started, Name ?? TargetSchema));
        }

        /// <summary>
        /// Ends the run's unit of work: rolled back after a failure under RollbackOnError, else
        /// committed (a canceled run keeps what it did).
        /// </summary>
        public virtual void PostProcessObjects()
        {
            if (failed)
            {
                ProcessCustomAction(StatementType.Rollback);
                OnOutput(CompareSR.Synchronization_RolledBack);
                return;
            }
            if (CancelRequested)
                OnOutput(CompareSR.Synchronization_Canceled);
            ProcessCustomAction(StatementType.Commit);
        }

        public virtual void PreProcessObject(IComparisonObject comparisonObject)
        {
            objectProcessed = 0;
            OperationStatus = string.Format(CompareSR.Synchronization_ProcessingObject, comparisonObject.Name);
            OnOutput(OperationStatus);
            if (!GetOption("ExcludeComments", false))
                Statements.AppendComment(OperationStatus);
            if (GetOption("IncludePrintComments", false) && GetOption("UseSqlExtensionCommands", true))
                Statements.AppendCommand("PROMPT " + OperationStatus);
        }

        public virtual void PostProcessObject(IComparisonObject comparisonObject)
        {
            OnOutput(string.Format(CompareSR.Synchronization_ObjectProcessed, comparisonObject.Name, objectProcessed));
        }

        /// <summary>
        /// Disables, as the options ask, the DML triggers (DisableDmlTriggers), the foreign keys
        /// (DisableForeignKeys) and the check constraints (DropKeys) of each table (in the table's
        /// own schema, else the one given).
        /// </summary>
        public virtual void DisableObjects(string schema, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap)
        {
            ChangeObjects(schema, tableKeyColumnsMap.Keys, false);
        }

        /// <summary>Enables again what DisableObjects disabled.</summary>
        public virtual void EnableObjects(string schema, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap)
        {
            ChangeObjects(schema, tableKeyColumnsMap.Keys, true);
        }

        private void ChangeObjects(string schema, IEnumerable<IDbTable> tables, bool enable)
        {
            string action = enable ? "ENABLE" : "DISABLE";
            foreach (IDbTable table in tables)
            {
                // A table of the model names its own schema (OWNER.NAME).
                string owner = table.FullName != null && table.FullName.EndsWith("." + table.Name)
                    ? table.FullName.Substring(0, table.FullName.Length - table.Name.Length - 1) : schema;
                string name = QualifiedName(owner, table.Name);
                // Only what the model read as enabled is touched, so what was disabled stays so.
                if (GetOption("DisableDmlTriggers", false))
                {
                    foreach (OracleTrigger trigger in table.Triggers.OfType<OracleTrigger>().Where(t => t.Enabled))
                        Statements.AppendStatement(string.Format("ALTER TRIGGER {0} {1};", QualifiedName(owner, trigger.Name), action));
                }
                foreach (IDbConstraint constraint in table.Constraints)
                {
                    bool change = constraint.Type == "ForeignKey" ? GetOption("DisableForeignKeys", false)
                        : constraint.Type == "CheckConstraint" && GetOption("DropKeys", false);
                    if (change && (constraint as DbConstraint)?.Enabled != false)
                        Statements.AppendStatement(string.Format("ALTER TABLE {0} {1} CONSTRAINT {2};", name, action, QuoteName(constraint.Name)));
                }
            }
        }

        public IRecordsCache OpenCacheForReading(string cacheName, Guid cacheId)
        {
            throw new NotSupportedException();
        }

        public void OutputFinishMessage(bool success, int count, int total)
        {
            OnOutput(string.Format(success ? CompareSR.Synchronization_Succeeded : CompareSR.Synchronization_Failed, count, total));
        }

        /// <summary>Disables, as the options ask, the tables' triggers and constraints; DDL that must run outside the transaction.</summary>
        public void ProcessObjectsBeforeTransaction(ICollection<IDbTable> processingObjects)
        {
            DisableObjects(TargetSchema, processingObjects.ToDictionary(t => t, t => (IList<IDbColumn>)null));
        }

        public void ProcessObjectsAfterTransaction(ICollection<IDbTable> tables)
        {
            EnableObjects(TargetSchema, tables.ToDictionary(t => t, t => (IList<IDbColumn>)null));
        }

        /// <summary>Enables or disables the schema's DDL triggers named.</summary>
        public virtual void ProcessDdlTriggers(string schema, bool enable, IList<string> targetEnabledDdlTriggers, int timeout)
        {
            foreach (string trigger in targetEnabledDdlTriggers)
                Statements.AppendStatement(string.Format("ALTER TRIGGER {0} {1};", QualifiedName(schema, trigger), enable ? "ENABLE" : "DISABLE"));
        }

        /// <summary>
        /// Inserts the source records the cache lists (column 0 of each cache record is a row index
        /// of the source storage) into the object's table, one parameterized INSERT each. A failing
        /// insert raises Error; under RollbackOnError the run stops there and is rolled back,
        /// otherwise the row is skipped. The target storage is not read by inserts.
        /// </summary>
        public virtual void ProcessInserts(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage sourceStorage, ISyncRecordsStorage targetStorage)
        {
            IList<string> columns = comparisonObject.ColumnNames;
            string statement = string.Format("INSERT INTO {0} ({1}) VALUES ({2});", QualifiedName(schema, comparisonObject.Name),
                string.Join(", ", columns.Select(QuoteName)), string.Join(", ", columns.Select((c, i) => ":p" + i)));
            long total = recordsCache.Count;
            long step = Math.Max(1, total / 100);
            long i;
            for (i = 0; i < total && !CancelRequested; i++)
            {
                object[] record = sourceStorage.ReadRecord(recordsCache.Read(i, 0));
                Dictionary<string, object> parameters = new Dictionary<string, object>();
                for (int c = 0; c < columns.Count; c++)
                    parameters.Add("p" + c, record[c]);
                try
                {
                    Statements.AppendStatement(statement, parameters);
                    objectProcessed++;
                }
                catch (DbException e)
                {
                    HandleError(TextScriptBuilder.FormatStatement(statement, parameters), e);
                }
                if ((i + 1) % step == 0 || i + 1 == total)
                    OnProgress(i + 1, total);
            }
            if (i < total)
                OnProgress(i, total);
        }

        private void HandleError(string statement, Exception e)
        {
            OnOutput(string.Format(CompareSR.Synchronization_Error, e.Message));
            if (!IgnoreAllErrors)
            {
                ComparisonErrorEventArgs args = new ComparisonErrorEventArgs(e, statement);
                OnError(args);
                IgnoreAllErrors = args.IgnoreAll;
            }
            if (RollbackOnError)
            {
                failed = true;
                // The run stops at its first error; PostProcessObjects rolls it back.
                CancelRequested = true;
            }
        }

        /// <summary>A name in double quotes, as Oracle keeps it.</summary>
        protected static string QuoteName(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }

        /// <summary>The quoted name, prefixed with the quoted schema when UseSchemaNamePrefix is set.</summary>
        protected string QualifiedName(string schema, string name)
        {
            return GetOption("UseSchemaNamePrefix", true) && !string.IsNullOrEmpty(schema)
                ? QuoteName(schema) + "." + QuoteName(name) : QuoteName(name);
        }

        protected void OnOutput(string message)
        {
            Output?.Invoke(this, new OutputMessageEventArgs(message));
        }
    }

    /// <summary>
    /// Writes the synchronization as an Oracle script: a header, SQL*Plus settings when
    /// UseSqlExtensionCommands is set, the statements with their values as literals, and COMMIT
    /// (or ROLLBACK) at the end.
    /// </summary>
    public class DataScriptSynchronizationStrategy : DataSynchronizationStrategy
    {
        private IScriptBuilder scriptBuilder = new TextScriptBuilder();

        public IScriptBuilder ScriptBuilder
        {
            get { return scriptBuilder; }
        }

        protected override IScriptBuilder Statements
        {
            get { return scriptBuilder; }
        }

        public override void Initialize(IDataSerializer dataSerializer)
        {
            base.Initialize(dataSerializer);
            scriptBuilder = CreateScriptBuilder();
        }

        protected virtual IScriptBuilder CreateScriptBuilder()
        {
            return new TextScriptBuilder();
        }

        /// <summary>Comments naming the product, the time and the target, unless ExcludeComments is set.</summary>
        public void GenerateScriptHeader(IProductInfo productInfo)
        {
            if (GetOption("ExcludeComments", false))
                return;
            if (productInfo != null)
                ScriptBuilder.AppendComment(string.Format(CompareSR.Script_Product, productInfo.GetProductName(), productInfo.GetString(ProductInfoString.Version)));
            ScriptBuilder.AppendComment(string.Format(CompareSR.Script_Date, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture)));
            ScriptBuilder.AppendComment(string.Format(CompareSR.Script_Target, TargetSchema));
        }

        /// <summary>SQL*Plus settings for the script: no substitution variables, and exit with rollback on an error under RollbackOnError.</summary>
        public override void SetSessionOptions()
        {
            if (!GetOption("UseSqlExtensionCommands", true))
                return;
            ScriptBuilder.AppendCommand("SET DEFINE OFF");
            if (RollbackOnError)
                ScriptBuilder.AppendCommand("WHENEVER SQLERROR EXIT ROLLBACK");
        }

        public override void RestoreSessionOptions()
        {
            if (!GetOption("UseSqlExtensionCommands", true))
                return;
            if (RollbackOnError)
                ScriptBuilder.AppendCommand("WHENEVER SQLERROR CONTINUE");
            ScriptBuilder.AppendCommand("SET DEFINE ON");
        }

        public override void ProcessCustomAction(StatementType statementType)
        {
            ScriptBuilder.AppendStatement(statementType == StatementType.Commit ? "COMMIT;" : "ROLLBACK;");
        }
    }

    /// <summary>
    /// Runs the synchronization against the target: the statements go to the target's server with
    /// their values bound as parameters, in one transaction when ExecuteAsSingleTransaction or
    /// RollbackOnError is set, else each on its own. When the options' SynchronizeType asks for a
    /// script it writes the script instead, as its base does.
    /// </summary>
    public class DataDirectSynchronizationStrategy : DataScriptSynchronizationStrategy
    {
        private DbConnection connection;
        private DbTransaction transaction;

        /// <summary>True when the statements go to the server (SynchronizeType is Execute).</summary>
        protected bool IsDirect
        {
            get { return GetOption("SynchronizeType", SynchronizeType.Execute) == SynchronizeType.Execute; }
        }

        protected override IScriptBuilder CreateScriptBuilder()
        {
            if (!IsDirect)
                return base.CreateScriptBuilder();
            if (TargetConnectionSupport == null)
                throw new InvalidOperationException("The target connection is not set.");
            if (connection != null)
                connection.Dispose();
            connection = TargetConnectionSupport.CreateConnection();
            connection.Open();
            return new DirectScriptBuilder(connection);
        }

        public override void SetSessionOptions()
        {
            if (!IsDirect)
                base.SetSessionOptions();
        }

        public override void RestoreSessionOptions()
        {
            if (!IsDirect)
                base.RestoreSessionOptions();
        }

        /// <summary>Begins the run's transaction when the options ask for one.</summary>
        public override void PreProcessObjects()
        {
            if (IsDirect && (GetOption("ExecuteAsSingleTransaction", false) || RollbackOnError))
            {
                transaction = connection.BeginTransaction();
                ((DirectScriptBuilder)ScriptBuilder).Transaction = transaction;
            }
            base.PreProcessObjects();
        }

        public override void ProcessCustomAction(StatementType statementType)
        {
            if (!IsDirect)
            {
                base.ProcessCustomAction(statementType);
                return;
            }
            if (transaction == null)
                return;
            if (statementType == StatementType.Commit)
                transaction.Commit();
            else
                transaction.Rollback();
            transaction.Dispose();
            transaction = null;
            ((DirectScriptBuilder)ScriptBuilder).Transaction = null;
        }

        /// <summary>Rolls back what was not committed and closes the connection.</summary>
        public override void Deinitialize()
        {
            if (transaction != null)
                transaction.Dispose();
            transaction = null;
            if (connection != null)
                connection.Dispose();
            connection = null;
            base.Deinitialize();
        }
    }
}
