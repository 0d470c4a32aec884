/*
 * Registers the single-values weighted list generator for Oracle character, numeric, date,
 * timestamp, interval and raw column types, with Oracle options and the weighted list view. The
 * generation is inherited from the base class. After the base class picks a value, numeric columns
 * are scaled to the precision and scale in the options, and everything else is returned unchanged.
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
    [DgOptionsType(typeof(OracleWeightedListGeneratorSingleValuesOptions))]
    [DgOptionView(typeof(WeightedListView), ViewModelType = typeof(WeightedListValueOptionsViewModel))]
    [Guid("d68b0b5f-cb14-491b-921c-12335b94269c")]
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("NVARCHAR2")]
    [DgGeneratedType("VARCHAR")]
    [DgGeneratedType("LONG")]
    [DgGeneratedType("BLOB")]
    [DgGeneratedType("NCLOB")]
    [DgGeneratedType("CLOB")]
    [DgGeneratedType("NUMBER")]
    [DgGeneratedType("FLOAT")]
    [DgGeneratedType("BINARY_FLOAT")]
    [DgGeneratedType("BINARY_DOUBLE")]
    [DgGeneratedType("DATE")]
    [DgGeneratedType("TIMESTAMP")]
    [DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
    [DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
    [DgGeneratedType("INTERVAL YEAR TO MONTH")]
    [DgGeneratedType("INTERVAL DAY TO SECOND")]
    [DgGeneratedType("RAW")]
    [DgGeneratedType("LONG RAW")]

    public class OracleWeightedListGeneratorSingleValues : WeightedListGeneratorSingleValues
    {

        #region Constructor

        public OracleWeightedListGeneratorSingleValues(IGeneratorOptions options)
            : base(options)
        {
        }


        #endregion

        #region Methods

        /// <summary>
        /// Options must be an OracleWeightedListGeneratorSingleValuesOptions, since the direct cast
        /// throws for any other type.
        /// </summary>
        protected override object GenerateNextRandom(IDgContext context)
        {
            var optionsEx = (OracleWeightedListGeneratorSingleValuesOptions) Options;
            var value = base.GenerateNextRandom(context);

            // NUMBER, DECIMAL, FLOAT and INTEGER are matched ignoring case on ColumnDataTypeName
            // from the options.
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
