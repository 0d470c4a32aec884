using System;
using Devart.SytaTor.DataGeneration.Enums;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// The general settings of a data generation project that apply to every column: nulls,
    /// empty strings, unique values and the value distribution.
    /// </summary>
    [Serializable]
    public class DgSettings
    {
        public DgSettings()
        {
            IncludeNullsPercent = 10;
            IncludeEmptyStringPercent = 10;
            ValueDistributionMode = ValueDistributionMode.RandomValues;
        }

        public bool AllowNulls { get; set; }

        /// <summary>
        /// The share of nulls in percent.
        /// </summary>
        public int IncludeNullsPercent { get; set; }

        public bool AllowEmptyString { get; set; }

        /// <summary>
        /// The share of empty strings in percent.
        /// </summary>
        public int IncludeEmptyStringPercent { get; set; }

        public bool GenerateUniqueValues { get; set; }

        public ValueDistributionMode ValueDistributionMode { get; set; }
    }

    /// <summary>
    /// The groups of general settings that are applied to generator options.
    /// </summary>
    [Flags]
    public enum GeneralSettingsProperties
    {
        None = 0,
        Nullable = 1,
        EmptyString = 2,
        Unique = 4,
        ValueDistributionMode = 8,
        All = Nullable | EmptyString | Unique | ValueDistributionMode
    }
}
