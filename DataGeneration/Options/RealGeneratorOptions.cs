/*
 * Keeps the range of single-precision number options as floats and exposes it to the base class as
 * decimals, so the base's range reset in Assign and its validation work on it; the allowed and
 * default bounds come from the precision and scale limits.
 */
using System;
using System.Xml.Serialization;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of single-precision floating-point numbers: a range within the precision and
    /// scale the options give.
    /// </summary>
    [Serializable]
    public class RealGeneratorOptions : NumericGeneratorOptions
    {
        private float minValue;
        private float maxValue;

        public RealGeneratorOptions()
        {
        }

        /// <summary>
        /// Starts the range at the full allowed span and makes the step a float 1 rather than the
        /// base's decimal 1.
        /// </summary>
        public RealGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
            minValue = DefaultMinValue;
            maxValue = DefaultMaxValue;
            Increment = 1f;
        }

        public float MinValue
        {
            get { return minValue; }
            set { minValue = value; }
        }

        public float MaxValue
        {
            get { return maxValue; }
            set { maxValue = value; }
        }

        [XmlIgnore]
        public float MinAllowedValue
        {
            // The cast rounds to the nearest float, so a wide bound may differ slightly from its
            // decimal value.
            get { return (float)MinAllowedNumber; }
        }

        [XmlIgnore]
        public float MaxAllowedValue
        {
            get { return (float)MaxAllowedNumber; }
        }

        [XmlIgnore]
        public float DefaultMinValue
        {
            get { return MinAllowedValue; }
        }

        [XmlIgnore]
        public float DefaultMaxValue
        {
            get { return MaxAllowedValue; }
        }

        protected internal override decimal MinNumber
        {
            // Converting a NaN or out-of-range float to decimal throws OverflowException.
            get { return (decimal)minValue; }
            // Narrowing to float keeps only about seven significant digits.
            set { minValue = (float)value; }
        }

        protected internal override decimal MaxNumber
        {
            get { return (decimal)maxValue; }
            set { maxValue = (float)value; }
        }
    }
}
