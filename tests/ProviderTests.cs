/*
 * Checks OracleDataGenHelper on its own, without the UI, against schemas made with
 * StandIn.CreateSchema. The constructor resets ServiceManager, registers a singleton comparison
 * service and the helper, registers generators from the helper's assembly and keeps the resolved
 * helper. The tests cover reading a schema into DgTable models, number columns the helper refuses,
 * how check constraints split into not-null and other conditions, general settings applied to
 * generator options, and synchronization option defaults.
 */
using System;
using System.Collections;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.Oracle;
using DgRegistrationImpl;
using OracleDataGenHelpers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The target schema read from the Oracle server stand-in into the generator's model, and the
    /// rules the helper applies to columns, constraints and generator options.
    /// </summary>
    [Collection("Shell")]
    public class ProviderTests
    {
        private readonly OracleDataGenHelper helper;

        public ProviderTests()
        {
            ServiceManager.Reset();
            IocContainerBuilder builder = StandIn.Builder();
            builder.RegisterSingletone<ComparisonService, IComparisonService>();
            builder.Register<OracleDataGenHelper, IDgHelper>();
            IIocContainer container = builder.Build();
            ((DgRegistrator)container.Resolve<IDgRegistrator>()).Register(typeof(OracleDataGenHelper).Assembly);
            helper = (OracleDataGenHelper)container.Resolve<IDgHelper>();
        }

        [Fact]
        public void The_target_schema_is_read_into_the_generator_model()
        {
            // B's scale (31) exceeds its precision. C has a collation, a unique index and a check
            // disabled below. D_NN is written in the not-null form. X is an XMLTYPE table. CHILD
            // references T.A, with its check disabled and only an update trigger.
            string connectionString = StandIn.CreateSchema("SCOTT",
                "CREATE TABLE T (A NUMBER(5,2) CONSTRAINT A_POS CHECK (A > 0), B NUMBER(5,31), C VARCHAR2(40) COLLATE BINARY_CI CONSTRAINT C_LONG CHECK (LENGTH(C) > 1), "
                    + "D DATE, E TIMESTAMP WITH TIME ZONE, F INTERVAL DAY TO SECOND, G BLOB, CONSTRAINT D_NN CHECK (\"D\" IS NOT NULL))",
                "CREATE UNIQUE INDEX T_C ON T (C)",
                "ALTER TABLE T DISABLE CONSTRAINT C_LONG",
                "CREATE TRIGGER T_BIU BEFORE INSERT OR UPDATE ON T FOR EACH ROW BEGIN NULL; END;",
                "CREATE TABLE X OF XMLTYPE",
                "CREATE TABLE CHILD (A NUMBER(5,2) CONSTRAINT CH_POS CHECK (A > 0) REFERENCES T (A))",
                "ALTER TABLE CHILD DISABLE CONSTRAINT CH_POS",
                "CREATE TRIGGER CH_BU BEFORE UPDATE ON CHILD FOR EACH ROW BEGIN NULL; END;");
            var server = new Devart.Data.Oracle.OracleConnectionStringBuilder(connectionString).Server;
            // HR is created through SYSTEM on the same server, giving three schema names.
            StandIn.Execute("Server=" + server + ";User Id=SYSTEM", "CREATE USER HR IDENTIFIED BY x");
            var support = new OracleConnectionSupport(connectionString);

            Assert.Equal(new[] { "HR", "SCOTT", "SYSTEM" }, helper.GetDatabaseNames(support, false).Cast<string>());
            // Without a connection no names are returned.
            Assert.Empty(helper.GetDatabaseNames(null, false));
            Assert.Equal(server, helper.GetServerName(connectionString));

            var items = new ArrayList();
            support.CreateChildren(items, "SCOTT", false, SchemaType.Data, null);
            var dbTables = items.Cast<DbTable>().ToDictionary(t => t.Name);
            var tables = dbTables.Values.ToDictionary(t => t.Name, t => helper.CreateTable(t));
            DgTable table = tables["T"];
            Assert.Equal("SCOTT.T", table.FullName);
            // B is missing from the columns to generate because of its scale.
            Assert.Equal(new[] { "A", "C", "D", "E", "F", "G" }, table.DataGenerationColumns.Select(c => c.Name));
            Assert.True(table.Columns.Single(c => c.Name == "C").IsUnique);
            Assert.Equal("BINARY_CI", table.Columns.Single(c => c.Name == "C").Collation.Name);
            // T_BIU fires on insert, so T counts as having an insert trigger.
            Assert.True(table.HasCheckConstraint && table.HasInsertTrigger && table.IsSupported);
            // CHILD's foreign key references T, so T cannot be truncated while CHILD can.
            Assert.False(table.CanTruncate);
            Assert.True(tables["CHILD"].CanTruncate);
            // CHILD's only check is disabled and its trigger fires on update only, so both are
            // false.
            Assert.False(tables["CHILD"].HasCheckConstraint || tables["CHILD"].HasInsertTrigger);
            Assert.False(tables["X"].IsSupported);

            var checks = dbTables["T"].Constraints.OfType<DbCheckConstraint>().ToList();
            // "D" IS NOT NULL counts as a not-null constraint for D.
            Assert.True(helper.HasNotNullCheckConstraint("D", checks));
            Assert.Equal(new[] { "A > 0" }, helper.GetCheckConstraints("A", checks).Select(c => c.Condition));
            // C_LONG is disabled, so C has no conditions.
            Assert.Empty(helper.GetCheckConstraints("C", checks));

            Assert.Equal("3 tables in 1 schema", helper.GetSelectedObjectsText(tables.Values));
            Assert.Equal("1 table in 1 schema", helper.GetSelectedObjectsText(new[] { table }));
            // The EMP table adds schema HR to SCOTT, making two.
            Assert.Equal("2 tables in 2 schemas", helper.GetSelectedObjectsText(new[] { table, new DgTable("EMP", "HR.EMP") }));
        }

        [Theory]
        [InlineData(5, 31, false)]
        [InlineData(null, 36, false)]
        [InlineData(5, -26, false)]
        public void A_number_column_is_generatable_only_within_the_scale_limit(int? precision, int scale, bool generatable)
        {
            // Each case is refused: scale 31 with precision 5, scale 36 without precision, and
            // negative scale -26 with precision 5.
            var column = new DbColumn("N", new DbColumnType("NUMBER", precision, scale, 0), true);
            Assert.Equal(generatable, helper.CreateColumn(new DgTable("T", "S.T"), column).Generatable);
        }

        private static OracleCheckConstraint Check(string column, string condition, bool enabled = true)
        {
            // One constraint named K on a single column. Enabled defaults to true.
            var check = new OracleCheckConstraint("K") { Condition = condition, Enabled = enabled };
            check.Columns.Add(new DbColumn(column, null, true));
            return check;
        }

        [Theory]
        [InlineData("'C' IS NOT NULL", true, true)]
        [InlineData("\"C\" IS NOT NULL", true, true)]
        [InlineData("\"C\" IS NOT NULL", false, false)]
        [InlineData("C IS NOT NULL", true, false)]
        [InlineData("C > 0", true, false)]
        public void Enabled_constraints_split_by_the_two_not_null_forms(string condition, bool enabled, bool notNull)
        {
            // The column is named in another case: the column match ignores case, the condition does not.
            var constraints = new DbCheckConstraint[] { Check("c", condition, enabled), Check("OTHER", "OTHER > 0") };
            Assert.Equal(notNull, helper.HasNotNullCheckConstraint("C", constraints));
            // Conditions are returned only for enabled constraints that are not in a not-null
            // form. The OTHER constraint never appears because it belongs to another column.
            Assert.Equal(enabled && !notNull ? new[] { condition } : new string[0], helper.GetCheckConstraints("C", constraints).Select(c => c.Condition));
        }

        [Serializable]
        public class AllOptions : GeneratorOptions, INullableOptions, IEmptyStringOptions, IUniqueableOptions, IValueDistributionOptions
        {
            public bool AllowNulls { get; set; }
            public int NullProportion { get; set; }
            public bool AllowEmptyStrings { get; set; }
            public int EmptyStringProportion { get; set; }
            public bool Unique { get; set; }
            public ValueDistributionMode ValueDistributionMode { get; set; }
            public int SeedValue { get; set; }
        }

        [Serializable]
        public class IncrementOptions : AllOptions, IIncrementOptions
        {
            public object Increment { get; set; }
            /// <summary>
            /// Bounds the increment to the range 1–10.
            /// </summary>
            public object MinIncrement { get { return 1; } }
            public object MaxIncrement { get { return 10; } }
        }

        [Theory]
        [InlineData(true, false, false, 0)]
        [InlineData(false, true, true, 7)]
        public void The_general_settings_are_applied_by_their_rules(bool nullable, bool unique, bool increment, int seed)
        {
            var column = new DgColumn(new DgTable("T", "S.T"), new DbColumn("V", new DbColumnType("NUMBER", 5, 0, 0), nullable), true, nullable, unique, false, null);
            // Nulls at 30 percent and empty strings at 20 percent, with unique values off and the
            // distribution mode set to RandomUniqueValues.
            var settings = new DgSettings { AllowNulls = true, IncludeNullsPercent = 30, AllowEmptyString = true, IncludeEmptyStringPercent = 20, GenerateUniqueValues = false, ValueDistributionMode = ValueDistributionMode.RandomUniqueValues };
            AllOptions options = increment ? new IncrementOptions { SeedValue = seed } : new AllOptions { SeedValue = seed };

            // Only the Nullable part applies: nulls follow the column's nullability, and
            // uniqueness and empty strings stay untouched.
            helper.InitializeGeneratorOptions(options, column, settings, GeneralSettingsProperties.Nullable);
            Assert.Equal(nullable, options.AllowNulls);
            Assert.Equal(nullable ? 30 : 0, options.NullProportion);
            Assert.False(options.Unique || options.AllowEmptyStrings);

            helper.InitializeGeneratorOptions(options, column, settings, GeneralSettingsProperties.All);
            // Unique follows the column's own flag, not GenerateUniqueValues.
            Assert.Equal(unique, options.Unique);
            Assert.True(options.AllowEmptyStrings);
            Assert.Equal(20, options.EmptyStringProportion);
            // RandomUniqueValues is kept only for options with an increment; the others fall back
            // to RandomValues.
            Assert.Equal(increment ? ValueDistributionMode.RandomUniqueValues : ValueDistributionMode.RandomValues, options.ValueDistributionMode);
            // A seed of 0 is replaced by the column's DefaultSeed, while any other seed is kept.
            Assert.Equal(seed == 0 ? column.DefaultSeed : seed, options.SeedValue);
        }

        [Fact]
        public void The_backup_path_is_filled_only_when_empty()
        {
            var options = new OracleDataSynchronizationOptions();
            var initial = new OracleDataSynchronizationOptions();
            initial.SetValue("BackupPathName", "/backups");
            // An empty path takes the initial options' value, but a path already set is left as it
            // is.
            options.SetValue("BackupPathName", "");
            helper.InitializeSynchronizationOptions(null, options, initial);
            Assert.Equal("/backups", options.GetValue("BackupPathName"));
            options.SetValue("BackupPathName", "/mine");
            helper.InitializeSynchronizationOptions(null, options, initial);
            Assert.Equal("/mine", options.GetValue("BackupPathName"));
        }
    }
}
