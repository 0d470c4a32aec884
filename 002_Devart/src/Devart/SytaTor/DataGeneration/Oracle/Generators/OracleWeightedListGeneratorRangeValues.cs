/*
 * Registers the range-values weighted list generator for Oracle numeric, date, timestamp and
 * interval column types. It uses Oracle-specific options and the weighted list view, and matches
 * any column in any table at priority 0. Generation is inherited entirely.
 */
using System;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using System.Runtime.InteropServices;
using WeightedListGeneration;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 0)]
    [DgOptionsType(typeof(OracleWeightedListGeneratorRangeValuesOptions))]
    [DgOptionView(typeof(WeightedListView), ViewModelType = typeof(WeightedListValueOptionsViewModel))]
    [DgGeneratedType("FLOAT")]
    [DgGeneratedType("BINARY_FLOAT")]
    [DgGeneratedType("BINARY_DOUBLE")]
    [DgGeneratedType("NUMBER")]
    [DgGeneratedType("DATE")]
    [DgGeneratedType("TIMESTAMP")]
    [DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
    [DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
    [DgGeneratedType("INTERVAL YEAR TO MONTH")]
    [DgGeneratedType("INTERVAL DAY TO SECOND")]
    [Guid("c1d166ed-fc58-4b0e-a7b8-f510ddc2a12a")]
    public class OracleWeightedListGeneratorRangeValues : WeightedListGeneratorRangeValues
    {
        #region Constructor

        /// <summary>
        /// Only forwards the options to the base, so ranges and weights are handled there.
        /// </summary>
        public OracleWeightedListGeneratorRangeValues(IGeneratorOptions options)
            : base(options)
        {
        }

        #endregion

    }
}
