/*
 * Exercises data population of the POP schema that StandIn.CreateSchema builds. That schema holds
 * table T, with a unique index, one enabled and one disabled trigger, and table C, whose rows
 * reference T.ID under a check. The constructor registers the module's helper, options, strategy
 * proxy, delete decorator and row-indices cache in a container, then registers generators from the
 * cache's assembly. Each test builds a DgPopulation through Population and runs it over DgTable
 * models that Table reads from the server. It then checks the committed rows through Rows, the
 * events raised on population.Strategy, or the produced Script.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Devart.Data.Oracle;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.Oracle;
using OracleDataGenHelpers;
using SynchronizationDecorators;
using SynchronizationProxies;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Population of a target schema of the server stand-in through the strategy the module
    /// registers (the proxy over the engine), and the population options.
    /// </summary>
    [Collection("Shell")]
    public class PopulationTests
    {
        /// <summary>
        /// Connection to the POP schema; used by Rows, DbTable and as the population target.
        /// </summary>
        private readonly string connectionString;
        private readonly IIocContainer container;

        public PopulationTests()
        {
            // A fresh settings folder and a reset ServiceManager come first, so no registration or
            // option left by an earlier test in the "Shell" collection reaches this one.
            ShellRunner.NewSettingsFolder();
            ServiceManager.Reset();
            // C's foreign key and its check T_ID > 0 mean C rows need positive IDs already present
            // in T. T_BU is disabled here so the last test can see the population restore it to
            // disabled rather than enable every trigger.
            connectionString = StandIn.CreateSchema("POP",
                "CREATE TABLE T (ID NUMBER(10) NOT NULL, AMOUNT DECIMAL(7,2), RATE BINARY_DOUBLE, SCORE FLOAT(20), NAME VARCHAR2(12), "
                    + "CREATED DATE, STAMP TIMESTAMP(3) WITH TIME ZONE, SPAN INTERVAL DAY(2) TO SECOND(6), DATA BLOB, QTY INTEGER)",
                "CREATE UNIQUE INDEX T_ID ON T (ID)",
                "CREATE TRIGGER T_BI BEFORE INSERT ON T FOR EACH ROW BEGIN NULL; END;",
                "CREATE TRIGGER T_BU BEFORE UPDATE ON T FOR EACH ROW BEGIN NULL; END;",
                "ALTER TRIGGER T_BU DISABLE",
                "CREATE TABLE C (T_ID NUMBER(10), CONSTRAINT C_T FOREIGN KEY (T_ID) REFERENCES T (ID), CONSTRAINT C_POS CHECK (T_ID > 0))");

            // The module's registrations the population rests on, as its IoC module makes them.
            var builder = StandIn.Builder();
            builder.Register<OracleDataGenHelper, IDgHelper>();
            builder.Register<OracleDataSynchronizationOptions, DgDataSynchronizationOptions>();
            builder.Register<SynchronizationStrategyProxy, IDataDirectSynchronizationStrategy>();
            // TerminatedDeleteStrategy is the decorator behind the DELETE line ending in a
            // semicolon that the delete test looks for in the script.
            builder.Register<TerminatedDeleteStrategy, DataSynchronizationStrategyDecorator>();
            builder.Register<OracleRowIndicesCache, Devart.SytaTor.Compare.IRowIndicesCache>();
            // The container is built on top of ServiceManager.GlobalBuilder, so services
            // registered globally are also resolvable from it.
            container = builder.Build(ServiceManager.GlobalBuilder);
            // Generator registration needs the built container, so it has to follow Build.
            container.Resolve<IDgRegistrator>().Register(typeof(OracleRowIndicesCache).Assembly);
        }

        /// <summary>
        /// Opens a new connection on each call and returns every row in full. Because it is a
        /// separate session, it sees only committed data, which the single-transaction test relies
        /// on when it calls it during a run.
        /// </summary>
        private List<object[]> Rows(string sql)
        {
            var rows = new List<object[]>();
            using (var connection = new OracleConnection(connectionString))
            {
                connection.Open();
                using (var reader = new OracleCommand(sql, connection).ExecuteReader())
                    while (reader.Read())
                    {
                        var row = new object[reader.FieldCount];
                        // GetValues fills database nulls as DBNull, which the tests check with `is
                        // DBNull`.
                        reader.GetValues(row);
                        rows.Add(row);
                    }
            }
            return rows;
        }

        /// <summary>The table of the target's schema model, as the population reads it.</summary>
        private OracleTable DbTable(string name)
        {
            var items = new ArrayList();
            // Rereads the POP schema on every call, so trigger and constraint Enabled flags
            // reflect the server at that moment, including mid-run inside a Progress handler.
            new OracleConnectionSupport(connectionString).CreateChildren(items, "POP", false, SchemaType.Data, null);
            // Single throws if the schema has no table of that name.
            return items.OfType<OracleTable>().Single(t => t.Name == name);
        }

        /// <summary>The table to populate, as the module's helper reads it.</summary>
        private DgTable Table(string name)
        {
            return container.Resolve<IDgHelper>().CreateTable(DbTable(name));
        }

        /// <summary>Makes the given values in turn.</summary>
        private sealed class ListGenerator : IGenerator
        {
            /// <summary>
            /// Returned in a cycle: with values (1, 1, 2) the calls give 1, 1, 2, 1, …
            /// </summary>
            private readonly object[] values;
            private int next;

            public ListGenerator(params object[] values) { this.values = values; }
            public Type GeneratedType { get { return typeof(object); } }
            public IGeneratorOptions Options { get { return null; } }
            /// <summary>
            /// The modulo wraps `next` back to the first value. With an empty list it throws
            /// DivideByZeroException.
            /// </summary>
            public object Generate(IDgContext context) { return values[next++ % values.Length]; }
            /// <summary>
            /// Claims any row count can be generated, so a short list is repeated rather than
            /// refused.
            /// </summary>
            public bool CanGenerateAll(long rowsCount) { return true; }
        }

        private DgPopulation Population(OracleDataSynchronizationOptions options, long rows, Func<DgColumn, IGenerator> selector = null)
        {
            var population = new DgPopulation(container)
            {
                Target = new OracleConnectionSupport(connectionString),
                Options = options,
                RowsCount = rows,
            };
            // Without a selector the population keeps its own generator selection, as the first
            // test uses.
            if (selector != null)
                population.GeneratorSelector = selector;
            return population;
        }

        /// <summary>ID (and C's T_ID) from the list, NAME from the rows' numbers, the other columns null.</summary>
        private static Func<DgColumn, IGenerator> Ids(params object[] ids)
        {
            // Shared by every NAME generator this selector makes. The first one gets N0…N9 and a
            // second would get N10…N19, because ToArray runs the counter when the generator is
            // created.
            int name = 0;
            // EndsWith("ID") matches both T.ID and C.T_ID, so the two columns draw from the same
            // list. Each call makes a new ListGenerator, so each column starts again at the first
            // id. Columns given null are left out of the inserts, as the script test's column list
            // shows.
            return c => c.Name.EndsWith("ID") ? new ListGenerator(ids.Select(i => (object)new OracleNumber(Convert.ToInt64(i))).ToArray())
                : c.Name == "NAME" ? new ListGenerator(Enumerable.Range(0, 10).Select(i => (object)("N" + name++)).ToArray())
                : null;
        }

        [Fact]
        public void Populating_a_table_inserts_the_rows_asked_for_with_values_that_fit_their_columns()
        {
            // No selector here, so every column gets its default generator for 100 rows.
            DgPopulation population = Population(new OracleDataSynchronizationOptions(), 100);
            var output = new List<string>();
            population.Strategy.Output += (s, e) => output.Add(e.Message);

            Assert.True(population.Run(new[] { Table("T") }));

            List<object[]> rows = Rows("SELECT ID, AMOUNT, RATE, SCORE, NAME, CREATED, STAMP, SPAN, DATA, QTY FROM T");
            Assert.Equal(100, rows.Count);
            Assert.Equal(100, population.InsertedCount);
            // All 100 IDs are distinct, as the unique index T_ID demands.
            Assert.Equal(100, rows.Select(r => Convert.ToInt64(r[0])).Distinct().Count());
            // NUMBER(10) holds at most ten digits, hence 9999999999.
            Assert.All(rows, r => Assert.InRange(Math.Abs(Convert.ToInt64(r[0])), 0L, 9999999999L));
            // DECIMAL(7,2) leaves five integer digits and two decimals: at most 99999.99, with
            // nothing beyond the second decimal.
            Assert.All(rows.Where(r => !(r[1] is DBNull)), r => Assert.True(Math.Abs((decimal)r[1]) <= 99999.99m && decimal.Round((decimal)r[1], 2) == (decimal)r[1]));
            Assert.All(rows.Where(r => !(r[4] is DBNull)), r => Assert.InRange(((string)r[4]).Length, 0, 12));
            // DATE reads as DateTime, TIMESTAMP WITH TIME ZONE as DateTimeOffset and BLOB as
            // byte[]. INTERVAL DAY(2) allows at most two day digits, so under 100 days either way.
            Assert.All(rows, r => Assert.True((r[5] is DateTime || r[5] is DBNull) && (r[6] is DateTimeOffset || r[6] is DBNull)
                && (r[7] is DBNull || ((TimeSpan)r[7]).Duration().Days < 100) && (r[8] is byte[] || r[8] is DBNull)));
            // At least one row has both SPAN and DATA filled, so those generators do not produce
            // only nulls.
            Assert.Contains(rows, r => r[7] is TimeSpan && r[8] is byte[]);
            // DECIMAL and INTEGER columns read as NUMBER and get the number generator, INTEGER with scale 0.
            Assert.All(rows.Where(r => !(r[9] is DBNull)), r => Assert.Equal(decimal.Truncate((decimal)r[9]), r[9]));
            // The strategy's output reports the processed count against the requested total.
            Assert.Contains(output, m => m.Contains("100 of 100"));
        }

        [Fact]
        public void Delete_before_population_removes_the_old_rows_first_each_delete_terminated()
        {
            // IDs 100 and 101 do not collide with 1–3, so only a delete before the inserts
            // explains their absence afterwards.
            StandIn.Execute(connectionString, "INSERT INTO T (ID, NAME) VALUES (100, 'old')", "INSERT INTO T (ID, NAME) VALUES (101, 'old')");
            DgPopulation direct = Population(new OracleDataSynchronizationOptions(), 3, Ids(1, 2, 3));
            direct.DeleteDataBeforePopulation = true;

            Assert.True(direct.Run(new[] { Table("T") }));
            Assert.Equal(new long[] { 1, 2, 3 }, Rows("SELECT ID FROM T ORDER BY ID").Select(r => Convert.ToInt64(r[0])));

            // SaveScript mode, so the same delete must appear as a statement in the script.
            var options = new OracleDataSynchronizationOptions { SynchronizeType = SynchronizeType.SaveScript };
            DgPopulation script = Population(options, 1, Ids(7));
            script.DeleteDataBeforePopulation = true;
            Assert.True(script.Run(new[] { Table("T") }));
            string[] lines = script.Script.Split(new[] { Environment.NewLine }, StringSplitOptions.None);
            // The exact line, schema-qualified and ending in a semicolon.
            int delete = Array.IndexOf(lines, "DELETE FROM \"POP\".\"T\";");
            // The DELETE has to come before the first INSERT. The whole script is the failure
            // message.
            Assert.True(delete >= 0 && delete < Array.FindIndex(lines, l => l.StartsWith("INSERT")), script.Script);
        }

        [Fact]
        public void Events_reach_the_proxys_subscribers_and_stop_after_removal()
        {
            // Three rows from ids 1, 1, 2: the second insert repeats ID 1 against the unique index
            // T_ID and fails.
            DgPopulation population = Population(new OracleDataSynchronizationOptions(), 3, Ids(1, 1, 2));
            IDataDirectSynchronizationStrategy proxy = population.Strategy;
            int output = 0, progress = 0, errors = 0, removed = 0;
            // Each removable handler is kept in a variable because `-=` only removes the same
            // delegate instance that was added.
            EventHandler<OutputMessageEventArgs> removedOutput = (s, e) => removed++;
            EventHandler<ProgressEventArgs> removedProgress = (s, e) => removed++;
            EventHandler<ComparisonErrorEventArgs> removedError = (s, e) => removed++;
            proxy.Output += (s, e) => output++;
            proxy.Progress += (s, e) => progress++;
            proxy.Error += (s, e) => errors++;
            proxy.Output += removedOutput;
            proxy.Progress += removedProgress;
            proxy.Error += removedError;
            proxy.Output -= removedOutput;
            proxy.Progress -= removedProgress;
            proxy.Error -= removedError;

            Assert.False(population.Run(new[] { Table("T") }));

            Assert.True(output > 0 && progress > 0);
            Assert.Equal(1, errors);
            // Nothing reached the removed handlers, so removal through the proxy takes effect for
            // all three events.
            Assert.Equal(0, removed);
            // The proxy serves population only: the delete and update entry points throw
            // NotSupportedException.
            Assert.Throws<NotSupportedException>(() => proxy.ProcessDeletes("POP", null, null, null, null, null));
            Assert.Throws<NotSupportedException>(() => proxy.ProcessUpdates("POP", null, null, null));
        }

        [Theory]
        [InlineData(true, 0)]
        [InlineData(false, 3)]
        public void A_failing_insert_raises_Error_and_RollbackOnError_leaves_nothing_inserted(bool rollbackOnError, int kept)
        {
            var options = new OracleDataSynchronizationOptions { RollbackOnError = rollbackOnError };
            // Four rows from ids 1, 2, 2, 3: the third insert repeats 2 and fails with ORA-00001.
            DgPopulation population = Population(options, 4, Ids(1, 2, 2, 3));
            var failed = new List<ComparisonErrorEventArgs>();
            population.Strategy.Error += (s, e) => failed.Add(e);

            Assert.False(population.Run(new[] { Table("T") }));

            Assert.Single(failed);
            Assert.Contains("ORA-00001", failed[0].Exception.Message);
            Assert.Contains("VALUES (2, ", failed[0].Statement);
            // With rollback nothing stays. Without it the run continues past the failure and keeps
            // 1, 2 and 3, so kept is 3. InsertedCount agrees in both cases.
            Assert.Equal(kept, Rows("SELECT ID FROM T").Count);
            Assert.Equal(kept, population.InsertedCount);
        }

        [Fact]
        public void The_row_indices_cache_gives_back_the_indices_it_wrote()
        {
            // A new GUID folder per run, so no earlier cache file is read back.
            string folder = Path.Combine(Path.GetTempPath(), "dg-tests", Guid.NewGuid().ToString("N"));
            using (var cache = (RowIndicesCache)container.Resolve<IRowIndicesCache>(folder))
            {
                // Opened for two values per row; each Write adds one row of two, giving Count 2.
                cache.Open(2);
                cache.Write(new[] { 5L, 70000000000L });
                cache.Write(new[] { 0L, 1L });
                Assert.Equal(2, cache.Count);
                // Read(row, position). 70000000000 is beyond the int range, so the cache must keep
                // full longs.
                Assert.Equal(70000000000L, cache.Read(0, 1));
                Assert.Equal(5L, cache.Read(0, 0));
                Assert.Equal(1L, cache.Read(1, 1));
            }
        }

        [Theory]
        [InlineData(true, false)]
        [InlineData(false, true)]
        public void The_script_holds_the_same_inserts_with_the_schema_prefix_and_comments_the_options_ask_for(bool prefix, bool excludeComments)
        {
            // Nothing is executed in SaveScript mode; the script goes to a file in a new GUID
            // folder.
            var options = new OracleDataSynchronizationOptions
            {
                SynchronizeType = SynchronizeType.SaveScript,
                SynchronizationFileName = Path.Combine(Path.GetTempPath(), "dg-tests", Guid.NewGuid().ToString("N"), "pop.sql"),
                UseSchemaNamePrefix = prefix,
                ExcludeComments = excludeComments,
                IncludePrintComments = true,
            };
            DgPopulation population = Population(options, 2, Ids(1, 2));

            Assert.True(population.Run(new[] { Table("T") }));

            // The table name carries the "POP" prefix only when UseSchemaNamePrefix is set.
            string name = prefix ? "\"POP\".\"T\"" : "\"T\"";
            string script = File.ReadAllText(options.SynchronizationFileName);
            // The file holds the same text as population.Script.
            Assert.Equal(population.Script, script);
            // Only ID and NAME are listed because the selector gives the other columns null. N0
            // and N1 come from the shared NAME counter, and a COMMIT follows the inserts.
            Assert.Contains("INSERT INTO " + name + " (\"ID\", \"NAME\") VALUES (1, 'N0');" + Environment.NewLine
                + "INSERT INTO " + name + " (\"ID\", \"NAME\") VALUES (2, 'N1');" + Environment.NewLine + "COMMIT;", script);
            // ExcludeComments alone decides whether "-- " comments appear, while
            // IncludePrintComments still adds the PROMPT line.
            Assert.Equal(!excludeComments, script.Contains("-- "));
            Assert.Contains("PROMPT Inserting data into T", script);
            // Saving a script leaves the table empty.
            Assert.Empty(Rows("SELECT ID FROM T"));
        }

        [Fact]
        public void DropCheckConstraints_is_DropKeys_and_unsupported_or_unknown_options_are_refused()
        {
            var options = new OracleDataSynchronizationOptions();
            // DropCheckConstraints has no value of its own: setting it sets DropKeys.
            options.SetValue("DropCheckConstraints", true);
            Assert.True((bool)options.GetValue("DropKeys"));
            // A known but unsupported option throws NotSupportedException, while an unknown name
            // throws ArgumentException.
            Assert.Throws<NotSupportedException>(() => options.SetValue("DropDefaultConstraints", true));
            Assert.Throws<ArgumentException>(() => options.GetValue("NoSuchOption"));
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void Triggers_and_keys_are_disabled_during_the_run_and_a_single_transaction_shows_no_row_before_the_end(bool single)
        {
            var options = new OracleDataSynchronizationOptions { ExecuteAsSingleTransaction = single, DisableDmlTriggers = true, DisableForeignKeys = true, DropKeys = true };
            // Fifty ids 1–50 feed both T.ID and C.T_ID, so every C row finds its parent and passes
            // T_ID > 0.
            DgPopulation population = Population(options, 50, Ids(Enumerable.Range(1, 50).Cast<object>().ToArray()));
            var seen = new List<Tuple<bool, bool, bool, int>>();
            population.Strategy.Progress += (s, e) =>
            {
                // Each progress event rereads both tables and counts T's committed rows. Each
                // Tuple records: any T trigger enabled, any C constraint enabled, run not yet
                // finished, visible row count.
                OracleTable t = DbTable("T"), c = DbTable("C");
                seen.Add(Tuple.Create(t.Triggers.Cast<OracleTrigger>().Any(k => k.Enabled), c.Constraints.Cast<DbConstraint>().Any(k => k.Enabled),
                    e.Position < e.Total, Rows("SELECT ID FROM T").Count));
            };

            Assert.True(population.Run(new[] { Table("T"), Table("C") }));

            // At least one event falls before the end, so the mid-run checks are not vacuous.
            Assert.Contains(seen, x => x.Item3);
            Assert.All(seen, x => Assert.False(x.Item1 || x.Item2));
            // In a single transaction every mid-run count is 0. Otherwise at least one mid-run
            // event already sees committed rows, making All false.
            Assert.Equal(single, seen.Where(x => x.Item3).All(x => x.Item4 == 0));
            // Afterwards T_BI is enabled and T_BU disabled again: each trigger's earlier state is
            // restored.
            Assert.Equal(new[] { true, false }, DbTable("T").Triggers.Cast<OracleTrigger>().OrderBy(k => k.Name).Select(k => k.Enabled));
            Assert.True(DbTable("C").Constraints.Cast<DbConstraint>().All(k => k.Enabled));
            Assert.Equal(50, Rows("SELECT T_ID FROM C").Count);
        }
    }
}
