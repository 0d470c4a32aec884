/*
 * Checks how values move between generators and an Oracle schema. The IDgDatabaseValueConverter
 * turns generated values into provider types and into plain CLR values, and OracleCacheDataSource
 * stores provider values as text. IntervalPreviewValueConverter formats interval previews. The
 * query and table values generators read rows from a database and convert them to the target
 * column's type. StandIn supplies the shared pieces: a schema created in a new temporary folder,
 * the container registrations and column types. Database tests call ServiceManager.Reset, then
 * build their own container and hand the new schema's connection string to the options.
 */
using System;
using System.Collections.Generic;
using System.Data;
using DbException = System.Data.Common.DbException;
using System.IO;
using System.Linq;
using ColumnTypeImpls;
using Devart.Data.Oracle;
using Devart.Shell;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Generators;
using Devart.SytaTor.DataGeneration.Oracle.Generators.Common;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DbObjects;
using DgRegistrationImpl;
using OraclePreviewConversion;
using OracleValueConversion;
using Xunit;

namespace Tests
{
    /// <summary>A schema of the Oracle server stand-in in a fresh folder, and the module's services.</summary>
    internal static class StandIn
    {
        /// <summary>
        /// Returns a connection string for a new user in a folder named from a fresh GUID in its
        /// 32-digit "N" form, so no two calls share a folder. The user is created first over a
        /// SYSTEM connection, because the schema's own login does not exist until then. The given
        /// statements then run as that user, in order.
        /// </summary>
        public static string CreateSchema(string schema, params string[] statements)
        {
            string folder = Path.Combine(Path.GetTempPath(), "dg-provider-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Execute("Server=" + folder + ";User Id=SYSTEM;Password=x", "CREATE USER " + schema + " IDENTIFIED BY x");
            string connectionString = "Server=" + folder + ";User Id=" + schema + ";Password=x";
            Execute(connectionString, statements);
            return connectionString;
        }

        /// <summary>
        /// Runs the statements one by one on a single open connection. The first statement that
        /// throws stops the rest, and the using block closes the connection either way.
        /// </summary>
        public static void Execute(string connectionString, params string[] statements)
        {
            using (var connection = new OracleConnection(connectionString))
            {
                connection.Open();
                foreach (string sql in statements)
                    new OracleCommand(sql, connection).ExecuteNonQuery();
            }
        }

        /// <summary>The registrations the module's IoC module makes for these services.</summary>
        public static IocContainerBuilder Builder()
        {
            // The registrator, column type helper, factory and value converter go through
            // RegisterSingletone, and the CacheDataSource service is mapped to
            // OracleCacheDataSource. Each call makes a new builder, so tests never share one.
            var builder = new IocContainerBuilder();
            builder.RegisterSingletone<DgRegistrator, IDgRegistrator>();
            builder.RegisterSingletone<DgColumnTypeHelper, IDgColumnTypeHelper>();
            builder.RegisterSingletone<DgFactory, IDgFactory>();
            builder.RegisterSingletone<OracleDatabaseValueConverter, IDgDatabaseValueConverter>();
            builder.Register<OracleCacheDataSource, CacheDataSource>();
            return builder;
        }

        /// <summary>
        /// Wraps a DbColumnType whose length defaults to 0. The VARCHAR2(3) and RAW(2) cases below
        /// show the length cutting text and binary values.
        /// </summary>
        public static DgColumnType Type(string name, int? precision = null, int? scale = null, int length = 0)
        {
            return new DgColumnType(new DbColumnType(name, precision, scale, length));
        }
    }

    /// <summary>
    /// Generated values turned into the target's values, the cache source, the interval preview,
    /// and values taken from the database.
    /// </summary>
    [Collection("Shell")]
    public class ConversionTests
    {
        /// <summary>
        /// xUnit makes a new instance of the class for each test, so every test resolves its
        /// converter from a container of its own.
        /// </summary>
        private readonly IDgDatabaseValueConverter converter = StandIn.Builder().Build().Resolve<IDgDatabaseValueConverter>();

        [Fact]
        public void Every_listed_type_converts_to_the_provider_and_the_plain_value()
        {
            // Each case gives the input, the expected provider value and the expected plain value.
            // TIMESTAMP WITH TIME ZONE keeps the offset on the provider side, but its plain value
            // is the clock time at without the offset, whether the input is a DateTimeOffset at
            // +02:00 or text with -8:00. The text "-2-5" becomes OracleIntervalYM(-2, -5), with
            // both parts negative, but YMInterval(-2, 5), with the sign only on the year.
            var at = new DateTime(2020, 1, 2, 3, 4, 5);
            var cases = new[]
            {
                new { Type = StandIn.Type("NUMBER", 5, 2), Value = (object)"12.5", Provider = (object)new OracleNumber(12.5m), Plain = (object)12.5m },
                new { Type = StandIn.Type("DATE"), Value = (object)at, Provider = (object)new OracleDate(at), Plain = (object)at },
                new { Type = StandIn.Type("TIMESTAMP WITH TIME ZONE", null, 6), Value = (object)new DateTimeOffset(at, TimeSpan.FromHours(2)), Provider = (object)new OracleTimeStamp(new DateTimeOffset(at, TimeSpan.FromHours(2))), Plain = (object)at },
                new { Type = StandIn.Type("INTERVAL DAY TO SECOND", 2, 6), Value = (object)TimeSpan.FromHours(-25), Provider = (object)new OracleIntervalDS(TimeSpan.FromHours(-25)), Plain = (object)TimeSpan.FromHours(-25) },
                new { Type = StandIn.Type("TIMESTAMP WITH TIME ZONE", null, 6), Value = (object)"2020-01-02 03:04:05 -8:00", Provider = (object)new OracleTimeStamp(new DateTimeOffset(at, TimeSpan.FromHours(-8))), Plain = (object)at },
                new { Type = StandIn.Type("INTERVAL YEAR TO MONTH", 2), Value = (object)"-2-5", Provider = (object)new OracleIntervalYM(-2, -5), Plain = (object)new YMInterval(-2, 5) },
                new { Type = StandIn.Type("VARCHAR2", length: 3), Value = (object)"abcdef", Provider = (object)"abc", Plain = (object)"abc" },
                new { Type = StandIn.Type("RAW", length: 2), Value = (object)"0aff00", Provider = (object)new byte[] { 0x0a, 0xff }, Plain = (object)new byte[] { 0x0a, 0xff } },
                new { Type = StandIn.Type("BINARY_DOUBLE"), Value = (object)"1.5", Provider = (object)1.5, Plain = (object)1.5 },
            };
            // Both conversions run for every case, and the type name is the failure message so the
            // failing row can be found. Assert.Equal compares the byte arrays element by element.
            foreach (var c in cases)
            {
                object provider, plain;
                Assert.True(converter.ConvertToProdiderType(c.Type, c.Value, out provider), c.Type.Name);
                Assert.Equal(c.Provider, provider);
                Assert.True(converter.Convert(c.Type, c.Value, out plain), c.Type.Name);
                Assert.Equal(c.Plain, plain);
            }
        }

        /// <summary>
        /// Each input fails in its own way: a type with no conversion, text that is not a number, a
        /// char, unparsable date text, an int where a date or interval is expected, and
        /// year-to-month text in words.
        /// </summary>
        [Theory]
        [InlineData("SDO_GEOMETRY", "1")]
        [InlineData("NUMBER", "abc")]
        [InlineData("NUMBER", 'x')]
        [InlineData("DATE", "not a date")]
        [InlineData("TIMESTAMP", 5)]
        [InlineData("INTERVAL DAY TO SECOND", 5)]
        [InlineData("INTERVAL YEAR TO MONTH", "5 years")]
        public void A_value_that_cannot_convert_answers_false(string type, object value)
        {
            object result;
            Assert.False(converter.ConvertToProdiderType(StandIn.Type(type), value, out result));
            // Only the provider conversion's output is required to be null on failure; for Convert
            // just the false result is checked.
            Assert.Null(result);
            Assert.False(converter.Convert(StandIn.Type(type), value, out result));
        }

        [Fact]
        public void Null_and_DBNull_pass_through_even_for_an_unknown_type()
        {
            // null and DBNull.Value come back as the same reference with true, even for
            // SDO_GEOMETRY, which fails for "1" in the theory above.
            foreach (object value in new[] { null, DBNull.Value })
            {
                object result;
                Assert.True(converter.ConvertToProdiderType(StandIn.Type("SDO_GEOMETRY"), value, out result));
                Assert.Same(value, result);
                Assert.True(converter.Convert(StandIn.Type("NUMBER"), value, out result));
                Assert.Same(value, result);
            }
        }

        [Fact]
        public void The_cache_source_keeps_oracle_values_as_text_and_others_as_they_are()
        {
            // The column is typed object, so each row keeps the runtime type of its value: three
            // provider types, a decimal and DBNull.
            var table = new DataTable();
            table.Columns.Add("V", typeof(object));
            foreach (object value in new object[] { new OracleNumber(12.5m), new OracleIntervalYM(1, 2), new OracleDate(new DateTime(2020, 1, 2)), 7m, DBNull.Value })
                table.Rows.Add(value);

            var oracle = new OracleCacheDataSource();
            oracle.Load(table.CreateDataReader());
            // The Oracle source turns provider values into text (12.5 as "12.5", a
            // one-year-two-month interval as "+1-02", a date with its time part) and leaves the
            // decimal and DBNull as they are. The base CacheDataSource keeps the OracleNumber
            // itself.
            Assert.Equal(new object[] { "12.5", "+1-02", "2020-01-02 00:00:00", 7m, DBNull.Value }, oracle.Values);

            var general = new CacheDataSource();
            general.Load(table.CreateDataReader());
            Assert.IsType<OracleNumber>(general.Values[0]);
        }

        [Fact]
        public void The_interval_preview_shows_days_to_milliseconds_with_a_leading_minus_and_year_to_month_as_stored()
        {
            // Day-to-second intervals show as two-digit days, a dot, hh:mm:ss and milliseconds, so
            // TimeSpan(1,2,3,4,5) becomes 01.02:03:04.005 and its negation gets a leading minus.
            // BLOB bytes show as 0x and upper-case hex. A TimeSpan under another type name, DBNull
            // and text come back unchanged.
            var preview = new IntervalPreviewValueConverter();
            var interval = new TimeSpan(1, 2, 3, 4, 5);
            Assert.Equal("01.02:03:04.005", preview.Convert("INTERVAL DAY TO SECOND", interval));
            Assert.Equal("-01.02:03:04.005", preview.Convert("INTERVAL DAY TO SECOND", -interval));
            Assert.Equal("0x0AFF", preview.Convert("BLOB", new byte[] { 0x0a, 0xff }));
            Assert.Equal(interval, preview.Convert("VARCHAR2", interval));
            Assert.Same(DBNull.Value, preview.Convert("INTERVAL DAY TO SECOND", DBNull.Value));
            Assert.Equal("1.02:03", preview.Convert("INTERVAL DAY TO SECOND", "1.02:03"));
            Assert.Equal("-21-02", preview.Convert("INTERVAL YEAR TO MONTH", new YMInterval(-21, -2)));
        }

        private static DgColumn Target(string type, int? precision, int? scale)
        {
            return new DgColumn(new DgTable("DST", "SCOTT.DST"), new DbColumn("V", new DbColumnType(type, precision, scale, 0), true), true, true, false, false, null);
        }

        private static IGeneratorOptions Options(IIocContainer container, Type generator, DgColumn column)
        {
            // Registers the generators assembly and checks that the generator is offered for the
            // column's type, table and column. Only then does the factory build the options, from
            // the column and fresh DgSettings.
            var registrator = (DgRegistrator)container.Resolve<IDgRegistrator>();
            registrator.Register(typeof(OracleQueryValuesGenerator).Assembly);
            Assert.Contains(generator, registrator.GetGenerators(column.DataType, column.Table.Name, column.Name));
            return container.Resolve<IDgFactory>().CreateOptions(generator, column, new DgSettings());
        }

        [Fact]
        public void Query_and_table_values_come_from_the_database_as_the_column_type()
        {
            ServiceManager.Reset();
            // SRC holds numbers as text in TXT and as NUMBER(5,1) in N; the query generator reads
            // TXT and the table generator reads N.
            string connectionString = StandIn.CreateSchema("SCOTT",
                "CREATE TABLE SRC (TXT VARCHAR2(10), N NUMBER(5,1))",
                "INSERT INTO SRC VALUES ('1.5', 10)",
                "INSERT INTO SRC VALUES ('2.5', 20.5)");
            var container = StandIn.Builder().Build();
            var factory = container.Resolve<IDgFactory>();

            // The text values '1.5' and '2.5' must come out as OracleNumber for the NUMBER(6,2)
            // target, and a numeric target reports no empty-string support.
            var query = (OracleQueryValuesGeneratorOptions)Options(container, typeof(OracleQueryValuesGenerator), Target("NUMBER", 6, 2));
            query.ConnectionString = connectionString;
            query.Query = "SELECT TXT FROM SRC";
            Assert.False(query.IsEmptyStringSupported);
            IGenerator generator = factory.CreateGenerator(typeof(OracleQueryValuesGenerator), query);
            // Thirty draws are made, duplicates dropped and the rest ordered by numeric value; the
            // assertion needs both rows to have been drawn.
            var values = Enumerable.Range(0, 30).Select(_ => generator.Generate(null)).Distinct().OrderBy(v => ((OracleNumber)v).Value);
            Assert.Equal(new object[] { new OracleNumber(1.5m), new OracleNumber(2.5m) }, values);

            // This time a NUMBER column feeds a VARCHAR2 target, so 10 and 20.5 come out as text.
            // In sequential mode the third draw starts again at the first row.
            var table = (OracleDatabaseTableValuesGeneratorOptions)Options(container, typeof(OracleTableValuesGenerator), Target("VARCHAR2", null, null));
            table.ConnectionString = connectionString;
            table.TableName = "SCOTT.SRC";
            table.ColumnName = "N";
            table.ValueDistributionMode = Devart.SytaTor.DataGeneration.Enums.ValueDistributionMode.SequentialValues;
            generator = factory.CreateGenerator(typeof(OracleTableValuesGenerator), table);
            Assert.Equal(new object[] { "10", "20.5", "10" }, Enumerable.Range(0, 3).Select(_ => generator.Generate(null)));
        }

        [Fact]
        public void An_invalid_query_gives_an_error_message_not_values()
        {
            // One options object is validated against three queries in turn, and each time
            // Validate gives exactly one message.
            ServiceManager.Reset();
            string connectionString = StandIn.CreateSchema("SCOTT", "CREATE TABLE SRC (TXT VARCHAR2(10))", "INSERT INTO SRC VALUES ('x')");
            var container = StandIn.Builder().Build();
            var options = (OracleQueryValuesGeneratorOptions)Options(container, typeof(OracleQueryValuesGenerator), Target("NUMBER", 6, 2));
            options.ConnectionString = connectionString;

            options.Query = "SELECT NOPE FROM SRC";
            // An unknown column makes validation report the database's ORA-00904 error. The
            // generator can still be created, and the error surfaces as a DbException only when it
            // draws.
            Assert.Contains("ORA-00904", options.Validate().Single().Message);
            IGenerator generator = container.Resolve<IDgFactory>().CreateGenerator(typeof(OracleQueryValuesGenerator), options);
            Assert.ThrowsAny<DbException>(() => generator.Generate(null));

            options.Query = "SELECT TXT FROM SRC";
            // A query that runs but yields text that will not convert, here 'x' for NUMBER, gives
            // DatabaseValuesCannotConvert filled with the value and the type name. A query with no
            // rows gives DatabaseValuesNoRows.
            Assert.Equal(string.Format(Devart.SytaTor.DataGeneratorSR.DatabaseValuesCannotConvert, "x", "NUMBER"), options.Validate().Single().Message);
            options.Query = "SELECT TXT FROM SRC WHERE 1 = 0";
            Assert.Equal(Devart.SytaTor.DataGeneratorSR.DatabaseValuesNoRows, options.Validate().Single().Message);
        }
    }
}
