using System;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Generates DateTime values within the range its options give through IDateOptions,
    /// ITimeOptions and ITimeFractionOptions. Each part (date, time of day, fraction of a second)
    /// is either randomized or fixed at its minimum. The fraction keeps the digits its options
    /// allow (at most milliseconds) and only when the time precision is
    /// <see cref="TimePrecision.Local"/>; otherwise values are whole seconds.
    /// </summary>
    /// <remarks>
    /// With the time randomized, the range is continuous from the minimum date and time to the
    /// maximum ones, so across several days any order of the time bounds is valid; the fraction,
    /// when randomized too, continues it. With the time fixed, a random day (or the minimum day)
    /// gets the minimum time and a fraction drawn between its own bounds. Sequential values start
    /// at the minimum and step by the increment (a TimeSpan) until they pass the maximum. When
    /// the range is taken from another column's values, which the generator is not given, it
    /// yields DBNull.
    /// </remarks>
    public class DateTimeGenerator : DataGenerator<object>
    {
        protected ITimeZoneOptions timeZoneOptions;
        protected IDateTimeRangeOptions dateTimeRangeOptions;
        protected IIncrementOptions incrementOptions;
        /// <summary>The smallest value: the minimum date, time and fraction.</summary>
        protected DateTime minDateTime;
        /// <summary>The largest value; parts that are not randomized take their minimum.</summary>
        protected DateTime maxDateTime;

        private readonly IDateOptions dateOptions;
        private readonly ITimeOptions timeOptions;
        private readonly ITimeFractionOptions fractionOptions;
        private readonly int fractionDigits;

        public DateTimeGenerator(IGeneratorOptions options)
            : base(options)
        {
            dateOptions = options as IDateOptions;
            timeOptions = options as ITimeOptions;
            fractionOptions = options as ITimeFractionOptions;
            timeZoneOptions = options as ITimeZoneOptions;
            dateTimeRangeOptions = options as IDateTimeRangeOptions;
            incrementOptions = options as IIncrementOptions;
            fractionDigits = DateTimeBounds.GetFractionDigits(options);
            minDateTime = DateTimeBounds.GetMin(options);
            maxDateTime = DateTimeBounds.GetMax(options);
        }

        /// <summary>
        /// DateTimeOffset with a time zone, DateTime otherwise.
        /// </summary>
        public override Type GeneratedType
        {
            get { return timeZoneOptions != null ? typeof(DateTimeOffset) : typeof(DateTime); }
        }

        /// <summary>
        /// True when the fraction of a second is drawn, not fixed at its minimum.
        /// </summary>
        protected bool IsRandomizeFraction
        {
            get { return fractionOptions != null && fractionOptions.IsRandomizeFraction && fractionDigits > 0; }
        }

        /// <summary>
        /// A fraction between the minimum and maximum fraction, in milliseconds; with one digit
        /// kept it is a multiple of 100, with two a multiple of 10.
        /// </summary>
        protected int GetRandomizedFraction()
        {
            if (fractionOptions == null || fractionDigits == 0)
                return 0;
            long min = DateTimeBounds.ClampFraction(fractionOptions.MinFraction, fractionDigits);
            long max = DateTimeBounds.ClampFraction(fractionOptions.MaxFraction, fractionDigits);
            return (int)(Random.Next<long>(min, max) * DateTimeBounds.MillisecondsPerUnit(fractionDigits));
        }

        private bool IsOffsetRange
        {
            get { return dateTimeRangeOptions != null && DateTimeBounds.IsOffsetRange(dateTimeRangeOptions.DateTimeRange); }
        }

        private bool IsRandomizeTime
        {
            get { return timeOptions != null && timeOptions.IsRandomizeTime; }
        }

        private bool IsRandomizeDate
        {
            get { return dateOptions != null && dateOptions.IsRandomizeDate; }
        }

        protected override object GenerateNextRandom(IDgContext context)
        {
            if (IsOffsetRange)
                return DBNull.Value;

            if (IsRandomizeTime)
            {
                // One continuous range, at the resolution of the fraction when it is drawn too.
                long unit = IsRandomizeFraction ? DateTimeBounds.TicksPerUnit(fractionDigits) : TimeSpan.TicksPerSecond;
                long fixedFraction = IsRandomizeFraction ? 0 : minDateTime.Ticks % TimeSpan.TicksPerSecond;
                long low = (minDateTime.Ticks - fixedFraction) / unit;
                long high = (maxDateTime.Ticks - fixedFraction) / unit;
                return new DateTime(Random.Next<long>(low, high) * unit + fixedFraction);
            }

            DateTime day = minDateTime.Date;
            if (IsRandomizeDate)
                day = day.AddDays(Random.Next<long>(0, (maxDateTime.Date - day).Days));
            DateTime value = day + (minDateTime - minDateTime.Date);
            if (IsRandomizeFraction)
                value = value.AddMilliseconds(GetRandomizedFraction() - value.Millisecond);
            return value;
        }

        protected override bool IsMinMaxEquivalent(out object value)
        {
            value = minDateTime;
            return !IsOffsetRange && minDateTime == maxDateTime;
        }

        protected override object GetDefaultSequentialValue()
        {
            if (IsOffsetRange)
                return DBNull.Value;
            return minDateTime;
        }

        /// <summary>
        /// The last value plus the increment, with a new fraction when the fraction is
        /// randomized; null when the step passes the largest DateTime.
        /// </summary>
        protected override object TryGenerateNextSequential()
        {
            if (!(LastGeneratedValue is DateTime) || !(incrementOptions.Increment is TimeSpan))
                return null;
            DateTime last = (DateTime)LastGeneratedValue;
            TimeSpan increment = (TimeSpan)incrementOptions.Increment;
            if (increment > DateTime.MaxValue - last)
                return null;
            DateTime value = last + increment;
            if (IsRandomizeFraction)
                value = value.AddMilliseconds(GetRandomizedFraction() - value.Millisecond);
            return value;
        }

        protected override bool IsSequentialOverflowed(object newGeneratedValue)
        {
            return !(newGeneratedValue is DateTime) || (DateTime)newGeneratedValue > maxDateTime;
        }

        /// <summary>
        /// The number of distinct values of the range at the resolution the options keep.
        /// </summary>
        protected override decimal GetDistinctValuesCount()
        {
            if (IsOffsetRange)
                return decimal.MaxValue;
            if (minDateTime > maxDateTime)
                return 0;
            decimal fractions = 1;
            if (IsRandomizeFraction)
            {
                fractions = DateTimeBounds.ClampFraction(fractionOptions.MaxFraction, fractionDigits)
                    - DateTimeBounds.ClampFraction(fractionOptions.MinFraction, fractionDigits) + 1;
                if (fractions <= 0)
                    return 1;
            }
            if (IsRandomizeTime)
            {
                long unit = IsRandomizeFraction ? DateTimeBounds.TicksPerUnit(fractionDigits) : TimeSpan.TicksPerSecond;
                return (decimal)((maxDateTime.Ticks - minDateTime.Ticks) / unit) + 1;
            }
            decimal days = IsRandomizeDate ? (maxDateTime.Date - minDateTime.Date).Days + 1 : 1;
            return days * fractions;
        }
    }

    /// <summary>
    /// The bounds of a date and time range, composed from the parts its options give; shared by
    /// the generator and the validation of the options.
    /// </summary>
    internal static class DateTimeBounds
    {
        /// <summary>The most fraction digits kept: milliseconds.</summary>
        private const int MaxFractionDigits = 3;

        /// <summary>
        /// True for the range types that take the range from other columns' values.
        /// </summary>
        public static bool IsOffsetRange(DateTimeRangeType rangeType)
        {
            return rangeType == DateTimeRangeType.Offset || rangeType == DateTimeRangeType.BasedOnOtherColumns;
        }

        /// <summary>
        /// True for the range types where the generator's own options are the whole range.
        /// </summary>
        public static bool IsOwnRange(DateTimeRangeType rangeType)
        {
            return rangeType == DateTimeRangeType.GeneratorRange || rangeType == DateTimeRangeType.Default;
        }

        /// <summary>
        /// The fraction digits the options keep: none unless they have fraction options and a
        /// local time precision; otherwise as many as the largest allowed fraction has, at most 3.
        /// </summary>
        public static int GetFractionDigits(object options)
        {
            ITimeFractionOptions fraction = options as ITimeFractionOptions;
            ITimeOptions time = options as ITimeOptions;
            if (fraction == null || (time != null && time.TimePrecision != TimePrecision.Local))
                return 0;
            int digits = 0;
            while (digits < MaxFractionDigits && MathHelper.Pow10(digits) - 1 < fraction.MaxAllowedFraction)
                digits++;
            return digits;
        }

        public static long TicksPerUnit(int fractionDigits)
        {
            return TimeSpan.TicksPerSecond / (long)MathHelper.Pow10(fractionDigits);
        }

        public static long MillisecondsPerUnit(int fractionDigits)
        {
            return (long)MathHelper.Pow10(MaxFractionDigits - fractionDigits);
        }

        /// <summary>
        /// A fraction bound as a whole number of units within 0 and the largest of the digits.
        /// </summary>
        public static long ClampFraction(decimal fraction, int fractionDigits)
        {
            long max = (long)MathHelper.Pow10(fractionDigits) - 1;
            long value = (long)decimal.Truncate(fraction);
            return value < 0 ? 0 : (value > max ? max : value);
        }

        /// <summary>
        /// The minimum date, time of day and fraction.
        /// </summary>
        public static DateTime GetMin(object options)
        {
            IDateOptions date = options as IDateOptions;
            ITimeOptions time = options as ITimeOptions;
            ITimeFractionOptions fraction = options as ITimeFractionOptions;
            return Compose(date != null ? date.MinDate : DateTime.Today,
                time != null ? time.MinTime : TimeSpan.Zero,
                fraction != null ? fraction.MinFraction : 0, GetFractionDigits(options));
        }

        /// <summary>
        /// The maximum date, time of day and fraction; a part that is not randomized takes its
        /// minimum.
        /// </summary>
        public static DateTime GetMax(object options)
        {
            IDateOptions date = options as IDateOptions;
            ITimeOptions time = options as ITimeOptions;
            ITimeFractionOptions fraction = options as ITimeFractionOptions;
            DateTime day = date == null ? DateTime.Today : (date.IsRandomizeDate ? date.MaxDate : date.MinDate);
            TimeSpan timeOfDay = time == null ? TimeSpan.Zero : (time.IsRandomizeTime ? time.MaxTime : time.MinTime);
            decimal fractionValue = fraction == null ? 0 : (fraction.IsRandomizeFraction ? fraction.MaxFraction : fraction.MinFraction);
            return Compose(day, timeOfDay, fractionValue, GetFractionDigits(options));
        }

        private static DateTime Compose(DateTime date, TimeSpan time, decimal fraction, int fractionDigits)
        {
            // The time is a time of day in whole seconds; the fraction counts units of the kept
            // digits (tenths, hundredths or thousandths of a second).
            TimeSpan timeOfDay = new TimeSpan(0, Math.Abs(time.Hours), Math.Abs(time.Minutes), Math.Abs(time.Seconds));
            long fractionTicks = fractionDigits > 0 ? ClampFraction(fraction, fractionDigits) * TicksPerUnit(fractionDigits) : 0;
            return date.Date + timeOfDay + new TimeSpan(fractionTicks);
        }
    }
}
