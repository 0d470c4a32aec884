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
        private string text = "The quick brown fox jumps over the lazy dog while the busy farmer counts his sheep in the green field near the old mill by the river.";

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
        public string Text
        {
            get { return text; }
            set { text = value; }
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (string.IsNullOrWhiteSpace(text))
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
        private string fileName = string.Empty;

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
        public string FileName
        {
            get { return fileName; }
            set { fileName = value; }
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (string.IsNullOrWhiteSpace(fileName))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationFileNotSpecified));
            else if (!File.Exists(fileName))
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationFileNotFound, fileName)));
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
        private string folderPath = string.Empty;
        private string searchPattern = "*.*";
        private bool includeSubfolders;
        private bool isBinaryColumn;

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
        public string FolderPath
        {
            get { return folderPath; }
            set { folderPath = value; }
        }

        /// <summary>
        /// The file name pattern, such as *.txt.
        /// </summary>
        public string SearchPattern
        {
            get { return searchPattern; }
            set { searchPattern = value; }
        }

        public bool IncludeSubfolders
        {
            get { return includeSubfolders; }
            set { includeSubfolders = value; }
        }

        /// <summary>
        /// True when the column holds bytes, so files are given as they are.
        /// </summary>
        public bool IsBinaryColumn
        {
            get { return isBinaryColumn; }
            set { isBinaryColumn = value; }
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            var helper = GetColumnTypeHelper();
            if (column != null && helper != null)
                isBinaryColumn = helper.IsBinary(column.DataType);
        }

        /// <summary>
        /// The files the values are taken from, in name order.
        /// </summary>
        public string[] GetFiles()
        {
            if (string.IsNullOrWhiteSpace(folderPath) || !Directory.Exists(folderPath))
                return new string[0];
            string pattern = string.IsNullOrWhiteSpace(searchPattern) ? "*" : searchPattern;
            return Directory.GetFiles(folderPath, pattern, includeSubfolders ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly)
                .OrderBy(f => f, StringComparer.OrdinalIgnoreCase).ToArray();
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            if (string.IsNullOrWhiteSpace(folderPath))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationFolderNotSpecified));
            else if (!Directory.Exists(folderPath))
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationFolderNotFound, folderPath)));
            else if (GetFiles().Length == 0)
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationFolderHasNoFiles, folderPath, searchPattern)));
            return summaries;
        }
    }

    /// <summary>
    /// Options of passwords: their length and the kinds of characters each must hold.
    /// </summary>
    [Serializable]
    public class PasswordGeneratorOptions : TextGeneratorOptions
    {
        private bool useUpperCase = true;
        private bool useLowerCase = true;
        private bool useDigits = true;
        private bool useSpecialCharacters = true;
        private string specialCharacters = "!@#$%^&*()-_=+?";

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
        public bool UseUpperCase
        {
            get { return useUpperCase; }
            set { useUpperCase = value; }
        }

        /// <summary>True when each password holds a small letter.</summary>
        public bool UseLowerCase
        {
            get { return useLowerCase; }
            set { useLowerCase = value; }
        }

        /// <summary>True when each password holds a digit.</summary>
        public bool UseDigits
        {
            get { return useDigits; }
            set { useDigits = value; }
        }

        /// <summary>True when each password holds one of <see cref="SpecialCharacters"/>.</summary>
        public bool UseSpecialCharacters
        {
            get { return useSpecialCharacters; }
            set { useSpecialCharacters = value; }
        }

        public string SpecialCharacters
        {
            get { return specialCharacters; }
            set { specialCharacters = value; }
        }

        /// <summary>
        /// The sets of characters a password takes one character of at least.
        /// </summary>
        public List<string> GetCharacterSets()
        {
            var sets = new List<string>();
            if (useUpperCase)
                sets.Add("ABCDEFGHIJKLMNOPQRSTUVWXYZ");
            if (useLowerCase)
                sets.Add("abcdefghijklmnopqrstuvwxyz");
            if (useDigits)
                sets.Add("0123456789");
            if (useSpecialCharacters && !string.IsNullOrEmpty(specialCharacters))
                sets.Add(specialCharacters);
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
        private string rootName = "root";
        private int minElements = 1;
        private int maxElements = 10;
        private int maxDepth = 3;

        public XmlGeneratorOptions()
        {
        }

        public XmlGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column)
        {
        }

        public string RootName
        {
            get { return rootName; }
            set { rootName = value; }
        }

        /// <summary>The fewest elements under the root.</summary>
        public int MinElements
        {
            get { return minElements; }
            set { minElements = value; }
        }

        /// <summary>The most elements under the root.</summary>
        public int MaxElements
        {
            get { return maxElements; }
            set { maxElements = value; }
        }

        /// <summary>The most levels of elements under the root.</summary>
        public int MaxDepth
        {
            get { return maxDepth; }
            set { maxDepth = value; }
        }

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            try
            {
                XmlConvert.VerifyName(rootName ?? string.Empty);
            }
            catch (XmlException)
            {
                summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationXmlRootName, rootName)));
            }
            if (minElements < 1 || minElements > maxElements || maxDepth < 1)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationXmlElements));
            return summaries;
        }
    }
}
