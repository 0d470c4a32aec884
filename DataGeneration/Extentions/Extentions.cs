using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.Extentions
{
    /// <summary>
    /// Helpers on values the generators work with.
    /// </summary>
    public static class Extentions
    {
        /// <summary>
        /// True when <paramref name="value"/> lies between <paramref name="min"/> and
        /// <paramref name="max"/>, both included. Values of different numeric types are compared
        /// by their decimal value.
        /// </summary>
        public static bool IsBetween<T>(this T value, T min, T max)
        {
            return Compare(value, min) >= 0 && Compare(value, max) <= 0;
        }

        /// <summary>
        /// Compares two values: by the default comparer when both are of one type, otherwise as
        /// decimals when both are numbers.
        /// </summary>
        internal static int Compare(object x, object y)
        {
            if (x == null || y == null)
                return x == null ? (y == null ? 0 : -1) : 1;
            if (x.GetType() == y.GetType())
                return Comparer<object>.Default.Compare(x, y);
            if (x is IConvertible && y is IConvertible && !(x is string) && !(y is string))
                return Convert.ToDecimal(x).CompareTo(Convert.ToDecimal(y));
            return Comparer<object>.Default.Compare(x, y);
        }

        /// <summary>
        /// The same time span with its milliseconds replaced.
        /// </summary>
        public static TimeSpan SetMilliseconds(this TimeSpan value, int milliseconds)
        {
            return value - TimeSpan.FromMilliseconds(value.Milliseconds) + TimeSpan.FromMilliseconds(milliseconds);
        }

        /// <summary>
        /// The same moment with its milliseconds replaced.
        /// </summary>
        public static DateTimeOffset SetMilliseconds(this DateTimeOffset value, int milliseconds)
        {
            return value.AddMilliseconds(milliseconds - value.Millisecond);
        }

        /// <summary>
        /// The date and time at the given offset from UTC in hours, or null when that moment
        /// falls outside the range DateTimeOffset can hold.
        /// </summary>
        public static DateTimeOffset? TryCreateDateTimeOffset(this DateTime value, int offsetHours)
        {
            if (offsetHours < -14 || offsetHours > 14)
                return null;
            TimeSpan offset = TimeSpan.FromHours(offsetHours);
            DateTime unspecified = DateTime.SpecifyKind(value, DateTimeKind.Unspecified);
            long utcTicks = unspecified.Ticks - offset.Ticks;
            if (utcTicks < DateTime.MinValue.Ticks || utcTicks > DateTime.MaxValue.Ticks)
                return null;
            return new DateTimeOffset(unspecified, offset);
        }
    }
}
