using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// Populates target tables with generated rows. For each table, each column's generator
    /// (the one <see cref="GeneratorSelector"/> gives, by default the best one the registrator
    /// offers, made by the factory) makes the values of the rows, the provider's converter turns
    /// them into provider values, and the rows go into a records storage listed by a row-indices
    /// cache; the strategy the container gives as IDataDirectSynchronizationStrategy writes them to
    /// the target, or into a script, as the options say. Subscribe to the events of
    /// <see cref="Strategy"/> before <see cref="Run"/>; a population runs once.
    /// </summary>
    public class DgPopulation
    {
        private readonly IIocContainer container;
        private int errors;
        private long position;

        public DgPopulation(IIocContainer container)
        {
            Guard.ArgumentNotNull(container, "container");
            this.container = container;
            Strategy = container.Resolve<IDataDirectSynchronizationStrategy>();
            Settings = new DgSettings();
            RowsCount = 1000;
            GeneratorSelector = GetDefaultGenerator;
        }

        /// <summary>
        /// The strategy that writes the rows; its events tell the output, the progress and the
        /// errors of the run.
        /// </summary>
        public IDataDirectSynchronizationStrategy Strategy { get; private set; }

        /// <summary>
        /// The target's connection.
        /// </summary>
        public IDataConnectionSupport Target { get; set; }

        /// <summary>
        /// The schema of tables whose full name names none.
        /// </summary>
        public string Schema { get; set; }

        public DgDataSynchronizationOptions Options { get; set; }

        /// <summary>
        /// The general settings the default generators' options are made with.
        /// </summary>
        public DgSettings Settings { get; set; }

        /// <summary>
        /// The rows to insert into each table.
        /// </summary>
        public long RowsCount { get; set; }

        /// <summary>
        /// When set, the rows of the tables are deleted before the new ones go in.
        /// </summary>
        public bool DeleteDataBeforePopulation { get; set; }

        /// <summary>
        /// The generator of a column, or null to leave the column to its default value; by
        /// default the best generator the registrator offers.
        /// </summary>
        public Func<DgColumn, IGenerator> GeneratorSelector { get; set; }

        /// <summary>
        /// The product named in the script header.
        /// </summary>
        public IProductInfo ProductInfo { get; set; }

        /// <summary>
        /// The script of the run when the options ask for one.
        /// </summary>
        public string Script { get; private set; }

        /// <summary>
        /// The rows inserted (or scripted) by the run.
        /// </summary>
        public int InsertedCount { get; private set; }

        /// <summary>
        /// The population's own lines of output (a generator's error and how the run ends on it);
        /// the strategy's Output has the rest.
        /// </summary>
        public event EventHandler<OutputMessageEventArgs> Output;

        /// <summary>
        /// Populates the tables; true when every row went in. Throws, before anything is written,
        /// when a column's options are not valid or its generator can't make the rows asked for. A
        /// generator that fails during the run ends it as a failing statement does: the error in
        /// the output, and the run rolled back when RollbackOnError is set.
        /// </summary>
        public bool Run(IEnumerable<DgTable> tables)
        {
            List<TablePlan> plans = tables.Select(CreatePlan).Where(p => p.Generators.Count > 0).ToList();
            int total = (int)Math.Min(int.MaxValue, RowsCount * plans.Count);
            IDataSynchronizationStrategy strategy = Strategy;
            if (DeleteDataBeforePopulation)
                strategy = CreateDeleteStrategy(plans.Select(p => p.Table));

            string cacheDirectory = Path.Combine(Path.GetTempPath(), "DataGenerator", "Cache", Guid.NewGuid().ToString("N"));
            IDataSerializer serializer = new DataSerializer();
            EventHandler<ComparisonErrorEventArgs> countError = (sender, e) => errors++;
            EventHandler<ProgressEventArgs> trackProgress = (sender, e) => position = e.Position;
            bool success = false;
            strategy.Options = Options;
            strategy.TargetConnectionSupport = Target;
            strategy.TargetSchema = Schema ?? plans.Select(p => p.Schema).FirstOrDefault();
            strategy.Name = strategy.TargetSchema;
            strategy.Error += countError;
            strategy.Progress += trackProgress;
            strategy.Initialize(serializer);
            try
            {
                if (!IsDirect)
                    Strategy.GenerateScriptHeader(ProductInfo);
                strategy.SetSessionOptions();
                List<IDbTable> dbTables = GetDbTables(plans);
                strategy.ProcessObjectsBeforeTransaction(dbTables);
                try
                {
                    strategy.PreProcessObjects();
                    bool generated = true;
                    foreach (TablePlan plan in plans)
                    {
                        if (strategy.CancelRequested || !generated)
                            break;
                        generated = Populate(strategy, plan, cacheDirectory, serializer);
                    }
                    success = !strategy.CancelRequested && errors == 0;
                    if (generated || !GetOption("RollbackOnError", false))
                    {
                        strategy.PostProcessObjects();
                    }
                    else
                    {
                        strategy.ProcessCustomAction(StatementType.Rollback);
                        OnOutput(CompareSR.Synchronization_RolledBack);
                    }
                }
                finally
                {
                    strategy.ProcessObjectsAfterTransaction(dbTables);
                }
                strategy.RestoreSessionOptions();
                // The first error rolled back the whole run.
                if (errors > 0 && GetOption("RollbackOnError", false))
                    InsertedCount = 0;
                strategy.OutputFinishMessage(success, InsertedCount, total);
                if (!IsDirect)
                    WriteScript();
            }
            finally
            {
                strategy.Error -= countError;
                strategy.Progress -= trackProgress;
                strategy.Deinitialize();
                if (Directory.Exists(cacheDirectory))
                    Directory.Delete(cacheDirectory, true);
            }
            return success;
        }

        private bool IsDirect
        {
            get { return Options == null || Options.SynchronizeType == SynchronizeType.Execute; }
        }

        private bool GetOption(string name, bool defaultValue)
        {
            return Options != null && Options.IsOptionSupported(name) ? (bool)Options.GetValue(name) : defaultValue;
        }

        private IDataSynchronizationStrategy CreateDeleteStrategy(IEnumerable<DgTable> tables)
        {
            IDmlGenerator generator = new DmlGenerator(GetOption("UseSchemaNamePrefix", true));
            List<DgTable> list = tables.ToList();
            if (container.IsRegistered<DataSynchronizationStrategyDecorator>())
                return container.Resolve<DataSynchronizationStrategyDecorator>(Strategy, list, generator);
            return new DataSynchronizationStrategyDecorator(Strategy, list, generator);
        }

        /// <summary>
        /// Makes the rows of a table and inserts them; false, with nothing inserted, when a
        /// generator fails.
        /// </summary>
        private bool Populate(IDataSynchronizationStrategy strategy, TablePlan plan, string cacheDirectory, IDataSerializer serializer)
        {
            IDgDatabaseValueConverter converter = container.IsRegistered<IDgDatabaseValueConverter>() ? container.Resolve<IDgDatabaseValueConverter>() : null;
            TableObject comparisonObject = new TableObject(plan.Table.Name, plan.Generators.Select(g => g.Key.Name).ToList());
            strategy.PreProcessObject(comparisonObject);
            using (SyncRecordsStorage storage = new SyncRecordsStorage(cacheDirectory, serializer))
            using (RowIndicesCache indices = CreateIndicesCache(cacheDirectory))
            {
                indices.Open(1);
                for (long row = 0; row < RowsCount && !strategy.CancelRequested; row++)
                {
                    object[] values = new object[plan.Generators.Count];
                    for (int i = 0; i < values.Length; i++)
                    {
                        KeyValuePair<DgColumn, IGenerator> column = plan.Generators[i];
                        object value;
                        try
                        {
                            value = column.Value.Generate(null);
                        }
                        catch (Exception e)
                        {
                            errors++;
                            OnOutput(string.Format(CompareSR.Synchronization_Error, e.Message));
                            return false;
                        }
                        object converted;
                        if (converter != null && value != null && !(value is DBNull) && converter.ConvertToProdiderType(column.Key.DataType, value, out converted))
                            value = converted;
                        values[i] = value;
                    }
                    storage.AddRecord(values);
                    indices.Write(new[] { row });
                }
                int before = errors;
                position = 0;
                strategy.ProcessInserts(plan.Schema, comparisonObject, indices, storage, null);
                InsertedCount += (int)Math.Min(int.MaxValue, position - (errors - before));
            }
            strategy.PostProcessObject(comparisonObject);
            return true;
        }

        private void OnOutput(string message)
        {
            Output?.Invoke(this, new OutputMessageEventArgs(message));
        }

        private RowIndicesCache CreateIndicesCache(string cacheDirectory)
        {
            if (container.IsRegistered<IRowIndicesCache>())
                return (RowIndicesCache)container.Resolve<IRowIndicesCache>(cacheDirectory);
            return new RowIndicesCache(cacheDirectory);
        }

        private TablePlan CreatePlan(DgTable table)
        {
            List<KeyValuePair<DgColumn, IGenerator>> generators = new List<KeyValuePair<DgColumn, IGenerator>>();
            foreach (DgColumn column in table.DataGenerationColumns)
            {
                IGenerator generator = GeneratorSelector(column);
                if (generator == null)
                    continue;
                ValidationSummary problem = (generator.Options as GeneratorOptions)?.Validate().FirstOrDefault();
                if (problem != null)
                    throw new InvalidOperationException(string.Format(DataGeneratorSR.PopulationInvalidOptions, table.Name + "." + column.Name, problem.Message));
                if (!generator.CanGenerateAll(RowsCount))
                    throw new InvalidOperationException(string.Format(DataGeneratorSR.PopulationCannotGenerateAll, column.Name, RowsCount));
                generators.Add(new KeyValuePair<DgColumn, IGenerator>(column, generator));
            }
            return new TablePlan { Table = table, Schema = DmlGenerator.GetSchema(table) ?? Schema, Generators = generators };
        }

        /// <summary>
        /// The best generator the registrator offers for the column, with options the factory
        /// makes for it under the general settings; null when none is offered.
        /// </summary>
        private IGenerator GetDefaultGenerator(DgColumn column)
        {
            IDgRegistrator registrator = container.Resolve<IDgRegistrator>();
            Type type = registrator.GetGenerators(column.DataType, column.Table != null ? column.Table.Name : null, column.Name).FirstOrDefault();
            if (type == null)
                return null;
            IDgFactory factory = container.Resolve<IDgFactory>();
            return factory.CreateGenerator(type, factory.CreateOptions(type, column, Settings));
        }

        /// <summary>
        /// The schema model's tables of the plans, read from the target's catalog.
        /// </summary>
        private List<IDbTable> GetDbTables(List<TablePlan> plans)
        {
            List<IDbTable> result = new List<IDbTable>();
            if (Target == null)
                return result;
            foreach (IGrouping<string, TablePlan> schema in plans.GroupBy(p => p.Schema))
            {
                ArrayList items = new ArrayList();
                Target.CreateChildren(items, schema.Key, false, SchemaType.Data, null);
                result.AddRange(items.OfType<IDbTable>().Where(t => schema.Any(p => p.Table.Name == t.Name)));
            }
            return result;
        }

        private void WriteScript()
        {
            Script = Strategy.ScriptBuilder.GetScript();
            string fileName = Options.SynchronizationFileName;
            if (string.IsNullOrEmpty(fileName) && Options.SynchronizeType == SynchronizeType.OpenScript)
                fileName = Path.Combine(Path.GetTempPath(), "DataGenerator", "Population " + DateTime.Now.ToString("yyyyMMdd HHmmss") + ".sql");
            if (string.IsNullOrEmpty(fileName))
                return;
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(fileName)));
            File.WriteAllText(fileName, Script);
            if (Options.SynchronizeType == SynchronizeType.OpenScript)
                ServiceManager.UIShell.OpenEditor(fileName, null, Guid.Empty, null, null, null, true);
        }

        private sealed class TablePlan
        {
            public DgTable Table;
            public string Schema;
            public List<KeyValuePair<DgColumn, IGenerator>> Generators;
        }

        /// <summary>
        /// A table being populated, as the strategy sees it.
        /// </summary>
        private sealed class TableObject : IComparisonObject
        {
            public TableObject(string name, IList<string> columnNames)
            {
                Name = name;
                ColumnNames = columnNames;
            }

            public string Name { get; private set; }

            public IList<string> ColumnNames { get; private set; }
        }
    }
}
