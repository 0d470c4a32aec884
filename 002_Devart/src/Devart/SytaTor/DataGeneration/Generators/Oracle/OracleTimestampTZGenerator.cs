/*
 * Produces Oracle TIMESTAMP WITH TIME ZONE values as DateTimeOffset. It takes the date and time
 * from the base DateTimeGenerator and pairs that clock time with a whole-hour zone offset, either
 * fixed at MinTimeZone or drawn from MinTimeZone to MaxTimeZone. When the range type is
 * GeneratorRange, the constructor turns the configured bounds into minValue and maxValue. Random
 * results then fall back to minValue when they leave that range, except in unique mode. Sequential
 * values step from LastGeneratedValue by the increment, and a value outside minValue and maxValue
 * counts as overflow.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.Oracle;
using TimestampPreviewGenerators;

namespace Devart.SytaTor.DataGeneration.Generators.Oracle
{
    [DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
    [DgInfo(
        IsBaseGenerator = true,
        Name = "GeneratorNameTimestampTZ",
        Description = "GeneratorDescriptionTimestampTZ",
        ResourceSource = typeof(OracleDataGeneratorSR)
    )]
    [DgOptionsType(typeof(OracleTimestampTZGeneratorOptions))]
    [DgPreviewGenerator(typeof(TimestampTzStringGenerator))]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 1)]
    [Guid("b7f4beb8-8508-42dc-98bb-e40523bb8de8")]
    public class OracleTimestampTZGenerator : DateTimeGenerator
    {
        #region Constructor

        /// <summary>
        /// Bounds are converted only when time-zone options exist and the range type is
        /// GeneratorRange; otherwise minValue and maxValue keep the default DateTimeOffset.
        /// </summary>
        public OracleTimestampTZGenerator(Interfaces.IGeneratorOptions options)
            : base(options)
        {
            if (timeZoneOptions != null && dateTimeRangeOptions.DateTimeRange == DateTimeRangeType.GeneratorRange)
            {
                // The stored bound is a time in its zone, so a minimum of 10:00 with zone +3 is
                // 07:00 UTC, kept with its +03:00 offset.
                minValue = ConvertUtcDateTime(minDateTime, timeZoneOptions.MinTimeZone);
                // Each bound carries its own zone, so the lower and upper limits can have
                // different offsets.
                maxValue = ConvertUtcDateTime(maxDateTime, timeZoneOptions.MaxTimeZone);
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Wraps the base random DateTime in a DateTimeOffset with a zone from GetRandomTimeZone;
        /// how a failed pairing or an out-of-range value is handled depends on the range type.
        /// </summary>
        protected override object GenerateNextRandom(IDgContext context)
        {
            var value = base.GenerateNextRandom(context);

            // A null produced by the base generator is passed through unchanged, without a zone.
            if (value is DBNull)
                return value;

            var valueDateTime = Convert.ToDateTime(value);
            // TryCreateDateTimeOffset returns a nullable, and it has no value when this clock time
            // cannot be paired with the chosen offset.
            var valueDateTimeOffset = valueDateTime.TryCreateDateTimeOffset(GetRandomTimeZone());
            // Outside GeneratorRange no bounds are applied, and a failed pairing is retried with
            // offset 0.
            if (dateTimeRangeOptions.DateTimeRange != DateTimeRangeType.GeneratorRange)
            {
                return (valueDateTimeOffset.HasValue
                               ? valueDateTimeOffset.Value
                               : valueDateTime.TryCreateDateTimeOffset(0).Value);
            }
            
            // Within GeneratorRange a failed pairing yields minValue instead of a zero-offset
            // value.
            var result = (valueDateTimeOffset.HasValue ? valueDateTimeOffset.Value : minValue);

            // Out-of-range results become minValue except in unique mode, where they are returned
            // as they are.
            if (!IsUniqueMode && !result.IsBetween(minValue, maxValue))
                result = minValue;

            return result;
        }

        protected override bool IsMinMaxEquivalent(out object value)
        {
            value = minValue;
            // The value handed back is always minValue; the result is false for any non-generator
            // range when range options exist, otherwise it compares the raw bounds minDateTime and
            // maxDateTime.
            return dateTimeRangeOptions != null && dateTimeRangeOptions.DateTimeRange != DateTimeRangeType.GeneratorRange ? false : minDateTime == maxDateTime;
        }

        protected override object GetDefaultSequentialValue()
        {
            return minValue;
        }

        protected override object TryGenerateNextSequential()
        {
            // LastGeneratedValue must hold a DateTimeOffset, since the cast fails on any other
            // boxed type.
            var prevValue = (DateTimeOffset) LastGeneratedValue;
            var newGeneratedValue = prevValue + (TimeSpan) incrementOptions.Increment;

            // The clock time of the stepped value is kept and paired with a newly chosen zone, so
            // 10:00 +03:00 plus one hour becomes 11:00 at whatever offset is picked, for example
            // 11:00 +05:00.
            var valueDateTimeOffset = newGeneratedValue.DateTime.TryCreateDateTimeOffset(GetRandomTimeZone());

            // When the pairing fails, the previous value is repeated instead of advancing.
            if (!valueDateTimeOffset.HasValue)
                return LastGeneratedValue;

            // Milliseconds are reset to those of minValue, or to a random fraction when
            // randomizing is on.
            var fraction = minValue.Millisecond;
            if (IsRandomizeFraction)
                fraction = GetRandomizedFraction();

            return valueDateTimeOffset.Value.SetMilliseconds(fraction);
        }

        protected override bool IsSequentialOverflowed(object newGeneratedValue)
        {
            // Overflow means the candidate lies outside the inclusive minValue to maxValue range.
            return !newGeneratedValue.IsBetween<object>(minValue, maxValue);
        }

        #region Helper

        private int GetRandomTimeZone()
        {
            // Without zone randomizing every value gets MinTimeZone.
            if (!timeZoneOptions.IsRandomizeZone)
                return timeZoneOptions.MinTimeZone;

            // Random.Next excludes its upper bound, so one more lets MaxTimeZone itself be chosen.
            return Random.Next(timeZoneOptions.MinTimeZone, timeZoneOptions.MaxTimeZone + 1);
        }

        /// <summary>
        /// Reads the clock fields of dateTime as UTC, subtracts the offset and re-expresses the
        /// instant at that offset, so the returned value shows the original clock time.
        /// </summary>
        private DateTimeOffset ConvertUtcDateTime(DateTime dateTime, int zoneOffset)
        {
            var timeSpan = new TimeSpan(zoneOffset,0,0);

            // Only fields down to milliseconds are copied, so any sub-millisecond ticks of the
            // bound are dropped.
            var newDateTime = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day, dateTime.Hour, dateTime.Minute, dateTime.Second, dateTime.Millisecond, DateTimeKind.Utc);
            newDateTime -= timeSpan;
            return new DateTimeOffset(newDateTime).ToOffset(timeSpan);
        }
        #endregion

        /// <summary>
        /// minValue and maxValue are shared by the random path, the sequential path and the
        /// overflow test.
        /// </summary>
        protected DateTimeOffset minValue;
        protected DateTimeOffset maxValue;

        #endregion

    }
}
