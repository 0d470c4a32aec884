/*
 * Checks which generators the registrator offers for a column type and name, going by their
 * attributes and priorities. It also checks how AllowNulls and NullProportion shape nulls, that a
 * seed fixes the sequence, and that UniqueRandom hands out each value of its range once. The
 * nested generator classes are found when this test assembly is registered.
 */
using System;
using System.IO;
using System.Linq;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Randomizers;
using Devart.SytaTor.DbObjects;
using DgRegistrationImpl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Rules of the data-generation core the numeric jobs rest on: the registrator's choice of
    /// generators, nulls, seeds and unique draws.
    /// </summary>
    public class CoreTests
    {
        // Generators of this test assembly, registered like a custom generators assembly.
        [DgGeneratedType("CORE_TEST_TYPE")]
        [DgOptionsType(typeof(DecimalGeneratorOptions))]
        [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
        public class CoreTestBaseGenerator : DecimalGenerator
        {
            /// <summary>
            /// Generated type CORE_TEST_TYPE with DecimalGeneratorOptions, matching any table and
            /// column at priority 0; all behaviour comes from DecimalGenerator.
            /// </summary>
            public CoreTestBaseGenerator(IGeneratorOptions options) : base(options) { }
        }

        // No attributes of its own: offered through the inherited ones.
        public class CoreTestInheritingGenerator : CoreTestBaseGenerator
        {
            public CoreTestInheritingGenerator(IGeneratorOptions options) : base(options) { }
        }

        /// <summary>
        /// Priority 5 for columns matching CODE or ID puts it ahead of the priority-0 generators
        /// for those columns.
        /// </summary>
        [DgMatchPattern(Table = ".*", Column = "CODE|ID", Priority = 5)]
        public class CoreTestCodeGenerator : CoreTestBaseGenerator
        {
            public CoreTestCodeGenerator(IGeneratorOptions options) : base(options) { }
        }

        /// <summary>
        /// Inherits the attributes that make its base offered, yet DgRegisterIgnore keeps it out of
        /// every list the test reads.
        /// </summary>
        [DgRegisterIgnore]
        public class CoreTestIgnoredGenerator : CoreTestBaseGenerator
        {
            public CoreTestIgnoredGenerator(IGeneratorOptions options) : base(options) { }
        }

        private static DgColumnType Type(string name)
        {
            return new DgColumnType(new DbColumnType(name, 5, 0, 0));
        }

        [Fact]
        public void Registrator_offers_inherited_generators_by_priority_and_skips_ignored_ones()
        {
            var registrator = new DgRegistrator();
            // Nothing of CORE_TEST_TYPE is known before Register, and registering a folder that
            // does not exist must not throw.
            Assert.False(registrator.HasRegisteredGenerators(Type("CORE_TEST_TYPE")));
            registrator.Register(typeof(CoreTests).Assembly);
            registrator.Register(Path.Combine(Path.GetTempPath(), "no-such-generators-folder"));

            // The type lookup ignores case and a precision suffix: "core_test_type(5)" finds the
            // generators of CORE_TEST_TYPE.
            Assert.True(registrator.HasRegisteredGenerators(Type("core_test_type(5)")));
            // Without table and column all three registered generators are offered and the ignored
            // one is not. Both sides are sorted by name because their order is not what is checked
            // here.
            Assert.Equal(new[] { typeof(CoreTestCodeGenerator), typeof(CoreTestBaseGenerator), typeof(CoreTestInheritingGenerator) }
                .OrderBy(t => t.Name), registrator.GetGenerators(Type("CORE_TEST_TYPE")).OrderBy(t => t.Name));
            // Column "code" matches CODE|ID despite its case, so the priority-5 generator comes
            // first. "NAME" does not match, and the base class comes before the inheriting one at
            // the same priority.
            Assert.Equal(typeof(CoreTestCodeGenerator), registrator.GetGenerators(Type("CORE_TEST_TYPE"), "T", "code")[0]);
            Assert.Equal(typeof(CoreTestBaseGenerator), registrator.GetGenerators(Type("CORE_TEST_TYPE"), "T", "NAME")[0]);
        }

        [Fact]
        public void Module_generators_are_offered_for_their_oracle_types_with_the_priority_one_generator_first()
        {
            var registrator = (DgRegistrator)NumericTests.NewContainer().Resolve<IDgRegistrator>();
            Assert.False(registrator.HasRegisteredGenerators(Type("NO_SUCH_TYPE")));
            Assert.Equal("OracleNumericGenerator", registrator.GetGenerators(Type("NUMBER"))[0].Name);
            Assert.Equal("OracleBinaryDoubleGenerator", registrator.GetGenerators(Type("BINARY_DOUBLE"))[0].Name);
        }

        [Theory]
        [InlineData(false, 50, 0, 0)]
        [InlineData(true, 0, 0, 0)]
        [InlineData(true, 30, 240, 360)]
        public void Nulls_follow_allow_nulls_and_the_proportion(bool allowNulls, int proportion, int least, int most)
        {
            // With AllowNulls false, a proportion of 50 gives no nulls. With true, 30 percent of
            // 1000 draws is 300, and the range 240..360 allows 60 either way.
            var generator = NumericTests.Make("NUMBER", 5, 0, o =>
            {
                ((NumericGeneratorOptions)o).AllowNulls = allowNulls;
                ((NumericGeneratorOptions)o).NullProportion = proportion;
            });
            int nulls = Enumerable.Range(0, 1000).Count(_ => generator.Generate(null) is DBNull);
            Assert.InRange(nulls, least, most);
        }

        [Fact]
        public void The_same_seed_gives_the_same_values()
        {
            // Each run makes a new generator with the seed and takes 50 values; equal seeds must
            // give equal arrays, and seeds 7 and 8 different ones.
            Func<int, decimal[]> run = seed =>
            {
                var generator = NumericTests.Make("NUMBER", 9, 2, o => ((NumericGeneratorOptions)o).SeedValue = seed);
                return Enumerable.Range(0, 50).Select(_ => (decimal)generator.Generate(null)).ToArray();
            };
            Assert.Equal(run(7), run(7));
            Assert.NotEqual(run(7), run(8));
        }

        [Fact]
        public void Unique_random_hands_out_each_value_of_a_wide_range_once()
        {
            var random = new Randomizer(1);
            // From -0.05 to 0.05 at two decimal places there are exactly 11 values (-0.05, -0.04
            // ... 0.05). After 11 draws each has come once and CanGenerateNext is false.
            var unique = new UniqueRandom<decimal>(random, -0.05m, 0.05m, 2);
            var values = Enumerable.Range(0, 11).Select(_ => unique.Next()).ToList();
            Assert.Equal(Enumerable.Range(-5, 11).Select(v => v / 100m), values.OrderBy(v => v));
            Assert.False(unique.CanGenerateNext);

            // The range spans the whole long type, and a thousand draws from it must all differ.
            var wide = new UniqueRandom<long>(random, long.MinValue, long.MaxValue);
            Assert.Equal(1000, Enumerable.Range(0, 1000).Select(_ => wide.Next()).Distinct().Count());
        }
    }
}
