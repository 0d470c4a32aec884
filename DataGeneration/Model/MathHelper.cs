using System;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// Bounds of decimal numbers of a given precision and scale.
    /// </summary>
    public static class MathHelper
    {
        /// <summary>
        /// The largest number with <paramref name="precision"/> digits of which
        /// <paramref name="scale"/> are after the point; for example (5, 2) gives 999.99 and
        /// (2, 5) gives 0.00099. Precision is capped at 28 digits.
        /// </summary>
        public static decimal GetMaxDecimal(int precision, int scale)
        {
            if (precision <= 0)
                return 0m;
            if (precision > 28)
                precision = 28;
            decimal digits = Pow10(precision) - 1m;
            if (scale > 0)
                return digits / Pow10(Math.Min(scale, 28));
            if (scale < 0)
            {
                decimal factor = Pow10(Math.Min(-scale, 28 - precision));
                return digits * factor;
            }
            return digits;
        }

        /// <summary>
        /// The smallest number of the given form: 0 when unsigned, otherwise the negated maximum.
        /// </summary>
        public static decimal GetMinDecimal(bool unsigned, int precision, int scale)
        {
            return unsigned ? 0m : -GetMaxDecimal(precision, scale);
        }

        /// <summary>
        /// 10 to the power <paramref name="exponent"/> (0..28).
        /// </summary>
        public static decimal Pow10(int exponent)
        {
            decimal result = 1m;
            for (int i = 0; i < exponent; i++)
                result *= 10m;
            return result;
        }
    }
}
