/*
 * Generates Oracle NUMBER values on top of DecimalGenerator. Random and boundary values, and the
 * start and step of sequential runs, pass through PrecisionScaleHelper.ApplyColumnScale with the
 * column data type. Sequential runs move between the scaled MinValue and MaxValue in the direction
 * given by the increment's sign. GetDefaultSequentialValue caches those bounds for
 * IsSequentialOverflowed, so it must run first.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DataGeneration.Oracle.Views;
using Devart.SytaTor.Oracle;
using NumericPrecisionHelpers;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [DgInfo(Name = "GeneratorNameNumber", Description = "GeneratorDescriptionNumber",
        ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
    [DgGeneratedType("NUMBER")]
    [DgOptionsType(typeof(OracleDecimalGeneratorOptions))]
    [Guid("827E8DEA-980E-45F7-AB85-0CA310999AC7")]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgOptionView(typeof(OracleNumericGeneratorView))]
    public class OracleNumericGenerator : DecimalGenerator
    {
        /// <summary>
        /// Holds the constructor's options, cast once so that Increment, DataType, Precision and
        /// Scale can be read; passing any other options type throws InvalidCastException.
        /// </summary>
        private readonly OracleDecimalGeneratorOptions _options;

        /// <summary>
        /// Scaled sequential step: zero or positive means ascending order, negative means
        /// descending.
        /// </summary>
        private decimal _incrementLimitValue;
        private decimal _maxValue;
        private decimal _minValue;

        public OracleNumericGenerator(IGeneratorOptions options)
            : base(options)
        {
            _options = (OracleDecimalGeneratorOptions)options;
            _incrementLimitValue = PrecisionScaleHelper.ApplyColumnScale(Convert.ToDecimal(_options.Increment), _options.DataType);
        }

        protected override decimal GenerateNextRandom(IDgContext context)
        {
            decimal value = base.GenerateNextRandom(context);

            // A column data type, when set, overrides the precision and scale stored in the
            // options.
            int? precision = _options.DataType == null
                ? _options.Precision
                : _options.DataType.Precision;
            int? scale = _options.DataType == null
                ? _options.Scale
                : _options.DataType.Scale;

            // When precision is below a positive scale, for example precision 2 with scale 5,
            // draws repeat while the value is a multiple of 10, and zero counts as one.
            if (precision != null && scale != null && precision < scale && scale > 0)
            {
                while (value % 10 == 0)
                {
                    value = base.GenerateNextRandom(context);
                }
            }

            return PrecisionScaleHelper.ApplyColumnScale(value, _options.DataType);
        }

        protected override decimal TryGenerateNextSequential()
        {
            return LastGeneratedValue + _incrementLimitValue;
        }

        protected override decimal GetDefaultSequentialValue()
        {
            _minValue = PrecisionScaleHelper.ApplyColumnScale(_options.MinValue, _options.DataType);
            _maxValue = PrecisionScaleHelper.ApplyColumnScale(_options.MaxValue, _options.DataType);

            // For example, min 1, max 10 and increment 3 give 1, 4, 7, 10; the next value, 13, is
            // then reported as overflow.
            return _incrementLimitValue >= 0 ? _minValue : _maxValue;
        }

        protected override bool IsSequentialOverflowed(decimal newGeneratedValue)
        {
            // Until GetDefaultSequentialValue runs, both bounds are still zero.
            return _incrementLimitValue >= 0 ? newGeneratedValue > _maxValue : newGeneratedValue < _minValue;
        }

        /// <summary>
        /// Replaces each base boundary value in place with its scaled form.
        /// </summary>
        protected override List<decimal> GenerateObligatoryBoundaryValues()
        {
            List<decimal> list = base.GenerateObligatoryBoundaryValues();

            for (int i = 0; i < list.Count; i++)
            {
                list[i] = PrecisionScaleHelper.ApplyColumnScale(list[i], _options.DataType);
            }

            return list;
        }

        protected override List<decimal> GenerateSupplementalBoundaryValues()
        {
            List<decimal> list = base.GenerateSupplementalBoundaryValues();

            for (int i = 0; i < list.Count; i++)
            {
                list[i] = PrecisionScaleHelper.ApplyColumnScale(list[i], _options.DataType);
            }

            return list;
        }
    }
}
