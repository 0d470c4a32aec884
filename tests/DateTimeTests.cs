/*
 * Checks the date, timestamp and interval generators for Oracle columns end to end. Make builds
 * the column, asks the registrator for its best generator, has the factory create the options,
 * applies the test's changes and only then creates the generator, so each test sees the generator
 * the program would pick. Tests then draw values and check ranges, fraction digits, fixed and
 * randomized parts, sequential steps with their wrap-around, uniqueness until a collision,
 * offsets, previews and validation messages, and they test YMInterval parsing and arithmetic.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.Oracle;
using DgRegistrationImpl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Values for DATE, TIMESTAMP and INTERVAL columns, made the way the program makes them: the
    /// registrator offers the generator for the column type, the factory makes its options from
    /// the column and the generator from the options.
    /// </summary>
    public class DateTimeTests
    {
        /// <summary>The best generator offered for a column of the type, with its options made by the factory.</summary>
        private static IGenerator Make(string type, int? precision, int? scale, Action<IGeneratorOptions> tune = null)
        {
            // The container comes from NumericTests.NewContainer, so these generators are resolved
            // with the same registrations as the numeric tests.
            var container = NumericTests.NewContainer();
            var registrator = (DgRegistrator)container.Resolve<IDgRegistrator>();
            var column = new DgColumn(new DgTable("EVENTS", "HR.EVENTS"),
                new DbColumn("AT", new DbColumnType(type, precision, scale, 0), true), true, true, false, false, null);
            Assert.True(registrator.HasRegisteredGenerators(column.DataType));
            // The first generator offered is the one the program would pick for column AT of
            // HR.EVENTS. The HasRegisteredGenerators assertion above makes a missing type fail
            // clearly, before First could throw on an empty list.
            Type generatorType = registrator.GetGenerators(column.DataType, column.Table.Name, column.Name).First();
            var factory = container.Resolve<IDgFactory>();
            var options = factory.CreateOptions(generatorType, column, new DgSettings());
            // tune runs before CreateGenerator, so the generator is built from the changed
            // options.
            tune?.Invoke(options);
            return factory.CreateGenerator(generatorType, options);
        }

        /// <summary>
        /// The casts require options that implement both IDateOptions and ITimeOptions. The date
        /// bounds and the time-of-day bounds are set as separate pairs, and the tests below check
        /// that a value's date and its time each fall within their own pair.
        /// </summary>
        private static void Dates(IGeneratorOptions o, DateTime min, DateTime max, TimeSpan minTime, TimeSpan maxTime)
        {
            ((IDateOptions)o).MinDate = min;
            ((IDateOptions)o).MaxDate = max;
            ((ITimeOptions)o).MinTime = minTime;
            ((ITimeOptions)o).MaxTime = maxTime;
        }

        private static readonly DateTime Jan1 = new DateTime(2020, 1, 1);

        [Fact]
        public void Date_and_timestamp_columns_get_values_within_the_date_and_time_range()
        {
            // Each type is checked for its generator and for values between 08:00 and 18:00 on the
            // ten days from Jan 1.
            foreach (var type in new[] { "DATE", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE", "TIMESTAMP WITH TIME ZONE" })
            {
                var generator = Make(type, null, 6, o => Dates(o, Jan1, Jan1.AddDays(9), new TimeSpan(8, 0, 0), new TimeSpan(18, 0, 0)));
                // The TIMESTAMP WITH TIME ZONE branch has to exclude LOCAL, because both time zone
                // type names end in " TIME ZONE".
                Assert.Equal(type == "DATE" ? "OracleDateGenerator" : type.EndsWith(" TIME ZONE") && !type.Contains("LOCAL")
                    ? "OracleTimestampTZGenerator" : type.Contains("LOCAL") ? "OracleTimestampLTZGenerator" : "OracleTimestampGenerator",
                    generator.GetType().Name);
                var values = Gen.Take<object>(generator, 400);
                if (type == "TIMESTAMP WITH TIME ZONE")
                {
                    // Seen from UTC, a clock time in zone z (-5..+5) lies up to five hours on either side.
                    Assert.All(values.Cast<DateTimeOffset>(), v => Assert.InRange(v.UtcDateTime,
                        Jan1.AddHours(8 - 5), Jan1.AddDays(9).AddHours(18 + 5)));
                    continue;
                }
                // For the other three types: all ten days appear, more than 390 of 400 values
                // differ, and only DATE has zero milliseconds throughout. With scale 6 the
                // timestamps must show some milliseconds.
                var dates = values.Cast<DateTime>().ToList();
                Assert.All(dates, v => Assert.InRange(v, Jan1.AddHours(8), Jan1.AddDays(9).AddHours(18)));
                Assert.Equal(10, dates.Select(v => v.Date).Distinct().Count());
                Assert.True(dates.Distinct().Count() > 390);
                Assert.Equal(type == "DATE", dates.All(v => v.Millisecond == 0));
            }
        }

        [Theory]
        [InlineData(0, 1000)]
        [InlineData(1, 100)]
        [InlineData(2, 10)]
        [InlineData(3, 1)]
        [InlineData(6, 1)]
        [InlineData(9, 1)]
        public void Timestamp_keeps_the_fraction_digits_of_its_column_up_to_milliseconds(int digits, int step)
        {
            // The options cap Scale at 3, so scale 6 or 9 gives one-millisecond steps. Two digits
            // give 10 ms steps, so 12:00:00.230 can occur but 12:00:00.235 cannot. With no range
            // set, values fall between 1970 and now.
            var generator = Make("TIMESTAMP", null, digits);
            Assert.Equal(Math.Min(digits, 3), ((IPrecisionScaleOptions)generator.Options).Scale);
            var values = Gen.Take<DateTime>(generator, 300);
            Assert.All(values, v => Assert.Equal(0, v.Ticks % (TimeSpan.TicksPerMillisecond * step)));
            Assert.Equal(digits > 0, values.Any(v => v.Millisecond != 0));
            Assert.All(values, v => Assert.InRange(v, new DateTime(1970, 1, 1), DateTime.Now));
        }

        [Fact]
        public void Fixed_parts_keep_their_minimum_and_the_randomized_ones_vary()
        {
            // With the time not randomized, every value keeps MinTime 10:20:30 and only the
            // fraction varies, from 100 to 199 ms. The date still covers all 31 days from Jan 1 to
            // Jan 31.
            var fixedTime = Gen.Take<DateTime>(Make("TIMESTAMP", null, 3, o =>
            {
                Dates(o, Jan1, Jan1.AddDays(30), new TimeSpan(10, 20, 30), new TimeSpan(11, 0, 0));
                var t = (OracleTimestampGeneratorOptions)o;
                t.IsRandomizeTime = false;
                t.MinFraction = 100;
                t.MaxFraction = 199;
            }), 300);
            // Taking the milliseconds off the time of day must leave exactly 10:20:30.
            Assert.All(fixedTime, v => Assert.Equal(new TimeSpan(10, 20, 30), v.TimeOfDay - TimeSpan.FromMilliseconds(v.Millisecond)));
            Assert.All(fixedTime, v => Assert.InRange(v.Millisecond, 100, 199));
            Assert.Equal(31, fixedTime.Select(v => v.Date).Distinct().Count());

            // With the date not randomized, DATE values stay on Jan 1 between 10:00 and 11:00.
            // More than 250 of 300 values differ, so the time is still random.
            var fixedDate = Gen.Take<DateTime>(Make("DATE", null, null, o =>
            {
                Dates(o, Jan1, Jan1.AddDays(30), new TimeSpan(10, 0, 0), new TimeSpan(11, 0, 0));
                ((OracleDateGeneratorOptions)o).IsRandomizeDate = false;
            }), 300);
            Assert.All(fixedDate, v => Assert.InRange(v, Jan1.AddHours(10), Jan1.AddHours(11)));
            Assert.True(fixedDate.Distinct().Count() > 250);
        }

        [Fact]
        public void Sequential_dates_step_by_the_increment_and_start_again_past_the_maximum()
        {
            Action<IGeneratorOptions> tune = o =>
            {
                // The maximum, day 4 at 07:00, stops the fourth step (day 4 at 07:30).
                Dates(o, Jan1, Jan1.AddDays(3), new TimeSpan(6, 0, 0), new TimeSpan(7, 0, 0));
                var d = (OracleDateGeneratorOptions)o;
                d.Increment = new TimeSpan(1, 0, 30, 0);
                d.ValueDistributionMode = ValueDistributionMode.SequentialValues;
            };
            // Steps from Jan 1 06:00 by one day and thirty minutes: Jan 2 06:30, Jan 3 07:00, then
            // back to the start.
            var start = Jan1.AddHours(6);
            Assert.Equal(new[] { start, start.AddHours(24.5), start.AddHours(49), start, start.AddHours(24.5) },
                Gen.Take<DateTime>(Make("DATE", null, null, tune), 5));

            // With Unique the sequence does not start over: after the three values, the fourth
            // draw throws GeneratorCollisionException.
            var unique = Make("DATE", null, null, o => { tune(o); ((OracleDateGeneratorOptions)o).Unique = true; });
            Gen.Take<DateTime>(unique, 3);
            Assert.Throws<GeneratorCollisionException>(() => unique.Generate(null));
        }

        [Fact]
        public void Unique_dates_never_repeat_until_the_range_is_used_up()
        {
            var generator = Make("DATE", null, null, o =>
            {
                // Twelve days, Jan 1 to Jan 12, with the time fixed at midnight leave exactly 12
                // possible values. So CanGenerateAll accepts 12 and refuses 13, the 12 draws give
                // every day once, and the 13th collides.
                Dates(o, Jan1, Jan1.AddDays(11), TimeSpan.Zero, TimeSpan.Zero);
                var d = (OracleDateGeneratorOptions)o;
                d.IsRandomizeTime = false;
                d.ValueDistributionMode = ValueDistributionMode.RandomUniqueValues;
            });
            Assert.True(generator.CanGenerateAll(12));
            Assert.False(generator.CanGenerateAll(13));
            Assert.Equal(Enumerable.Range(0, 12).Select(i => Jan1.AddDays(i)), Gen.Take<DateTime>(generator, 12).OrderBy(v => v));
            Assert.Throws<GeneratorCollisionException>(() => generator.Generate(null));
        }

        [Fact]
        public void Time_zone_timestamps_carry_offsets_of_the_zone_range_in_every_mode()
        {
            // With default options, offsets lie within -5..+5 hours, and at least 9 distinct
            // offsets must appear among 500 values.
            var random = Gen.Take<DateTimeOffset>(Make("TIMESTAMP WITH TIME ZONE", null, 3), 500);
            Assert.All(random, v => Assert.InRange(v.Offset, TimeSpan.FromHours(-5), TimeSpan.FromHours(5)));
            Assert.True(random.Select(v => v.Offset).Distinct().Count() >= 9);

            // Sequential unique values from Jan 1 to Jan 21 at 12:00 give 20 values on 20
            // different local dates. Because of its offset, each value lies within five hours of
            // 12:00 UTC either way.
            var sequence = Gen.Take<DateTimeOffset>(Make("TIMESTAMP WITH TIME ZONE", null, 3, o =>
            {
                Dates(o, Jan1, Jan1.AddDays(20), new TimeSpan(12, 0, 0), new TimeSpan(12, 0, 0));
                var t = (OracleTimestampTZGeneratorOptions)o;
                t.ValueDistributionMode = ValueDistributionMode.SequentialValues;
                t.Unique = true;
            }), 20);
            Assert.All(sequence, v => Assert.InRange(v.Offset, TimeSpan.FromHours(-5), TimeSpan.FromHours(5)));
            Assert.All(sequence, v => Assert.InRange(v.UtcDateTime, Jan1.AddHours(7), Jan1.AddDays(20).AddHours(17)));
            Assert.Equal(20, sequence.Select(v => v.Date).Distinct().Count());
        }

        [Fact]
        public void Time_zone_preview_shows_day_first_with_milliseconds_and_offset_and_passes_nulls()
        {
            var generator = Make("TIMESTAMP WITH TIME ZONE", null, 3);
            // The preview's values are strings such as 02/01/2020 03:04:05.000 +02:00, day first,
            // and ParseExact throws if the text does not match that pattern.
            var preview = Preview(generator);
            Assert.Equal(typeof(string), preview.GeneratedType);
            var text = (string)preview.Generate(null);
            DateTimeOffset.ParseExact(text, "dd/MM/yyyy HH:mm:ss.fff zzz", CultureInfo.InvariantCulture);
            Assert.Matches(@"^\d\d/\d\d/\d{4} \d\d:\d\d:\d\d\.\d{3} [+-]\d\d:00$", text);

            // AllowNulls with NullProportion 100 has the underlying generator give DBNull, and the
            // preview passes it through rather than formatting it.
            var nulls = Preview(Make("TIMESTAMP WITH TIME ZONE", null, 3, o =>
            {
                ((INullableOptions)o).AllowNulls = true;
                ((INullableOptions)o).NullProportion = 100;
            }));
            Assert.Same(DBNull.Value, nulls.Generate(null));
        }

        [Fact]
        public void A_time_zone_range_set_as_values_reads_back_and_bounds_the_values_in_its_zone()
        {
            // Bounds of 10:00:00.250 to 12:30:00.750 at +03:00, set through IMinMaxValueOptions,
            // must read back as the same values.
            var from = new DateTimeOffset(2020, 1, 1, 10, 0, 0, 250, TimeSpan.FromHours(3));
            var to = new DateTimeOffset(2020, 1, 1, 12, 30, 0, 750, TimeSpan.FromHours(3));
            Action<IGeneratorOptions> range = o => { ((IMinMaxValueOptions)o).MinValue = from; ((IMinMaxValueOptions)o).MaxValue = to; };
            var options = (IMinMaxValueOptions)Make("TIMESTAMP WITH TIME ZONE", null, 3, range).Options;
            Assert.Equal(new object[] { from, to }, new[] { options.MinValue, options.MaxValue });
            // Drawn values keep the +03:00 offset of the bounds and stay between them.
            var values = Gen.Take<DateTimeOffset>(Make("TIMESTAMP WITH TIME ZONE", null, 3, range), 200);
            Assert.All(values, v => { Assert.Equal(TimeSpan.FromHours(3), v.Offset); Assert.InRange(v, from, to); });
            Assert.True(values.Distinct().Count() > 100);
            var first = Make("TIMESTAMP WITH TIME ZONE", null, 3, o =>
            {
                range(o);
                ((OracleTimestampTZGeneratorOptions)o).ValueDistributionMode = ValueDistributionMode.SequentialValues;
            }).Generate(null);
            // The round-trip "o" text is compared because DateTimeOffset equality only compares
            // instants. The first sequential value must match the minimum in offset and
            // milliseconds too.
            Assert.Equal(from.ToString("o"), ((DateTimeOffset)first).ToString("o"));
        }

        private static IGenerator Preview(IGenerator generator)
        {
            // Single throws unless the generator type, counting inherited attributes, carries
            // exactly one DgPreviewGeneratorAttribute. The preview type is created with the
            // generator as its only constructor argument.
            var attribute = (DgPreviewGeneratorAttribute)generator.GetType().GetCustomAttributes(typeof(DgPreviewGeneratorAttribute), true).Single();
            return (IGenerator)Activator.CreateInstance(attribute.PreviewGenerator, generator);
        }

        [Fact]
        public void Min_above_max_gives_the_validation_message()
        {
            // For each type the default options validate clean, and each bad pair of bounds gives
            // exactly the one min-not-above-max message.
            string minMax = DataGeneratorSR.ValidationMinLessOrEqualToMax;
            foreach (var type in new[] { "DATE", "TIMESTAMP", "TIMESTAMP WITH TIME ZONE" })
            {
                var options = (Devart.SytaTor.DataGeneration.Options.GeneratorOptions)Make(type, null, 3).Options;
                Assert.Empty(options.Validate());
                // The minimum date, Jan 2, lies after the maximum date, Jan 1.
                Dates(options, Jan1.AddDays(1), Jan1, TimeSpan.Zero, TimeSpan.Zero);
                Assert.Equal(new[] { minMax }, options.Validate().Select(s => s.Message));
                // On one day only the time bounds can cross.
                Dates(options, Jan1, Jan1, new TimeSpan(10, 0, 0), new TimeSpan(9, 0, 0));
                Assert.Equal(new[] { minMax }, options.Validate().Select(s => s.Message));
                // Across days a later minimum time is fine.
                Dates(options, Jan1, Jan1.AddDays(1), new TimeSpan(10, 0, 0), new TimeSpan(9, 0, 0));
                Assert.Empty(options.Validate());
            }
            // Time zone bounds are checked the same way: +4 as the minimum zone and -4 as the
            // maximum give the same message.
            var tz = (OracleTimestampTZGeneratorOptions)Make("TIMESTAMP WITH TIME ZONE", null, 3).Options;
            tz.MinTimeZone = 4;
            tz.MaxTimeZone = -4;
            Assert.Equal(new[] { minMax }, tz.Validate().Select(s => s.Message));
        }

        [Fact]
        public void Day_to_second_intervals_stay_in_range_and_show_as_days_and_time()
        {
            // Day precision 2 and scale 3 give a largest value of 99 days 23:59:59.999, and
            // default values spread from zero to it over more than 50 different days. Some
            // millisecond parts not divisible by 10 show that all three fraction digits are used.
            var generator = Make("INTERVAL DAY TO SECOND", 2, 3);
            Assert.IsType<OracleDSIntervalGenerator>(generator);
            var options = (DSIntervalGeneratorOptions)generator.Options;
            Assert.Equal(new TimeSpan(99, 23, 59, 59, 999), options.MaxAllowedValue);
            var values = Gen.Take<TimeSpan>(generator, 400);
            Assert.All(values, v => Assert.InRange(v, TimeSpan.Zero, new TimeSpan(99, 23, 59, 59, 999)));
            Assert.True(values.Select(v => v.Days).Distinct().Count() > 50);
            Assert.Contains(values, v => v.Milliseconds % 10 != 0);

            // The preview shows two-digit days, and days -9..-1 give a leading minus and a
            // zero-padded day such as -05.
            var preview = Preview(generator);
            Assert.Matches(@"^\d\d\.\d\d:\d\d:\d\d\.\d{3}$", (string)preview.Generate(null));
            var negative = Preview(Make("INTERVAL DAY TO SECOND", 2, 3, o =>
            {
                var d = (DSIntervalGeneratorOptions)o;
                d.MinDay = -9;
                d.MaxDay = -1;
            }));
            Assert.Matches(@"^-0\d\.\d\d:\d\d:\d\d\.\d{3}$", (string)negative.Generate(null));
        }

        [Theory]
        [InlineData(1, 100)]
        [InlineData(2, 10)]
        [InlineData(0, 1000)]
        public void Interval_fraction_follows_the_column_scale(int scale, int step)
        {
            // Scale 0 turns fraction randomizing off and gives whole seconds; scale 1 gives steps
            // of 100 ms and scale 2 of 10 ms.
            var options = (DSIntervalGeneratorOptions)Make("INTERVAL DAY TO SECOND", 2, scale).Options;
            Assert.Equal(scale > 0, options.IsRandomizeFraction);
            var values = Gen.Take<TimeSpan>(Make("INTERVAL DAY TO SECOND", 2, scale), 300);
            Assert.All(values, v => Assert.Equal(0, v.Milliseconds % step));
            Assert.Equal(scale > 0, values.Any(v => v.Milliseconds != 0));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Negative_intervals_keep_one_sign_in_every_part(bool unique)
        {
            // Unique: days -5..-1 with 1000 fractions each, from -5.03:00:00.500 to -1.03:00:00.000.
            var generator = Make("INTERVAL DAY TO SECOND", 2, 3, o =>
            {
                var d = (DSIntervalGeneratorOptions)o;
                // MinValue is -5.03:00:00.500 and MaxValue -1.02:00:00; with the time not
                // randomized, every value has -3 hours.
                d.MinValue = new TimeSpan(-5, -3, 0, 0, -500);
                d.MaxValue = new TimeSpan(-1, -2, 0, 0);
                d.IsRandomizeTime = false;
                d.Unique = unique;
            });
            // Unique takes all 4501 values. Day -5 allows fractions .000 to .500 (501 values), and
            // days -4 to -1 allow 1000 each, so 501 + 4000 = 4501, and the next draw collides.
            var values = Gen.Take<TimeSpan>(generator, unique ? 4501 : 300);
            Assert.All(values, v =>
            {
                Assert.InRange(v, new TimeSpan(-5, -3, 0, 0, -999), new TimeSpan(-1, -2, 0, 0));
                // Every component of a negative value must be zero or negative, so a value is
                // never negative days plus a positive time.
                Assert.True(v.Days <= 0 && v.Hours <= 0 && v.Minutes <= 0 && v.Seconds <= 0 && v.Milliseconds <= 0, v.ToString());
                Assert.Equal(-3, v.Hours);
            });
            if (!unique)
                return;
            Assert.Equal(4501, values.Distinct().Count());
            Assert.Throws<GeneratorCollisionException>(() => generator.Generate(null));
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(2, true)]
        [InlineData(3, true)]
        [InlineData(1, false)]
        [InlineData(2, false)]
        public void Unique_intervals_give_every_fraction_of_the_scale_once(int scale, bool days)
        {
            // Days 0..2 (or day 0 alone) at 01:00:00, fractions 0..10^scale-1 read as tenths, hundredths...
            var generator = Make("INTERVAL DAY TO SECOND", 2, scale, o =>
            {
                var d = (DSIntervalGeneratorOptions)o;
                d.MinTime = d.MaxTime = new TimeSpan(1, 0, 0);
                d.MaxDay = 2;
                d.IsRandomizeTime = false;
                d.IsRandomizeDay = days;
                d.Unique = true;
            });
            // units is 10^scale and count is the size of the whole set, e.g. scale 2 with days
            // gives 3 * 100 = 300. Value i is day i / units at 01:00 plus (i % units) * 1000 /
            // units ms, so i = 205 is day 2, 01:00:00.050. The sorted draws must match this list
            // exactly, each value once.
            int units = (int)Math.Pow(10, scale), count = (days ? 3 : 1) * units;
            Assert.Equal(Enumerable.Range(0, count).Select(i => new TimeSpan(i / units, 1, 0, 0, i % units * 1000 / units)),
                Gen.Take<TimeSpan>(generator, count).OrderBy(v => v));
        }

        [Theory]
        [InlineData(1, -3)]
        [InlineData(3, -3)]
        [InlineData(2, 0)]
        [InlineData(3, 0)]
        public void Negative_interval_bounds_with_a_fraction_read_back_as_set(int scale, int days)
        {
            // Days -3 give -3.04:05:06.200 to -3.01:00:00.200, and days 0 give -04:05:06.200 to
            // -01:00:00.200, a negative time with no day part. The bounds read back unchanged and
            // pass validation, and with fraction randomizing off every value keeps -200 ms.
            TimeSpan min = new TimeSpan(days, -4, -5, -6, -200), max = new TimeSpan(days, -1, 0, 0, -200);
            var generator = Make("INTERVAL DAY TO SECOND", 2, scale, o =>
            {
                var d = (DSIntervalGeneratorOptions)o;
                d.MinValue = min;
                d.MaxValue = max;
                d.IsRandomizeFraction = false;
            });
            var options = (DSIntervalGeneratorOptions)generator.Options;
            Assert.Equal(new object[] { min, max }, new[] { options.MinValue, options.MaxValue });
            Assert.Empty(options.Validate());
            Assert.All(Gen.Take<TimeSpan>(generator, 200), v => Assert.True(v >= min && v <= max && v.Hours < 0 && v.Milliseconds == -200, v.ToString()));
        }

        [Fact]
        public void Randomizing_the_time_of_a_negative_interval_puts_its_fraction_bounds_in_order()
        {
            var options = Make("INTERVAL DAY TO SECOND", 2, 3, o =>
            {
                var d = (DSIntervalGeneratorOptions)o;
                d.MinDay = -5;
                d.IsRandomizeDay = d.IsRandomizeTime = false;
                d.MinFraction = 800;
                d.MaxFraction = 200;
            }).Options;
            // Given a fixed negative interval at day -5 and told to randomize the time, the
            // distribution view model returns the fraction bounds as 200 to 800 instead of 800 to
            // 200.
            var model = new DateTimeDistribution.DateTimeDistributionOptionsViewModel(options) { IsRandomizeTime = true };
            Assert.Equal(new[] { 200m, 800m }, new[] { model.MinFraction, model.MaxFraction });
        }

        [Fact]
        public void Interval_sequences_stop_at_the_maximum()
        {
            Action<IGeneratorOptions> ds = o =>
            {
                var d = (DSIntervalGeneratorOptions)o;
                d.MinValue = new TimeSpan(1, 0, 0, 0);
                d.MaxValue = new TimeSpan(3, 12, 0, 0);
                d.IsRandomizeFraction = false;
                d.ValueDistributionMode = ValueDistributionMode.SequentialValues;
            };
            // From 1 day to 3.5 days in whole seconds the steps are 1, 2 and 3 days. A fourth step
            // of 4 days would pass 3.5, so the fourth value is 1 day again; with Unique it throws
            // instead.
            Assert.Equal(new[] { 1, 2, 3, 1 }.Select(v => TimeSpan.FromDays(v)), Gen.Take<TimeSpan>(Make("INTERVAL DAY TO SECOND", 2, 0, ds), 4));
            var unique = Make("INTERVAL DAY TO SECOND", 2, 0, o => { ds(o); ((DSIntervalGeneratorOptions)o).Unique = true; });
            Gen.Take<TimeSpan>(unique, 3);
            Assert.Throws<GeneratorCollisionException>(() => unique.Generate(null));

            // Two-month steps from +1-10 give +2-0 and +2-2. The next step, +2-4, would pass +2-3,
            // so the sequence restarts at +1-10, and ToString writes the month without padding.
            var ym = Make("INTERVAL YEAR TO MONTH", 2, null, o =>
            {
                var y = (YMIntervalGeneratorOptions)o;
                y.MinValue = new YMInterval(1, 10);
                y.MaxValue = new YMInterval(2, 3);
                y.Increment = new YMInterval(0, 2);
                y.ValueDistributionMode = ValueDistributionMode.SequentialValues;
            });
            Assert.Equal("+1-10 +2-0 +2-2 +1-10", string.Join(" ", Gen.Take<YMInterval>(ym, 4)));
        }

        [Fact]
        public void Year_to_month_intervals_stay_in_range_and_unique_ones_never_repeat()
        {
            // Year precision 1 limits the default range to 0-0 through 9-11, and months never
            // exceed 11.
            var generator = Make("INTERVAL YEAR TO MONTH", 1, null);
            Assert.IsType<OracleYMIntervalGenerator>(generator);
            var values = Gen.Take<YMInterval>(generator, 300);
            Assert.All(values, v => Assert.True(v >= new YMInterval(0, 0) && v <= new YMInterval(9, 11) && v.Month <= 11, v.ToString()));
            Assert.True(values.Distinct().Count() > 80);

            var unique = Make("INTERVAL YEAR TO MONTH", 1, null, o =>
            {
                var y = (YMIntervalGeneratorOptions)o;
                y.MinValue = new YMInterval(3, 6);
                y.MaxValue = new YMInterval(4, 5);
                y.Unique = true;
            });
            // 3-6 to 4-5 covers months 42 through 53, counted as Year * 12 + Month, and each of
            // the twelve values is drawn once. The thirteenth draw throws an
            // InvalidOperationException, or a subclass, with CollisionErrorMessage.
            Assert.Equal(Enumerable.Range(42, 12), Gen.Take<YMInterval>(unique, 12).Select(v => v.Year * 12 + v.Month).OrderBy(v => v));
            Assert.Equal(DataGeneratorSR.CollisionErrorMessage, Assert.ThrowsAny<InvalidOperationException>(() => unique.Generate(null)).Message);
        }

        [Fact]
        public void Year_to_month_options_made_without_a_column_allow_steps_up_to_99_years_11_months()
        {
            // With no column to bound them, the default options allow an increment of up to 99-11.
            Assert.Equal(new YMInterval(99, 11), new YMIntervalGeneratorOptions().MaxIncrement);
        }

        [Theory]
        [InlineData("+2-5", 2, 5)]
        [InlineData(" -2-5 ", -2, 5)]
        [InlineData("0-11", 0, 11)]
        public void Year_to_month_intervals_parse_and_format(string text, int year, int month)
        {
            YMInterval value;
            Assert.True(YMInterval.TryParse(text, out value));
            Assert.Equal(new YMInterval(year, month), value);
            // ToString writes a leading + for zero or positive values and keeps the - for negative
            // ones. A negative value carries its sign on the year, so -2-5 is YMInterval(-2, 5).
            Assert.Equal(text.Trim().StartsWith("-") ? text.Trim() : "+" + text.Trim().TrimStart('+'), value.ToString());
        }

        [Fact]
        public void Year_to_month_arithmetic_compares_carries_and_finds_the_midpoint()
        {
            YMInterval value;
            // Parsing rejects words and more than two parts.
            Assert.False(YMInterval.TryParse("2 years", out value));
            Assert.False(YMInterval.TryParse("1-2-3-4", out value));
            // Months carry and borrow across years: 1-8 + 0-7 is 1-15, which is 2-3, and
            // subtracting 0-7 goes back.
            Assert.Equal(new YMInterval(2, 3), new YMInterval(1, 8) + new YMInterval(0, 7));
            Assert.Equal(new YMInterval(1, 8), new YMInterval(2, 3) - new YMInterval(0, 7));
            Assert.True(new YMInterval(1, 11) < new YMInterval(2, 0));
            Assert.True(new YMInterval(-1, 0) < new YMInterval(0, 1));
            Assert.Equal(-1, new YMInterval(1, 2).CompareTo(new YMInterval(1, 3)));
            Assert.Equal(0, new YMInterval(1, 2).CompareTo(new YMInterval(1, 2)));
            // The midpoint is taken in months: 1-2 is 14 months, 2-4 is 28, and halfway is 21
            // months, or 1-9.
            Assert.Equal(new YMInterval(1, 9), new YMIntervalDataAlgebra().GetMiddlePoint(new YMInterval(1, 2), new YMInterval(2, 4)));
        }

        [Fact]
        public void Out_of_range_interval_options_give_the_validation_messages()
        {
            // Each step below breaks one bound and repairs the previous one, so Validate returns
            // exactly one message each time. Scale 2 allows fractions up to 99, day precision 2
            // allows days up to 99, and MinDay above MaxDay gives the general min/max message.
            var ds = (DSIntervalGeneratorOptions)Make("INTERVAL DAY TO SECOND", 2, 2).Options;
            Assert.Empty(ds.Validate());
            ds.MaxFraction = 500;
            Assert.Equal(new[] { string.Format(OracleDataGeneratorSR.ValidationMaxCannotBeMoreThan, OracleDataGeneratorSR.ValidationFractionProperty, 99) },
                ds.Validate().Select(s => s.Message));
            ds.MaxFraction = 50;
            ds.MaxDay = 100;
            Assert.Equal(new[] { DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed }, ds.Validate().Select(s => s.Message));
            ds.MaxDay = 1;
            ds.MinDay = 2;
            Assert.Equal(new[] { DataGeneratorSR.ValidationMinLessOrEqualToMax }, ds.Validate().Select(s => s.Message));

            var ym = (YMIntervalGeneratorOptions)Make("INTERVAL YEAR TO MONTH", 2, null).Options;
            Assert.Empty(ym.Validate());
            // Months stop at 11. MaxMonth is then set back to 0, and a minimum year above the
            // maximum gives the min/max message.
            ym.MaxMonth = 12;
            Assert.Equal(new[] { string.Format(OracleDataGeneratorSR.ValidationMaxCannotBeMoreThan, OracleDataGeneratorSR.ValidationMonthProperty, 11) },
                ym.Validate().Select(s => s.Message));
            ym.MaxMonth = 0;
            ym.MinYear = 5;
            ym.MaxYear = 4;
            Assert.Equal(new[] { DataGeneratorSR.ValidationMinLessOrEqualToMax }, ym.Validate().Select(s => s.Message));
        }
    }
}
