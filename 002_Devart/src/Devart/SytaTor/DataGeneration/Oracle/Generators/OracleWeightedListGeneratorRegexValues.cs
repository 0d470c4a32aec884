/*
 * Registers the regex-values weighted list generator for Oracle character, large-object, numeric,
 * date, timestamp, interval and raw column types. After the base class produces a value, numeric
 * columns are parsed as decimals and scaled to the column type. Values that do not parse, and all
 * non-numeric types, are returned unchanged.
 */
using System;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using System.Runtime.InteropServices;
using NumericPrecisionHelpers;
using WeightedListGeneration;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 0)]
    [DgOptionsType(typeof(OracleWeightedListGeneratorRegexValuesOptions))]
    [DgOptionView(typeof(WeightedListView), ViewModelType = typeof(WeightedListValueOptionsViewModel))]
    [Guid("45bffea7-b9cb-4137-8429-e30ada19d16d")]
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("NVARCHAR2")]
    [DgGeneratedType("VARCHAR")]
    [DgGeneratedType("LONG")]
    [DgGeneratedType("BLOB")]
    [DgGeneratedType("NCLOB")]
    [DgGeneratedType("CLOB")]
    [DgGeneratedType("DATE")]
    [DgGeneratedType("TIMESTAMP")]
    [DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
    [DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
    [DgGeneratedType("INTERVAL YEAR TO MONTH")]
    [DgGeneratedType("INTERVAL DAY TO SECOND")]
    [DgGeneratedType("BINARY_FLOAT")]
    [DgGeneratedType("BINARY_DOUBLE")]
    [DgGeneratedType("NUMBER")]
    [DgGeneratedType("FLOAT")]
    [DgGeneratedType("RAW")]
    [DgGeneratedType("LONG RAW")]
    public class OracleWeightedListGeneratorRegexValues : WeightedListGeneratorRegexValues
    {

        #region Constructor

        public OracleWeightedListGeneratorRegexValues(IGeneratorOptions options)
            : base(options)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Unlike the nested and single-value variants, the numeric check reads ColumnType.Name,
        /// and scaling takes the whole ColumnType rather than separate precision and scale.
        /// </summary>
        protected override object GenerateNextRandom(IDgContext context)
        {
            var optionsEx = (OracleWeightedListGeneratorRegexValuesOptions) Options;

            var value = base.GenerateNextRandom(context);

            if (string.Equals(optionsEx.ColumnType.Name, "NUMBER", StringComparison.OrdinalIgnoreCase)
                || string.Equals(optionsEx.ColumnType.Name, "DECIMAL", StringComparison.OrdinalIgnoreCase)
                || string.Equals(optionsEx.ColumnType.Name, "FLOAT", StringComparison.OrdinalIgnoreCase)
                || string.Equals(optionsEx.ColumnType.Name, "INTEGER", StringComparison.OrdinalIgnoreCase))
            {
                // The regex output is text, so it is converted to a string and parsed instead of
                // unboxed.
                decimal decVal;
                // decimal.TryParse without a culture argument uses the current culture, and text
                // that does not parse is returned as generated.
                if (!decimal.TryParse(Convert.ToString(value), out decVal))
                    return value;

                return PrecisionScaleHelper.ApplyColumnScale(decVal, optionsEx.ColumnType);
            }

            return value;
        }
        #endregion

    }
}
