using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Base of every generator's options: the column type the options were made for, the IoC
    /// container of the database provider, and the validation of the option values. A derived
    /// class adds its values and the option-capability interfaces it supports.
    /// </summary>
    [Serializable]
    public class GeneratorOptions : IGeneratorOptions
    {
        [NonSerialized]
        private IIocContainer container;
        private DgColumnType columnType;
        private bool isEmptyStringSupported;

        /// <summary>
        /// Used when the options are read back from a saved project.
        /// </summary>
        public GeneratorOptions()
            : this(null, null, null)
        {
        }

        public GeneratorOptions(IIocContainer container)
            : this(container, null, null)
        {
        }

        /// <summary>
        /// Initializes the options for a column; both arguments may be null.
        /// </summary>
        public GeneratorOptions(IIocContainer container, DgColumn column)
            : this(container, column, null)
        {
        }

        /// <summary>
        /// Initializes the options for a column with the project's general settings; both
        /// arguments may be null.
        /// </summary>
        public GeneratorOptions(DgColumn column, DgSettings settings)
            : this(null, column, settings)
        {
        }

        /// <summary>
        /// Initializes the options. With a column, <see cref="Assign"/> runs before the derived
        /// constructors, so they can read what it set (precision, allowed range...).
        /// </summary>
        protected GeneratorOptions(IIocContainer container, DgColumn column, DgSettings settings)
        {
            this.container = container;
            if (column != null)
                Assign(column, settings);
        }

        /// <summary>
        /// The IoC container of the database provider; set by the factory when the options were
        /// made without it.
        /// </summary>
        [XmlIgnore]
        public IIocContainer Container
        {
            get { return container; }
            set { container = value; }
        }

        /// <summary>
        /// The data type of the column, or null when the options were made without a column.
        /// </summary>
        [XmlIgnore]
        public DgColumnType ColumnType
        {
            get { return columnType; }
        }

        /// <summary>
        /// True when the column type can hold an empty string distinct from null.
        /// </summary>
        [XmlIgnore]
        public bool IsEmptyStringSupported
        {
            get { return isEmptyStringSupported; }
            set { isEmptyStringSupported = value; }
        }

        /// <summary>
        /// Fits the options to a column. The settings may be null; the general settings (nulls,
        /// uniqueness, distribution) are applied by the provider's IDgHelper.
        /// </summary>
        public virtual void Assign(DgColumn column, DgSettings settings)
        {
            if (column != null)
                columnType = column.DataType;
        }

        /// <summary>
        /// The problems of the current option values; empty when they can be used.
        /// </summary>
        public List<ValidationSummary> Validate()
        {
            return GetValidateSummaries() ?? new List<ValidationSummary>();
        }

        /// <summary>
        /// True when <see cref="Validate"/> finds no problem.
        /// </summary>
        [XmlIgnore]
        public bool IsValid
        {
            get { return Validate().Count == 0; }
        }

        /// <summary>
        /// Finds the problems of the option values; the base checks the range of options with
        /// <see cref="IMinMaxValueOptions"/>.
        /// </summary>
        protected virtual List<ValidationSummary> GetValidateSummaries()
        {
            return this is IMinMaxValueOptions ? GetValidateMinMax<object>() : new List<ValidationSummary>();
        }

        /// <summary>
        /// Checks the range of options with <see cref="IMinMaxValueOptions"/>, the values read as
        /// <typeparamref name="T"/>: the minimum must not pass the maximum, nor either leave the
        /// allowed range.
        /// </summary>
        protected List<ValidationSummary> GetValidateMinMax<T>()
        {
            List<ValidationSummary> summaries = new List<ValidationSummary>();
            IMinMaxValueOptions range = this as IMinMaxValueOptions;
            if (range == null)
                return summaries;

            object min = ConvertValue<T>(range.MinValue);
            object max = ConvertValue<T>(range.MaxValue);
            object minAllowed = ConvertValue<T>(range.MinAllowedValue);
            object maxAllowed = ConvertValue<T>(range.MaxAllowedValue);

            if (min != null && max != null && Compare(min, max) > 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLessOrEqualToMax));
            if (min != null && minAllowed != null && Compare(min, minAllowed) < 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinCannotBeLessThanMinAllowed));
            if (min != null && maxAllowed != null && Compare(min, maxAllowed) > 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinCannotBeMoreThanMaxAllowed));
            if (max != null && maxAllowed != null && Compare(max, maxAllowed) > 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMaxCannotBeMoreThanMaxAllowed));
            if (max != null && minAllowed != null && Compare(max, minAllowed) < 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMaxCannotBeLessThanMinAllowed));
            return summaries;
        }

        private static object ConvertValue<T>(object value)
        {
            if (value == null || value is DBNull)
                return null;
            if (value is T || typeof(T) == typeof(object))
                return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(typeof(T)))
                return Convert.ChangeType(value, typeof(T));
            return value;
        }

        private static int Compare(object x, object y)
        {
            return Extentions.Extentions.Compare(x, y);
        }
    }
}
