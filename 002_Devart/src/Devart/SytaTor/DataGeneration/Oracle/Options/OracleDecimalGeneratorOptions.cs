/*
 * Options for Oracle NUMBER columns generated as decimals. SetPrecisionScale reads precision,
 * scale and effective precision from the column type, then adjusts scale for cases a decimal range
 * cannot use directly. The allowed min and max depend on that adjustment. If the scale was reset,
 * or equals the precision, the limits are whole numbers of effectivePrecision digits. Otherwise
 * the base limits apply. Without a column type, the limits are the full decimal range.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using System.Collections.Generic;
    using System.Xml.Serialization;
    using Devart.SytaTor.DataGeneration.Extentions;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.SytaTor.DataGeneration.Validate;
    using NumericPrecisionHelpers;

    [Serializable]
    public class OracleDecimalGeneratorOptions : DecimalGeneratorOptions {
        /// <summary>
        /// Keeps the scale as read from the column, so later code can tell whether Scale was reset.
        /// </summary>
        private int columnScale;
        /// <summary>
        /// Digit count reported by PrecisionScaleHelper. It is used for the integer-only bounds.
        /// </summary>
        private int effectivePrecision;
        private DgColumnType _DataType;

        #region .ctor

        public OracleDecimalGeneratorOptions()
            : base() {
        }

        [XmlIgnore]
        public DgColumnType DataType {
            get { return _DataType; }
            private set { _DataType = value; }
        }

        public OracleDecimalGeneratorOptions(Devart.Shell.IIocContainer container, DgColumn column)
            : base(container, column) {
            // Default bounds are truncated to whole numbers.
            this.MinValue = Math.Truncate(DefaultMinValue);
            this.MaxValue = Math.Truncate(DefaultMaxValue);
        }
        #endregion

        #region Methods
        
        public override decimal MinAllowedValue {
            get {
                // Example: for NUMBER(3,5), SetPrecisionScale sets Scale to 0 while columnScale
                // stays 5. The mismatch selects the truncated bound built from effectivePrecision
                // digits with no fraction.
                return DataType != null ?
                    (Scale != columnScale || Scale == Precision ?
                                                             Math.Truncate(MathHelper.GetMinDecimal(Unsigned, effectivePrecision, 0)) :
                                                             base.MinAllowedValue) :
                    decimal.MinValue;
            }
        }

        public override decimal MaxAllowedValue {
            get {
                return DataType != null ?
                    (Scale != columnScale || Scale == Precision ?
                                                             Math.Truncate(MathHelper.GetMaxDecimal(effectivePrecision, 0)) :
                                                             base.MaxAllowedValue) :
                    decimal.MaxValue;
            }
        }

        protected override List<ValidationSummary> GetValidateSummaries() {
            // Min/max problems are reported alone, before the precision check runs.
            List<ValidationSummary> summaries = base.GetValidateMinMax<decimal>();

            if (summaries != null && summaries.Count > 0)
                return summaries;

            summaries = new List<ValidationSummary>();

            // Precision above 26 is rejected with the limit shown in the message.
            if (Precision > 26) {
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationThePrecisionCannonBeMoreThan, 26)));
                return summaries;
            }

            return summaries;
        }

        protected override void SetPrecisionScale(DgColumn column) {
            // DataType is stored before the base call, so that MinAllowedValue and MaxAllowedValue
            // already see a column type.
            DataType = column.DataType;

            base.SetPrecisionScale(column);

            int precision;
            int scale;
            int effectivePrecision;

            PrecisionScaleHelper.GetColumnPrecisionAndScale(DataType, out precision, out scale, out effectivePrecision);

            this.Precision = precision;
            this.Scale = this.columnScale = scale;

            this.effectivePrecision = effectivePrecision;

            // If both precision and scale are zero, DefaultPrecision is used. If the scale is at
            // least the precision (for example 3 ≤ 5), or the scale is negative (for example -2),
            // Scale becomes 0 while columnScale keeps the column's value.
            if (this.Precision == 0 && this.columnScale == 0)
                this.Precision = DefaultPrecision;
            else if ((this.Precision <= this.columnScale && columnScale > 0) || columnScale < 0)
                this.Scale = 0;
        }
        #endregion
    }
}
