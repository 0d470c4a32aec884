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

        public bool AllowNulls { get; set; }

        public int NullProportion { get; set; }

        public virtual bool Unique { get; set; }

        public ValueDistributionMode ValueDistributionMode { get; set; }

        public int SeedValue { get; set; }

        /// <summary>
        /// The column type helper of the provider, or null when the options have no container
        /// or the provider registered none.
        /// </summary>
        protected IDgColumnTypeHelper GetColumnTypeHelper()
        {
            IIocContainer c = Container;
            return c != null && c.IsRegistered<IDgColumnTypeHelper>() ? c.Resolve<IDgColumnTypeHelper>() : null;
        }

        /// <summary>
        /// Checks a range of lengths: the shortest neither negative nor above the longest, and the
        /// longest within what the column holds.
        /// </summary>
        protected static void ValidateLengths(List<ValidationSummary> summaries, int minLength, int maxLength, int maxAllowedLength)
        {
            if (minLength < 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLengthNegative));
            if (minLength > maxLength)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLengthMoreThanMax));
            if (maxLength > maxAllowedLength)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationMaxLengthMoreThanAllowed, maxAllowedLength)));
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

        public bool AllowEmptyStrings { get; set; }

        public int EmptyStringProportion { get; set; }

        /// <summary>
        /// The shortest text the generator makes, in characters.
        /// </summary>
        public int MinStringLenght { get; set; } = 1;

        /// <summary>
        /// The longest text the generator makes, in characters; longer texts are cut.
        /// </summary>
        public int MaxStringLenght { get; set; } = DefaultMaxAllowedLength;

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
            MaxStringLenght = maxStringAllowedLenght;
            MinStringLenght = Math.Min(MinStringLenght, MaxStringLenght);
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
            ValidateLengths(summaries, MinStringLenght, MaxStringLenght, maxStringAllowedLenght);
            return summaries;
        }
    }
}
