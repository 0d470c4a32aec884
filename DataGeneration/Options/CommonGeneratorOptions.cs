using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Base of the options of generators that have no range of their own (text, binary, codes,
    /// lists, scripts): the share of nulls, unique values and the seed of random values, which
    /// the provider's IDgHelper sets from the project's general settings.
    /// </summary>
    [Serializable]
    public class CommonGeneratorOptions : GeneratorOptions, INullableOptions, IUniqueableOptions, IValueDistributionOptions
    {
        private bool allowNulls;
        private int nullProportion;
        private bool unique;
        private ValueDistributionMode distributionMode;
        private int seedValue;

        public CommonGeneratorOptions()
        {
        }

        public CommonGeneratorOptions(IIocContainer container)
            : base(container, null, null)
        {
        }

        public CommonGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column, null)
        {
        }

        public CommonGeneratorOptions(DgColumn column, DgSettings settings)
            : base(null, column, settings)
        {
        }

        public bool AllowNulls
        {
            get { return allowNulls; }
            set { allowNulls = value; }
        }

        public int NullProportion
        {
            get { return nullProportion; }
            set { nullProportion = value; }
        }

        public bool Unique
        {
            get { return unique; }
            set { unique = value; }
        }

        public ValueDistributionMode ValueDistributionMode
        {
            get { return distributionMode; }
            set { distributionMode = value; }
        }

        public int SeedValue
        {
            get { return seedValue; }
            set { seedValue = value; }
        }

        /// <summary>
        /// The column type helper of the provider, or null when the options have no container
        /// or the provider registered none.
        /// </summary>
        protected IDgColumnTypeHelper GetColumnTypeHelper()
        {
            IIocContainer c = Container;
            return c != null && c.IsRegistered<IDgColumnTypeHelper>() ? c.Resolve<IDgColumnTypeHelper>() : null;
        }
    }

    /// <summary>
    /// Base of the options of text generators: the length of the texts, which may not pass what
    /// the column holds, and the share of empty strings where the database tells them from nulls.
    /// </summary>
    [Serializable]
    public class TextGeneratorOptions : CommonGeneratorOptions, IEmptyStringOptions
    {
        /// <summary>The longest text when the column gives no length (LOB and XML columns).</summary>
        public const int DefaultMaxAllowedLength = 4000;

        private bool allowEmptyStrings;
        private int emptyStringProportion;
        private int minStringLenght = 1;
        private int maxStringLenght = DefaultMaxAllowedLength;
        private int maxStringAllowedLenght = DefaultMaxAllowedLength;

        public TextGeneratorOptions()
        {
        }

        public TextGeneratorOptions(IIocContainer container)
            : base(container)
        {
        }

        public TextGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public TextGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        public bool AllowEmptyStrings
        {
            get { return allowEmptyStrings; }
            set { allowEmptyStrings = value; }
        }

        public int EmptyStringProportion
        {
            get { return emptyStringProportion; }
            set { emptyStringProportion = value; }
        }

        /// <summary>
        /// The shortest text the generator makes, in characters.
        /// </summary>
        public int MinStringLenght
        {
            get { return minStringLenght; }
            set { minStringLenght = value; }
        }

        /// <summary>
        /// The longest text the generator makes, in characters; longer texts are cut.
        /// </summary>
        public int MaxStringLenght
        {
            get { return maxStringLenght; }
            set { maxStringLenght = value; }
        }

        /// <summary>
        /// The longest text the column can hold.
        /// </summary>
        [XmlIgnore]
        public int MaxStringAllowedLenght
        {
            get { return maxStringAllowedLenght; }
        }

        /// <summary>
        /// Fits the lengths to the column: the longest text becomes what the column holds.
        /// </summary>
        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            if (column == null)
                return;
            int allowed = GetMaxStringAllowedLenght(column);
            maxStringAllowedLenght = allowed > 0 ? allowed : DefaultMaxAllowedLength;
            maxStringLenght = maxStringAllowedLenght;
            minStringLenght = Math.Min(minStringLenght, maxStringLenght);
        }

        /// <summary>
        /// The longest text the column can hold: its declared length, or the default for a
        /// column without one.
        /// </summary>
        protected virtual int GetMaxStringAllowedLenght(DgColumn column)
        {
            int length = column != null ? column.DataType.Length : 0;
            return length > 0 ? length : DefaultMaxAllowedLength;
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (minStringLenght < 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLengthNegative));
            if (minStringLenght > maxStringLenght)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLengthMoreThanMax));
            if (maxStringLenght > maxStringAllowedLenght)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationMaxLengthMoreThanAllowed, maxStringAllowedLenght)));
            return summaries;
        }
    }
}
