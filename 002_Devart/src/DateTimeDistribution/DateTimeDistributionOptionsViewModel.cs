/*
 * Binds a date-time interval distribution's options to the UI: day, time-of-day and fraction
 * bounds, which of those parts are randomized, and the sequential increment split into a day part
 * and a time-of-day part. A bit set of randomized parts is kept alongside the option flags. The
 * setters refuse to clear a flag when it is the only part recorded in the set. Changing day or
 * time randomization can swap min and max bounds when the minimum day is negative, and turning
 * sequential mode on forces day and time randomization on. Each setter writes through to the
 * options object and raises a property change.
 */
namespace DateTimeDistribution {
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using Devart.SytaTor.DataGeneration.Views;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Enums;
    using Devart.SytaTor.DataGeneration;
    using Devart.SytaTor.DataGeneration.Oracle.Interfaces;
    using System.Diagnostics.CodeAnalysis;

    internal class DateTimeDistributionOptionsViewModel : GeneratorOptionsViewModel, IDateTimeSequentialDistributionViewModel {
        #region Private fields

        /// <summary>
        /// The options must implement IDSIntervalOptions, because the constructor dereferences this
        /// field right away.
        /// </summary>
        private IDSIntervalOptions intervalOptions;
        /// <summary>
        /// Records which of Day, Time and Fraction are randomized, so a setter can tell whether
        /// clearing a flag would leave none.
        /// </summary>
        private DateTimeType randomizedParts;

        #endregion

        public DateTimeDistributionOptionsViewModel(IGeneratorOptions generatorOptions) : base(generatorOptions) {
            intervalOptions = generatorOptions as IDSIntervalOptions;
            if (intervalOptions.IsRandomizeDay) randomizedParts |= DateTimeType.Day;
            if (intervalOptions.IsRandomizeTime) randomizedParts |= DateTimeType.Time;
            if (intervalOptions.IsRandomizeFraction) randomizedParts |= DateTimeType.Fraction;
        }

        public override IValueDistributionView GetValueDistributionView() {
            return new DateTimeValueDistributionView();
        }

        #region IDateTimeSequentialDistributionViewModel implementation

        public int SequentialDateValue {
            // The increment must hold a TimeSpan; the setter keeps hours, minutes and seconds but
            // drops milliseconds, so setting 3 on 1.02:30:00.500 gives 3.02:30:00.
            get { return ((TimeSpan)IncrementOptions.Increment).Days; }
            set {
                TimeSpan increment = (TimeSpan)IncrementOptions.Increment;
                IncrementOptions.Increment = new TimeSpan(value, increment.Hours, increment.Minutes, increment.Seconds);

                OnPropertyChanged("SequentialDateValue");
            }
        }

        /// <summary>
        /// The limits expose only whole days of the min and max increment.
        /// </summary>
        public int MinSequentialDateValue { get { return ((TimeSpan)IncrementOptions.MinIncrement).Days; } }

        public int MaxSequentialDateValue { get { return ((TimeSpan)IncrementOptions.MaxIncrement).Days; } }

        public bool SupportSequentialDistributionMode { get { return true; } }

        public TimeSpan SequentialTimeValue {
            // Strips the day part, so an increment of 2.06:15:00 reads as 06:15:00; the setter
            // keeps the days and ignores the value's days and milliseconds.
            get {
                TimeSpan increment = (TimeSpan)IncrementOptions.Increment;
                return new TimeSpan(increment.Hours, increment.Minutes, increment.Seconds);
            }
            set {
                TimeSpan increment = (TimeSpan)IncrementOptions.Increment;
                IncrementOptions.Increment = new TimeSpan(increment.Days, value.Hours, value.Minutes, value.Seconds);
                OnPropertyChanged("SequentialTimeValue");
            }
        }
        public ITimeOptions TimeOptions { get { return intervalOptions; } }

        [Bindable(true)]
        public TimeSpan MinTime {
            get { return intervalOptions.MinTime; }
            set {
                intervalOptions.MinTime = value;
                OnPropertyChanged("MinTime");
            }
        }

        [Bindable(true)]
        public TimeSpan MaxTime {
            get { return intervalOptions.MaxTime; }
            set {
                intervalOptions.MaxTime = value;
                OnPropertyChanged("MaxTime");
            }
        }

        public bool SupportDateSequentialDistributionMode { get { return true; } }

        #endregion

        /// <summary>
        /// The interval options object itself also serves as the fraction options.
        /// </summary>
        public ITimeFractionOptions GetFractionOptions() {
            return intervalOptions;
        }

        #region ITimeOptions members
        [Bindable(true)]
        public bool MaxTimeEnabled { get { return IsRandomizeTime || SequentialDistributionMode; } }

        #endregion
        #region ITimeFractionOptions members
        [Bindable(true)]
        public bool IsRandomizeTimeSupported { get { return true; } }

        [Bindable(true)]
        public bool IsRandomizeTime {
            get { return intervalOptions.IsRandomizeTime; }
            set {
                // Compares against the stored flag, so a repeated value does nothing and skips the
                // bound swap below.
                if (IsRandomizeTime == value) return;
                if (value) {
                    intervalOptions.IsRandomizeTime = value;
                    randomizedParts |= DateTimeType.Time;
                    OnPropertyChanged("IsRandomizeTime");
                } else {
                    // Turning time randomization off is ignored when time is the only randomized
                    // part, and no change is raised in that case.
                    if (randomizedParts != DateTimeType.Time) {
                        intervalOptions.IsRandomizeTime = value;
                        randomizedParts ^= DateTimeType.Time;
                        OnPropertyChanged("IsRandomizeTime");
                    }
                }
                // The fraction bounds follow time randomization only while the day is fixed; the
                // swap runs even when the change was refused.
                if (!intervalOptions.IsRandomizeDay) SwapFractionBoundsIfNeeded();
            }
        }

        [Bindable(true)]
        public decimal MinFraction {
            get { return intervalOptions.MinFraction; }
            set {
                intervalOptions.MinFraction = value;
                OnPropertyChanged("MinFraction");
            }
        }

        [Bindable(true)]
        public decimal MaxFraction {
            get { return intervalOptions.MaxFraction; }
            set {
                intervalOptions.MaxFraction = value;
                OnPropertyChanged("MaxFraction");
            }
        }

        [Bindable(true)]
        public bool IsRandomizeFraction {
            get { return intervalOptions.IsRandomizeFraction; }
            set {
                if (intervalOptions.IsRandomizeFraction == value) return;
                if (value) {
                    intervalOptions.IsRandomizeFraction = value;
                    randomizedParts |= DateTimeType.Fraction;
                    OnPropertyChanged("IsRandomizeFraction");
                } else {
                    if (randomizedParts != DateTimeType.Fraction) {
                        intervalOptions.IsRandomizeFraction = value;
                        randomizedParts ^= DateTimeType.Fraction;
                        OnPropertyChanged("IsRandomizeFraction");
                    }
                }
            }
        }
        [Bindable(true)]
        public bool EnabledFraction { get { return intervalOptions.MaxAllowedFraction != 0; } }

        [Bindable(true)]
        public bool EnabledMaxFraction { get { return EnabledFraction && IsRandomizeFraction; } }
        #endregion
        #region IDayIterationOptions members
        [Bindable(true)]
        public int MinAllowedDay { get { return intervalOptions.MinAllowedDay; } }

        [Bindable(true)]
        public int MaxAllowedDay {
            get { return intervalOptions.MaxAllowedDay; }
        }

        [Bindable(true)]
        public bool IsRandomizeDay {
            // Reports false when min and max allowed day are equal, even if the stored flag is
            // set; the setter compares with the stored flag instead.
            get { return intervalOptions.IsRandomizeDay && MinDayEnabled; }
            set {
                if (intervalOptions.IsRandomizeDay == value) return;
                if (value) {
                    intervalOptions.IsRandomizeDay = value;
                    randomizedParts |= DateTimeType.Day;
                    OnPropertyChanged("IsRandomizeDay");
                } else {
                    if (randomizedParts != DateTimeType.Day) {
                        intervalOptions.IsRandomizeDay = value;
                        randomizedParts ^= DateTimeType.Day;
                        OnPropertyChanged("IsRandomizeDay");
                    }
                }
                // Flipping day randomization may reorder the time bounds, and the fraction bounds
                // too when time is not randomized.
                SwapTimeBoundsIfNeeded();
                if (!intervalOptions.IsRandomizeTime) SwapFractionBoundsIfNeeded();
            }
        }

        [Bindable(true)]
        public int MaxDay {
            get { return intervalOptions.MaxDay; }
            set {
                intervalOptions.MaxDay = value;
                OnPropertyChanged("MaxDay");
            }
        }

        [Bindable(true)]
        public int MinDay {
            get { return intervalOptions.MinDay; }
            set {
                intervalOptions.MinDay = value;
                OnPropertyChanged("MinDay");
            }
        }
        [Bindable(true)]
        public bool MaxDayEnabled { get { return MinDayEnabled && (IsRandomizeDay || SequentialDistributionMode); } }

        [Bindable(true)]
        public bool MinDayEnabled { get { return MaxAllowedDay != MinAllowedDay; } }

        #endregion
        [Bindable(true)]
        public override bool SequentialDistributionMode {
            get { return base.SequentialDistributionMode; }
            // Base mode is set first, then day and time randomization are forced on through their
            // setters, so bound swaps can follow; turning the mode off leaves both flags as they
            // are.
            set {
                base.SequentialDistributionMode = value;
                if (value) {
                    IsRandomizeDay = true;
                    IsRandomizeTime = true;
                }
            }
        }

        #region Private Logic

        /// <summary>
        /// With a negative minimum day, time bounds run descending while the day is fixed and
        /// ascending while it is randomized; for example MinDay -1, day fixed, 08:00 to 17:00
        /// becomes 17:00 to 08:00.
        /// </summary>
        private void SwapTimeBoundsIfNeeded() {
            if (intervalOptions.MinDay < 0 && intervalOptions.IsRandomizeTime) {
                if ((intervalOptions.IsRandomizeDay == false && intervalOptions.MinTime < intervalOptions.MaxTime)
                    || (intervalOptions.IsRandomizeDay && intervalOptions.MinTime > intervalOptions.MaxTime)) {
                    // Goes through the MinTime and MaxTime properties so each swapped bound raises
                    // its change notification.
                    var minTime = intervalOptions.MinTime;
                    MinTime = MaxTime;
                    MaxTime = minTime;
                }
            }
        }

        /// <summary>
        /// The same ordering rule as the time bounds, keyed on time randomization; with MinDay -2
        /// and time fixed, fractions 100 to 500 become 500 to 100.
        /// </summary>
        private void SwapFractionBoundsIfNeeded() {
            if (intervalOptions.MinDay < 0 && intervalOptions.IsRandomizeFraction) {
                if ((intervalOptions.IsRandomizeTime == false && intervalOptions.MinFraction < intervalOptions.MaxFraction)
                    || (intervalOptions.IsRandomizeTime && intervalOptions.MinFraction > intervalOptions.MaxFraction)) {
                    var minFraction = intervalOptions.MinFraction;
                    MinFraction = MaxFraction;
                    MaxFraction = minFraction;
                }
            }
        }

        #endregion
    }
}
