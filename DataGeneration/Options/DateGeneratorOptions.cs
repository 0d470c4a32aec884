using System;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of a date generator: the date range, randomized or fixed at the minimum date,
    /// on top of the common date and time options. Dates run from 1970-01-01 to today by
    /// default. A derived class adds the time of day.
    /// </summary>
    [Serializable]
    public class DateGeneratorOptions : DateGeneratorOptionsBase<DateTime>, IDateOptions
    {
        private static readonly DateTime minAllowedDate = new DateTime(1, 1, 1);
        private static readonly DateTime maxAllowedDate = new DateTime(9999, 12, 31);
        private static readonly DateTime defaultMinDate = new DateTime(1970, 1, 1);

        private bool isRandomizeDate;
        private DateTime minDate;
        private DateTime maxDate;

        public DateGeneratorOptions()
            : this(null, null)
        {
        }

        /// <summary>
        /// Initializes the options for a column; both arguments may be null.
        /// </summary>
        public DateGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
            isRandomizeDate = true;
            minDate = DefaultMinDate;
            maxDate = DefaultMaxDate;
        }

        public bool IsRandomizeDate
        {
            get { return isRandomizeDate; }
            set { isRandomizeDate = value; }
        }

        /// <summary>
        /// The smallest date; only the date part is kept.
        /// </summary>
        public DateTime MinDate
        {
            get { return minDate; }
            set { minDate = value.Date; }
        }

        /// <summary>
        /// The largest date; only the date part is kept.
        /// </summary>
        public DateTime MaxDate
        {
            get { return maxDate; }
            set { maxDate = value.Date; }
        }

        public DateTime MinAllowedDate
        {
            get { return minAllowedDate; }
        }

        public DateTime MaxAllowedDate
        {
            get { return maxAllowedDate; }
        }

        public DateTime DefaultMinDate
        {
            get { return defaultMinDate; }
        }

        /// <summary>
        /// Today; evaluated on every read.
        /// </summary>
        public DateTime DefaultMaxDate
        {
            get { return DateTime.Today; }
        }
    }
}
