using System;

namespace Devart.SytaTor.DataGeneration.Enums
{
    /// <summary>
    /// How a generator distributes its values.
    /// </summary>
    public enum ValueDistributionMode
    {
        /// <summary>Random values, repeatable by the seed.</summary>
        RandomValues,
        /// <summary>Random values, none repeated.</summary>
        RandomUniqueValues,
        /// <summary>Values from the start of the range, one increment apart.</summary>
        SequentialValues
    }

    /// <summary>
    /// The finest part of a time value that a type keeps.
    /// </summary>
    public enum TimePrecision
    {
        /// <summary>Whole seconds.</summary>
        Second,
        /// <summary>Whole seconds (the name a date type uses).</summary>
        Seconds = Second,
        /// <summary>The fraction digits the column's own scale allows.</summary>
        Local
    }

    /// <summary>
    /// Where the range of generated date and time values comes from.
    /// </summary>
    public enum DateTimeRangeType
    {
        /// <summary>The range the generator's options give by default.</summary>
        Default,
        /// <summary>The generator's own minimum and maximum.</summary>
        GeneratorRange,
        /// <summary>Between the given minimum and maximum.</summary>
        BetweenMinAndMax,
        /// <summary>Offsets from the values of other columns.</summary>
        BasedOnOtherColumns,
        /// <summary>Offsets from a base value.</summary>
        Offset,
        /// <summary>Absolute minimum and maximum.</summary>
        Absolute
    }

    /// <summary>
    /// The parts of a date and time value.
    /// </summary>
    [Flags]
    public enum DateTimeType
    {
        None = 0,
        Day = 1,
        Time = 2,
        Fraction = 4
    }
}

namespace Devart.SytaTor.DataGeneration.Enums
{
    /// <summary>
    /// Helpers on the enums.
    /// </summary>
    public static class EnumExtentions
    {
        /// <summary>
        /// The time edit mask of a time precision: whole seconds, or seconds with milliseconds.
        /// </summary>
        public static string Format(this TimePrecision precision)
        {
            return precision == TimePrecision.Local ? "HH:mm:ss.fff" : "HH:mm:ss";
        }
    }
}
