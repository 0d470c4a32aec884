/*
 * Registers the nested-values weighted list generator for a wide set of Oracle column types, with
 * Oracle options and the weighted list view. The generation itself is inherited from the base
 * class. The only change is that values for numeric columns are passed through the native
 * precision and scale of the column after the base class picks them, and every other type is
 * returned unchanged.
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
    [DgOptionsType(typeof(OracleWeightedListGeneratorNestedValuesOptions))]
    [DgOptionView(typeof(WeightedListView), ViewModelType = typeof(WeightedListValueOptionsViewModel))]
    [Guid("d53d6c0f-c7d9-48f8-b8e7-6b1609460357")]
    [DgGeneratedType("INTERVAL YEAR TO MONTH")]
    [DgGeneratedType("INTERVAL DAY TO SECOND")]
    [DgGeneratedType("NUMBER")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("FLOAT")]
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("RAW")]
    [DgGeneratedType("NVARCHAR2")]
    [DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
    [DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
    [DgGeneratedType("BLOB")]
    [DgGeneratedType("NCLOB")]
    [DgGeneratedType("BINARY_FLOAT")]
    [DgGeneratedType("CLOB")]
    [DgGeneratedType("TIMESTAMP")]
    [DgGeneratedType("LONG")]
    [DgGeneratedType("LONG RAW")]
    [DgGeneratedType("BINARY_DOUBLE")]
    [DgGeneratedType("DATE")]
    [DgGeneratedType("VARCHAR")]

    public class OracleWeightedListGeneratorNestedValues : WeightedListGeneratorNestedValues
    {

        #region Constructor

        public OracleWeightedListGeneratorNestedValues(IGeneratorOptions options)
            : base(options)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Options must be an OracleWeightedListGeneratorNestedValuesOptions, since the direct cast
        /// throws for any other options type.
        /// </summary>
        protected override object GenerateNextRandom(IDgContext context)
        {
            var optionsEx = (OracleWeightedListGeneratorNestedValuesOptions) Options;
            
            var value = base.GenerateNextRandom(context);

            // Column types are matched against NUMBER, DECIMAL, FLOAT and INTEGER ignoring case,
            // so "number" matches too.
            if(string.Equals(optionsEx.ColumnDataTypeName, "NUMBER", StringComparison.OrdinalIgnoreCase)
               || string.Equals(optionsEx.ColumnDataTypeName, "DECIMAL", StringComparison.OrdinalIgnoreCase)
               || string.Equals(optionsEx.ColumnDataTypeName, "FLOAT", StringComparison.OrdinalIgnoreCase)
               || string.Equals(optionsEx.ColumnDataTypeName, "INTEGER", StringComparison.OrdinalIgnoreCase))
                return PrecisionScaleHelper.ApplyNativeScale((decimal)value, optionsEx.Precision, optionsEx.Scale);
            
            return value;
        }

        #endregion

    }
}
