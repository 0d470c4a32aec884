using System;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of decimal numbers: a range within what the column's precision and scale allow.
    /// </summary>
    [Serializable]
    public class DecimalGeneratorOptions : NumericGeneratorOptions
    {
        private decimal minValue;
        private decimal maxValue;

        public DecimalGeneratorOptions()
        {
        }

        public DecimalGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
            minValue = DefaultMinValue;
            maxValue = DefaultMaxValue;
        }

        public decimal MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public decimal MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        /// <summary>
        /// The smallest number of the column's precision and scale.
        /// </summary>
        [XmlIgnore]
        public virtual decimal MinAllowedValue
        {
            get { return MathHelper.GetMinDecimal(Unsigned, Precision, Scale); }
        }

        /// <summary>
        /// The largest number of the column's precision and scale.
        /// </summary>
        [XmlIgnore]
        public virtual decimal MaxAllowedValue
        {
            get { return MathHelper.GetMaxDecimal(Precision, Scale); }
        }

        /// <summary>
        /// The minimum a new column gets: the smallest allowed number.
        /// </summary>
        [XmlIgnore]
        public decimal DefaultMinValue
        {
            get { return MinAllowedValue; }
        }

        /// <summary>
        /// The maximum a new column gets: the largest allowed number.
        /// </summary>
        [XmlIgnore]
        public decimal DefaultMaxValue
        {
            get { return MaxAllowedValue; }
        }

        protected internal override decimal MinNumber
        {
            get { return minValue; }
            set { minValue = value; }
        }

        protected internal override decimal MaxNumber
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        protected internal override decimal MinAllowedNumber
        {
            get { return MinAllowedValue; }
        }

        protected internal override decimal MaxAllowedNumber
        {
            get { return MaxAllowedValue; }
        }
    }
}
