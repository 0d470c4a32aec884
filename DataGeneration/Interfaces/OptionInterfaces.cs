using System;
using Devart.SytaTor.DataGeneration.Enums;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
    /// <summary>Options that can give nulls.</summary>
    public interface INullableOptions
    {
        bool AllowNulls { get; set; }

        /// <summary>The share of nulls in percent.</summary>
        int NullProportion { get; set; }
    }

    /// <summary>Options that can give empty strings.</summary>
    public interface IEmptyStringOptions
    {
        bool AllowEmptyStrings { get; set; }

        /// <summary>The share of empty strings in percent.</summary>
        int EmptyStringProportion { get; set; }
    }

    /// <summary>Options that can make unique values.</summary>
    public interface IUniqueableOptions
    {
        bool Unique { get; set; }
    }

    /// <summary>Options of numbers of a precision and scale.</summary>
    public interface IPrecisionScaleOptions
    {
        int Precision { get; set; }
        int Scale { get; set; }
    }

    /// <summary>Options with a step for sequential values.</summary>
    public interface IIncrementOptions
    {
        object Increment { get; set; }
        object MinIncrement { get; }
        object MaxIncrement { get; }
    }

    /// <summary>Options that choose how values are distributed, and the seed of random values.</summary>
    public interface IValueDistributionOptions
    {
        ValueDistributionMode ValueDistributionMode { get; set; }
        int SeedValue { get; set; }
    }

    /// <summary>Marks options whose generator can make sequential values.</summary>
    public interface IValueDistributionSequential
    {
    }

    /// <summary>Options with a range of values.</summary>
    public interface IMinMaxValueOptions
    {
        object MinValue { get; set; }
        object MaxValue { get; set; }
        object MinAllowedValue { get; }
        object MaxAllowedValue { get; }
    }

    /// <summary>Options that choose where a date and time range comes from.</summary>
    public interface IDateTimeRangeOptions
    {
        DateTimeRangeType DateTimeRange { get; set; }
    }

    /// <summary>Options of the time part of a value.</summary>
    public interface ITimeOptions
    {
        TimeSpan MinTime { get; set; }
        TimeSpan MaxTime { get; set; }
        bool IsRandomizeTime { get; set; }
        TimePrecision TimePrecision { get; }
    }

    /// <summary>Options of the fraction of a second of a value.</summary>
    public interface ITimeFractionOptions
    {
        decimal MinFraction { get; set; }
        decimal MaxFraction { get; set; }
        decimal MinAllowedFraction { get; }
        decimal MaxAllowedFraction { get; }
        decimal DefaultMinFraction { get; }
        decimal DefaultMaxFraction { get; }
        bool IsRandomizeFraction { get; set; }
    }

    /// <summary>Options of the date part of a value.</summary>
    public interface IDateOptions
    {
        bool IsRandomizeDate { get; set; }
        DateTime MinDate { get; set; }
        DateTime MaxDate { get; set; }
        DateTime MinAllowedDate { get; }
        DateTime MaxAllowedDate { get; }
        DateTime DefaultMinDate { get; }
        DateTime DefaultMaxDate { get; }
    }

    /// <summary>Options of the time zone offset (in hours) of a value.</summary>
    public interface ITimeZoneOptions
    {
        int MinTimeZone { get; set; }
        int MaxTimeZone { get; set; }
        int DefaultMinTimeZone { get; }
        int DefaultMaxTimeZone { get; }
        int MinAllowedTimeZone { get; }
        int MaxAllowedTimeZone { get; }
        bool IsRandomizeZone { get; set; }
    }
}
