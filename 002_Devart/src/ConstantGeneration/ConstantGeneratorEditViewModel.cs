/*
 * Builds the editor control used to type a user-defined constant for a column, picking it by the
 * column type's name: a spin editor for the numeric names, a date editor for the date and
 * timestamp names, and a date-time-offset editor for the time-zone timestamp. Any other name falls
 * back to the base view model. Edit and display masks come from GetEditMask, which derives a .NET
 * format string from the type's precision and scale. GetTypeProperties supplies the spin editor's
 * bounds. Both rely on the column-type helper resolved in the constructor.
 */
namespace ConstantGeneration {
    using System;
    using System.Text;
    using System.Diagnostics.CodeAnalysis;
    using Devart.SytaTor.DataGeneration;
    using Devart.SytaTor.DataGeneration.Extentions;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.SytaTor.DataGeneration.Views;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.Shell;
    using Devart.Shell.Controls;
    using DevExpress.Utils;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    class ConstantGeneratorEditViewModel : ConstantGeneratorViewModel {
        #region Private fields

        /// <summary>
        /// Classifies column types as integer, unsigned, float, numeric, date-time or
        /// date-time-offset for the mask and bound calculations.
        /// </summary>
        private IDgColumnTypeHelper columnTypeHelper;

        #endregion

        public ConstantGeneratorEditViewModel(IGeneratorOptions generatorOptions) : base(generatorOptions) {
            // The cast throws if the options are not a GeneratorOptions; the helper must be set
            // here because both mask methods read it.
            columnTypeHelper = ((GeneratorOptions)options).Container.Resolve<IDgColumnTypeHelper>();
        }

        public override BaseEdit GetUserDefinedConstantControl() {
            switch (options.ColumnType.Name) {
                case "NUMBER":
                case "FLOAT":
                case "BINARY_FLOAT":
                case "BINARY_DOUBLE": {
                        var spinEdit = new SpinEdit();
                        spinEdit.Properties.AllowNullInput = DefaultBoolean.False;
                        // An empty mask (integer types) leaves the editor unformatted, and the
                        // same string is reused as the display format so typed and shown text
                        // agree.
                        spinEdit.Properties.EditMask = GetEditMask(options.ColumnType);
                        spinEdit.Properties.DisplayFormat.FormatString = spinEdit.Properties.EditMask;
                        spinEdit.Properties.Mask.UseMaskAsDisplayFormat = true;
                        spinEdit.Properties.IsFloatValue = true;
                        spinEdit.Properties.ValidateOnEnterKey = true;

                        decimal increment, minValue, maxValue;
                        // Bounds follow the type's default precision and scale, and the minimum
                        // also depends on whether the type is unsigned.
                        GetTypeProperties(options.ColumnType, out increment, out minValue, out maxValue);
                        spinEdit.Properties.Increment = increment;
                        spinEdit.Properties.MinValue = minValue;
                        spinEdit.Properties.MaxValue = maxValue;

                        return spinEdit;
                    }
                case "DATE":
                case "TIMESTAMP":
                case "TIMESTAMP WITH LOCAL TIME ZONE": {
                        var dateEdit = new DevExpress.XtraEditors.DateEdit();
                        dateEdit.Properties.AllowNullInput = DefaultBoolean.False;
                        dateEdit.Properties.CalendarTimeEditing = DefaultBoolean.True;
                        dateEdit.Properties.CalendarView = DevExpress.XtraEditors.Repository.CalendarView.Classic;
                        dateEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                        dateEdit.Properties.ValidateOnEnterKey = true;
                        // Date and time share one mask for display and editing, while the
                        // calendar's time part uses its own 24-hour mask.
                        dateEdit.Properties.DisplayFormat.FormatString = GetEditMask(options.ColumnType);
                        dateEdit.Properties.EditMask = GetEditMask(options.ColumnType);
                        dateEdit.Properties.CalendarTimeProperties.EditMask = "HH:mm:ss";
                        return dateEdit;
                    }
                case "TIMESTAMP WITH TIME ZONE": {
                        // Declared as DateEdit, so the offset editor is configured only through
                        // the DateEdit properties it inherits.
                        DateEdit dateTimeOffsetEdit = new DateTimeOffsetEdit();
                        dateTimeOffsetEdit.Properties.AllowNullInput = DefaultBoolean.False;
                        dateTimeOffsetEdit.Properties.CalendarTimeEditing = DefaultBoolean.True;
                        dateTimeOffsetEdit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
                        dateTimeOffsetEdit.Properties.ValidateOnEnterKey = true;
                        dateTimeOffsetEdit.Properties.DisplayFormat.FormatString = GetEditMask(options.ColumnType);
                        dateTimeOffsetEdit.Properties.EditMask = GetEditMask(options.ColumnType);
                        return dateTimeOffsetEdit;
                    }
                default:
                    return base.GetUserDefinedConstantControl();
            }
        }

        protected override void GetTypeProperties(DgColumnType columnType, out decimal increment, out decimal minValue, out decimal maxValue) {
            int scale, precision;
            NumericPrecisionHelpers.PrecisionScaleHelper.GetDefaultPrecisionAndScale(columnType, out precision, out scale);
            minValue = MathHelper.GetMinDecimal(columnTypeHelper.IsUnsigned(columnType), precision, scale);
            maxValue = MathHelper.GetMaxDecimal(precision, scale);
            // The step is always one whole unit, even when the scale allows fractional digits.
            increment = 1;
        }

        #region ObjectMask
        /// <summary>
        /// Returns a .NET format string, with an empty string meaning no mask.
        /// </summary>
        private string GetEditMask(DgColumnType dgColumnType) {
            if (columnTypeHelper.IsInteger(dgColumnType)) {
                return string.Empty;
            }

            // Binary float types get the general format, because their digits are not fixed by
            // precision and scale.
            if (string.Equals(dgColumnType.Name, "BINARY_FLOAT") || string.Equals(dgColumnType.Name, "BINARY_DOUBLE")) {
                return "G";
            }

            if (columnTypeHelper.IsFloat(dgColumnType) || columnTypeHelper.IsNumeric(dgColumnType)) {
                int scale, precision;
                var sb = new StringBuilder();
                NumericPrecisionHelpers.PrecisionScaleHelper.GetDefaultPrecisionAndScale(dgColumnType, out precision, out scale);
                // k is the number of integer digits; for precision 10 and scale 2, k is 8.
                int k = precision - Math.Abs(scale);
                // For k = 8 the loop appends ",###" twice, leaving k = 2, and the insert prefixes
                // "##", giving "##,###,###".
                if (k > 3) {
                    do {
                        sb.Append(',').Append('#', 3);
                        k -= 3;
                    } while (k > 3);
                    sb.Insert(0, "#", k);
                } else if (k <= 0) sb.Append('0');
                else sb.Append('#', k);

                // Only the last character becomes '0', so at least one integer digit is always
                // shown; "##,###,###" becomes "##,###,##0", and k = 3 gives "##0".
                sb.Replace('#', '0', sb.Length - 1, 1);

                // A negative scale matches neither return here and falls through to the empty
                // mask.
                if (scale == 0) return sb.ToString();
                if (scale > 0) {
                    // Scale 2 appends ".0#", giving "##,###,##0.0#"; scale 1 gives just ".0".
                    return sb.Append('.').Append('0').Append('#', scale - 1).ToString();
                }
            }
            else if (columnTypeHelper.IsDateTimeOffset(dgColumnType)) {
                // Offset types include milliseconds, whereas plain date-time types below stop at
                // seconds.
                return "dd/MM/yyyy HH:mm:ss.fff";
            }
            else if(columnTypeHelper.IsDateTime(dgColumnType)){
                return "dd/MM/yyyy HH:mm:ss";
            }
            return string.Empty;
        }
        #endregion

    }

}
