using System;
using System.Collections.Generic;
using System.Text;
using Fare;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Makes strings that match a regular expression, through the automaton of the Fare package.
    /// The expression is written as for .NET; the few forms Fare reads otherwise are rewritten
    /// first: <c>{,n}</c> becomes <c>{0,n}</c>, anchors and <c>\b</c> are dropped (they match no
    /// character), <c>(?:</c> groups become plain groups, <c>\t \n \r</c> are those characters,
    /// <c>\h</c> is a hexadecimal digit, and the characters Fare reserves for its own operators
    /// (<c>&lt; &gt; &amp; ~ # @ "</c>) stand for themselves. As in the default patterns of the
    /// column types, <c>\D</c> is a digit 1-9 (not a non-digit) and <c>.</c> is the decimal point
    /// (not any character), like <c>\.</c>.
    /// </summary>
    public sealed class RegexPattern
    {
        private const string FareOperators = "<>&~#@\"";
        private readonly Automaton automaton;

        private RegexPattern(string expression)
        {
            automaton = new RegExp(ToFare(expression), RegExpSyntaxOptions.All).ToAutomaton();
            // A plain string is kept without states until expanded.
            automaton.ExpandSingleton();
            if (automaton.IsEmpty)
                throw new ArgumentException("No string matches the expression.");
        }

        /// <summary>
        /// Reads an expression; throws ArgumentException when it is not valid or nothing matches it.
        /// </summary>
        public static RegexPattern Parse(string expression)
        {
            if (string.IsNullOrEmpty(expression))
                throw new ArgumentException("The expression is empty.");
            try
            {
                return new RegexPattern(expression);
            }
            catch (ArgumentException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new ArgumentException(e.Message, e);
            }
        }

        /// <summary>
        /// True when the expression can be read; otherwise the reason.
        /// </summary>
        public static bool TryParse(string expression, out string error)
        {
            try
            {
                Parse(expression);
                error = null;
                return true;
            }
            catch (ArgumentException e)
            {
                error = e.Message;
                return false;
            }
        }

        /// <summary>
        /// A random string that matches the expression, drawn by <paramref name="random"/>: a
        /// walk through the automaton that stops at an accepting state with a chance that grows
        /// as the string nears <paramref name="preferredMaxLength"/>.
        /// </summary>
        public string Generate(Func<int, int, int> random, int preferredMaxLength)
        {
            var sb = new StringBuilder();
            State state = automaton.Initial;
            while (true)
            {
                IList<Transition> transitions = state.GetSortedTransitions(false);
                if (transitions.Count == 0)
                    break;
                if (state.Accept)
                {
                    // Stop with 1 chance in 4 at first, always once the preferred length is reached.
                    int left = preferredMaxLength - sb.Length;
                    if (left <= 0 || random(0, Math.Max(1, Math.Min(4, left))) == 0)
                        break;
                }
                Transition t = transitions[random(0, transitions.Count)];
                int min = t.Min;
                int max = t.Max;
                // A wide range such as "any character" is narrowed to the printable ASCII ones.
                if (max - min > 94 && min <= '~' && max >= ' ')
                {
                    min = Math.Max(min, ' ');
                    max = Math.Min(max, '~');
                }
                sb.Append((char)random(min, max + 1));
                state = t.To;
            }
            return sb.ToString();
        }

        /// <summary>
        /// Rewrites a .NET-style expression into Fare's syntax.
        /// </summary>
        internal static string ToFare(string expression)
        {
            var sb = new StringBuilder(expression.Length + 8);
            bool inClass = false;
            for (int i = 0; i < expression.Length; i++)
            {
                char c = expression[i];
                if (c == '\\' && i + 1 < expression.Length)
                {
                    char n = expression[++i];
                    switch (n)
                    {
                        case 'b': case 'B': case 'A': case 'z': case 'Z': case 'G':
                            if (inClass)
                                sb.Append("\\").Append(n);
                            break;
                        case 'h':
                            sb.Append(inClass ? "0-9a-fA-F" : "[0-9a-fA-F]");
                            break;
                        case 'D':
                            sb.Append(inClass ? "1-9" : "[1-9]");
                            break;
                        case 't':
                            sb.Append('\t');
                            break;
                        case 'n':
                            sb.Append('\n');
                            break;
                        case 'r':
                            sb.Append('\r');
                            break;
                        default:
                            sb.Append('\\').Append(n);
                            break;
                    }
                    continue;
                }
                if (inClass)
                {
                    if (c == ']' && sb[sb.Length - 1] != '[')
                        inClass = false;
                    if (FareOperators.IndexOf(c) >= 0)
                        sb.Append('\\');
                    sb.Append(c);
                    continue;
                }
                if (c == '[')
                {
                    inClass = true;
                    sb.Append(c);
                    if (i + 1 < expression.Length && expression[i + 1] == '^')
                        sb.Append(expression[++i]);
                }
                else if ((c == '^' && i == 0) || (c == '$' && i == expression.Length - 1))
                {
                    // Anchors match no character.
                }
                else if (c == '{' && i + 1 < expression.Length && expression[i + 1] == ',')
                    sb.Append("{0");
                else if (c == '(' && i + 2 < expression.Length && expression[i + 1] == '?' && expression[i + 2] == ':')
                {
                    sb.Append('(');
                    i += 2;
                }
                else if (FareOperators.IndexOf(c) >= 0 || c == '.')
                    sb.Append('\\').Append(c);
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }
    }
}
