/*
 * Five value sources live here: lines of a text file, the contents of files in a folder,
 * passwords, strings matching a regular expression, and small XML documents. The text-based
 * generators override GenerateText, while the folder and XML generators override
 * GenerateNextRandom directly. The file and folder generators read their list of lines or paths on
 * the first value and keep it for later calls. So a missing file, or a folder with no matching
 * files, fails when the first value is drawn, not at construction.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Values taken from the lines of a text file (empty lines left out), each line cut to the
    /// longest text the options allow.
    /// </summary>
    [DgOptionsType(typeof(TextFileGeneratorOptions))]
    [DgInfo(Name = "Text File", Description = "Lines of a text file.")]
    public class TextFileGenerator : TextGenerator
    {
        private readonly TextFileGeneratorOptions fileOptions;
        /// <summary>
        /// Stays null until GetLines first reads the file; after that, later changes to the file
        /// are not seen.
        /// </summary>
        private string[] lines;

        public TextFileGenerator(TextFileGeneratorOptions options)
            : base(options)
        {
            fileOptions = options;
        }

        protected override string GenerateText(IDgContext context)
        {
            string[] all = GetLines();
            // If every line of the file is blank, the result is an empty string instead of a draw
            // from an empty array.
            return all.Length == 0 ? string.Empty : Pick(all);
        }

        protected override decimal GetDistinctValuesCount()
        {
            // Lines are passed through CutText with MaxLength before being counted. Two lines that
            // differ only past the cut count once, and the ordinal comparison counts lines
            // differing only in case as two.
            return GetLines().Select(l => CutText(l, MaxLength)).Distinct(StringComparer.Ordinal).Count();
        }

        private string[] GetLines()
        {
            if (lines == null)
            {
                string path = fileOptions.FileName;
                // A blank path and a path to a file that does not exist both raise
                // FileNotFoundException.
                if (string.IsNullOrWhiteSpace(path) || !File.Exists(path))
                    throw new FileNotFoundException(string.Format(DataGeneratorSR.ValidationFileNotFound, path), path);
                // Only trailing whitespace is trimmed, so lines of nothing but spaces are dropped,
                // while leading spaces are kept.
                lines = File.ReadAllLines(path).Select(l => l.TrimEnd()).Where(l => l.Length > 0).ToArray();
            }
            return lines;
        }
    }

    /// <summary>
    /// Values taken from the files of a folder: the content of a random file, as bytes for a
    /// binary column and as text for another, cut to the longest value the options allow.
    /// </summary>
    [DgOptionsType(typeof(FilesFolderGeneratorOptions))]
    [DgInfo(Name = "Files Folder", Description = "Contents of the files of a folder.")]
    public class FilesFolderGenerator : DataGenerator<object>
    {
        private readonly FilesFolderGeneratorOptions folderOptions;
        /// <summary>
        /// Filled on the first value and reused. GetDistinctValuesCount calls GetFiles again rather
        /// than reading this list.
        /// </summary>
        private string[] files;

        public FilesFolderGenerator(IGeneratorOptions options)
            : base(options)
        {
            folderOptions = (FilesFolderGeneratorOptions)options;
        }

        public override Type GeneratedType
        {
            // Follows IsBinaryColumn, the same flag that makes GenerateNextRandom return bytes or
            // text.
            get { return folderOptions.IsBinaryColumn ? typeof(byte[]) : typeof(string); }
        }

        protected override object GenerateNextRandom(IDgContext context)
        {
            if (files == null)
            {
                files = folderOptions.GetFiles();
                if (files.Length == 0)
                    throw new DirectoryNotFoundException(string.Format(DataGeneratorSR.ValidationFolderHasNoFiles, folderOptions.FolderPath, folderOptions.SearchPattern));
            }
            string file = Pick(files);
            // The smaller of the two option limits, never below zero. For example, limits 100 and
            // 50 give 50, and a negative limit gives 0, which makes the value empty.
            int max = Math.Max(0, Math.Min(folderOptions.MaxStringLenght, folderOptions.MaxStringAllowedLenght));
            if (folderOptions.IsBinaryColumn)
            {
                byte[] bytes = File.ReadAllBytes(file);
                // Binary content is cut by bytes; text content is cut by chars.
                return bytes.Length <= max ? bytes : bytes.Take(max).ToArray();
            }
            string text = File.ReadAllText(file);
            return text.Length <= max ? text : text.Substring(0, max);
        }

        protected override decimal GetDistinctValuesCount()
        {
            // Counts files, not distinct contents, so two files with the same content still count
            // as two.
            return folderOptions.GetFiles().Length;
        }
    }

    /// <summary>
    /// Passwords of a random length within the options' range, holding at least one character
    /// of each kind the options ask for, the rest drawn from all of those kinds.
    /// </summary>
    [DgOptionsType(typeof(PasswordGeneratorOptions))]
    [DgInfo(Name = "Password", Description = "Passwords of the given length and kinds of characters.")]
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("NVARCHAR2")]
    public class PasswordGenerator : TextGenerator
    {
        private readonly List<string> sets;
        private readonly string all;

        public PasswordGenerator(IGeneratorOptions options)
            : base(options)
        {
            var passwordOptions = options as PasswordGeneratorOptions;
            // Without PasswordGeneratorOptions, lowercase letters and digits form a single set.
            sets = passwordOptions != null ? passwordOptions.GetCharacterSets() : new List<string> { "abcdefghijklmnopqrstuvwxyz0123456789" };
            if (sets.Count == 0)
                throw new ArgumentException(DataGeneratorSR.ValidationPasswordNoCharacters);
            // A character that appears in two sets appears twice here, which doubles its chance in
            // the fill step.
            all = string.Concat(sets);
        }

        protected override string GenerateText(IDgContext context)
        {
            int length = NextLength();
            var chars = new List<char>(length);
            // Only as many sets as the length are used. A length of 2 with three sets leaves out
            // the third kind.
            foreach (string set in sets.Take(length))
                chars.Add(set[Random.Next(0, set.Length)]);
            while (chars.Count < length)
                chars.Add(all[Random.Next(0, all.Length)]);
            // Moves the required characters away from the start, where the loop above put them in
            // set order.
            Shuffle(chars);
            return new string(chars.ToArray());
        }
    }

    /// <summary>
    /// Strings that match the options' regular expression, no longer than the options allow
    /// where the expression has shorter strings.
    /// </summary>
    [DgOptionsType(typeof(RegularExpressionGeneratorOptions))]
    [DgInfo(Name = "Regular Expression", Description = "Strings that match a regular expression.")]
    public class RegularExpressionGenerator : TextGenerator
    {
        private const int Attempts = 20;
        private readonly RegexPattern pattern;

        public RegularExpressionGenerator(IGeneratorOptions options)
            : base(options)
        {
            var regexOptions = (RegularExpressionGeneratorOptions)options;
            pattern = RegexPattern.Parse(regexOptions.Expression);
        }

        protected override string GenerateText(IDgContext context)
        {
            string text = null;
            // Up to 20 walks are tried. If none fits MaxLength, the last one is returned even
            // though it is too long, because a walk stops early only at an accepting state.
            for (int i = 0; i < Attempts; i++)
            {
                text = pattern.Generate(Random.Next, MaxLength);
                if (text.Length <= MaxLength)
                    break;
            }
            return text;
        }
    }

    /// <summary>
    /// Well-formed XML documents: the options' root element holding a random number of elements,
    /// nested up to the options' depth, with an id attribute each and text in the innermost ones.
    /// </summary>
    [DgOptionsType(typeof(XmlGeneratorOptions))]
    public class XmlGenerator : DataGenerator<string>
    {
        private static readonly string[] Names = { "item", "name", "value", "code", "note", "date", "price", "group", "entry", "title" };
        private static readonly string[] Texts = { "alpha", "beta", "gamma", "delta", "north", "south", "red", "green", "blue", "open", "closed" };
        private readonly XmlGeneratorOptions xmlOptions;

        public XmlGenerator(IGeneratorOptions options)
            : base(options)
        {
            xmlOptions = options as XmlGeneratorOptions ?? new XmlGeneratorOptions();
        }

        protected override string GenerateNextRandom(IDgContext context)
        {
            // The +1 lets MaxElements itself be drawn. For example, MinElements 2 and MaxElements
            // 5 give Next(2, 6), and a MaxElements below MinElements collapses to MinElements.
            int count = Random.Next(Math.Max(1, xmlOptions.MinElements), Math.Max(xmlOptions.MinElements, xmlOptions.MaxElements) + 1);
            // Each element is placed under a random element that is not yet at the deepest level.
            var root = new Node(xmlOptions.RootName, 0);
            // Holds the nodes that may still take children; the root starts at depth 0.
            var open = new List<Node> { root };
            for (int i = 1; i <= count; i++)
            {
                Node parent = Pick(open);
                // Ids run from 1 to count in creation order. The root keeps Id 0, so Write gives
                // it no id attribute.
                var node = new Node(Pick(Names), parent.Depth + 1) { Id = i };
                parent.Children.Add(node);
                // A node at MaxDepth never takes children, so depth never exceeds the larger of 1
                // and MaxDepth. With MaxDepth 1 or less, every element sits directly under the
                // root.
                if (node.Depth < xmlOptions.MaxDepth)
                    open.Add(node);
            }

            var sb = new StringBuilder();
            // Document conformance needs a single top element, which the root always provides.
            var settings = new XmlWriterSettings { OmitXmlDeclaration = true, ConformanceLevel = ConformanceLevel.Document };
            using (XmlWriter writer = XmlWriter.Create(sb, settings))
                Write(writer, root);
            return sb.ToString();
        }

        private void Write(XmlWriter writer, Node node)
        {
            writer.WriteStartElement(node.Name);
            if (node.Id > 0)
                writer.WriteAttributeString("id", node.Id.ToString());
            // Leaves other than the root get text: with 1 chance in 3 a number from 1 to 9999,
            // otherwise a word from Texts. The root always has at least one child, since count is
            // at least 1.
            if (node.Children.Count == 0 && node.Depth > 0)
                writer.WriteString(Random.Next(0, 3) == 0 ? Random.Next(1, 10000).ToString() : Pick(Texts));
            foreach (Node child in node.Children)
                Write(writer, child);
            writer.WriteEndElement();
        }

        private sealed class Node
        {
            public Node(string name, int depth)
            {
                Name = name;
                Depth = depth;
                Children = new List<Node>();
            }

            public string Name { get; private set; }
            public int Depth { get; private set; }
            public int Id { get; set; }
            public List<Node> Children { get; private set; }
        }
    }
}
