using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Cache;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// Makes the statements of data manipulation for the tables being populated.
    /// </summary>
    public interface IDmlGenerator
    {
        /// <summary>
        /// The statement that deletes every row of a table, without a terminator.
        /// </summary>
        string GenerateDelete(DgTable table);
    }

    /// <summary>
    /// Makes the statements with double-quoted names (the SQL standard's quoting), qualified by the
    /// table's schema (the owner part of its full name) when a schema prefix is asked for.
    /// </summary>
    public class DmlGenerator : IDmlGenerator
    {
        private readonly bool useSchemaNamePrefix;

        public DmlGenerator(bool useSchemaNamePrefix)
        {
            this.useSchemaNamePrefix = useSchemaNamePrefix;
        }

        public string GenerateDelete(DgTable table)
        {
            return "DELETE FROM " + GetQualifiedName(table, useSchemaNamePrefix);
        }

        /// <summary>
        /// The table's quoted name, prefixed with its quoted schema when asked and known.
        /// </summary>
        public static string GetQualifiedName(DgTable table, bool useSchemaNamePrefix)
        {
            string schema = GetSchema(table);
            string name = Quote(table.Name);
            return useSchemaNamePrefix && !string.IsNullOrEmpty(schema) ? Quote(schema) + "." + name : name;
        }

        /// <summary>
        /// The schema of a table: its full name without the table name, or null.
        /// </summary>
        public static string GetSchema(DgTable table)
        {
            string fullName = table.FullName;
            if (fullName == null || fullName.Length <= table.Name.Length || !fullName.EndsWith("." + table.Name, StringComparison.Ordinal))
                return null;
            return fullName.Substring(0, fullName.Length - table.Name.Length - 1);
        }

        /// <summary>An Oracle quoted identifier.</summary>
        internal static string Quote(string name)
        {
            return "\"" + name.Replace("\"", "\"\"") + "\"";
        }
    }

    /// <summary>
    /// A synchronization strategy that first deletes the rows of the given tables, then does what
    /// its parent does: every member goes to the parent. The deletes run (or are scripted) through
    /// the parent's script builder right after the parent begins the run, children before parents
    /// (the tables in reverse order); a provider may change each statement in
    /// <see cref="ProcessDeleteStatement"/>.
    /// </summary>
    public class DataSynchronizationStrategyDecorator : IDataSynchronizationStrategy
    {
        private readonly IDataSynchronizationStrategy parent;
        private readonly List<DgTable> tables;
        private readonly IDmlGenerator generator;

        public DataSynchronizationStrategyDecorator(IDataSynchronizationStrategy parent, IEnumerable<DgTable> tables, IDmlGenerator generator)
        {
            Guard.ArgumentNotNull(parent, "parent");
            Guard.ArgumentNotNull(generator, "generator");
            this.parent = parent;
            this.tables = tables == null ? new List<DgTable>() : tables.ToList();
            this.generator = generator;
        }

        /// <summary>
        /// The delete statement as it is sent or scripted.
        /// </summary>
        protected virtual string ProcessDeleteStatement(string statement)
        {
            return statement;
        }

        /// <summary>
        /// Begins the run on the parent, then deletes the rows of the tables.
        /// </summary>
        public virtual void PreProcessObjects()
        {
            parent.PreProcessObjects();
            IScriptSynchronizationStrategy script = parent as IScriptSynchronizationStrategy;
            if (script == null)
                throw new NotSupportedException("The strategy has no script builder to delete the rows through.");
            bool comments = !GetOption("ExcludeComments");
            for (int i = tables.Count - 1; i >= 0; i--)
            {
                if (comments)
                    script.ScriptBuilder.AppendComment(string.Format(CompareSR.Synchronization_DeletingData, tables[i].FullName));
                script.ScriptBuilder.AppendStatement(ProcessDeleteStatement(generator.GenerateDelete(tables[i])));
            }
        }

        private bool GetOption(string name)
        {
            try
            {
                object value = parent.Options == null ? null : parent.Options.GetValue(name);
                return value is bool && (bool)value;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        public event EventHandler<OutputMessageEventArgs> Output
        {
            add { parent.Output += value; }
            remove { parent.Output -= value; }
        }

        public event EventHandler<ProgressEventArgs> Progress
        {
            add { parent.Progress += value; }
            remove { parent.Progress -= value; }
        }

        public event EventHandler<ComparisonErrorEventArgs> Error
        {
            add { parent.Error += value; }
            remove { parent.Error -= value; }
        }

        public IDataConnectionSupport SourceConnectionSupport
        {
            get { return parent.SourceConnectionSupport; }
            set { parent.SourceConnectionSupport = value; }
        }

        public IDataConnectionSupport TargetConnectionSupport
        {
            get { return parent.TargetConnectionSupport; }
            set { parent.TargetConnectionSupport = value; }
        }

        public string Name
        {
            get { return parent.Name; }
            set { parent.Name = value; }
        }

        public string SourceSchema
        {
            get { return parent.SourceSchema; }
            set { parent.SourceSchema = value; }
        }

        public string TargetSchema
        {
            get { return parent.TargetSchema; }
            set { parent.TargetSchema = value; }
        }

        public bool CancelRequested
        {
            get { return parent.CancelRequested; }
        }

        public bool IgnoreAllErrors
        {
            get { return parent.IgnoreAllErrors; }
        }

        public string OperationStatus
        {
            get { return parent.OperationStatus; }
            set { parent.OperationStatus = value; }
        }

        public IOptionGroup Options
        {
            get { return parent.Options; }
            set { parent.Options = value; }
        }

        public bool Silent
        {
            get { return parent.Silent; }
        }

        public void PostProcessObjects() { parent.PostProcessObjects(); }

        public void PreProcessObject(IComparisonObject comparisonObject) { parent.PreProcessObject(comparisonObject); }

        public void PostProcessObject(IComparisonObject comparisonObject) { parent.PostProcessObject(comparisonObject); }

        public void Initialize(IDataSerializer dataSerializer) { parent.Initialize(dataSerializer); }

        public void Deinitialize() { parent.Deinitialize(); }

        public void DisableObjects(string schema, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap) { parent.DisableObjects(schema, tableKeyColumnsMap); }

        public void EnableObjects(string schema, IDictionary<IDbTable, IList<IDbColumn>> tableKeyColumnsMap) { parent.EnableObjects(schema, tableKeyColumnsMap); }

        public IRecordsCache OpenCacheForReading(string cacheName, Guid cacheId) { return parent.OpenCacheForReading(cacheName, cacheId); }

        public void OutputFinishMessage(bool success, int count, int total) { parent.OutputFinishMessage(success, count, total); }

        public void ProcessCustomAction(StatementType statementType) { parent.ProcessCustomAction(statementType); }

        public void ProcessObjectsBeforeTransaction(ICollection<IDbTable> processingObjects) { parent.ProcessObjectsBeforeTransaction(processingObjects); }

        public void ProcessObjectsAfterTransaction(ICollection<IDbTable> tables) { parent.ProcessObjectsAfterTransaction(tables); }

        public void ProcessDdlTriggers(string schema, bool enable, IList<string> targetEnabledDdlTriggers, int timeout) { parent.ProcessDdlTriggers(schema, enable, targetEnabledDdlTriggers, timeout); }

        public void ProcessInserts(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage sourceStorage, ISyncRecordsStorage targetStorage)
        {
            parent.ProcessInserts(schema, comparisonObject, recordsCache, sourceStorage, targetStorage);
        }

        public void ProcessDeletes(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage sourceStorage, ISyncRecordsStorage targetStorage, ISyncRecordsStorage extraStorage)
        {
            parent.ProcessDeletes(schema, comparisonObject, recordsCache, sourceStorage, targetStorage, extraStorage);
        }

        public void ProcessUpdates(string schema, IComparisonObject comparisonObject, IRecordsCache recordsCache, ISyncRecordsStorage storage)
        {
            parent.ProcessUpdates(schema, comparisonObject, recordsCache, storage);
        }

        public void SetSessionOptions() { parent.SetSessionOptions(); }

        public void RestoreSessionOptions() { parent.RestoreSessionOptions(); }

        public void Cancel() { parent.Cancel(); }
    }
}
