using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Base of the text generators: texts no longer than the options allow, and empty strings in
    /// the share the options ask where the database tells them from nulls.
    /// </summary>
    public abstract class TextGenerator : DataGenerator<string>
    {
        private readonly TextGeneratorOptions textOptions;

        protected TextGenerator(IGeneratorOptions options)
            : base(options)
        {
            textOptions = options as TextGeneratorOptions;
        }

        protected TextGeneratorOptions TextOptions
        {
            get { return textOptions; }
        }

        /// <summary>The shortest text to make.</summary>
        protected int MinLength
        {
            get { return textOptions != null ? Math.Max(0, Math.Min(textOptions.MinStringLenght, MaxLength)) : 1; }
        }

        /// <summary>The longest text to make: the options' maximum within what the column holds.</summary>
        protected int MaxLength
        {
            get
            {
                if (textOptions == null)
                    return TextGeneratorOptions.DefaultMaxAllowedLength;
                return Math.Max(0, Math.Min(textOptions.MaxStringLenght, textOptions.MaxStringAllowedLenght));
            }
        }

        /// <summary>
        /// A random length between <see cref="MinLength"/> and <see cref="MaxLength"/>.
        /// </summary>
        protected int NextLength()
        {
            return Random.Next(MinLength, MaxLength + 1);
        }

        protected override string GenerateNextRandom(IDgContext context)
        {
            if (IsNextEmpty())
                return string.Empty;
            return CutText(GenerateText(context), MaxLength);
        }

        /// <summary>
        /// Makes one text; a text longer than <see cref="MaxLength"/> is cut.
        /// </summary>
        protected abstract string GenerateText(IDgContext context);

        /// <summary>
        /// Sentences from <paramref name="nextSentence"/> joined by spaces, as many as fit in
        /// <paramref name="length"/> characters. A first sentence longer than that is kept whole
        /// when it fits in <see cref="MaxLength"/>, else cut after its last whole word there.
        /// </summary>
        protected string ComposeSentences(Func<string> nextSentence, int length)
        {
            var sb = new StringBuilder();
            while (sb.Length < length)
            {
                string sentence = nextSentence();
                if (sb.Length == 0)
                {
                    if (sentence.Length > MaxLength)
                        return CutWords(sentence, MaxLength, ".");
                    sb.Append(sentence);
                }
                else if (sb.Length + 1 + sentence.Length <= length)
                    sb.Append(' ').Append(sentence);
                else
                    break;
            }
            return sb.ToString();
        }

        /// <summary>
        /// The words of <paramref name="words"/> joined by spaces, as many as fit in
        /// <paramref name="length"/> characters.
        /// </summary>
        protected static string ComposeWords(IEnumerable<string> words, int length)
        {
            var sb = new StringBuilder();
            foreach (string word in words)
            {
                int needed = sb.Length == 0 ? word.Length : sb.Length + 1 + word.Length;
                if (needed > length)
                    break;
                if (sb.Length > 0)
                    sb.Append(' ');
                sb.Append(word);
            }
            return sb.Length > 0 || length == 0 ? sb.ToString() : CutText(words.FirstOrDefault() ?? string.Empty, length);
        }

        /// <summary>
        /// The text cut after its last whole word within <paramref name="length"/> characters,
        /// ended by <paramref name="end"/> when that still fits.
        /// </summary>
        protected static string CutWords(string text, int length, string end)
        {
            if (text.Length <= length)
                return text;
            int space = text.LastIndexOf(' ', Math.Max(0, Math.Min(length - end.Length, text.Length - 1)));
            string cut = space > 0 ? text.Substring(0, space).TrimEnd(',', ';', ' ') : text.Substring(0, length);
            if (cut.Length + end.Length <= length && !cut.EndsWith(end, StringComparison.Ordinal))
                cut += end;
            return CutText(cut, length);
        }

        /// <summary>
        /// The text cut to <paramref name="length"/> characters, with no space left at its end.
        /// </summary>
        protected static string CutText(string text, int length)
        {
            if (text == null || text.Length <= length)
                return text;
            return text.Substring(0, Math.Max(0, length)).TrimEnd();
        }

        /// <summary>
        /// Shuffles a list in place.
        /// </summary>
        protected void Shuffle<T>(IList<T> list)
        {
            for (int i = list.Count - 1; i > 0; i--)
            {
                int j = Random.Next(0, i + 1);
                T x = list[i];
                list[i] = list[j];
                list[j] = x;
            }
        }

        private bool IsNextEmpty()
        {
            if (textOptions == null || IsUniqueMode || !textOptions.IsEmptyStringSupported || !textOptions.AllowEmptyStrings)
                return false;
            return textOptions.EmptyStringProportion > 0 && Random.Next(0, 100) < textOptions.EmptyStringProportion;
        }
    }

    /// <summary>
    /// Random strings: words of random small letters, the first one capitalized, each text of a
    /// random length within the options' range.
    /// </summary>
    [DgOptionsType(typeof(StringGeneratorOptions))]
    public class StringGenerator : TextGenerator
    {
        public StringGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override string GenerateText(IDgContext context)
        {
            int length = NextLength();
            var sb = new StringBuilder(length);
            while (sb.Length < length)
            {
                if (sb.Length > 0)
                {
                    // A space only where a letter can follow it.
                    if (length - sb.Length < 2)
                    {
                        sb.Append(NextLetter());
                        continue;
                    }
                    sb.Append(' ');
                }
                int word = Random.Next(2, 11);
                for (int i = 0; i < word && sb.Length < length; i++)
                    sb.Append(sb.Length == 0 ? char.ToUpperInvariant(NextLetter()) : NextLetter());
            }
            return sb.ToString();
        }

        private char NextLetter()
        {
            return (char)('a' + Random.Next(0, 26));
        }
    }

    /// <summary>
    /// Lorem ipsum: sentences of the traditional placeholder words, as many as fit in a random
    /// length within the options' range.
    /// </summary>
    [DgOptionsType(typeof(LoremIpsumGeneratorOptions))]
    [DgInfo(Name = "Lorem Ipsum", Description = "Placeholder text of Latin-like sentences.")]
    public class LoremIpsumGenerator : TextGenerator
    {
        private static readonly string[] Words = (
            "lorem ipsum dolor sit amet consectetur adipiscing elit sed do eiusmod tempor incididunt ut labore et dolore " +
            "magna aliqua enim ad minim veniam quis nostrud exercitation ullamco laboris nisi aliquip ex ea commodo " +
            "consequat duis aute irure in reprehenderit voluptate velit esse cillum fugiat nulla pariatur excepteur sint " +
            "occaecat cupidatat non proident sunt culpa qui officia deserunt mollit anim id est laborum").Split(' ');

        public LoremIpsumGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override string GenerateText(IDgContext context)
        {
            return ComposeSentences(NextSentence, NextLength());
        }

        private string NextSentence()
        {
            int count = Random.Next(4, 13);
            var words = new List<string>(count);
            for (int i = 0; i < count; i++)
                words.Add(Pick(Words));
            words[0] = char.ToUpperInvariant(words[0][0]) + words[0].Substring(1);
            if (count > 7)
                words[Random.Next(2, count - 3)] += ",";
            return string.Join(" ", words) + ".";
        }
    }

    /// <summary>
    /// Filler text: English sentences that sound meaningful and say nothing, as many as fit in a
    /// random length within the options' range.
    /// </summary>
    [DgOptionsType(typeof(TwaddleGeneratorOptions))]
    [DgInfo(Name = "Twaddle", Description = "Filler text of English sentences that say nothing.")]
    public class TwaddleGenerator : TextGenerator
    {
        private static readonly string[] Subjects = { "The team", "Our company", "The new approach", "Every department", "The platform", "This strategy", "The management", "A flexible process", "The market", "Our partner network" };
        private static readonly string[] Verbs = { "delivers", "enables", "drives", "supports", "improves", "streamlines", "leverages", "redefines", "empowers", "aligns" };
        private static readonly string[] Adjectives = { "scalable", "innovative", "seamless", "customer-focused", "sustainable", "robust", "strategic", "integrated", "dynamic", "proven" };
        private static readonly string[] Nouns = { "solutions", "growth", "synergies", "workflows", "results", "value", "best practices", "opportunities", "processes", "outcomes" };
        private static readonly string[] Endings = { "", "", " across the board", " going forward", " in real time", " at every level", " for all stakeholders", " without compromise" };

        public TwaddleGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override string GenerateText(IDgContext context)
        {
            return ComposeSentences(NextSentence, NextLength());
        }

        private string NextSentence()
        {
            return string.Format("{0} {1} {2} {3}{4}.", Pick(Subjects), Pick(Verbs), Pick(Adjectives), Pick(Nouns), Pick(Endings));
        }
    }

    /// <summary>
    /// The words of the options' text in random order, as many as fit in the longest text the
    /// options allow.
    /// </summary>
    [DgOptionsType(typeof(ShuffledTextGeneratorOptions))]
    [DgInfo(Name = "Shuffled Text", Description = "The words of a given text in random order.")]
    public class ShuffledTextGenerator : TextGenerator
    {
        private readonly string[] words;

        public ShuffledTextGenerator(IGeneratorOptions options)
            : base(options)
        {
            var shuffledOptions = options as ShuffledTextGeneratorOptions;
            string text = shuffledOptions != null ? shuffledOptions.Text : null;
            words = (text ?? string.Empty).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        }

        protected override string GenerateText(IDgContext context)
        {
            var order = (string[])words.Clone();
            Shuffle(order);
            return ComposeWords(order, MaxLength);
        }

        protected override decimal GetDistinctValuesCount()
        {
            // Orders of up to 20 words; more are counted as many.
            decimal count = 1;
            for (int i = 2; i <= Math.Min(words.Length, 20); i++)
                count *= i;
            return count;
        }
    }
}
