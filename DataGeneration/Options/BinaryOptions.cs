using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of random bytes: the size range of a value, within what the column holds. Until
    /// the user sets a maximum, a column that holds more than
    /// <see cref="suggestedLenghtWhenToBig"/> bytes gets values of that size at most.
    /// </summary>
    [Serializable]
    public class BinaryGeneratorOptions : CommonGeneratorOptions
    {
        /// <summary>The most bytes a column without a declared length holds.</summary>
        public const int DefaultMaxAllowedLength = 8000;

        /// <summary>The largest default size for a column that holds more.</summary>
        protected int suggestedLenghtWhenToBig = 2000;
        private int minLength = 1;
        private int? maxLength;
        private int maxAllowedLength = DefaultMaxAllowedLength;

        public BinaryGeneratorOptions()
        {
        }

        public BinaryGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        /// <summary>The fewest bytes of a value.</summary>
        public int MinLength
        {
            get { return minLength; }
            set { minLength = value; }
        }

        /// <summary>
        /// The most bytes of a value: what the user set, else what the column holds but no more
        /// than the suggested size.
        /// </summary>
        public int MaxLength
        {
            get { return maxLength ?? Math.Min(MaxAllowedLength, suggestedLenghtWhenToBig); }
            set { maxLength = value; }
        }

        /// <summary>
        /// The most bytes the column holds.
        /// </summary>
        [XmlIgnore]
        public virtual int MaxAllowedLength
        {
            get { return maxAllowedLength; }
            set { maxAllowedLength = value; }
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            if (column != null)
                maxAllowedLength = column.DataType.Length > 0 ? column.DataType.Length : DefaultMaxAllowedLength;
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (minLength < 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLengthNegative));
            if (minLength > MaxLength)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationMinLengthMoreThanMax));
            if (MaxLength > MaxAllowedLength)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationMaxLengthMoreThanAllowed, MaxAllowedLength)));
            return summaries;
        }
    }

    /// <summary>
    /// Options of images: the range of their width and height in pixels and the file format.
    /// </summary>
    [Serializable]
    public class ImageGeneratorOptions : CommonGeneratorOptions
    {
        /// <summary>The largest width or height.</summary>
        public const int MaxSize = 2048;

        private int minWidth = 16;
        private int maxWidth = 128;
        private int minHeight = 16;
        private int maxHeight = 128;
        private ImageFileFormat format = ImageFileFormat.Png;

        public ImageGeneratorOptions()
        {
        }

        public ImageGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public int MinWidth
        {
            get { return minWidth; }
            set { minWidth = value; }
        }

        public int MaxWidth
        {
            get { return maxWidth; }
            set { maxWidth = value; }
        }

        public int MinHeight
        {
            get { return minHeight; }
            set { minHeight = value; }
        }

        public int MaxHeight
        {
            get { return maxHeight; }
            set { maxHeight = value; }
        }

        public ImageFileFormat Format
        {
            get { return format; }
            set { format = value; }
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (minWidth < 1 || minHeight < 1 || maxWidth > MaxSize || maxHeight > MaxSize || minWidth > maxWidth || minHeight > maxHeight)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationImageSize, MaxSize)));
            return summaries;
        }
    }

    /// <summary>
    /// The file formats of generated images.
    /// </summary>
    public enum ImageFileFormat
    {
        Png,
        Jpeg,
        Bmp,
        Gif
    }
}
