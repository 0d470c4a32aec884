using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Randomizers;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Base of the number generators. Values lie on the grid the options' scale gives (for
    /// scale 2, numbers with two digits after the point) between the options' minimum and
    /// maximum; the work is done in decimals and the values converted to <typeparamref name="T"/>.
    /// </summary>
    public abstract class NumericGenerator<T> : DataGenerator<T>
    {
        private readonly decimal min;
        private readonly decimal max;
        private readonly int scale;
        private readonly decimal unit;
        private readonly decimal step;
        private UniqueRandom<decimal> uniqueRandom;

        /// <summary>
        /// Reads the range (IMinMaxValueOptions), the scale (IPrecisionScaleOptions) and the step
        /// (IIncrementOptions) of the options.
        /// </summary>
        protected NumericGenerator(IGeneratorOptions options)
            : base(options)
        {
            IPrecisionScaleOptions precisionScale = options as IPrecisionScaleOptions;
            scale = precisionScale != null ? Math.Max(0, Math.Min(28, precisionScale.Scale)) : 0;
            unit = 1m / MathHelper.Pow10(scale);

            decimal lo = 0m;
            decimal hi = 0m;
            IMinMaxValueOptions range = options as IMinMaxValueOptions;
            if (range != null)
            {
                lo = Convert.ToDecimal(range.MinValue);
                hi = Convert.ToDecimal(range.MaxValue);
            }
            if (lo > hi)
            {
                decimal swap = lo;
                lo = hi;
                hi = swap;
            }
            // The range is narrowed to the grid: its first and last numbers of the scale.
            decimal factor = MathHelper.Pow10(scale);
            min = decimal.Ceiling(lo * factor) / factor;
            max = decimal.Floor(hi * factor) / factor;
            if (min > max)
                min = max = Math.Round(lo, scale);

            step = IncrementOptions != null && IncrementOptions.Increment != null
                ? Convert.ToDecimal(IncrementOptions.Increment)
                : 1m;
        }

        /// <summary>The first number of the range on the grid.</summary>
        protected decimal MinNumber
        {
            get { return min; }
        }

        /// <summary>The last number of the range on the grid.</summary>
        protected decimal MaxNumber
        {
            get { return max; }
        }

        /// <summary>The digits after the point of the values.</summary>
        protected int NumberScale
        {
            get { return scale; }
        }

        /// <summary>Converts a decimal to a value.</summary>
        protected abstract T FromNumber(decimal number);

        /// <summary>Converts a value to a decimal.</summary>
        protected abstract decimal ToNumber(T value);

        /// <summary>
        /// A random number of the range; in unique mode one not given before, and the collision
        /// error when none is left.
        /// </summary>
        protected override T GenerateNextRandom(IDgContext context)
        {
            if (IsUniqueMode)
            {
                if (uniqueRandom == null)
                    uniqueRandom = new UniqueRandom<decimal>(Random, min, max, scale);
                if (!uniqueRandom.CanGenerateNext)
                    ThrowCollisionException();
                return FromNumber(uniqueRandom.Next());
            }
            return FromNumber(Random.Next<decimal>(min, max, scale));
        }

        /// <summary>
        /// A zero or positive step starts at the minimum, a negative one at the maximum.
        /// </summary>
        protected override T GetDefaultSequentialValue()
        {
            return FromNumber(step >= 0 ? min : max);
        }

        protected override T TryGenerateNextSequential()
        {
            return FromNumber(ToNumber(LastGeneratedValue) + step);
        }

        protected override bool IsSequentialOverflowed(T newGeneratedValue)
        {
            decimal value = ToNumber(newGeneratedValue);
            return step >= 0 ? value > max : value < min;
        }

        /// <summary>
        /// Never: a range of one number is drawn like any other, so derived generators see it.
        /// </summary>
        protected override bool IsMinMaxEquivalent(out T value)
        {
            value = default(T);
            return false;
        }

        /// <summary>
        /// The minimum and the maximum.
        /// </summary>
        protected override List<T> GenerateObligatoryBoundaryValues()
        {
            List<T> values = new List<T> { FromNumber(min) };
            if (max != min)
                values.Add(FromNumber(max));
            return values;
        }

        /// <summary>
        /// The numbers next to the minimum and the maximum on the grid.
        /// </summary>
        protected override List<T> GenerateSupplementalBoundaryValues()
        {
            List<T> values = new List<T>();
            if (max - min > 2 * unit)
            {
                values.Add(FromNumber(min + unit));
                values.Add(FromNumber(max - unit));
            }
            return values;
        }

        /// <summary>
        /// The count of numbers of the range on the grid.
        /// </summary>
        protected override decimal GetDistinctValuesCount()
        {
            decimal count = (max - min) / unit + 1m;
            return decimal.Floor(count);
        }
    }

    /// <summary>
    /// Generates decimal numbers within the options' range, at the options' scale.
    /// </summary>
    public class DecimalGenerator : NumericGenerator<decimal>
    {
        public DecimalGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override decimal FromNumber(decimal number)
        {
            return number;
        }

        protected override decimal ToNumber(decimal value)
        {
            return value;
        }
    }

    /// <summary>
    /// Generates double-precision floating-point numbers within the options' range, at the
    /// options' scale.
    /// </summary>
    public class FloatGenerator : NumericGenerator<double>
    {
        public FloatGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override double FromNumber(decimal number)
        {
            return (double)number;
        }

        protected override decimal ToNumber(double value)
        {
            return Math.Round((decimal)value, NumberScale);
        }
    }

    /// <summary>
    /// Generates single-precision floating-point numbers within the options' range, at the
    /// options' scale.
    /// </summary>
    public class RealGenerator : NumericGenerator<float>
    {
        public RealGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override float FromNumber(decimal number)
        {
            return (float)number;
        }

        protected override decimal ToNumber(float value)
        {
            return Math.Round((decimal)value, NumberScale);
        }
    }
}
