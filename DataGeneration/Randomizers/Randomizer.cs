using System;

namespace Devart.SytaTor.DataGeneration.Randomizers
{
    /// <summary>
    /// The random source of a generator. The same seed gives the same values, so a column is
    /// generated alike each time until its seed changes.
    /// </summary>
    public class Randomizer
    {
        private const decimal TwoPow64 = 18446744073709551616m;
        private readonly Random random;
        private readonly byte[] buffer = new byte[8];

        /// <summary>
        /// Initializes a new instance with a seed.
        /// </summary>
        public Randomizer(int seed)
        {
            random = new Random(seed);
        }

        /// <summary>
        /// Initializes a new instance seeded from the clock.
        /// </summary>
        public Randomizer()
        {
            random = new Random();
        }

        /// <summary>
        /// A whole number from <paramref name="min"/> up to, but not including, <paramref name="max"/>.
        /// </summary>
        public int Next(int min, int max)
        {
            return random.Next(min, max);
        }

        /// <summary>
        /// A number from 0 up to, but not including, 1.
        /// </summary>
        public double NextDouble()
        {
            return random.NextDouble();
        }

        /// <summary>
        /// A number between <paramref name="min"/> and <paramref name="max"/> with up to 28
        /// significant digits.
        /// </summary>
        public decimal Next(decimal min, decimal max)
        {
            if (min >= max)
                return min;
            decimal unit = NextUnitDecimal();
            // Weighted this way so that the widest range, -max to max, does not overflow.
            decimal value = min * (1m - unit) + max * unit;
            return value < min ? min : (value > max ? max : value);
        }

        /// <summary>
        /// A value between <paramref name="min"/> and <paramref name="max"/>, both included. Whole
        /// number types give whole numbers; decimal values get <paramref name="scale"/> digits
        /// after the point; DateTime and TimeSpan are drawn by ticks.
        /// </summary>
        public T Next<T>(T min, T max, int scale = 0)
        {
            object lo = min;
            object hi = max;
            Type type = typeof(T);
            if (type == typeof(DateTime))
                return (T)(object)new DateTime(NextInteger(((DateTime)lo).Ticks, ((DateTime)hi).Ticks), ((DateTime)lo).Kind);
            if (type == typeof(TimeSpan))
                return (T)(object)new TimeSpan(NextInteger(((TimeSpan)lo).Ticks, ((TimeSpan)hi).Ticks));
            if (type == typeof(double) || type == typeof(float))
            {
                double a = Convert.ToDouble(lo);
                double b = Convert.ToDouble(hi);
                double d = a >= b ? a : a + (b - a) * random.NextDouble();
                if (scale > 0 && scale <= 15)
                    d = Math.Round(d, scale);
                return (T)Convert.ChangeType(d, type);
            }
            if (type == typeof(decimal))
            {
                decimal a = (decimal)lo;
                decimal b = (decimal)hi;
                decimal d = Next(a, b);
                d = Math.Round(d, Math.Max(0, Math.Min(28, scale)), MidpointRounding.AwayFromZero);
                if (d < a || d > b)
                    d = Math.Round(d < a ? a : b, Math.Max(0, Math.Min(28, scale)), MidpointRounding.ToEven);
                return (T)(object)d;
            }
            decimal low = Convert.ToDecimal(lo);
            decimal high = Convert.ToDecimal(hi);
            decimal result = low >= high ? low : low + NextIndex(high - low + 1m);
            return (T)Convert.ChangeType(result, type);
        }

        /// <summary>
        /// A whole number from 0 up to, but not including, <paramref name="count"/>. Exact for
        /// counts that fit 64 bits; wider counts are drawn with 64 bits of resolution.
        /// </summary>
        public decimal NextIndex(decimal count)
        {
            if (count <= 1m)
                return 0m;
            if (count <= ulong.MaxValue)
                return NextULong((ulong)count);
            decimal index = decimal.Floor(count * NextUnitDecimal());
            return index >= count ? count - 1m : index;
        }

        private long NextInteger(long min, long max)
        {
            if (min >= max)
                return min;
            return (long)((decimal)min + NextIndex((decimal)max - min + 1m));
        }

        private ulong NextULong()
        {
            random.NextBytes(buffer);
            return BitConverter.ToUInt64(buffer, 0);
        }

        private ulong NextULong(ulong bound)
        {
            // Draws again above the largest multiple of the bound, so every result is equally likely.
            ulong limit = ulong.MaxValue - (ulong.MaxValue % bound + 1) % bound;
            ulong value;
            do
            {
                value = NextULong();
            } while (value > limit);
            return value % bound;
        }

        private decimal NextUnitDecimal()
        {
            decimal high = NextULong();
            decimal low = NextULong();
            decimal unit = (high + low / TwoPow64) / TwoPow64;
            return unit >= 1m ? 0.9999999999999999999999999999m : unit;
        }
    }
}
