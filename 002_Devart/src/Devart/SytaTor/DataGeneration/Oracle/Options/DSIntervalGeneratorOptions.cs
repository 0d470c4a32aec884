/*
 * Holds the settings for generating day-to-second interval values for an Oracle column. Each bound
 * is stored in parts: a signed day count, a non-negative hours/minutes/seconds TimeSpan, a
 * fraction counted in units of the column scale, and a sign flag for a zero day. MinValue and
 * MaxValue build a TimeSpan from these parts and split one back into them. Assign passes the
 * column precision and scale to Precision and Scale, which set the allowed day range and the
 * largest fraction. Those limits then bound MaxAllowedValue and the validation.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Extentions;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Validate;
using Devart.SytaTor.Oracle;
using Devart.Shell;
using System.Xml.Serialization;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    [Serializable]
    public class DSIntervalGeneratorOptions : GeneratorOptions, INullableOptions, IUniqueableOptions, IPrecisionScaleOptions, IIncrementOptions, IValueDistributionSequential, IDateTimeRangeOptions, IValueDistributionOptions, IMinMaxValueOptions,
        IDSIntervalOptions, ITimeOptions, ITimeFractionOptions
    {
        // Properties of compared data type
        private int scale; // dataType Scale             i.e. Size of seconds part,    default column values (3)
        private int precision; // dataType Precision       i.e. Size of days part,       default column values (3)
        /// <summary>
        /// Caps Precision at nine day digits. The Precision setter then clamps the resulting day
        /// range to what a TimeSpan can hold.
        /// </summary>
        private int precisionLengthMaxAllowed = 9;
        /// <summary>
        /// Caps Scale at three digits, because the fraction is turned into TimeSpan milliseconds
        /// and nothing finer is kept.
        /// </summary>
        private int fractionLengthMaxAllowed = 3;
        private TimeSpan minTime;
        private TimeSpan maxTime;
        // The sign of a zero day part, which MinDay and MaxDay cannot carry.
        private bool isMinDayNegative;
        private bool isMaxDayNegative;

        // Public options for Datageneration engine
        private bool allowNulls;
        private int nullProportion;

        private bool unique;
        private bool isAlwaysUnique;
        
        private bool isRandomizeTime;

        private decimal minFraction;
        private decimal maxFraction;
        private decimal maxAllowedFraction;

        private bool isRandomizeFraction;

        /// <summary>
        /// Boxed as object to fit the increment interface; the constructor stores a TimeSpan here.
        /// </summary>
        private object increment;

        private ValueDistributionMode distributionMode;
        private int seedValue;

        private int minDay;
        private int maxDay;

        private int minAllowedDay;
        private int maxAllowedDay;

        private bool isRandomizeDay;

        /// <summary>
        /// Used when XML serialization
        /// </summary>
        public DSIntervalGeneratorOptions() : this(null, null)
        { }

        public DSIntervalGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
            IsRandomizeTime = true;
            MinTime = new TimeSpan(0, 0, 0);
            MaxTime = new TimeSpan(23, 59, 59);

            MinFraction = DefaultMinFraction;
            MaxFraction = DefaultMaxFraction;

            // One day is used when more than one day value is allowed, otherwise one hour. If
            // Precision has not been set yet, both allowed days are still zero, so the one-hour
            // step is chosen.
            Increment = MinAllowedDay < MaxAllowedDay ? new TimeSpan(1, 0, 0, 0) : new TimeSpan(0, 1, 0, 0);

            MinDay = 0;
            MaxDay = MaxAllowedDay;

            // Randomizing a part only makes sense when its allowed range has more than one value.
            // When a flag is false, MaxValue repeats the minimum for that part.
            IsRandomizeFraction = MinAllowedFraction != MaxAllowedFraction;
            IsRandomizeDay = !(MinAllowedDay == MaxAllowedDay);
        }

        /// <summary>
        /// Allows nulls
        /// </summary>
        public bool AllowNulls
        {
            get { return allowNulls; }
            set { allowNulls = value; }
        }

        /// <summary>
        /// How many nulls must have in one hundred
        /// </summary>
        public int NullProportion
        {
            get { return nullProportion; }
            set { nullProportion = value; }
        }

        /// <summary>
        /// Allows unique.
        /// </summary>
        public bool Unique
        {
            get { return unique; }
            set { unique = value; }
        }

        public bool IsAlwaysUnique
        {
            get { return isAlwaysUnique; }
            set { isAlwaysUnique = value; }
        }

        [XmlIgnore]
        public TimeSpan MinTime
        {
            get { return minTime; }
            // Days and milliseconds are dropped and each component is made non-negative. For
            // example, −1.02:03:04.500 is stored as 02:03:04, because the sign is carried by the
            // day value (or, for a zero day, by isMinDayNegative and isMaxDayNegative).
            set { minTime = new TimeSpan(0, Math.Abs(value.Hours), Math.Abs(value.Minutes), Math.Abs(value.Seconds), 0); }
        }

        [XmlIgnore]
        public TimeSpan MaxTime
        {
            get { return maxTime; }
            set { maxTime = new TimeSpan(0, Math.Abs(value.Hours), Math.Abs(value.Minutes), Math.Abs(value.Seconds), 0); }
        }

        public bool IsRandomizeTime
        {
            get { return isRandomizeTime; }
            set { isRandomizeTime = value; }
        }

        /// <summary>
        /// Always seconds, because sub-second digits are handled separately through MinFraction and
        /// MaxFraction.
        /// </summary>
        public TimePrecision TimePrecision
        {
            get { return TimePrecision.Second; }
        }

        public decimal MinFraction
        {
            get { return minFraction; }
            set { minFraction = value; }
        }

        public decimal MaxFraction
        {
            get { return maxFraction; }
            set { maxFraction = value; }
        }

        public decimal MinAllowedFraction
        {
            // Scale always positive
            get { return 0; }
        }

        public decimal MaxAllowedFraction
        {
            get { return maxAllowedFraction; }
            set { maxAllowedFraction = value; }
        }

        public decimal DefaultMinFraction
        {
            get { return MinAllowedFraction; }
        }

        public decimal DefaultMaxFraction
        {
            get { return MaxAllowedFraction; }
        }

        public bool IsRandomizeFraction
        {
            get { return isRandomizeFraction; }
            set { isRandomizeFraction = value; }
        }

        public int Scale
        {
            get { return scale; }
            set
            {
                // Values above three are cut to three. For example, a column scale of 6 is stored
                // as 3.
                scale = value <= fractionLengthMaxAllowed ? value : fractionLengthMaxAllowed;
                // Recomputed on every Scale change, so MaxAllowedFraction always follows the
                // capped scale.
                MaxAllowedFraction = MathHelper.GetMaxDecimal(scale, 0);
            }
        }

        public int Precision
        {
            get { return precision; }
            set
            {
                precision     = value <= precisionLengthMaxAllowed ? value : precisionLengthMaxAllowed;
                // The largest day count with the given number of digits. For example, precision 3
                // gives 999, and precision 0 gives 0, which allows only day zero.
                int precisionThreshold = (int)Math.Pow(10, precision) - 1;

                // TimeSpan.MaxValue.Days is 10675199, which is below 999999999, so precision 9
                // gives 10675198. The day is kept one below the TimeSpan limit so that
                // MaxAllowedValue, which adds 23:59:59 to it, stays in range.
                MaxAllowedDay = TimeSpan.MaxValue.Days <= precisionThreshold ? TimeSpan.MaxValue.Days - 1 : precisionThreshold;
                // Mirrors the upper bound. Precision 3 gives −999, and precision 9 gives
                // −10675198.
                MinAllowedDay = TimeSpan.MinValue.Days >= -precisionThreshold ? TimeSpan.MinValue.Days + 1 : -precisionThreshold; 
            }
        }

        public object Increment
        {
            get { return increment; }
            set { increment = value; }
        }

        [XmlIgnore]
        public object MinIncrement
        {
            // One second is the smallest step, matching TimePrecision.Second.
            get { return new TimeSpan(0, 0, 0, 1); }
        }

        [XmlIgnore]
        public object MaxIncrement
        {
            get { return MaxAllowedValue; }
        }

        [XmlIgnore]
        public DateTimeRangeType DateTimeRange
        {
            get { return DateTimeRangeType.Default; }
            // The range is fixed, so any attempt to set it throws.
            set { throw new NotSupportedException(); }
        }

        public ValueDistributionMode ValueDistributionMode
        {
            get { return distributionMode; }
            set { distributionMode = value; }
        }

        public int SeedValue
        {
            get { return seedValue; }
            set { seedValue = value; }
        }

        public object MinValue
        {
            get
            {
                // For a negative day (or a zero day set negative), every time component is negated
                // so that all parts share one sign. With MinDay −2 and MinTime 03:00:00 the result
                // is −2.03:00:00, not −1.21:00:00. MinFraction, in units of the scale, becomes
                // milliseconds.
                return MinDay > 0 || MinDay == 0 && !isMinDayNegative
                    ? new TimeSpan(MinDay, MinTime.Hours, MinTime.Minutes, MinTime.Seconds, (int)MinFraction * FractionMilliseconds)
                    : new TimeSpan(MinDay, -MinTime.Hours, -MinTime.Minutes, -MinTime.Seconds, -(int)MinFraction * FractionMilliseconds);
            }
            set
            {
                // MinTime keeps only the absolute hours, minutes and seconds. The sign travels in
                // MinDay (for a zero day, in isMinDayNegative), and the milliseconds travel in
                // MinFraction as units of the scale.
                TimeSpan minValue = (TimeSpan)value;
                MinDay = minValue.Days;
                isMinDayNegative = minValue.Days == 0 && minValue < TimeSpan.Zero;
                MinTime = minValue;
                // Uses integer division, so milliseconds finer than the scale are dropped. At
                // scale 1, 456 ms gives 456 / 100 = 4, which reads back as 400 ms.
                MinFraction = Math.Abs(minValue.Milliseconds) / FractionMilliseconds;
            }
        }

        public object MaxValue
        {
            get
            {
                // Each part falls back to its minimum when randomizing that part is off. For
                // example, with IsRandomizeDay false, MinDay 5 and MaxDay 10, the maximum uses day
                // 5 and the sign flag of the minimum.
                int maxDay = IsRandomizeDay ? MaxDay : MinDay; 
                bool isMaxNegative = IsRandomizeDay ? isMaxDayNegative : isMinDayNegative;
                TimeSpan maxTime = IsRandomizeTime ? MaxTime : MinTime;
                int maxFraction = (IsRandomizeFraction ? (int)MaxFraction : (int)MinFraction) * FractionMilliseconds;

                // Uses the same sign rule as MinValue: a positive day, or a zero day not flagged
                // negative, keeps all parts positive; otherwise every part is negated.
                return maxDay > 0 || maxDay == 0 && !isMaxNegative
                    ? new TimeSpan(maxDay, maxTime.Hours, maxTime.Minutes, maxTime.Seconds, maxFraction)
                    : new TimeSpan(maxDay, -maxTime.Hours, -maxTime.Minutes, -maxTime.Seconds, -maxFraction);
            }
            set
            {
                TimeSpan maxValue = (TimeSpan)value;
                MaxDay = maxValue.Days;
                // A value such as −00:30:00 has Days 0 but is negative, so only this flag keeps
                // its sign.
                isMaxDayNegative = maxValue.Days == 0 && maxValue < TimeSpan.Zero;
                MaxTime = maxValue;
                MaxFraction = Math.Abs(maxValue.Milliseconds) / FractionMilliseconds;
            }
        }

        public object MinAllowedValue
        {
            // The lower bound is a whole negative day count with no time part. For example,
            // precision 2 gives −99.00:00:00.
            get { return new TimeSpan(MinAllowedDay, 0, 0, 0, (int)MinAllowedFraction); }
        }

        public object MaxAllowedValue
        {
            // The fraction is turned into milliseconds, so the upper bound matches the scale. For
            // example, precision 2 gives a day part of 99 with 23:59:59 added.
            get { return new TimeSpan(MaxAllowedDay, 23, 59, 59, (int)MaxAllowedFraction * FractionMilliseconds); }
        }

        /// <summary>
        /// Milliseconds in one unit of the fraction: 100 at scale 1, 10 at scale 2, 1 at scale 3.
        /// </summary>
        private int FractionMilliseconds
        {
            // Scale 0 gives 1000. Because Scale is capped at three, the exponent is never above
            // three.
            get { return (int)Math.Pow(10, fractionLengthMaxAllowed - scale); }
        }

        /// <summary>
        /// The time is written to XML as a tick count, because the TimeSpan properties are marked
        /// XmlIgnore. Reading it back goes through the MaxTime setter, which normalizes it again.
        /// </summary>
        [XmlElement("MaxTime")]
        public long MaxTimeTicks
        {
            get { return MaxTime.Ticks; }
            set { MaxTime = new TimeSpan(value); }
        }

        [XmlElement("MinTime")]
        public long MinTimeTicks
        {
            get { return MinTime.Ticks; }
            set { MinTime = new TimeSpan(value); }
        }

        public int MinDay
        {
            get { return minDay; }
            set { minDay = value; }
        }

        public int MaxDay
        {
            get { return maxDay; }
            set { maxDay = value;}
        }

        [XmlIgnore]
        public int MinAllowedDay
        {
            get { return minAllowedDay; }
            private set { minAllowedDay = value; }
        }
        [XmlIgnore]
        public int MaxAllowedDay
        {
            get { return maxAllowedDay; }
            private set { maxAllowedDay = value; }
        }

        public bool IsRandomizeDay
        {
            get { return isRandomizeDay; }
            set { isRandomizeDay = value; }
        }

        /// <summary>
        /// Dataype scale and precision
        /// </summary>
        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            // A missing precision or scale counts as zero. Precision sets the allowed day range
            // and Scale sets MaxAllowedFraction. The defaults chosen in the constructor, such as
            // MaxDay and the randomize flags, are not recomputed here.
            Precision = column.DataType.Precision ?? 0;
            Scale     = column.DataType.Scale ?? 0;
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> messages = new List<ValidationSummary>();

            // MinAllowedFraction is always zero, so this test catches negative fractions.
            if (MinFraction < MinAllowedFraction)
            {
                messages.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMinCannotBeLessThan, OracleDataGeneratorSR.ValidationFractionProperty, MinAllowedFraction)));
            }
            else if (MinFraction > MaxAllowedFraction)
            {
                messages.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMinCannotBeMoreThan, OracleDataGeneratorSR.ValidationFractionProperty, MaxAllowedFraction)));
            }

            if (MaxFraction < MinAllowedFraction)
            {
                messages.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMaxCannotBeLessThan, OracleDataGeneratorSR.ValidationFractionProperty, MinAllowedFraction)));
            }
            else if (MaxFraction > MaxAllowedFraction)
            {
                messages.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMaxCannotBeMoreThan, OracleDataGeneratorSR.ValidationFractionProperty, MaxAllowedFraction)));
            }

            // Fraction errors return at once, so the base min/max check runs only when both
            // fractions are in range.
            if (messages.Count > 0)
            {
                return messages;
            }

            return base.GetValidateMinMax<TimeSpan>();
        }
    }
}
