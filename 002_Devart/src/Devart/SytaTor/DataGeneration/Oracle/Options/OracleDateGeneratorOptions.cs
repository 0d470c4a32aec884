/*
 * Adds a time-of-day range to the date options used for Oracle DATE columns, with precision fixed
 * at seconds. The TimeSpan bounds are excluded from XML and are serialized through their tick
 * counts instead. The constructor turns on date and time randomization and sets default bounds and
 * a one-day increment. Validation adds checks on the time bounds and on the column-offset bounds
 * before falling back to the base checks.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Devart.SytaTor.DataGeneration.Enums;
    using Devart.SytaTor.DataGeneration.Extentions;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.SytaTor.DataGeneration.Validate;


    /// <summary>
    /// Options for OracleDateTime Generator
    /// </summary>
    [Serializable]
    public class OracleDateGeneratorOptions : DateGeneratorOptions, ITimeOptions {
        #region Fields

        private TimeSpan _minTime;
        private TimeSpan _maxTime;
        private bool _isRandomizeTime;
        #endregion

        #region Properties

        /// <summary>
        /// XmlSerializer skips TimeSpan here; MinTimeTicks carries the value instead.
        /// </summary>
        [XmlIgnore]
        public TimeSpan MinTime {
            get { return _minTime; }
            set { _minTime = value; }
        }

        [XmlIgnore]
        public TimeSpan MaxTime {
            get { return _maxTime; }
            set { _maxTime = value; }
        }

        public bool IsRandomizeTime {
            get { return _isRandomizeTime; }
            set { _isRandomizeTime = value; }
        }

        /// <summary>
        /// There is no setter, so generated times are always described to callers at seconds
        /// precision.
        /// </summary>
        public TimePrecision TimePrecision {
            get { return TimePrecision.Seconds; }
        }

        #region Serialization

        /// <summary>
        /// Serializes MaxTime under the element name "MaxTime" as a tick count. Reading it back
        /// rebuilds the TimeSpan from those ticks.
        /// </summary>
        [XmlElement("MaxTime")]
        public long MaxTimeTicks {
            get { return MaxTime.Ticks; }
            set { MaxTime = new TimeSpan(value); }
        }

        [XmlElement("MinTime")]
        public long MinTimeTicks {
            get { return MinTime.Ticks; }
            set { MinTime = new TimeSpan(value); }
        }
        #endregion
        #endregion

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleDateGeneratorOptions"/> class.
        /// </summary>
        public OracleDateGeneratorOptions()
            : this(null, null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleDateGeneratorOptions"/> class.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <param name="settings">GenerationOptions</param>
        public OracleDateGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings) {

            IsRandomizeDate = IsRandomizeTime = true;
            // The default lower bound is one second past midnight (00:00:01).
            MinTime = new TimeSpan(0, 0, 1);
            // The default upper bound is the local time of day at construction with milliseconds
            // dropped. For example, creating the options at 14:30:05.750 gives 14:30:05.
            MaxTime = DateTime.Now.TimeOfDay.SetMilliseconds(0);
            // The default sequential step is one whole day.
            Increment = new TimeSpan(1, 0, 0, 0);
        }

        #endregion

        #region Methods

        protected override List<ValidationSummary> GetValidateSummaries() {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (DateTimeRange == DateTimeRangeType.BetweenMinAndMax) {
                // When every value falls on a single date (equal min and max dates, or the date is
                // not randomized), only the time bounds decide the order. For example, MinTime
                // 10:00 with MaxTime 09:00 is reported as an error. The method returns early in
                // this case.
                if (MinDate == MaxDate || !IsRandomizeDate) {
                    if (MinTime > MaxTime)
                        summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));

                    return summaries;
                }
            }

            if (DateTimeRange == DateTimeRangeType.BasedOnOtherColumns) {

                // Offsets are combined into ticks with milliseconds ignored. For example, a
                // minimum of 1 day 02:00 against a maximum of 0 days 23:00 gives minShift >
                // maxShift, which is reported as an error.
                long minShift = new TimeSpan(
                    OffsetFromColumnMinDays,
                    OffsetFromColumnMinTime.Hours,
                    OffsetFromColumnMinTime.Minutes,
                    OffsetFromColumnMinTime.Seconds).Ticks;

                long maxShift = new TimeSpan(
                    OffsetFromColumnMaxDays,
                    OffsetFromColumnMaxTime.Hours,
                    OffsetFromColumnMaxTime.Minutes,
                    OffsetFromColumnMaxTime.Seconds).Ticks;

                if (minShift > maxShift) {
                    summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));
                    return summaries;
                }
            }

            // In the remaining cases the base validation result is returned.
            return base.GetValidateSummaries();
        }

        #endregion
    }
}
