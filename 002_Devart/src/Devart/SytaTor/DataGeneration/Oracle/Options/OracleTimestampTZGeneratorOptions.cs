/*
 * Holds the options for generating Oracle timestamps with a time zone, adding an hour-offset range
 * and a randomize flag to the plain timestamp options. The generic min/max interface packs date,
 * time, fraction and zone into one DateTimeOffset, and unpacks it on set. Assign resets the zone
 * range before the base assignment runs. Validation checks the zone order only after the base
 * checks pass.
 */
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Validate;
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Extentions;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    [Serializable]
    public class OracleTimestampTZGeneratorOptions : OracleTimestampGeneratorOptions,
        ITimeZoneOptions, IMinMaxValueOptions
    {
        #region ITimeZoneOptions implementation

        /// <summary>
        /// Zone offsets are in whole hours and are compared only while IsRandomizeZone is true.
        /// </summary>
        int minTimeZone;
        public int MinTimeZone
        {
            get { return minTimeZone; }
            set { minTimeZone = value; }
        }
        
        int maxTimeZone;
        public int MaxTimeZone
        {
            get { return maxTimeZone; }
            set { maxTimeZone = value; }
        }

        public int DefaultMinTimeZone
        {
            get { return -5; }
        }

        public int DefaultMaxTimeZone
        {
            get { return 5; }
        }

        /// <summary>
        /// The ±12 hour bounds are only reported through the interface, and the setters in this
        /// class accept any value.
        /// </summary>
        public int MinAllowedTimeZone
        {
            get { return -12; }
        }

        public int MaxAllowedTimeZone
        {
            get { return 12; }
        }

        bool isRandomizeZone;
        public bool IsRandomizeZone
        {
            get { return isRandomizeZone; }
            set { isRandomizeZone = value; }
        }

        #endregion ITimeZoneOptions implementation

        #region IMinMaxValueOptions

        object IMinMaxValueOptions.MinValue
        {
            get
            {
                // MinFraction is passed as the millisecond argument, so it must fit 0 to 999 or
                // the constructor throws; MinTimeZone -5 gives a -05:00 offset.
                return new DateTimeOffset(MinDate.Year, MinDate.Month, MinDate.Day,
                    MinTime.Hours, MinTime.Minutes, MinTime.Seconds, (int)MinFraction,
                    new TimeSpan(MinTimeZone, 0, 0));
            }
            set
            {
                DateTimeOffset val = (DateTimeOffset)value;
                MinDate = val.Date;
                // Milliseconds go into MinFraction, since the getter rebuilds MinTime from hours,
                // minutes and seconds only; only Offset.Hours is kept, so a +05:30 offset is
                // stored as 5.
                MinTime = val.TimeOfDay.SetMilliseconds(0);
                MinFraction = val.Millisecond;
                MinTimeZone = val.Offset.Hours;
            }
        }

        object IMinMaxValueOptions.MaxValue
        {
            get
            {
                return new DateTimeOffset(MaxDate.Year, MaxDate.Month, MaxDate.Day,
                    MaxTime.Hours, MaxTime.Minutes, MaxTime.Seconds, (int)MaxFraction,
                    new TimeSpan(MaxTimeZone, 0, 0));
            }
            set
            {
                DateTimeOffset val = (DateTimeOffset)value;
                MaxDate = val.Date;
                // As in the MinValue setter, a -03:30 offset becomes MaxTimeZone -3.
                MaxTime = val.TimeOfDay.SetMilliseconds(0);
                MaxFraction = val.Millisecond;
                MaxTimeZone = val.Offset.Hours;
            }
        }

        object IMinMaxValueOptions.MinAllowedValue
        {
            get { return DateTimeOffset.MinValue; }
        }

        object IMinMaxValueOptions.MaxAllowedValue
        {
            get { return DateTimeOffset.MaxValue; }
        }

        #endregion IMinMaxValueOptions

        public OracleTimestampTZGeneratorOptions()
            : this(null, null)
        {
        }

        public OracleTimestampTZGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
            // Zone randomizing starts on for every instance, since the parameterless constructor
            // chains here with nulls.
            IsRandomizeZone = true;
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            // The zone range goes back to -5..5 on each Assign, before the base applies column and
            // settings.
            MinTimeZone = DefaultMinTimeZone;
            MaxTimeZone = DefaultMaxTimeZone;

            base.Assign(column, settings);
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summary = base.GetValidateSummaries();

            // Any base errors are returned alone, and the zone check is skipped.
            if (summary != null && summary.Count > 0)
                return summary;

            summary = new List<ValidationSummary>();
            
            // With IsRandomizeZone false, Min 3 and Max -2 still pass with an empty list.
            if (IsRandomizeZone && MinTimeZone > MaxTimeZone)
                summary.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));

            return summary;
        }
    }
}
