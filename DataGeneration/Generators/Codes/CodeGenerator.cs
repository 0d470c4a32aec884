using System;
using System.Text;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Base of the generators of codes and identifiers: strings of the form their standard
    /// fixes, with the check digit the standard computes. Offered for the character columns.
    /// </summary>
    [DgOptionsType(typeof(CodeGeneratorOptions))]
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("NVARCHAR2")]
    [DgGeneratedType("CLOB")]
    [DgGeneratedType("NCLOB")]
    [DgGeneratedType("LONG")]
    public abstract class CodeGenerator : DataGenerator<string>
    {
        protected const string Letters = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        protected const string DigitChars = "0123456789";

        protected CodeGenerator(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override string GenerateNextRandom(IDgContext context)
        {
            return GenerateCode();
        }

        /// <summary>
        /// Makes one code.
        /// </summary>
        protected abstract string GenerateCode();

        /// <summary>
        /// <paramref name="count"/> random characters of <paramref name="alphabet"/>.
        /// </summary>
        protected string NextChars(string alphabet, int count)
        {
            var sb = new StringBuilder(count);
            for (int i = 0; i < count; i++)
                sb.Append(alphabet[Random.Next(0, alphabet.Length)]);
            return sb.ToString();
        }

        /// <summary>
        /// <paramref name="count"/> random digits.
        /// </summary>
        protected string NextDigits(int count)
        {
            return NextChars(DigitChars, count);
        }
    }

    /// <summary>
    /// The check digit rules of the codes.
    /// </summary>
    internal static class CheckDigits
    {
        /// <summary>
        /// The Luhn (mod 10) digit: from the right, every other digit starting with the last one
        /// is doubled (less 9 when over 9); the check digit makes the sum a multiple of 10.
        /// </summary>
        public static int Luhn(string digits)
        {
            int sum = 0;
            bool dbl = true;
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                int d = digits[i] - '0';
                if (dbl)
                {
                    d *= 2;
                    if (d > 9)
                        d -= 9;
                }
                sum += d;
                dbl = !dbl;
            }
            return (10 - sum % 10) % 10;
        }

        /// <summary>
        /// The EAN/UPC digit: weights 3 and 1 alternate from the last digit (weight 3); the check
        /// digit makes the sum a multiple of 10.
        /// </summary>
        public static int Ean(string digits)
        {
            int sum = 0;
            int weight = 3;
            for (int i = digits.Length - 1; i >= 0; i--)
            {
                sum += (digits[i] - '0') * weight;
                weight = 4 - weight;
            }
            return (10 - sum % 10) % 10;
        }

        /// <summary>
        /// The sum of the digits, each times its weight.
        /// </summary>
        public static int WeightedSum(string digits, params int[] weights)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
                sum += (digits[i] - '0') * weights[i];
            return sum;
        }

        /// <summary>
        /// The mod 11 digit of ISBN-10 and ISSN (weights falling to 2 at the last digit): the
        /// check digit makes the sum a multiple of 11, X standing for 10.
        /// </summary>
        public static char Mod11(string digits)
        {
            int sum = 0;
            for (int i = 0; i < digits.Length; i++)
                sum += (digits[i] - '0') * (digits.Length + 1 - i);
            int check = (11 - sum % 11) % 11;
            return check == 10 ? 'X' : (char)('0' + check);
        }

        /// <summary>
        /// The value of a letter or digit in CUSIP, SEDOL, ISIN and IBAN: digits as they are,
        /// A = 10 to Z = 35.
        /// </summary>
        public static int AlnumValue(char c)
        {
            return char.IsDigit(c) ? c - '0' : char.ToUpperInvariant(c) - 'A' + 10;
        }

        /// <summary>
        /// The letters of a code replaced by their two-digit values (A = 10 ... Z = 35).
        /// </summary>
        public static string ExpandLetters(string code)
        {
            var sb = new StringBuilder(code.Length * 2);
            foreach (char c in code)
                sb.Append(AlnumValue(c));
            return sb.ToString();
        }

        /// <summary>
        /// The remainder of a long number, given as digits, divided by 97.
        /// </summary>
        public static int Mod97(string digits)
        {
            int remainder = 0;
            foreach (char c in digits)
                remainder = (remainder * 10 + (c - '0')) % 97;
            return remainder;
        }
    }
}
