using System;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// The view model of sequential date and time values: the step of the sequence, split into
    /// days and a time of day, and the time range the steps run through.
    /// </summary>
    public interface IDateTimeSequentialDistributionViewModel
    {
        /// <summary>The days of the step.</summary>
        int SequentialDateValue { get; set; }

        int MinSequentialDateValue { get; }

        int MaxSequentialDateValue { get; }

        /// <summary>True when the values can run in sequence.</summary>
        bool SupportSequentialDistributionMode { get; }

        /// <summary>The hours, minutes and seconds of the step.</summary>
        TimeSpan SequentialTimeValue { get; set; }

        /// <summary>The time options of the values, or null when they have no time part.</summary>
        ITimeOptions TimeOptions { get; }

        TimeSpan MinTime { get; set; }

        TimeSpan MaxTime { get; set; }

        /// <summary>True when the step can hold days.</summary>
        bool SupportDateSequentialDistributionMode { get; }
    }
}
