/*
 * Oracle float options built on the decimal options: the column's binary precision is turned into
 * decimal digits, scale is fixed at 0, and the default bounds are truncated to whole numbers.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;
    using System;
    using System.Xml.Serialization;

    [Serializable]
    public class OracleFloatGeneratorOptions : DecimalGeneratorOptions
    {
        /// <summary>
        /// Decimal digits derived by SetPrecision; the Precision property is XmlIgnore, so this is
        /// not serialized and comes back from the column on Assign.
        /// </summary>
        private int precision;

        public OracleFloatGeneratorOptions()
        {
        }

        public OracleFloatGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
            if (column != null)
            {
                this.SetPrecision(column.DataType.Precision);
            }
            base.MinValue = decimal.Truncate(this.DefaultMinValue);
            base.MaxValue = decimal.Truncate(this.DefaultMaxValue);
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            if (column != null)
            {
                this.SetPrecision(column.DataType.Precision);
            }
            base.Assign(column, settings);
        }

        private void SetPrecision(int? value)
        {
            if (value.HasValue)
            {
                // Binary bits times log10(2), rounded up: 53 gives ceil(15.95) = 16, while 126
                // gives 38 and is capped to 26.
                int digits = (int) Math.Ceiling(value.Value * 0.30103);
                this.precision = (digits > 26) ? 26 : digits;
            }
            else
            {
                this.precision = DefaultPrecision;
            }
        }

        [XmlIgnore]
        public override int Precision
        {
            get
            {
                return this.precision;
            }
            set
            {
                // Only the first set takes effect; once precision is non-zero, later assigned
                // values are ignored.
                if (this.precision == 0)
                {
                    this.SetPrecision(value);
                }
            }
        }

        [XmlIgnore]
        public override int Scale
        {
            get
            {
                return 0;
            }
            set
            {
            }
        }
    }
}
