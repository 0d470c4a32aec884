/*
 * Keeps a double range for a float generator while the numeric base works in decimal. MinValue and
 * MaxValue hold doubles, and MinNumber and MaxNumber convert them both ways so the base sees the
 * same range. The allowed bounds are read from the base's MinAllowedNumber and MaxAllowedNumber.
 */
using System;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of double-precision floating-point numbers: a range within the precision and
    /// scale the options give.
    /// </summary>
    [Serializable]
    public class FloatGeneratorOptions : NumericGeneratorOptions
    {
        private double minValue;
        private double maxValue;

        public FloatGeneratorOptions()
        {
        }

        public FloatGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
            // Assign has already run in the base constructor, so the defaults here take the
            // column's allowed range. An instance made without a column keeps both bounds at zero.
            minValue = DefaultMinValue;
            maxValue = DefaultMaxValue;
            Increment = 1d;
        }

        public double MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public double MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        [XmlIgnore]
        public double MinAllowedValue
        {
            get { return (double)MinAllowedNumber; }
        }

        [XmlIgnore]
        public double MaxAllowedValue
        {
            get { return (double)MaxAllowedNumber; }
        }

        [XmlIgnore]
        public double DefaultMinValue
        {
            get { return MinAllowedValue; }
        }

        [XmlIgnore]
        public double DefaultMaxValue
        {
            get { return MaxAllowedValue; }
        }

        protected internal override decimal MinNumber
        {
            // The double is cast to decimal, so a value beyond decimal's range throws
            // OverflowException on read.
            get { return (decimal)minValue; }
            set { minValue = (double)value; }
        }

        protected internal override decimal MaxNumber
        {
            get { return (decimal)maxValue; }
            set { maxValue = (double)value; }
        }
    }
}
