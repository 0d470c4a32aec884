using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Options of random strings: words of random letters, as long as the column holds.
    /// </summary>
    [Serializable]
    public class StringGeneratorOptions : TextGeneratorOptions
    {
        public StringGeneratorOptions()
        {
        }

        public StringGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }
    }

    /// <summary>
    /// Options of lorem ipsum text. A column longer than <see cref="suggestedLenghtWhenToBig"/>
    /// gets texts of that length at most; a column without a length gets
    /// <see cref="blobMaxLenght"/>. A provider may change both limits.
    /// </summary>
    [Serializable]
    public class LoremIpsumGeneratorOptions : TextGeneratorOptions
    {
        /// <summary>The longest text for a column that holds more.</summary>
        protected static int suggestedLenghtWhenToBig = 2000;
        /// <summary>The longest text for a column without a declared length.</summary>
        protected static int blobMaxLenght = 8000;

        public LoremIpsumGeneratorOptions()
        {
        }

        public LoremIpsumGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        protected override int GetMaxStringAllowedLenght(DgColumn column)
        {
            int length = column != null ? column.DataType.Length : 0;
            return length > 0 ? length : blobMaxLenght;
        }
    }

    /// <summary>
    /// Options of filler text: sentences that sound meaningful and say nothing.
    /// </summary>
    [Serializable]
    public class TwaddleGeneratorOptions : TextGeneratorOptions
    {
        public TwaddleGeneratorOptions()
        {
        }

        public TwaddleGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }
    }

    /// <summary>
    /// Options of shuffled text: the words of <see cref="Text"/> in random order.
    /// </summary>
    [Serializable]
    public class ShuffledTextGeneratorOptions : TextGeneratorOptions
    {

        public ShuffledTextGeneratorOptions()
        {
        }

        public ShuffledTextGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        /// <summary>
        /// The text whose words are shuffled.
        /// </summary>
        public string Text { get; set; } = "The quick brown fox jumps over the lazy dog while the busy farmer counts his sheep in the green field near the old mill by the river.";

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (string.IsNullOrWhiteSpace(Text))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationTextEmpty));
            return summaries;
        }
    }

    /// <summary>
    /// Options of values taken from the lines of a text file.
    /// </summary>
    [Serializable]
    public class TextFileGeneratorOptions : TextGeneratorOptions
    {

        public TextFileGeneratorOptions()
        {
        }

        public TextFileGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>
        /// The path of the text file.
        /// </summary>
        public string FileName { get; set; } = string.Empty;

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (string.IsNullOrWhiteSpace(FileName))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationFileNotSpecified));
            else if (!File.Exists(FileName))
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationFileNotFound, FileName)));
            return summaries;
        }
    }

    /// <summary>
    /// Options of values taken from the files of a folder: the whole content of one file per
    /// value, as text for a character column and as bytes for a binary one.
    /// </summary>
    [Serializable]
    public class FilesFolderGeneratorOptions : TextGeneratorOptions
    {

        public FilesFolderGeneratorOptions()
        {
        }

        public FilesFolderGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        /// <summary>
        /// The folder the files are taken from.
        /// </summary>
        public string FolderPath { get; set; } = string.Empty;

        /// <summary>
        /// The file name pattern, such as *.txt.
        /// </summary>
        public string SearchPattern { get; set; } = "*.*";

        public bool IncludeSubfolders { get; set; }

        /// <summary>
        /// True when the column holds bytes, so files are given as they are.
        /// </summary>
        public bool IsBinaryColumn { get; set; }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            var helper = GetColumnTypeHelper();
            if (column != null && helper != null)
                IsBinaryColumn = helper.IsBinary(column.DataType);
        }

        /// <summary>
        /// The files the values are taken from, in name order.
        /// </summary>
        public string[] GetFiles()
        {
            if (string.IsNullOrWhiteSpace(FolderPath) || !Directory.Exists(FolderPath))
                return new string[0];
            string pattern = string.IsNullOrWhiteSpace(SearchPattern) ? "*" : SearchPattern;
            return Directory.GetFiles(FolderPath, pattern, IncludeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (string.IsNullOrWhiteSpace(FolderPath))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationFolderNotSpecified));
            else if (!Directory.Exists(FolderPath))
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationFolderNotFound, FolderPath)));
            else if (GetFiles().Length == 0)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationFolderHasNoFiles, FolderPath, SearchPattern)));
            return summaries;
        }
    }

    /// <summary>
    /// Options of passwords: their length and the kinds of characters each must hold.
    /// </summary>
    [Serializable]
    public class PasswordGeneratorOptions : TextGeneratorOptions
    {

        public PasswordGeneratorOptions()
        {
            MinStringLenght = 8;
            MaxStringLenght = 16;
        }

        public PasswordGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>True when each password holds a capital letter.</summary>
        public bool UseUpperCase { get; set; } = true;

        /// <summary>True when each password holds a small letter.</summary>
        public bool UseLowerCase { get; set; } = true;

        /// <summary>True when each password holds a digit.</summary>
        public bool UseDigits { get; set; } = true;

        /// <summary>True when each password holds one of <see cref="SpecialCharacters"/>.</summary>
        public bool UseSpecialCharacters { get; set; } = true;

        public string SpecialCharacters { get; set; } = "!@#$%^&*()-_=+?";

        /// <summary>
        /// The sets of characters a password takes one character of at least.
        /// </summary>
        public List<string> GetCharacterSets()
        {
            var sets = new List<string>();
            if (UseUpperCase)
                sets.Add("ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            if (UseLowerCase)
                sets.Add("abcdefghijklmnopqrstuvwxyz");
            if (UseDigits)
                sets.Add("0123456789");
            if (UseSpecialCharacters && !string.IsNullOrEmpty(SpecialCharacters))
                sets.Add(SpecialCharacters);
            return sets;
        }

        /// <summary>
        /// Passwords of 8 to 16 characters, fewer when the column is shorter.
        /// </summary>
        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            MaxStringLenght = Math.Min(16, MaxStringAllowedLenght);
            MinStringLenght = Math.Min(8, MaxStringLenght);
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            int kinds = GetCharacterSets().Count;
            if (kinds == 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationPasswordNoCharacters));
            else if (MinStringLenght < kinds)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationPasswordTooShort, kinds)));
            return summaries;
        }
    }

    /// <summary>
    /// Options of strings made to match a regular expression. Each column type has a default
    /// expression whose strings can be read as its values.
    /// </summary>
    [Serializable]
    public class RegularExpressionGeneratorOptions : TextGeneratorOptions
    {
        private string expression;

        public RegularExpressionGeneratorOptions()
        {
        }

        public RegularExpressionGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>
        /// The regular expression the values match.
        /// </summary>
        public string Expression
        {
            get { return expression ?? (ColumnType != null ? GetDefaultExpression(ColumnType) : string.Empty); }
            set { expression = value; }
        }

        /// <summary>
        /// The expression used until the user gives one: capitalized words.
        /// </summary>
        protected virtual string GetDefaultExpression(DgColumnType columnType)
        {
            return "[A-Z][a-z]{2,9}";
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            string error;
            if (string.IsNullOrEmpty(Expression))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationExpressionEmpty));
            else if (!RegexPattern.TryParse(Expression, out error))
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationExpressionInvalid, error)));
            return summaries;
        }
    }

    /// <summary>
    /// Options of XML documents: the name of the root element and how many elements and levels
    /// lie under it.
    /// </summary>
    [Serializable]
    public class XmlGeneratorOptions : TextGeneratorOptions
    {

        public XmlGeneratorOptions()
        {
        }

        public XmlGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public string RootName { get; set; } = "root";

        /// <summary>The fewest elements under the root.</summary>
        public int MinElements { get; set; } = 1;

        /// <summary>The most elements under the root.</summary>
        public int MaxElements { get; set; } = 10;

        /// <summary>The most levels of elements under the root.</summary>
        public int MaxDepth { get; set; } = 3;

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            try
            {
                XmlConvert.VerifyName(RootName ?? string.Empty);
            }
            catch (XmlException)
            {
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationXmlRootName, RootName)));
            }
            if (MinElements < 1 || MinElements > MaxElements || MaxDepth < 1)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationXmlElements));
            return summaries;
        }
    }
}
