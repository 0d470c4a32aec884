// Stand-in for the Oracle provider's value types (Devart.Data.Oracle, outside code): small structs
// over the .NET values that the SQLite server stand-in stores. A default instance is the null value.
using System;
using System.Globalization;

namespace Devart.Data.Oracle
{
    /// <summary>An Oracle NUMBER, held as a decimal (28 significant digits in the stand-in).</summary>
    public struct OracleNumber : IComparable, IEquatable<OracleNumber>
    {
        /// <summary>
        /// A decimal reaches only about 7.9e28, so values that an Oracle NUMBER holds (up to 38
        /// digits, with exponents far beyond that) can't be represented in this stub.
        /// </summary>
        private readonly decimal? value;

        public OracleNumber(long value) { this.value = value; }
        public OracleNumber(decimal value) { this.value = value; }

        public bool IsNull { get { return value == null; } }
        public decimal Value { get { return Checked(value); } }

        /// <summary>Drops the fraction; a value outside the long range throws OverflowException.</summary>
        public static explicit operator long(OracleNumber number) { return (long)number.Value; }
        public static explicit operator decimal(OracleNumber number) { return number.Value; }

        public int CompareTo(object obj) { return value.GetValueOrDefault().CompareTo(((OracleNumber)obj).value.GetValueOrDefault()); }
        public bool Equals(OracleNumber other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is OracleNumber && Equals((OracleNumber)obj); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value == null ? "null" : value.Value.ToString(CultureInfo.InvariantCulture); }

        internal static T Checked<T>(T? value) where T : struct
        {
            if (value == null)
                throw new InvalidOperationException("The value is null.");
            return value.Value;
        }
    }

    /// <summary>An Oracle DATE: a date and time to the second.</summary>
    public struct OracleDate : IEquatable<OracleDate>
    {
        private readonly DateTime? value;

        public OracleDate(DateTime value)
        {
            this.value = new DateTime(value.Ticks - value.Ticks % TimeSpan.TicksPerSecond);
        }

        public bool IsNull { get { return value == null; } }
        public DateTime Value { get { return OracleNumber.Checked(value); } }

        public static explicit operator DateTime(OracleDate date) { return date.Value; }

        public bool Equals(OracleDate other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is OracleDate && Equals((OracleDate)obj); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString() { return value == null ? "null" : value.Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture); }
    }

    /// <summary>An Oracle TIMESTAMP, with a time zone offset when it has one.</summary>
    public struct OracleTimeStamp : IEquatable<OracleTimeStamp>
    {
        private readonly DateTime? value;

        public OracleTimeStamp(DateTime value) { this.value = value; Offset = null; }
        public OracleTimeStamp(DateTimeOffset value) { this.value = value.DateTime; Offset = value.Offset; }

        public bool IsNull { get { return value == null; } }
        /// <summary>The local clock time.</summary>
        public DateTime Value { get { return OracleNumber.Checked(value); } }
        /// <summary>The time zone offset, or null for a timestamp without time zone.</summary>
        public TimeSpan? Offset { get; }

        public static explicit operator DateTime(OracleTimeStamp timeStamp) { return timeStamp.Value; }

        public bool Equals(OracleTimeStamp other) { return value == other.value && Offset == other.Offset; }
        public override bool Equals(object obj) { return obj is OracleTimeStamp && Equals((OracleTimeStamp)obj); }
        public override int GetHashCode() { return value.GetHashCode(); }
        public override string ToString()
        {
            if (value == null)
                return "null";
            string text = value.Value.ToString("yyyy-MM-dd HH:mm:ss.FFFFFFF", CultureInfo.InvariantCulture);
            return Offset == null ? text : text + new DateTimeOffset(value.Value, Offset.Value).ToString("zzz", CultureInfo.InvariantCulture);
        }
    }

    /// <summary>An Oracle INTERVAL DAY TO SECOND.</summary>
    public struct OracleIntervalDS : IEquatable<OracleIntervalDS>
    {
        private readonly TimeSpan? value;

        public OracleIntervalDS(TimeSpan value) { this.value = value; }

        public bool IsNull { get { return value == null; } }
        public TimeSpan Value { get { return OracleNumber.Checked(value); } }

        public static explicit operator TimeSpan(OracleIntervalDS interval) { return interval.Value; }

        public bool Equals(OracleIntervalDS other) { return value == other.value; }
        public override bool Equals(object obj) { return obj is OracleIntervalDS && Equals((OracleIntervalDS)obj); }
        public override int GetHashCode() { return value.GetHashCode(); }

        /// <summary>Oracle's text form, e.g. "+02 03:04:05.500000".</summary>
        public override string ToString()
        {
            if (value == null)
                return "null";
            TimeSpan t = value.Value.Duration();
            return string.Format(CultureInfo.InvariantCulture, "{0}{1:00} {2:00}:{3:00}:{4:00}.{5:000000}",
                value.Value < TimeSpan.Zero ? "-" : "+", t.Days, t.Hours, t.Minutes, t.Seconds, t.Ticks % TimeSpan.TicksPerSecond / 10);
        }
    }

    /// <summary>An Oracle INTERVAL YEAR TO MONTH; years and months carry the same sign.</summary>
    public struct OracleIntervalYM : IEquatable<OracleIntervalYM>
    {
        private readonly int? totalMonths;

        public OracleIntervalYM(int years, int months) { totalMonths = checked(years * 12 + months); }

        public bool IsNull { get { return totalMonths == null; } }
        public int TotalMonths { get { return OracleNumber.Checked(totalMonths); } }
        public int Years { get { return TotalMonths / 12; } }
        public int Months { get { return TotalMonths % 12; } }

        public bool Equals(OracleIntervalYM other) { return totalMonths == other.totalMonths; }
        public override bool Equals(object obj) { return obj is OracleIntervalYM && Equals((OracleIntervalYM)obj); }
        public override int GetHashCode() { return totalMonths.GetHashCode(); }

        /// <summary>Oracle's text form, e.g. "+2-05" or "-1-03".</summary>
        public override string ToString()
        {
            if (totalMonths == null)
                return "null";
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}-{2:00}", TotalMonths < 0 ? "-" : "+", Math.Abs(Years), Math.Abs(Months));
        }

        /// <summary>Reads the text form that ToString writes.</summary>
        internal static OracleIntervalYM Parse(string text)
        {
            text = text.Trim();
            int sign = text.StartsWith("-") ? -1 : 1;
            string[] parts = text.TrimStart('+', '-').Split('-');
            int years = int.Parse(parts[0], CultureInfo.InvariantCulture);
            int months = parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0;
            return new OracleIntervalYM(sign * years, sign * months);
        }
    }
}
