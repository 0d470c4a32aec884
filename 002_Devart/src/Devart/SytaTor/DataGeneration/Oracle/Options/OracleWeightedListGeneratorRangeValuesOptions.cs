/*
 * Supplies Oracle default weighted ranges for the range-values generator, chosen by the column's
 * type name, and turns off empty strings after each base assignment. Each supported type gets
 * three ranges weighted 25, 15 and 10. NUMBER narrows its bounds by precision and scale, and each
 * date, time or interval family uses its own value type for the bounds. Type names with no case
 * get an empty list.
 */
using System;
using System.Collections.Generic;

using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Generators.Oracle;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    [Serializable]
    public class OracleWeightedListGeneratorRangeValuesOptions : WeightedListGeneratorRangeValuesOptions
    {
        public OracleWeightedListGeneratorRangeValuesOptions()
            : base()
        {
        }

        public OracleWeightedListGeneratorRangeValuesOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            // The flag is set after base.Assign, so it ends false whatever the base assignment
            // left in it.
            base.Assign(column, settings);
            this.IsEmptyStringSupported = false;
        }

        protected override IEnumerable<WeightedListItem> GetWeightedListRangeValuesDefaults(
            DgColumnType columnType)
        {
            // Capacity three matches the three ranges each case adds; a type name not listed below
            // returns this list empty.
            List<WeightedListItem> result =
                new List<WeightedListItem>(3);

            switch (columnType.Name)
            {
                case "NUMBER":
                    {
                        // These defaults stay for NUMBER without precision, or with two or more
                        // integer digits; for example, NUMBER(5,2) keeps 11 to 44.
                        decimal left1 = 11m;
                        decimal right1 = 22m;
                        decimal left2 = 33m;
                        decimal right2 = 44m;

                        if (columnType.Precision != null)
                        {
                            int scale;
                            // A missing scale counts as 0, so NUMBER(3) compares 3 against 0 and
                            // keeps the 11 to 44 defaults.
                            if (columnType.Scale == null)
                                scale = 0;
                            else
                                scale = columnType.Scale.Value;

                            // Precision equal to scale leaves no integer digits, so values must
                            // stay below 1, giving 0.1 to 0.4.
                            if (columnType.Precision.Value == scale)
                            {
                                //  Value < 1
                                left1 = 0.1m;
                                right1 = 0.2m;
                                left2 = 0.3m;
                                right2 = 0.4m;
                            }
                            else if (columnType.Precision.Value > scale && scale > 0)
                            {
                                //  Value < 10
                                if (columnType.Precision.Value - scale == 1)
                                {
                                    // This branch is reached only with a positive scale and
                                    // exactly one integer digit, so NUMBER(2,1) gives ranges from
                                    // 1 to 4, while NUMBER(1) has scale 0 and keeps 11 to 44.
                                    left1 = 1m;
                                    right1 = 2m;
                                    left2 = 3m;
                                    right2 = 4m;
                                }
                            }
                        }

                        // The middle range runs from right1 to left2, so the three ranges share
                        // their boundaries (11–22, 22–33, 33–44 by default) while the weights fall
                        // from 25 to 10.
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(left1, right1), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(right1, left2), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(left2, right2), 10));
                        break;
                    }
                case "FLOAT":
                    {
                        // FLOAT ignores precision and scale and gets decimal bounds from 1 to 4.
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(1m, 2m), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(2m, 3m), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(3m, 4m), 10));
                        break;
                    }
                case "BINARY_FLOAT":
                    {
                        // Float and double literals give BINARY_FLOAT and BINARY_DOUBLE bounds of
                        // their own numeric type, unlike the decimal bounds of NUMBER and FLOAT.
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(11f, 22f), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(22f, 33f), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(33f, 44f), 10));
                        break;
                    }
                case "BINARY_DOUBLE":
                    {
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(11d, 22d), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(22d, 33d), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(33d, 44d), 10));
                        break;
                    }
                case "DATE":
                case "TIMESTAMP":
                case "TIMESTAMP WITH LOCAL TIME ZONE":
                    {
                        // Plain DateTime bounds serve the three types without a stored offset; the
                        // first two ranges do not touch, while the last two share a boundary.
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new DateTime(1970, 1, 1, 0, 0, 1),
                                new DateTime(1999, 1, 1, 0, 0, 1)), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new DateTime(2000, 1, 1, 1, 1, 1),
                                new DateTime(2007, 7, 7, 7, 7, 7)), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new DateTime(2007, 7, 7, 7, 7, 7),
                                new DateTime(2011, 11, 11, 11, 11, 11)), 10));
                        break;
                    }
                case "TIMESTAMP WITH TIME ZONE":
                    {
                        // Each bound carries its own whole-hour offset, from +00:00 up to +11:00,
                        // all inside the ±14 hour limit a DateTimeOffset accepts.
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new DateTimeOffset(
                                    new DateTime(1970, 1, 1, 0, 0, 1),
                                    new TimeSpan(0, 0, 0)),
                                new DateTimeOffset(
                                    new DateTime(1999, 1, 1, 0, 0, 1),
                                    new TimeSpan(1, 0, 0))), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new DateTimeOffset(
                                    new DateTime(2000, 1, 1, 1, 1, 1),
                                    new TimeSpan(1, 0, 0)),
                                new DateTimeOffset(
                                    new DateTime(2007, 7, 7, 7, 7, 7),
                                    new TimeSpan(7, 0, 0))), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new DateTimeOffset(
                                    new DateTime(2007, 7, 7, 7, 7, 7),
                                    new TimeSpan(7, 0, 0)),
                                new DateTimeOffset(
                                    new DateTime(2011, 11, 11, 11, 11, 11),
                                    new TimeSpan(11, 0, 0))), 10));
                        break;
                    }
                case "INTERVAL DAY TO SECOND":
                    {
                        // The three-argument TimeSpan constructor takes hours, minutes and
                        // seconds, so these ranges run from one second to 12:12:12, each ending
                        // where the next starts.
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new TimeSpan(0, 0, 1),
                                new TimeSpan(7, 7, 7)), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new TimeSpan(7, 7, 7),
                                new TimeSpan(11, 11, 11)), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new TimeSpan(11, 11, 11),
                                new TimeSpan(12, 12, 12)), 10));
                        break;
                    }
                case "INTERVAL YEAR TO MONTH":
                    {
                        // YMInterval bounds chain end to start: the first range begins at (-25,
                        // 0), crosses into positive values, and the last ends at (25, 11).
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new YMInterval(-25, 0),
                                new YMInterval(-5, 7)), 25));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new YMInterval(-5, 7),
                                new YMInterval(12, 3)), 15));
                        result.Add(new WeightedListItem(
                            new WeightedListRangeItem(
                                new YMInterval(12, 3),
                                new YMInterval(25, 11)), 10));
                        break;
                    }
            }

            return result;
        }
    }
}
