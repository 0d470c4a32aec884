/*
 * Supplies the starting value for a new row in a weighted value list, picked by the column type's
 * name so that the value has the CLR type the column uses. Unknown names fall back to the base
 * view model.
 */
namespace WeightedListGeneration {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Devart.SytaTor.DataGeneration;
    using Devart.SytaTor.DataGeneration.Enums;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Views;
    using Devart.SytaTor.DataGeneration.Generators.Oracle;

    internal class WeightedListValueOptionsViewModel : WeightedListOptionsViewModel {

        public WeightedListValueOptionsViewModel(IGeneratorOptions generatorOptions, DgSettings settings) : base(generatorOptions, settings) { }
        public WeightedListValueOptionsViewModel(IGeneratorOptions generatorOptions) : base(generatorOptions) { }

        /// <summary>
        /// Numeric types start at zero in their own CLR type, while date types take the current
        /// local time, so those defaults differ from call to call.
        /// </summary>
        public override object GetNewWeightedListValue(DgColumnType columnType) {
            switch (columnType.Name) {
                case "NUMBER":
                case "FLOAT":
                    return 0.0m;
                case "BINARY_FLOAT":
                    return (float)0;
                case "BINARY_DOUBLE":
                    return (double)0;
                case "DATE":
                case "TIMESTAMP":
                case "TIMESTAMP WITH LOCAL TIME ZONE":
                    return DateTime.Now;
                case "TIMESTAMP WITH TIME ZONE":
                    return DateTimeOffset.Now;
                case "INTERVAL DAY TO SECOND":
                    var now = DateTime.Now;
                    // Takes only the current time of day, so the interval has zero days.
                    return new TimeSpan(now.Hour, now.Minute, now.Second);
                case "INTERVAL YEAR TO MONTH":
                    // A zero-year, zero-month interval.
                    return new YMInterval(0, 0);
                case "RAW":
                case "LONG RAW":
                case "BLOB":
                    // Binary types start from a single zero byte.
                    return (byte)0;
                default:
                    return base.GetNewWeightedListValue(columnType);
            }
        }
    }
}
