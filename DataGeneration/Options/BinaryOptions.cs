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
        public int MinLength { get; set; } = 1;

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
            ValidateLengths(summaries, MinLength, MaxLength, MaxAllowedLength);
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


        public ImageGeneratorOptions()
        {
        }

        public ImageGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public int MinWidth { get; set; } = 16;

        public int MaxWidth { get; set; } = 128;

        public int MinHeight { get; set; } = 16;

        public int MaxHeight { get; set; } = 128;

        public ImageFileFormat Format { get; set; } = ImageFileFormat.Png;

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (MinWidth < 1 || MinHeight < 1 || MaxWidth > MaxSize || MaxHeight > MaxSize || MinWidth > MaxWidth || MinHeight > MaxHeight)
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
