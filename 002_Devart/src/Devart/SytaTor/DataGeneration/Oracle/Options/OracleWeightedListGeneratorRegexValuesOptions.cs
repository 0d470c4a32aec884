/*
 * Supplies Oracle default regular-expression patterns for the weighted-list generator, picked by
 * the column's type name, and disables empty strings after each base assignment. Most cases add
 * three patterns weighted 25, 15 and 10. The numeric case picks digit patterns from precision and
 * scale, while text, date, time-zone, interval and binary types each get patterns shaped for their
 * values. Unlisted type names give an empty list.
 */
using System;
using System.Collections.Generic;

using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    [Serializable]
    public class OracleWeightedListGeneratorRegexValuesOptions : WeightedListGeneratorRegexValuesOptions
    {
        public OracleWeightedListGeneratorRegexValuesOptions() 
            : base()
        {
        }

        public OracleWeightedListGeneratorRegexValuesOptions(DgColumn column, DgSettings settings) 
            : base(column, settings)
        {
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            // This is set after base.Assign, so the final value is false regardless of the base.
            this.IsEmptyStringSupported = false;
        }

        protected override IEnumerable<WeightedListItem> GetWeightedListRegexValuesDefaults(
            DgColumnType dbColumnType)
        {
            List<WeightedListItem> result = new List<WeightedListItem>(3);
            // Declared outside the switch, this is assigned only inside the numeric case when
            // precision is present.
            int scale;
            switch (dbColumnType.Name)
            {
                case "NUMBER":
                case "BINARY_FLOAT":
                case "BINARY_DOUBLE":
                    {
                        // Without precision the branch below is skipped and only the three
                        // two-digit patterns at the end are added, as for NUMBER(5,2).
                        if (dbColumnType.Precision != null)
                        {
                            if (dbColumnType.Scale == null)
                                scale = 0;
                            else
                                scale = dbColumnType.Scale.Value;

                            if (dbColumnType.Precision.Value == scale)
                            {
                                //  Value < 1
                                result.Add(new WeightedListItem("0.[0-4]", 25));
                                result.Add(new WeightedListItem("0.[5-7]", 15));
                                result.Add(new WeightedListItem("0.[8-9]", 10));
                            }
                            else if (dbColumnType.Precision.Value > scale && scale >= 0)
                            {
                                //  Value < 10: one integer digit, so the two-digit patterns below
                                //  are left out.
                                if (dbColumnType.Precision.Value - scale == 1)
                                {
                                    // Unlike the range-values options, this branch admits scale 0,
                                    // so NUMBER(1) and NUMBER(3,2) both land here.
                                    result.Add(new WeightedListItem("[0-4]", 25));
                                    result.Add(new WeightedListItem("[5-7]", 15));
                                    result.Add(new WeightedListItem("[8-9]", 10));
                                    break;
                                }
                            }
                        }

                        // These are added in the other numeric cases, so when precision equals
                        // scale the list holds six patterns.
                        result.Add(new WeightedListItem("1[0-4]", 25));
                        result.Add(new WeightedListItem("2[5-7]", 15));
                        result.Add(new WeightedListItem("3[8-9]", 10));
                        break;
                    }
                case "FLOAT":
                    {
                        // FLOAT gets single-digit patterns regardless of precision.
                        result.Add(new WeightedListItem("[0-4]", 25));
                        result.Add(new WeightedListItem("[5-7]", 15));
                        result.Add(new WeightedListItem("[8-9]", 10));
                        break;
                    }
                case "CLOB":
                case "NCLOB":
                case "LONG":
                case "CHAR":
                case "NCHAR":
                case "VARCHAR":
                case "VARCHAR2":
                case "NVARCHAR2":
                    {
                        // Character and large-object text types draw from runs of lowercase
                        // letters, uppercase letters or digits, each one or more characters long.
                        result.Add(new WeightedListItem("[a-z]+", 25));
                        result.Add(new WeightedListItem("[A-Z]+", 15));
                        result.Add(new WeightedListItem("[0-9]+", 10));
                        break;
                    }
                case "DATE":
                case "TIMESTAMP":
                case "TIMESTAMP WITH LOCAL TIME ZONE":
                    {
                        // Each date pattern is a date part, a space and a time part with an
                        // optional fraction of one to seven digits; the three differ in their
                        // year, month and hour groups.
                        result.Add(new WeightedListItem(
                            @"(19|20)\d\d-([1-9]|1[0-2])-(0\D|1\D|2[0-8])" + 
                            @" ((\b\d)|(0[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 25));
                        result.Add(new WeightedListItem(
                            @"20\d\d-([1-6])-(0\D|1\D|2[0-8])" +
                            @" ((\b\d)|(1[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 15));
                        result.Add(new WeightedListItem(
                            @"20\d\d-([7-9]|1[1-2])-(0\D|1\D|2[0-8])" +
                            @" ((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 10));
                        break;
                    }
                case "TIMESTAMP WITH TIME ZONE":
                    {
                        // These have the same shape as the date patterns, plus two spaces and a
                        // signed offset: minus with :00 or :30, plus with :00, and plus with :30.
                        result.Add(new WeightedListItem(
                            @"19\d\d-(\D|1[0-2])-(0\D|1\D|2[0-8])" + 
                            @" ((\b\d)|(0[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)" +
                            @"  (-)(\d:(00|30))", 25));
                        result.Add(new WeightedListItem(
                            @"20\d\d-([1-6])-(0\D|1\D|2[0-8])" +
                            @" ((\b\d)|(1[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)" + 
                            @"  (\+)(\d:(00))", 15));
                        result.Add(new WeightedListItem(
                            @"20\d\d-([7-9]|1[1-2])-(0\D|1\D|2[0-8])" +
                            @" ((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)" +
                            @"  (\+)(\d:(30))", 10));
                        break;
                    }
                case "INTERVAL DAY TO SECOND":
                    {
                        // Day-to-second interval patterns reuse the time part of the date
                        // patterns, along with its optional fraction.
                        result.Add(new WeightedListItem(
                            @"((\b\d)|(0[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 25));
                        result.Add(new WeightedListItem(
                            @"((\b\d)|(1[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 15));
                        result.Add(new WeightedListItem(
                            @"((\b\d)|(2[0-3])):[0-5]\d:[0-5]\d((.\d{1,7})?)", 10));
                        break;
                    }
                case "INTERVAL YEAR TO MONTH":
                    {
                        // A sign, a year count of one digit, 10 to 19 or 20 to 29, then a hyphen
                        // and a month from 0 to 11.
                        result.Add(new WeightedListItem(
                            @"[+-]\d-(\d|1[0-1])", 25));
                        result.Add(new WeightedListItem(
                            @"[+-]1\d-(\d|1[0-1])", 15));
                        result.Add(new WeightedListItem(
                            @"[+-]2\d-(\d|1[0-1])", 10));
                        break;
                    }
                case "RAW":
                case "LONG RAW":
                case "BLOB":
                    {
                        // Binary types get a 0x prefix followed by one or more two-digit groups
                        // drawn from 1–3, 4–7 or 8–9.
                        result.Add(new WeightedListItem(
                            @"0x([1-3]{2})+", 25));
                        result.Add(new WeightedListItem(
                            @"0x([4-7]{2})+", 15));
                        result.Add(new WeightedListItem(
                            @"0x([8-9]{2})+", 10));
                        break;
                    }
            }

            return result;
        }
    }
}
