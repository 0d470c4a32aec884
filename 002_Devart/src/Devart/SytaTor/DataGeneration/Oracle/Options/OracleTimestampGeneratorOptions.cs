/*
 * Holds the settings for generating Oracle timestamp values as DateTimeOffset: a date range, a
 * time-of-day range and a fractional-second range, each with its own randomize flag, plus a scale
 * that caps the fraction digits. The constructor fills in clock-based defaults, Assign takes the
 * scale from the column, and the Scale setter recomputes MaxAllowedFraction. GetValidateSummaries
 * checks the ranges as a cascade, looking at time only when the date range collapses and at
 * fraction order only when the time range collapses too. TimeSpan bounds are written to XML as
 * tick counts.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor;
    using Devart.SytaTor.DataGeneration.Enums;
    using Devart.SytaTor.DataGeneration.Extentions;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.SytaTor.DataGeneration.Validate;
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    [Serializable]
    public class OracleTimestampGeneratorOptions : DateGeneratorOptionsBase<DateTimeOffset>, IDateOptions, ITimeOptions, ITimeFractionOptions, IPrecisionScaleOptions
    {
        /// <summary>
        /// Hard date bounds used by validation; defaultMinValueDateTime is the default MinDate.
        /// </summary>
        private static readonly DateTime minAllowedDateTime = new DateTime(1, 1, 1);
        private static readonly DateTime maxAllowedDateTime = new DateTime(9999, 12, 31);
        private static readonly DateTime defaultMinValueDateTime = new DateTime(1970, 1, 1);
        /// <summary>
        /// Upper limit for Scale; larger column scales are clamped to this.
        /// </summary>
        private int fractionLengthMaxAllowed = 3;
        private int scale;
        private DateTime minDate;
        private DateTime maxDate;
        private bool randomizeDate;
        private TimeSpan minTime;
        private TimeSpan maxTime;
        private bool randomizeTime;
        private decimal minFraction;
        private decimal maxFraction;
        private decimal maxAllowedFraction;
        private bool randomizeFraction;
        private int precision;

        public OracleTimestampGeneratorOptions() : this(null, null)
        {
        }

        public OracleTimestampGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
            // DefaultMaxFraction reads MaxAllowedFraction, so this is whatever the allowed maximum
            // is at construction time, before any later Assign sets the scale.
            this.MaxFraction = this.DefaultMaxFraction;
            this.randomizeDate = this.randomizeTime = this.randomizeFraction = true;
            this.minDate = this.DefaultMinDate;
            // MaxDate goes through the property, so today's date is stored without its time of
            // day.
            this.MaxDate = this.DefaultMaxDate;
            this.minTime = new TimeSpan(0, 0, 1);
            // The default time range runs from one second past midnight to the current time of day
            // passed through SetMilliseconds(0), so the defaults depend on when the object is
            // created.
            this.maxTime = DateTime.Now.TimeOfDay.SetMilliseconds(0);
            this.minFraction = this.DefaultMinFraction;
            this.maxFraction = this.DefaultMaxFraction;
            // The default step between generated values is one day.
            base.Increment = new TimeSpan(1, 0, 0, 0);
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            // A null column scale becomes 0, and going through the Scale setter clamps it and
            // updates MaxAllowedFraction. The column itself must not be null here.
            this.Scale = column.DataType.Scale.GetValueOrDefault();
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> validateSummaries = base.GetValidateSummaries();
            // Errors from the base are returned on their own, without running the checks below.
            if ((validateSummaries != null) && (validateSummaries.Count > 0))
            {
                return validateSummaries;
            }
            validateSummaries = new List<ValidationSummary>();
            if (base.DateTimeRange == DateTimeRangeType.Offset)
            {
                // Offset bounds are compared as days plus hours, minutes and seconds, ignoring
                // milliseconds; for example, a minimum of 2 days 00:00 against a maximum of 1 day
                // 23:00 fails and returns that single error.
                long ticks = new TimeSpan(base.OffsetFromColumnMinDays, base.OffsetFromColumnMinTime.Hours, base.OffsetFromColumnMinTime.Minutes, base.OffsetFromColumnMinTime.Seconds).Ticks;
                if (ticks > new TimeSpan(base.OffsetFromColumnMaxDays, base.OffsetFromColumnMaxTime.Hours, base.OffsetFromColumnMaxTime.Minutes, base.OffsetFromColumnMaxTime.Seconds).Ticks)
                {
                    validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));
                    return validateSummaries;
                }
            }
            else if (base.DateTimeRange != DateTimeRangeType.Absolute)
            {
                // Range types other than Offset and Absolute get no checks and are reported as
                // valid.
                return null;
            }
            if (this.IsRandomizeDate && (this.MinDate > this.MaxDate))
            {
                validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));
            }
            if (this.IsRandomizeDate && (this.MaxDate > this.MaxAllowedDate))
            {
                validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed));
            }
            // Unlike the other date checks, this one applies even when dates are not randomized.
            if (this.MinDate < this.MinAllowedDate)
            {
                validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinCannotBeLessThanMinAllowed));
            }
            // Time and fraction are only checked when every value shares one date, either because
            // the range is a single day or because dates are not randomized.
            if ((this.MinDate == this.MaxDate) || !this.IsRandomizeDate)
            {
                if (this.IsRandomizeTime && (this.MinTime > this.MaxTime))
                {
                    validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));
                }
                else if ((this.MinTime == this.MaxTime) || !this.IsRandomizeTime)
                {
                    // Fraction order matters only when the time range also collapses to one value
                    // or time is not randomized.
                    if (this.IsRandomizeFraction && (this.MinFraction > this.MaxFraction))
                    {
                        validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));
                    }
                }
                // The fraction bound checks run in every case that reaches time checking, even
                // when the time range is wide.
                if (this.MinFraction < this.MinAllowedFraction)
                {
                    validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinCannotBeLessThanMinAllowed));
                }
                if ((this.MaxFraction > this.MaxAllowedFraction) && this.IsRandomizeFraction)
                {
                    validateSummaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed));
                }
            }
            // Null, not an empty list, signals that no rule failed.
            if (validateSummaries.Count <= 0)
            {
                return null;
            }
            return validateSummaries;
        }

        /// <summary>
        /// XmlSerializer does not round-trip TimeSpan values, so MaxTime and MinTime are XmlIgnore
        /// and are serialized through these tick counts under their names.
        /// </summary>
        [XmlElement("MaxTime")]
        public long MaxTimeTicks
        {
            get
            {
                return this.MaxTime.Ticks;
            }
            set
            {
                this.MaxTime = new TimeSpan(value);
            }
        }

        [XmlElement("MinTime")]
        public long MinTimeTicks
        {
            get
            {
                return this.MinTime.Ticks;
            }
            set
            {
                this.MinTime = new TimeSpan(value);
            }
        }

        /// <summary>
        /// Re-read from the clock on every access, so this default changes over time.
        /// </summary>
        public DateTime DefaultMaxDate
        {
            get
            {
                return DateTime.Now;
            }
        }

        public DateTime DefaultMinDate
        {
            get
            {
                return defaultMinValueDateTime;
            }
        }

        /// <summary>
        /// The default fraction bounds mirror the allowed bounds, so the default range is the full
        /// allowed range for the current scale.
        /// </summary>
        public decimal DefaultMaxFraction
        {
            get
            {
                return this.MaxAllowedFraction;
            }
        }

        public decimal DefaultMinFraction
        {
            get
            {
                return this.MinAllowedFraction;
            }
        }

        public bool IsRandomizeDate
        {
            get
            {
                return this.randomizeDate;
            }
            set
            {
                this.randomizeDate = value;
            }
        }

        public bool IsRandomizeTime
        {
            get
            {
                return this.randomizeTime;
            }
            set
            {
                this.randomizeTime = value;
            }
        }

        public bool IsRandomizeFraction
        {
            get
            {
                return this.randomizeFraction;
            }
            set
            {
                this.randomizeFraction = value;
            }
        }

        public DateTime MaxAllowedDate
        {
            get
            {
                return maxAllowedDateTime;
            }
        }

        public decimal MaxAllowedFraction
        {
            get
            {
                return this.maxAllowedFraction;
            }
            set
            {
                this.maxAllowedFraction = value;
            }
        }

        /// <summary>
        /// Both MaxDate and MinDate keep only the date part; a value with a time of 15:30 is stored
        /// as midnight of that day.
        /// </summary>
        public DateTime MaxDate
        {
            get
            {
                return this.maxDate;
            }
            set
            {
                this.maxDate = value.Date;
            }
        }

        public decimal MaxFraction
        {
            get
            {
                return this.maxFraction;
            }
            set
            {
                this.maxFraction = value;
            }
        }

        [XmlIgnore]
        public TimeSpan MaxTime
        {
            get
            {
                return this.maxTime;
            }
            set
            {
                this.maxTime = value;
            }
        }

        public DateTime MinAllowedDate
        {
            get
            {
                return minAllowedDateTime;
            }
        }

        public decimal MinAllowedFraction
        {
            get
            {
                return 0m;
            }
        }

        public DateTime MinDate
        {
            get
            {
                return this.minDate;
            }
            set
            {
                this.minDate = value.Date;
            }
        }

        public decimal MinFraction
        {
            get
            {
                return this.minFraction;
            }
            set
            {
                this.minFraction = value;
            }
        }

        [XmlIgnore]
        public TimeSpan MinTime
        {
            get
            {
                return this.minTime;
            }
            set
            {
                this.minTime = value;
            }
        }

        /// <summary>
        /// The largest allowed increment is 32767 days plus 23:59:59, and the smallest, below, is
        /// one second.
        /// </summary>
        public override object MaxIncrement
        {
            get
            {
                return new TimeSpan(32767, 23, 59, 59);
            }
        }

        public override object MinIncrement
        {
            get
            {
                return new TimeSpan(0, 0, 0, 1);
            }
        }

        /// <summary>
        /// Stored as given; unlike Scale, it is not clamped and does not affect the fraction
        /// bounds.
        /// </summary>
        public int Precision
        {
            get
            {
                return this.precision;
            }
            set
            {
                this.precision = value;
            }
        }

        public int Scale
        {
            get
            {
                return this.scale;
            }
            set
            {
                // Clamps to fractionLengthMaxAllowed: a scale of 6 becomes 3 and 2 stays 2, while
                // negative values pass unchanged.
                this.scale = (value <= this.fractionLengthMaxAllowed) ? value : this.fractionLengthMaxAllowed;
                // MaxAllowedFraction is recomputed from the clamped scale, so set Scale before
                // relying on DefaultMaxFraction or the fraction checks.
                this.MaxAllowedFraction = MathHelper.GetMaxDecimal(this.scale, 0);
            }
        }

        public TimePrecision TimePrecision
        {
            get
            {
                return TimePrecision.Local;
            }
        }
    }
}
