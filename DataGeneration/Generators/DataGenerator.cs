using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Randomizers;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Base of the generators of values of type <typeparamref name="T"/>. It chooses, by the
    /// options, between random values (repeatable by the seed), unique random values and
    /// sequential values, gives nulls in the share the options ask, and opens random series with
    /// the range's boundary values. A derived class makes the values themselves.
    /// </summary>
    /// <remarks>
    /// Sequential values run from <see cref="GetDefaultSequentialValue"/> by
    /// <see cref="TryGenerateNextSequential"/> until <see cref="IsSequentialOverflowed"/> says
    /// the bound is passed; then the series starts again, or in unique mode the collision error
    /// is raised. In unique mode no value is given twice.
    /// </remarks>
    public abstract class DataGenerator<T> : IGenerator
    {
        /// <summary>How many draws may repeat earlier values before unique mode gives up.</summary>
        private const int UniqueAttempts = 1000;
        /// <summary>The widest gap, in values, before a supplemental boundary value is given.</summary>
        private const int SupplementalGap = 10;

        private readonly IGeneratorOptions options;
        private readonly Randomizer random;
        private readonly Randomizer nullRandom;
        private readonly INullableOptions nullableOptions;
        private readonly IIncrementOptions incrementOptions;
        private readonly bool isUniqueMode;
        private readonly bool isSequentialMode;
        private HashSet<T> usedValues;
        private T lastGeneratedValue;
        private bool isSequenceStarted;
        private Queue<T> obligatoryValues;
        private Queue<T> supplementalValues;
        private long nextSupplementalIndex;
        private long generatedCount;

        /// <summary>
        /// Initializes the generator for its options.
        /// </summary>
        protected DataGenerator(IGeneratorOptions options)
        {
            if (options == null)
                throw new ArgumentNullException("options");
            this.options = options;
            nullableOptions = options as INullableOptions;
            incrementOptions = options as IIncrementOptions;

            IValueDistributionOptions distribution = options as IValueDistributionOptions;
            IUniqueableOptions uniqueable = options as IUniqueableOptions;
            ValueDistributionMode mode = distribution != null ? distribution.ValueDistributionMode : ValueDistributionMode.RandomValues;
            isSequentialMode = mode == ValueDistributionMode.SequentialValues && incrementOptions != null;
            isUniqueMode = (uniqueable != null && uniqueable.Unique) || mode == ValueDistributionMode.RandomUniqueValues;

            if (distribution != null)
            {
                random = new Randomizer(distribution.SeedValue);
                // Nulls have their own source, so turning nulls on does not change the values.
                nullRandom = new Randomizer(unchecked(distribution.SeedValue * 31 + 7));
            }
            else
            {
                random = new Randomizer();
                nullRandom = new Randomizer();
            }
        }

        /// <summary>
        /// The type of the values; <typeparamref name="T"/> unless a derived class tells better.
        /// </summary>
        public virtual Type GeneratedType
        {
            get { return typeof(T); }
        }

        public IGeneratorOptions Options
        {
            get { return options; }
        }

        /// <summary>
        /// The increment options, or null when the options have no step.
        /// </summary>
        protected IIncrementOptions IncrementOptions
        {
            get { return incrementOptions; }
        }

        /// <summary>
        /// True when no value may be given twice.
        /// </summary>
        protected bool IsUniqueMode
        {
            get { return isUniqueMode; }
        }

        /// <summary>
        /// The random source, seeded by the options.
        /// </summary>
        protected Randomizer Random
        {
            get { return random; }
        }

        /// <summary>
        /// The last value given (not a null).
        /// </summary>
        protected T LastGeneratedValue
        {
            get { return lastGeneratedValue; }
        }

        /// <summary>
        /// The next value, or DBNull.Value for a null.
        /// </summary>
        public object Generate(IDgContext context)
        {
            if (IsNextNull())
                return DBNull.Value;

            T value;
            if (IsMinMaxEquivalent(out value))
            {
                // A range of one value: in unique mode it can be given once only.
                if (isUniqueMode && generatedCount > 0)
                    ThrowCollisionException();
            }
            else if (isSequentialMode)
            {
                value = NextSequential();
            }
            else
            {
                value = NextRandom(context);
            }

            object result = value;
            if (result == null || result is DBNull)
                return DBNull.Value;
            lastGeneratedValue = value;
            generatedCount++;
            return result;
        }

        /// <summary>
        /// True when the generator can give <paramref name="rowsCount"/> values; in unique mode
        /// the range must hold that many distinct values.
        /// </summary>
        public virtual bool CanGenerateAll(long rowsCount)
        {
            if (!isUniqueMode)
                return true;
            T value;
            if (IsMinMaxEquivalent(out value))
                return rowsCount <= 1;
            return GetDistinctValuesCount() >= rowsCount;
        }

        /// <summary>
        /// How many distinct values the options allow; unlimited unless a derived class knows.
        /// </summary>
        protected virtual decimal GetDistinctValuesCount()
        {
            return decimal.MaxValue;
        }

        /// <summary>
        /// A random element of a list.
        /// </summary>
        protected TItem Pick<TItem>(IList<TItem> list)
        {
            return list[Random.Next(0, list.Count)];
        }

        /// <summary>
        /// Raises the error of unique mode when no unused value is left.
        /// </summary>
        protected void ThrowCollisionException()
        {
            throw new GeneratorCollisionException(DataGeneratorSR.CollisionErrorMessage);
        }

        /// <summary>
        /// Makes one random value within the options' range.
        /// </summary>
        protected abstract T GenerateNextRandom(IDgContext context);

        /// <summary>
        /// The value after <see cref="LastGeneratedValue"/> in a sequence; the base draws a random one.
        /// </summary>
        protected virtual T TryGenerateNextSequential()
        {
            return GenerateNextRandom(null);
        }

        /// <summary>
        /// The first value of a sequence.
        /// </summary>
        protected virtual T GetDefaultSequentialValue()
        {
            IMinMaxValueOptions range = options as IMinMaxValueOptions;
            if (range != null && range.MinValue is T)
                return (T)range.MinValue;
            return default(T);
        }

        /// <summary>
        /// True when a new sequential value has passed the bound of the range.
        /// </summary>
        protected virtual bool IsSequentialOverflowed(T newGeneratedValue)
        {
            return false;
        }

        /// <summary>
        /// True, with the value, when the options' range holds one value only.
        /// </summary>
        protected virtual bool IsMinMaxEquivalent(out T value)
        {
            value = default(T);
            IMinMaxValueOptions range = options as IMinMaxValueOptions;
            if (range == null || !(range.MinValue is T) || !(range.MaxValue is T))
                return false;
            if (!EqualityComparer<T>.Default.Equals((T)range.MinValue, (T)range.MaxValue))
                return false;
            value = (T)range.MinValue;
            return true;
        }

        /// <summary>
        /// Values every random series starts with, such as the range's minimum and maximum.
        /// </summary>
        protected virtual List<T> GenerateObligatoryBoundaryValues()
        {
            return new List<T>();
        }

        /// <summary>
        /// Values near the range's bounds that are spread over the first values of a random series.
        /// </summary>
        protected virtual List<T> GenerateSupplementalBoundaryValues()
        {
            return new List<T>();
        }

        private bool IsNextNull()
        {
            if (nullableOptions == null || !nullableOptions.AllowNulls || nullableOptions.NullProportion <= 0)
                return false;
            return nullRandom.Next(0, 100) < nullableOptions.NullProportion;
        }

        private T NextSequential()
        {
            T value;
            if (!isSequenceStarted)
            {
                value = GetDefaultSequentialValue();
                isSequenceStarted = true;
            }
            else
            {
                value = TryGenerateNextSequential();
                if (IsSequentialOverflowed(value))
                {
                    // Past the bound: unique values are used up, other series start again.
                    if (isUniqueMode)
                        ThrowCollisionException();
                    value = GetDefaultSequentialValue();
                }
            }
            if (isUniqueMode && !Remember(value))
                ThrowCollisionException();
            return value;
        }

        private T NextRandom(IDgContext context)
        {
            if (!isUniqueMode)
            {
                T boundary;
                if (TryTakeBoundaryValue(out boundary))
                    return boundary;
                return GenerateNextRandom(context);
            }

            for (int attempt = 0; attempt < UniqueAttempts; attempt++)
            {
                T value = GenerateNextRandom(context);
                object boxed = value;
                if (boxed == null || boxed is DBNull || Remember(value))
                    return value;
            }
            ThrowCollisionException();
            return default(T);
        }

        private bool TryTakeBoundaryValue(out T value)
        {
            if (obligatoryValues == null)
            {
                obligatoryValues = new Queue<T>(GenerateObligatoryBoundaryValues() ?? new List<T>());
                supplementalValues = new Queue<T>(GenerateSupplementalBoundaryValues() ?? new List<T>());
                nextSupplementalIndex = obligatoryValues.Count + random.Next(1, SupplementalGap + 1);
            }
            if (obligatoryValues.Count > 0)
            {
                value = obligatoryValues.Dequeue();
                return true;
            }
            if (supplementalValues.Count > 0 && generatedCount >= nextSupplementalIndex)
            {
                nextSupplementalIndex = generatedCount + random.Next(1, SupplementalGap + 1);
                value = supplementalValues.Dequeue();
                return true;
            }
            value = default(T);
            return false;
        }

        private bool Remember(T value)
        {
            if (usedValues == null)
                usedValues = new HashSet<T>();
            return usedValues.Add(value);
        }
    }

    /// <summary>
    /// Raised in unique mode when every value of the range has been given.
    /// </summary>
    [Serializable]
    public class GeneratorCollisionException : InvalidOperationException
    {
        public GeneratorCollisionException(string message)
            : base(message)
        {
        }
    }
}
