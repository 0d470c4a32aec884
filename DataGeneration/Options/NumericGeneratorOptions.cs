using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Base of the options of number generators: precision and scale from the column, nulls,
    /// uniqueness, the value distribution with its seed, and the step of sequential values. A
    /// derived class gives the range in its own number type.
    /// </summary>
    [Serializable]
    public abstract class NumericGeneratorOptions : CommonGeneratorOptions,
        IPrecisionScaleOptions, IIncrementOptions, IValueDistributionSequential, IMinMaxValueOptions
    {
        /// <summary>The precision used when the column gives none.</summary>
        public const int DefaultPrecision = 10;
        /// <summary>The most digits a generated number may have.</summary>
        public const int MaxPrecision = 28;

        private int precision = DefaultPrecision;
        private int scale;
        private bool unsigned;
        private bool isAlwaysUnique;
        private object increment = 1m;

        protected NumericGeneratorOptions()
        {
        }

        protected NumericGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        protected NumericGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        public virtual int Precision
        {
            get { return precision; }
            set { precision = value; }
        }

        public virtual int Scale
        {
            get { return scale; }
            set { scale = value; }
        }

        /// <summary>
        /// True when the column holds no negative numbers.
        /// </summary>
        [XmlIgnore]
        public bool Unsigned
        {
            get { return unsigned; }
            protected set { unsigned = value; }
        }

        public override bool Unique
        {
            get { return base.Unique || isAlwaysUnique; }
            set { base.Unique = value; }
        }

        /// <summary>
        /// True when the column's values must always be unique (a unique key).
        /// </summary>
        public bool IsAlwaysUnique
        {
            get { return isAlwaysUnique; }
            set { isAlwaysUnique = value; }
        }

        /// <summary>
        /// The step of sequential values; a negative step runs down from the maximum.
        /// </summary>
        public object Increment
        {
            get { return increment; }
            set { increment = value; }
        }

        [XmlIgnore]
        public object MinIncrement
        {
            get { return -MaxAllowedNumber; }
        }

        [XmlIgnore]
        public object MaxIncrement
        {
            get { return MaxAllowedNumber; }
        }

        /// <summary>The minimum as a decimal.</summary>
        protected internal abstract decimal MinNumber { get; set; }

        /// <summary>The maximum as a decimal.</summary>
        protected internal abstract decimal MaxNumber { get; set; }

        /// <summary>
        /// The smallest value the type allows, as a decimal; by default the smallest number of the
        /// precision and scale.
        /// </summary>
        protected internal virtual decimal MinAllowedNumber
        {
            get { return MathHelper.GetMinDecimal(Unsigned, Precision, Scale); }
        }

        /// <summary>
        /// The largest value the type allows, as a decimal; by default the largest number of the
        /// precision and scale.
        /// </summary>
        protected internal virtual decimal MaxAllowedNumber
        {
            get { return MathHelper.GetMaxDecimal(Precision, Scale); }
        }

        /// <summary>
        /// Fits the options to a column: precision and scale from its type, and a range that no
        /// longer fits the type is set back to the default.
        /// </summary>
        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            if (column == null)
                return;
            SetPrecisionScale(column);
            decimal minAllowed = MinAllowedNumber;
            decimal maxAllowed = MaxAllowedNumber;
            if (MinNumber < minAllowed || MinNumber > maxAllowed)
                MinNumber = minAllowed;
            if (MaxNumber > maxAllowed || MaxNumber < minAllowed)
                MaxNumber = maxAllowed;
        }

        /// <summary>
        /// Takes precision and scale from the column's type: a missing precision gives
        /// <see cref="DefaultPrecision"/>, a missing scale 0; precision is kept within 1..28 and
        /// scale within 0..precision.
        /// </summary>
        protected virtual void SetPrecisionScale(DgColumn column)
        {
            int p = column.DataType.Precision ?? DefaultPrecision;
            int s = column.DataType.Scale ?? 0;
            p = Math.Max(1, Math.Min(MaxPrecision, p));
            s = Math.Max(0, Math.Min(p, s));
            Precision = p;
            Scale = s;
        }

        /// <summary>
        /// Checks the range, the precision (at most 28 digits) and that the scale does not pass
        /// the precision.
        /// </summary>
        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = GetValidateMinMax<decimal>();
            if (Precision > MaxPrecision)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationThePrecisionCannonBeMoreThan, MaxPrecision)));
            if (Scale > Precision)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationScaleCannotBeMoreThanPrecision));
            return summaries;
        }

        #region IMinMaxValueOptions

        object IMinMaxValueOptions.MinValue
        {
            get { return MinNumber; }
            set { MinNumber = Convert.ToDecimal(value); }
        }

        object IMinMaxValueOptions.MaxValue
        {
            get { return MaxNumber; }
            set { MaxNumber = Convert.ToDecimal(value); }
        }

        object IMinMaxValueOptions.MinAllowedValue
        {
            get { return MinAllowedNumber; }
        }

        object IMinMaxValueOptions.MaxAllowedValue
        {
            get { return MaxAllowedNumber; }
        }

        #endregion
    }
}
