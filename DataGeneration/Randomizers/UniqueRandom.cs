using System;
using System.Collections.Generic;

namespace Devart.SytaTor.DataGeneration.Randomizers
{
    /// <summary>
    /// Hands out the values of a range in random order, each once. The values are the range's
    /// whole numbers, or its numbers with <c>scale</c> digits after the point. Only the drawn
    /// values take memory, so the range may be very wide.
    /// </summary>
    /// <typeparam name="T">A number type.</typeparam>
    public class UniqueRandom<T>
    {
        private readonly Randomizer random;
        private readonly decimal first;
        private readonly decimal factor;
        private readonly int scale;
        // Positions moved by the shuffle; a position not in the map still holds itself.
        private readonly Dictionary<decimal, decimal> moved = new Dictionary<decimal, decimal>();
        private decimal remaining;

        public UniqueRandom(Randomizer random, T min, T max)
            : this(random, min, max, 0)
        {
        }

        /// <summary>
        /// Initializes a new instance over the values from <paramref name="min"/> to
        /// <paramref name="max"/>, both included, <paramref name="scale"/> digits after the point.
        /// </summary>
        public UniqueRandom(Randomizer random, T min, T max, int scale)
        {
            if (random == null)
                throw new ArgumentNullException("random");
            this.random = random;
            this.scale = Math.Max(0, Math.Min(28, scale));
            factor = MathHelper.Pow10(this.scale);
            decimal lo = decimal.Ceiling(Convert.ToDecimal(min) * factor);
            decimal hi = decimal.Floor(Convert.ToDecimal(max) * factor);
            first = lo;
            remaining = hi >= lo ? hi - lo + 1m : 0m;
        }

        /// <summary>
        /// True while some value of the range has not been handed out.
        /// </summary>
        public bool CanGenerateNext
        {
            get { return remaining > 0m; }
        }

        /// <summary>
        /// The next value; throws InvalidOperationException when every value has been handed out.
        /// </summary>
        public T Next()
        {
            if (!CanGenerateNext)
                throw new InvalidOperationException(DataGeneratorSR.CollisionErrorMessage);
            // One step of a Fisher-Yates shuffle over the positions 0..remaining-1.
            decimal index = random.NextIndex(remaining);
            decimal last = remaining - 1m;
            decimal value = Take(index);
            if (index != last)
                moved[index] = Take(last);
            moved.Remove(last);
            remaining = last;
            decimal result = (first + value) / factor;
            if (scale == 0)
                result = decimal.Truncate(result);
            return (T)Convert.ChangeType(result, typeof(T));
        }

        private decimal Take(decimal position)
        {
            decimal value;
            return moved.TryGetValue(position, out value) ? value : position;
        }
    }
}
