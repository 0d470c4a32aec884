/*
 * Tests the text and binary generators by building each one the way the program does and drawing
 * from a few dozen to a few hundred values per case. The checks cover lengths within the column
 * size, sentence form, shuffled words, lines and files read from disk, password character classes,
 * pattern matches, well-formed XML, byte sizes and decodable images. The static Gen helper shares
 * one lazily built container across all tests. Its Make method asserts the generator is offered
 * for the column type, creates the options, lets a test tune them, and only then creates the
 * generator. Validation is read back from the options afterwards.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Generators;
using Devart.SytaTor.DbObjects;
using DgRegistrationImpl;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Makes generators the way the program does: the registrator offers the generator for the
    /// column type, the factory makes its options from the column and the generator from them.
    /// </summary>
    internal static class Gen
    {
        /// <summary>
        /// Built on first use through NumericTests.NewContainer and then reused by every Gen call;
        /// Lazy's default mode runs the factory only once even if tests touch it from several
        /// threads.
        /// </summary>
        private static readonly Lazy<IIocContainer> Container = new Lazy<IIocContainer>(NumericTests.NewContainer);

        /// <summary>
        /// Builds a throwaway column of the given type just to get its DataType, then asks the
        /// concrete DgRegistrator for its generator list; tests treat the first entry as the type's
        /// default generator.
        /// </summary>
        public static IList<Type> Offered(string type)
        {
            return ((DgRegistrator)Container.Value.Resolve<IDgRegistrator>()).GetGenerators(Column(type).DataType);
        }

        /// <summary>
        /// Every test column is C in table S.T; length defaults to 0, which the LOB tests use, and
        /// precision and scale stay null unless given.
        /// </summary>
        public static DgColumn Column(string type, int length = 0, int? precision = null, int? scale = null)
        {
            return new DgColumn(new DgTable("T", "S.T"), new DbColumn("C", new DbColumnType(type, precision, scale, length), true),
                true, true, false, false, null);
        }

        /// <summary>
        /// The Contains check makes a test fail when the generator is not offered for that column
        /// type, instead of building it anyway. Tuning runs between the two factory calls, so the
        /// generator is created from options that already hold the test's file, folder, text or
        /// pattern.
        /// </summary>
        public static IGenerator Make(Type generatorType, DgColumn column, Action<IGeneratorOptions> tune = null)
        {
            Assert.Contains(generatorType, Offered(column.DataType.Name));
            var factory = Container.Value.Resolve<IDgFactory>();
            var options = factory.CreateOptions(generatorType, column, new DgSettings());
            tune?.Invoke(options);
            return factory.CreateGenerator(generatorType, options);
        }

        public static IGenerator Make(Type generatorType, string type, int length = 0, Action<IGeneratorOptions> tune = null)
        {
            return Make(generatorType, Column(type, length), tune);
        }

        /// <summary>
        /// Calls Generate with a null argument count times and casts each result to T, so asking
        /// for string from a byte[] generator throws InvalidCastException; ToList draws all values
        /// at once so later assertions see the same list.
        /// </summary>
        public static List<T> Take<T>(this IGenerator generator, int count)
        {
            return Enumerable.Range(0, count).Select(_ => (T)generator.Generate(null)).ToList();
        }

        /// <summary>
        /// Goes through the concrete GeneratorOptions to reach Validate and keeps only the message
        /// texts; an empty array means the options are valid.
        /// </summary>
        public static string[] Messages(IGeneratorOptions options)
        {
            return ((GeneratorOptions)options).Validate().Select(s => s.Message).ToArray();
        }
    }

    /// <summary>
    /// Text for character, LOB and XMLTYPE columns, and bytes for RAW, LONG RAW and BLOB ones.
    /// </summary>
    public class TextGeneratorTests
    {
        /// <summary>
        /// One or more sentences, each a capital A–Z, then no period, then a period, with single
        /// spaces between them. For example, "Lorem ipsum. Dolor sit." matches, while "lorem." and
        /// "A.  B." do not.
        /// </summary>
        private static readonly Regex Sentences = new Regex(@"^[A-Z][^.]*\.( [A-Z][^.]*\.)*$");

        [Theory]
        [InlineData(typeof(OracleStringGenerator), "VARCHAR2", 20)]
        [InlineData(typeof(OracleStringGenerator), "NCHAR", 3)]
        [InlineData(typeof(OracleLoremIpsumGenerator), "VARCHAR2", 50)]
        [InlineData(typeof(OracleTwaddleGenerator), "CHAR", 40)]
        [InlineData(typeof(OracleShuffledTextGenerator), "NVARCHAR2", 25)]
        [InlineData(typeof(OracleStringRegularExpressionGenerator), "VARCHAR2", 4)]
        [InlineData(typeof(OraclePasswordGenerator), "VARCHAR2", 10)]
        public void Text_never_passes_the_column_length(Type generatorType, string type, int length)
        {
            // 300 draws must all be 1 to length characters, so an empty string fails too; more
            // than 30 distinct values rules out a generator that repeats a handful of strings.
            var values = Gen.Make(generatorType, type, length).Take<string>(300);
            Assert.All(values, v => Assert.InRange(v.Length, 1, length));
            Assert.True(values.Distinct().Count() > 30);
        }

        [Fact]
        public void Clob_gets_long_text()
        {
            // Length 0 leaves the CLOB unbounded by the column, yet every value stays at most 1000
            // characters and the mean over 200 draws falls between 300 and 700.
            var values = Gen.Make(typeof(OracleClobGenerator), "CLOB").Take<string>(200);
            Assert.All(values, v => Assert.InRange(v.Length, 1, 1000));
            Assert.InRange(values.Average(v => v.Length), 300, 700);
        }

        [Theory]
        [InlineData(typeof(OracleLoremIpsumGenerator), "CLOB", 0)]
        [InlineData(typeof(OracleLoremIpsumGenerator), "VARCHAR2", 30)]
        [InlineData(typeof(OracleTwaddleGenerator), "NCLOB", 0)]
        public void Lorem_ipsum_and_filler_text_read_as_sentences(Type generatorType, string type, int length)
        {
            // Every value must match the sentence form, including the 30-character VARCHAR2 case,
            // so cutting to the column size still ends on a full sentence.
            var values = Gen.Make(generatorType, type, length).Take<string>(100);
            Assert.All(values, v => Assert.Matches(Sentences, v));
            // Only for LOB columns, at least one value must hold four or more periods, that is
            // more than three sentences.
            if (length == 0)
                Assert.Contains(values, v => v.Count(c => c == '.') > 3);
        }

        [Fact]
        public void Shuffled_text_reorders_the_words_of_the_given_text()
        {
            const string text = "one two three four five six";
            // The text is set through the tune callback, so the generator is built from options
            // that already carry it.
            var values = Gen.Make(typeof(OracleShuffledTextGenerator), "CLOB", 0, o => ((ShuffledTextGeneratorOptions)o).Text = text)
                .Take<string>(50);
            // Sorting the words of the source and of each value and comparing them shows a value
            // holds exactly the same words, only reordered; more than 10 distinct orders out of 50
            // shows the order really changes.
            string sorted = string.Join(" ", text.Split(' ').OrderBy(w => w));
            Assert.All(values, v => Assert.Equal(sorted, string.Join(" ", v.Split(' ').OrderBy(w => w))));
            Assert.True(values.Distinct().Count() > 10);
        }

        [Fact]
        public void A_text_file_gives_its_lines_and_a_folder_its_files()
        {
            // A GUID in "N" format, 32 hex digits without hyphens, gives each run its own folder,
            // so leftover files from an earlier run cannot leak into the expected sets.
            string folder = Path.Combine(Path.GetTempPath(), "dg-text-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                string file = Path.Combine(folder, "a.txt");
                // The file holds an empty line and a 22-character line on purpose. The expected
                // distinct set shows the empty line is never produced, and the long line is cut to
                // the 10-character column as "a line lon". "beta gamma" is exactly 10 characters
                // and passes whole.
                File.WriteAllLines(file, new[] { "alpha", "", "beta gamma", "a line longer than ten" });
                File.WriteAllText(Path.Combine(folder, "b.txt"), "second file");

                var lines = Gen.Make(typeof(OracleTextFileGenerator), "VARCHAR2", 10, o => ((TextFileGeneratorOptions)o).FileName = file)
                    .Take<string>(100);
                Assert.Equal(new[] { "a line lon", "alpha", "beta gamma" }, lines.Distinct().OrderBy(l => l));

                Action<IGeneratorOptions> inFolder = o => ((FilesFolderGeneratorOptions)o).FolderPath = folder;
                // For a CLOB each value is a whole file's text. a.txt, written with line
                // terminators, is longer than "second file", so ordering by length and reversing
                // puts it first.
                var texts = Gen.Make(typeof(OracleFilesFolderGenerator), "CLOB", 0, inFolder).Take<string>(50);
                Assert.Equal(new[] { File.ReadAllText(file), "second file" }, texts.Distinct().OrderBy(t => t.Length).Reverse());
                // For a BLOB the same generator yields raw file bytes; 20 draws must include the
                // exact bytes of a.txt.
                var bytes = Gen.Make(typeof(OracleFilesFolderGenerator), "BLOB", 0, inFolder).Take<byte[]>(20);
                Assert.Contains(bytes, b => b.SequenceEqual(File.ReadAllBytes(file)));
            }
            finally
            {
                // Recursive delete runs in finally so the temporary files go away even when an
                // assertion fails.
                Directory.Delete(folder, true);
            }
        }

        [Fact]
        public void A_missing_file_or_folder_gives_the_validation_message()
        {
            // A fresh GUID name that is never created, so neither a file nor a folder by that name
            // exists.
            string missing = Path.Combine(Path.GetTempPath(), "dg-missing-" + Guid.NewGuid().ToString("N"));
            var file = Gen.Make(typeof(OracleTextFileGenerator), "VARCHAR2", 10, o => ((TextFileGeneratorOptions)o).FileName = missing);
            // Validation reports exactly one message, with the missing path formatted in, yet the
            // generator was still created, and calling Generate throws FileNotFoundException
            // rather than returning a value.
            Assert.Equal(new[] { string.Format(DataGeneratorSR.ValidationFileNotFound, missing) }, Gen.Messages(file.Options));
            Assert.Throws<FileNotFoundException>(() => file.Generate(null));

            var folder = Gen.Make(typeof(OracleFilesFolderGenerator), "CLOB", 0, o => ((FilesFolderGeneratorOptions)o).FolderPath = missing);
            Assert.Equal(new[] { string.Format(DataGeneratorSR.ValidationFolderNotFound, missing) }, Gen.Messages(folder.Options));
        }

        [Fact]
        public void Passwords_follow_their_length_and_character_rules()
        {
            // The column allows 100 characters, but every password stays 8 to 16 long and holds at
            // least one upper, lower, digit and listed special character.
            var values = Gen.Make(typeof(OraclePasswordGenerator), "VARCHAR2", 100).Take<string>(300);
            Assert.All(values, v =>
            {
                Assert.InRange(v.Length, 8, 16);
                Assert.Contains(v, char.IsUpper);
                Assert.Contains(v, char.IsLower);
                Assert.Contains(v, char.IsDigit);
                Assert.Contains(v, c => "!@#$%^&*()-_=+?".IndexOf(c) >= 0);
            });

            // With only digits left on and a 6-character column, every value must be exactly six
            // digits.
            var digitsOnly = Gen.Make(typeof(OraclePasswordGenerator), "VARCHAR2", 6, o =>
            {
                var p = (PasswordGeneratorOptions)o;
                p.UseUpperCase = p.UseLowerCase = p.UseSpecialCharacters = false;
            });
            Assert.All(digitsOnly.Take<string>(100), v => Assert.Matches("^[0-9]{6}$", v));

            // Turns digits off on the same options object after the generator exists; with all
            // four classes off, validation gives the single no-characters message.
            var none = (PasswordGeneratorOptions)digitsOnly.Options;
            none.UseDigits = false;
            Assert.Equal(new[] { DataGeneratorSR.ValidationPasswordNoCharacters }, Gen.Messages(none));
        }

        [Theory]
        [InlineData("[A-Z]{3}-[0-9]{4}")]
        [InlineData(@"^\d{2,4}(\.\d)?$")]
        [InlineData("(ab|cd)+x?")]
        [InlineData("[^a-z]{3}")]
        [InlineData(@"\w+@[a-z]{,5}\.com")]
        [InlineData("<a>&~#\"")]
        public void A_pattern_gives_matching_strings(string pattern)
        {
            var values = Gen.Make(typeof(OracleStringRegularExpressionGenerator), "VARCHAR2", 50,
                o => ((RegularExpressionGeneratorOptions)o).Expression = pattern).Take<string>(200);
            // Each pattern is wrapped so the whole value must match, and "{," becomes "{0,"
            // because .NET Regex reads "{,5}" as literal text, not a quantifier. For example,
            // "\w+@[a-z]{,5}\.com" becomes "^(?:\w+@[a-z]{0,5}\.com)$". The last data row holds
            // only characters that are literal in a pattern.
            string anchored = "^(?:" + pattern.TrimStart('^').TrimEnd('$').Replace("{,", "{0,") + ")$";
            Assert.All(values, v => Assert.Matches(anchored, v));
            Assert.All(values, v => Assert.InRange(v.Length, 1, 50));
        }

        [Theory]
        [InlineData("DATE")]
        [InlineData("INTERVAL DAY TO SECOND")]
        [InlineData("NUMBER")]
        public void A_default_pattern_reads_D_as_a_digit_1_to_9_and_a_point_as_the_decimal_point(string type)
        {
            // Each value for a DATE, INTERVAL DAY TO SECOND or NUMBER column must convert through
            // the database value converter; passing v as the message shows which value failed.
            var converter = StandIn.Builder().Build().Resolve<IDgDatabaseValueConverter>();
            var values = Gen.Make(typeof(OracleRegularExpressionGenerator), type).Take<string>(100);
            Assert.All(values, v => Assert.True(converter.Convert(StandIn.Type(type), v, out _), v));
        }

        [Fact]
        public void An_invalid_pattern_gives_the_validation_message()
        {
            // The NUMBER column's default pattern must validate with no messages before it is
            // broken.
            var options = (RegularExpressionGeneratorOptions)Gen.Make(typeof(OracleRegularExpressionGenerator), "NUMBER").Options;
            Assert.Empty(Gen.Messages(options));
            options.Expression = "[a-";
            // "[a-" leaves a character class open. Formatting the message with an empty argument
            // gives its fixed text, which the test expects before the parser's detail, so only
            // that prefix is compared.
            Assert.StartsWith(string.Format(DataGeneratorSR.ValidationExpressionInvalid, ""), Gen.Messages(options).Single());
        }

        [Fact]
        public void Xmltype_gets_well_formed_xml()
        {
            // Besides the generator being offered, it must come first in the list for XMLTYPE.
            var generator = Gen.Make(typeof(OracleXmlGenerator), "XMLTYPE");
            Assert.Equal(typeof(OracleXmlGenerator), Gen.Offered("XMLTYPE").First());
            foreach (string xml in generator.Take<string>(100))
            {
                XElement root = XElement.Parse(xml);
                Assert.Equal("root", root.Name.LocalName);
                // Descendants counts every nested element, not only direct children, so the whole
                // tree under root holds 1 to 10 elements.
                Assert.InRange(root.Descendants().Count(), 1, 10);
            }
        }

        [Theory]
        [InlineData(typeof(OracleBinaryGenerator), "RAW", 16, 16)]
        [InlineData(typeof(OracleMaxBinaryGenerator), "BLOB", 0, 1000)]
        [InlineData(typeof(OracleMaxBinaryGenerator), "LONG RAW", 0, 1000)]
        public void Binary_values_stay_within_the_size_range(Type generatorType, string type, int length, int max)
        {
            var generator = Gen.Make(generatorType, type, length);
            // The generator under test must be the first one offered, that is, the default for its
            // column type.
            Assert.Equal(generatorType, Gen.Offered(type).First());
            var values = generator.Take<byte[]>(300);
            Assert.All(values, v => Assert.InRange(v.Length, 1, max));
            // Integer arithmetic sets the bar. For RAW(16), 16*9/10 is 14, so some value must
            // reach 15 or 16 bytes; for the LOB types the largest of 300 must pass 900 bytes.
            Assert.True(values.Max(v => v.Length) > max * 9 / 10);

            var options = (BinaryGeneratorOptions)generator.Options;
            // One byte past MaxAllowedLength must give exactly the too-long message, with the
            // allowed length formatted in.
            options.MaxLength = options.MaxAllowedLength + 1;
            Assert.Equal(new[] { string.Format(DataGeneratorSR.ValidationMaxLengthMoreThanAllowed, options.MaxAllowedLength) },
                Gen.Messages(options));
        }

        [Fact]
        public void Images_are_valid_image_files()
        {
            // Five BLOBs must each decode through System.Drawing as an image, with width and
            // height each from 16 to 128 pixels; using disposes each decoded image.
            foreach (byte[] bytes in Gen.Make(typeof(OracleImageGenerator), "BLOB").Take<byte[]>(5))
            {
                using (var image = Image.FromStream(new MemoryStream(bytes)))
                {
                    Assert.InRange(image.Width, 16, 128);
                    Assert.InRange(image.Height, 16, 128);
                }
            }
        }
    }
}
