using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Gives the options' constant in every row; a decimal constant is rounded to the scale of
    /// the column.
    /// </summary>
    [DgOptionsType(typeof(ConstantGeneratorOptions))]
    [DgInfo(Name = "Constant", Description = "The same value in every row.")]
    public class ConstantGenerator : DataGenerator<object>
    {
        /// <summary>
        /// The options of the generator.
        /// </summary>
        protected readonly ConstantGeneratorOptions options;

        public ConstantGenerator(IGeneratorOptions options)
            : base(options)
        {
            this.options = (ConstantGeneratorOptions)options;
        }

        protected override object GenerateNextRandom(IDgContext context)
        {
            object value = options.UserDefinedConstant;
            if (value == null)
                return DBNull.Value;
            if (value is decimal && options.ColumnType != null && options.ColumnType.Scale.HasValue)
            {
                int scale = Math.Max(0, Math.Min(28, options.ColumnType.Scale.Value));
                value = Math.Round((decimal)value, scale, MidpointRounding.AwayFromZero);
            }
            return value;
        }

        protected override decimal GetDistinctValuesCount()
        {
            return 1;
        }
    }
}
