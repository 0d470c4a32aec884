/*
 * Tests for generating numbers for Oracle numeric columns, covering the generated values, option
 * validation and the precision and scale helper. NewContainer builds singleton registrator, column
 * type helper and factory. Make takes the first generator type offered for a column, has the
 * factory create options from the column and lets the test adjust them, then creates the
 * generator. Take draws values by calling Generate repeatedly. Each Make builds a new container,
 * so tests share no state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ColumnTypeImpls;
using Devart.Shell;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Generators;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DbObjects;
using DgRegistrationImpl;
using NumericPrecisionHelpers;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Numbers for NUMBER, FLOAT, BINARY_FLOAT and BINARY_DOUBLE columns, made the way the
    /// program makes them: the registrator offers the generator for the column type, the factory
    /// makes its options from the column and the generator from the options.
    /// </summary>
    public class NumericTests
    {
        internal static IIocContainer NewContainer()
        {
            var builder = new IocContainerBuilder();
            builder.RegisterSingletone<DgRegistrator, IDgRegistrator>();
            builder.RegisterSingletone<DgColumnTypeHelper, IDgColumnTypeHelper>();
            builder.RegisterSingletone<DgFactory, IDgFactory>();
            var container = builder.Build();
            // Scanning the assembly that holds OracleFloatGenerator is what puts the Oracle
            // generators into the registrator's list, so GetGenerators in Make can find them; the
            // container must already be built to resolve the registrator.
            container.Resolve<IDgRegistrator>().Register(typeof(OracleFloatGenerator).Assembly);
            return container;
        }

        internal static DgColumn Column(string type, int? precision, int? scale, int length = 0)
        {
            // Every test column is AMOUNT in table ORDERS; only the type, precision, scale and
            // length vary.
            var table = new DgTable("ORDERS", "SHOP.ORDERS");
            return new DgColumn(table, new DbColumn("AMOUNT", new DbColumnType(type, precision, scale, length), true),
                true, true, false, false, null);
        }

        /// <summary>The best generator offered for the column, with its options made by the factory.</summary>
        internal static IGenerator Make(string type, int? precision, int? scale, Action<IGeneratorOptions> tune = null)
        {
            var container = NewContainer();
            var registrator = (DgRegistrator)container.Resolve<IDgRegistrator>();
            var column = Column(type, precision, scale);
            // First() treats the first offered type as the best one and throws if no generator is
            // offered for the type.
            Type generatorType = registrator.GetGenerators(column.DataType, column.Table.Name, column.Name).First();
            var factory = container.Resolve<IDgFactory>();
            var options = factory.CreateOptions(generatorType, column, new DgSettings());
            // The adjustment runs after the options exist but before the generator is created, so
            // the changes reach the generator; a null adjustment keeps the factory's options.
            tune?.Invoke(options);
            return factory.CreateGenerator(generatorType, options);
        }

        private static List<object> Take(IGenerator generator, int count)
        {
            // Values come back boxed as object, so callers Cast to the expected type, which also
            // fails if a generator returns another type.
            return Enumerable.Range(0, count).Select(_ => generator.Generate(null)).ToList();
        }

        [Fact]
        public void Number_5_2_gives_random_values_within_its_range_at_two_places()
        {
            var generator = Make("NUMBER", 5, 2);
            Assert.Equal("OracleNumericGenerator", generator.GetType().Name);
            var values = Take(generator, 500).Cast<decimal>().ToList();
            // NUMBER(5,2) has three integer and two fractional digits, so the largest magnitude is
            // 999.99.
            Assert.All(values, v => Assert.InRange(v, -999.99m, 999.99m));
            Assert.All(values, v => Assert.Equal(Math.Round(v, 2), v));
            // A value that is not whole, plus more than 400 distinct values out of 500, shows that
            // the values are random and not constant or integral.
            Assert.Contains(values, v => v != Math.Round(v, 0));
            Assert.True(values.Distinct().Count() > 400);
        }

        [Theory]
        [InlineData(3, new[] { 1, 4, 7, 10, 1, 4 })]
        [InlineData(-3, new[] { 10, 7, 4, 1, 10, 7 })]
        public void Number_sequence_runs_by_the_step_and_stops_at_the_bound(int step, int[] expected)
        {
            // With MinValue 1, MaxValue 10 and step 3, the values are 1, 4, 7, 10 and then back to
            // 1, since 13 would pass the bound; a step of -3 starts at 10 and runs 10, 7, 4, 1,
            // then 10 again.
            var generator = Make("NUMBER", 5, 0, o =>
            {
                var options = (OracleDecimalGeneratorOptions)o;
                options.MinValue = 1;
                options.MaxValue = 10;
                options.Increment = step;
                options.ValueDistributionMode = ValueDistributionMode.SequentialValues;
            });
            Assert.Equal(expected.Select(v => (decimal)v), Take(generator, expected.Length).Cast<decimal>());
        }

        [Theory]
        [InlineData(3)]
        [InlineData(-3)]
        public void Unique_sequence_raises_the_collision_error_past_the_bound(int step)
        {
            var generator = Make("NUMBER", 5, 0, o =>
            {
                var options = (OracleDecimalGeneratorOptions)o;
                options.MinValue = 1;
                options.MaxValue = 10;
                options.Increment = step;
                options.Unique = true;
                options.ValueDistributionMode = ValueDistributionMode.SequentialValues;
            });
            // These four values, 1, 4, 7, 10 or the reverse, use up the sequence; the next value
            // would repeat one, which Unique forbids.
            Take(generator, 4);
            Assert.Throws<GeneratorCollisionException>(() => generator.Generate(null));
        }

        [Fact]
        public void Unique_mode_never_repeats_and_raises_the_collision_error_when_the_range_is_used_up()
        {
            // NUMBER(1,0) holds the 19 whole numbers from -9 to 9.
            var generator = Make("NUMBER", 1, 0, o => ((NumericGeneratorOptions)o).ValueDistributionMode = ValueDistributionMode.RandomUniqueValues);
            // CanGenerateAll reports whether that many distinct values fit in the range: 19 fit,
            // 20 do not.
            Assert.True(generator.CanGenerateAll(19));
            Assert.False(generator.CanGenerateAll(20));
            var values = Take(generator, 19).Cast<decimal>().ToList();
            // Values come in random order, so they are sorted before being compared with -9
            // through 9.
            Assert.Equal(Enumerable.Range(-9, 19).Select(v => (decimal)v), values.OrderBy(v => v));
            Assert.Throws<GeneratorCollisionException>(() => generator.Generate(null));
        }

        [Fact]
        public void Number_with_precision_below_scale_gives_only_fractions_of_the_column_form()
        {
            // Precision 2 below scale 5 allows only two significant digits in the last two of five
            // decimal places, so the largest magnitude is 0.00099.
            var values = Take(Make("NUMBER", 2, 5), 300).Cast<decimal>().ToList();
            Assert.All(values, v =>
            {
                Assert.InRange(v, -0.00099m, 0.00099m);
                // Multiplying by 10^5 must give a whole number, for example 0.00037 gives 37; a
                // nonzero remainder mod 10 means the fifth decimal place is never zero, which also
                // excludes 0.
                decimal digits = v * 100000m;
                Assert.Equal(Math.Truncate(digits), digits);
                Assert.NotEqual(0m, digits % 10m);
            });
        }

        [Fact]
        public void Float_gives_whole_numbers_of_its_decimal_precision()
        {
            var generator = Make("FLOAT", 10, null);
            Assert.IsType<OracleFloatGenerator>(generator);
            // FLOAT(10) has a binary precision of 10, which comes to four decimal digits, so
            // values lie within ±9999 and are whole.
            Assert.Equal(4, ((IPrecisionScaleOptions)generator.Options).Precision);
            var values = Take(generator, 300).Cast<decimal>().ToList();
            Assert.All(values, v => Assert.InRange(v, -9999m, 9999m));
            Assert.All(values, v => Assert.Equal(Math.Truncate(v), v));
        }

        [Fact]
        public void Binary_float_and_binary_double_give_values_of_their_kind_within_their_range()
        {
            var floats = Take(Make("BINARY_FLOAT", null, null), 300);
            Assert.All(floats, v => Assert.IsType<float>(v));
            Assert.All(floats.Cast<float>(), v => Assert.InRange(v, -99999f, 99999f));
            // BINARY_FLOAT values stay within ±99999 and include at least one that is not whole.
            Assert.Contains(floats.Cast<float>(), v => v != Math.Truncate(v));

            var doubles = Take(Make("BINARY_DOUBLE", null, null), 300);
            Assert.All(doubles, v => Assert.IsType<double>(v));
            Assert.All(doubles.Cast<double>(), v =>
            {
                Assert.InRange(v, -999999999.999, 999999999.999);
                // BINARY_DOUBLE values have at most three decimals: rounding to three places must
                // leave each one unchanged.
                Assert.Equal(Math.Round(v, 3), v);
            });
        }

        [Fact]
        public void Invalid_option_values_give_the_validation_messages()
        {
            var options = (OracleDecimalGeneratorOptions)Make("NUMBER", 5, 2).Options;
            // Options built from NUMBER(5,2) pass validation with no messages.
            Assert.Empty(options.Validate());

            options.MinValue = 10;
            // Min above max yields exactly the one min-max message.
            options.MaxValue = 1;
            Assert.Equal(new[] { Devart.SytaTor.DataGeneratorSR.ValidationMinLessOrEqualToMax },
                options.Validate().Select(s => s.Message));

            options.MinValue = 1;
            options.MaxValue = 10;
            // After min and max are restored, a precision of 30 yields only the precision message,
            // formatted with the limit 26.
            options.Precision = 30;
            Assert.Equal(new[] { string.Format(Devart.SytaTor.DataGeneratorSR.ValidationThePrecisionCannonBeMoreThan, 26) },
                options.Validate().Select(s => s.Message));

            var real = (RealGeneratorOptions)Make("BINARY_FLOAT", null, null).Options;
            // A MaxValue of 1e9 is above the largest value these BINARY_FLOAT options allow.
            real.MaxValue = 1e9f;
            Assert.Equal(new[] { Devart.SytaTor.DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed },
                real.Validate().Select(s => s.Message));
        }

        [Theory]
        [InlineData("123.45", 5, 2, "123.45")]
        [InlineData("37", 2, 5, "0.00037")]
        [InlineData("-37", 2, 5, "-0.00037")]
        [InlineData("5", 5, -2, "500")]
        [InlineData("5", 5, null, "5")]
        [InlineData("123456", 5, 29, "0.0000000000000000000000001234")]
        public void PrecisionScaleHelper_applies_the_column_scale(string value, int? precision, int? scale, string expected)
        {
            decimal result = PrecisionScaleHelper.ApplyNativeScale(decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture), precision, scale);
            Assert.Equal(decimal.Parse(expected, System.Globalization.CultureInfo.InvariantCulture), result);
        }

        [Theory]
        [InlineData("NUMBER", 5, 2, 5, 2)]
        [InlineData("NUMBER", 2, 5, 2, 0)]
        [InlineData("NUMBER", null, null, 10, 0)]
        [InlineData("NUMBER", 24, -4, 22, 0)]
        [InlineData("BINARY_FLOAT", null, null, 7, 2)]
        public void PrecisionScaleHelper_gives_the_generation_precision_and_scale(string type, int? p, int? s, int precision, int scale)
        {
            int outPrecision, outScale;
            PrecisionScaleHelper.GetDefaultPrecisionAndScale(new DgColumnType(new DbColumnType(type, p, s, 0)), out outPrecision, out outScale);
            Assert.Equal(precision, outPrecision);
            Assert.Equal(scale, outScale);
        }
    }
}
