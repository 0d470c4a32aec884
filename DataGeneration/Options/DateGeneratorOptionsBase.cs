using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Base of the options of date and time generators: nulls, uniqueness, the value
    /// distribution with its seed, the step of sequential values (a TimeSpan), where the range
    /// comes from, and the offsets used when the range is taken from another column. A derived
    /// class gives the date, time and fraction parts through IDateOptions, ITimeOptions and
    /// ITimeFractionOptions; the generator's own range is validated through them.
    /// </summary>
    /// <typeparam name="T">The type of the column's values (DateTime, DateTimeOffset).</typeparam>
    [Serializable]
    public abstract class DateGeneratorOptionsBase<T> : CommonGeneratorOptions,
        IIncrementOptions, IValueDistributionSequential, IDateTimeRangeOptions
    {
        private object increment = new TimeSpan(1, 0, 0, 0);
        private DateTimeRangeType dateTimeRange = DateTimeRangeType.GeneratorRange;
        private int offsetFromColumnMinDays;
        private TimeSpan offsetFromColumnMinTime;
        private int offsetFromColumnMaxDays;
        private TimeSpan offsetFromColumnMaxTime;

        /// <summary>
        /// Initializes the options for a column; both arguments may be null.
        /// </summary>
        protected DateGeneratorOptionsBase(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>
        /// The step of sequential values, a TimeSpan.
        /// </summary>
        [XmlIgnore]
        public object Increment
        {
            get { return increment; }
            set { increment = value; }
        }

        /// <summary>
        /// The smallest step: one second.
        /// </summary>
        [XmlIgnore]
        public virtual object MinIncrement
        {
            get { return new TimeSpan(0, 0, 0, 1); }
        }

        /// <summary>
        /// The largest step: the whole span of dates a DateTime holds.
        /// </summary>
        [XmlIgnore]
        public virtual object MaxIncrement
        {
            get { return DateTime.MaxValue.Date - DateTime.MinValue; }
        }

        /// <summary>
        /// Where the range comes from; the generator's own range by default.
        /// </summary>
        public DateTimeRangeType DateTimeRange
        {
            get { return dateTimeRange; }
            set { dateTimeRange = value; }
        }

        /// <summary>
        /// Days of the smallest offset from the other column's value.
        /// </summary>
        public int OffsetFromColumnMinDays
        {
            get { return offsetFromColumnMinDays; }
            set { offsetFromColumnMinDays = value; }
        }

        /// <summary>
        /// Time of the smallest offset from the other column's value.
        /// </summary>
        [XmlIgnore]
        public TimeSpan OffsetFromColumnMinTime
        {
            get { return offsetFromColumnMinTime; }
            set { offsetFromColumnMinTime = value; }
        }

        /// <summary>
        /// Days of the largest offset from the other column's value.
        /// </summary>
        public int OffsetFromColumnMaxDays
        {
            get { return offsetFromColumnMaxDays; }
            set { offsetFromColumnMaxDays = value; }
        }

        /// <summary>
        /// Time of the largest offset from the other column's value.
        /// </summary>
        [XmlIgnore]
        public TimeSpan OffsetFromColumnMaxTime
        {
            get { return offsetFromColumnMaxTime; }
            set { offsetFromColumnMaxTime = value; }
        }

        #region Serialization

        /// <summary>
        /// XmlSerializer writes no TimeSpan, so the step and the offsets' times are kept as ticks.
        /// </summary>
        [XmlElement("Increment")]
        public long IncrementTicks
        {
            get { return increment is TimeSpan ? ((TimeSpan)increment).Ticks : 0; }
            set { increment = new TimeSpan(value); }
        }

        [XmlElement("OffsetFromColumnMinTime")]
        public long OffsetFromColumnMinTimeTicks
        {
            get { return offsetFromColumnMinTime.Ticks; }
            set { offsetFromColumnMinTime = new TimeSpan(value); }
        }

        [XmlElement("OffsetFromColumnMaxTime")]
        public long OffsetFromColumnMaxTimeTicks
        {
            get { return offsetFromColumnMaxTime.Ticks; }
            set { offsetFromColumnMaxTime = new TimeSpan(value); }
        }

        #endregion

        /// <summary>
        /// Checks the date range: with an offset range nothing (a derived class checks the
        /// offsets); otherwise the minimum date must not pass the maximum, the dates must stay
        /// within the allowed ones and the fraction within its allowed digits. For the
        /// generator's own range the whole minimum (date, time and fraction) must not pass the
        /// whole maximum.
        /// </summary>
        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = new List<ValidationSummary>();
            IDateOptions dateOptions = this as IDateOptions;
            if (DateTimeBounds.IsOffsetRange(dateTimeRange) || dateOptions == null)
                return summaries;

            if (dateOptions.IsRandomizeDate && dateOptions.MinDate > dateOptions.MaxDate)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));
            else if (DateTimeBounds.IsOwnRange(dateTimeRange) && DateTimeBounds.GetMin(this) > DateTimeBounds.GetMax(this))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));

            if (dateOptions.MinDate < dateOptions.MinAllowedDate)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinCannotBeLessThanMinAllowed));
            if (dateOptions.IsRandomizeDate && dateOptions.MaxDate > dateOptions.MaxAllowedDate)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed));

            ITimeFractionOptions fractionOptions = this as ITimeFractionOptions;
            if (fractionOptions != null && DateTimeBounds.IsOwnRange(dateTimeRange))
            {
                if (fractionOptions.MinFraction < fractionOptions.MinAllowedFraction)
                    summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinCannotBeLessThanMinAllowed));
                if (fractionOptions.IsRandomizeFraction && fractionOptions.MaxFraction > fractionOptions.MaxAllowedFraction)
                    summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed));
            }
            return summaries;
        }
    }
}
