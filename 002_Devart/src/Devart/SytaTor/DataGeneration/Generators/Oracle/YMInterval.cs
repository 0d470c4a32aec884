/*
 * Holds an Oracle-style year-to-month interval as separate Year and Month integers. It formats as
 * "+Y-M" or "-Y-M" and parses the same shapes back. Addition carries months of 12 or more into
 * years, and subtraction borrows a year when months go below zero. Ordering compares Year first
 * and Month second, and the equality operators and CompareTo are built on that ordering.
 */
using System;
using System.Globalization;

namespace Devart.SytaTor.DataGeneration.Generators.Oracle
{
    [Serializable]
    public class YMInterval : IComparable
    {
        /// <summary>
        /// Negative intervals use no sign in the pattern because the minus comes from the negative
        /// Year itself.
        /// </summary>
        private static string formatPositive = "+{0}-{1}";
        private static string formatNegative = "{0}-{1}";
        private int _m_Year;
        private int _m_Month;

        public YMInterval(): this(0,0)
        {
        }

        /// <summary>
        /// Values are stored as given, with no normalization of Month into 0 to 11.
        /// </summary>
        public YMInterval(int year, int month)
        {
            Year = year;
            Month = month;
        }

        public int Year
        {
            get { return _m_Year; }
            set { _m_Year = value; }
        }

        public int Month
        {
            get { return _m_Month; }
            set { _m_Month = value; }
        }

        public override string ToString()
        {
            // Year 2 Month 3 gives "+2-3", and Year -2 Month 3 gives "-2-3".
            return string.Format(Year < 0 ? formatNegative : formatPositive, Year, Month);
        }

        public override int GetHashCode()
        {
            // Year is shifted by 8 bits before Month is added, so equal intervals always give
            // equal hashes.
            return ((Year << 8) + (Month));
        }

        public override bool Equals(object obj)
        {
            var y = obj as YMInterval;
            if (y != null)
                return this == y;

            // For any object that is not a YMInterval, this falls back to the inherited reference
            // comparison.
            return base.Equals(obj);
        }

        /// <summary>
        /// Accepts "Y-M", "+Y-M" or "-Y-M", and input must not be null because Trim is called on it
        /// first.
        /// </summary>
        public static bool TryParse(string input, out YMInterval value)
        {
            value = null;

            // A leading minus produces an empty first part, so "-2-3" splits into "", "2", "3".
            var parts = input.Trim().Split(new[] {'-'});
            var i = 0;
            // Three parts mean a leading minus, so parsing skips the empty part and later negates
            // the year.
            if (parts.Length == 3)
                i++;
            else if (parts.Length != 2)
                return false;

            try
            {
                var year = int.Parse(parts[i++], NumberStyles.Any, CultureInfo.InvariantCulture);
                var month = int.Parse(parts[i], NumberStyles.Any, CultureInfo.InvariantCulture);
                // i reaches 2 only on the three-part path, so "-2-3" becomes Year -2 Month 3.
                value = i == 2 ? new YMInterval(-year, month) : new YMInterval(year, month);
                return true;
            }
            catch (FormatException)
            {
            }
            catch (ArgumentException)
            {
            }
            catch (OverflowException)
            {
            }

            // Any parse failure leaves value null and returns false.
            return false;
        }

        public static YMInterval operator +(YMInterval value1, YMInterval value2)
        {
            // Carry example: 1-8 plus 0-6 gives m = 14, which becomes 2 years 2 months.
            var m = (value1.Month + value2.Month);
            var y = (value1.Year + value2.Year);
            while (m >= 12)
            {
                m -= 12;
                y++;
            }
            return new YMInterval(y, m);
        }

        public static YMInterval operator -(YMInterval value1, YMInterval value2)
        {
            // Borrow example: 2-1 minus 0-3 gives m = -2, which becomes 1 year 10 months.
            var m = (value1.Month - value2.Month);
            var y = (value1.Year - value2.Year);
            while (m < 0)
            {
                m += 12;
                y--;
            }
            return new YMInterval(y, m);
        }

        public static bool operator <=(YMInterval value1, YMInterval value2)
        {
            return value1.Year < value2.Year || (value1.Year == value2.Year && value1.Month <= value2.Month);
        }

        public static bool operator >=(YMInterval value1, YMInterval value2)
        {
            return value1.Year > value2.Year || (value1.Year == value2.Year && value1.Month >= value2.Month);
        }

        public static bool operator <(YMInterval value1, YMInterval value2)
        {
            return value1.Year < value2.Year || (value1.Year == value2.Year && value1.Month < value2.Month);
        }

        public static bool operator ==(YMInterval value1, YMInterval value2)
        {
            // The static object.Equals checks for null without re-entering this operator; two
            // nulls compare equal, while a null and a non-null compare unequal.
            if (!Equals(value1, null) && !Equals(value2, null))
                return value1.Year == value2.Year && value1.Month == value2.Month;
            else
                return object.ReferenceEquals(value1, value2);
        }

        public static bool operator !=(YMInterval value1, YMInterval value2)
        {
            if (!Equals(value1, null) && !Equals(value2, null))
                return value1.Year != value2.Year || (value1.Year == value2.Year && value1.Month != value2.Month);
            else
                return !object.ReferenceEquals(value1, value2);
        }

        public static bool operator >(YMInterval value1, YMInterval value2)
        {
            return value1.Year > value2.Year || (value1.Year == value2.Year && value1.Month > value2.Month);
        }

        #region IComparable Members

        /// <summary>
        /// other must be a YMInterval, since the cast throws for any other type; 0 means equal Year
        /// and Month.
        /// </summary>
        public int CompareTo(object other)
        {
            YMInterval i = (YMInterval)other;
            if (this == i)
                return 0;
            else if (this > i)
                return 1;
            else
                return -1;
        }
        #endregion

    }
}
