/*
 * Checks generator output against rules written here from each standard: codes must match their
 * form and pass their check-digit test, and constants, weighted lists, ranges, regex lists and
 * Python scripts must give values of the expected kind, range, rounding and share. The code rules
 * are validators of a whole code, built on the D, X and Digits helpers and held in Rules. Tests
 * pass Gen.Make a column type and size and, where needed, a lambda that sets options.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Generators;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Codes and identifiers with their check digits, constants, weighted lists and Python
    /// scripts, each generator made as the program makes it (see <see cref="Gen"/>).
    /// </summary>
    public class CodeGeneratorTests
    {
        /// <summary>
        /// Letters count on from the digits: '7' gives 7, 'A' 10 and 'Z' 35. Only digits and
        /// upper-case letters are meant, so the rules strip hyphens and spaces before using it.
        /// </summary>
        private static int D(char c)
        {
            return char.IsDigit(c) ? c - '0' : c - 'A' + 10;
        }

        /// <summary>A check character where X stands for 10.</summary>
        private static int X(char c)
        {
            // Tested first because D('X') would give 33.
            return c == 'X' ? 10 : D(c);
        }

        /// <summary>
        /// Letters become two digits: "US" gives "3028", so the ISIN US0378331005 is Luhn-checked
        /// as 30280378331005.
        /// </summary>
        private static string Digits(string code)
        {
            return string.Concat(code.Select(c => D(c).ToString()));
        }

        /// <summary>Each rule in its validation form: the whole code, check digit included.</summary>
        private static readonly Dictionary<string, Func<string, bool>> Rules = new Dictionary<string, Func<string, bool>>
        {
            ["Luhn"] = c => c.Reverse().Select((ch, i) => i % 2 == 0 ? D(ch) : D(ch) * 2 % 10 + D(ch) * 2 / 10).Sum() % 10 == 0,
            ["Ean"] = c => c.Reverse().Select((ch, i) => D(ch) * (i % 2 == 0 ? 1 : 3)).Sum() % 10 == 0,
            ["Isbn10"] = c => c.Select((ch, i) => X(ch) * (10 - i)).Sum() % 11 == 0,
            ["Issn"] = c => c.Replace("-", "").Select((ch, i) => X(ch) * (8 - i)).Sum() % 11 == 0,
            ["Aba"] = c => c.Select((ch, i) => D(ch) * new[] { 3, 7, 1 }[i % 3]).Sum() % 10 == 0,
            ["Imo"] = c => c.Substring(4, 6).Select((ch, i) => D(ch) * (7 - i)).Sum() % 10 == D(c[10]),
            ["Isin"] = c => Rules["Luhn"](Digits(c)),
            ["Ismn"] = c => Rules["Ean"]("9790" + c.Substring(1)),
            ["Iban"] = c => Digits(c.Substring(4) + c.Substring(0, 4)).Aggregate(0, (r, ch) => (r * 10 + ch - '0') % 97) == 1,
            ["Nhs"] = c => c.Replace(" ", "").Select((ch, i) => D(ch) * (i < 9 ? 10 - i : 1)).Sum() % 11 == 0,
            ["Sedol"] = c => c.Select((ch, i) => D(ch) * new[] { 1, 3, 1, 7, 3, 9, 1 }[i]).Sum() % 10 == 0,
            ["Cusip"] = c => c.Take(8).Select((ch, i) => D(ch) * (i % 2 + 1)).Sum(v => v / 10 + v % 10) % 10 == (10 - D(c[8])) % 10,
            ["Vin"] = c => c.Select((ch, i) => (char.IsDigit(ch) ? ch - '0' : "12345678_12345_7_923456789"[ch - 'A'] - '0')
                * new[] { 8, 7, 6, 5, 4, 3, 2, 10, 0, 9, 8, 7, 6, 5, 4, 3, 2 }[i]).Sum() % 11 == X(c[8]),
            ["S10"] = c => new[] { 11 - c.Substring(2, 8).Select((ch, i) => D(ch) * new[] { 8, 6, 4, 2, 3, 5, 9, 7 }[i]).Sum() % 11 }
                .Select(k => k == 10 ? 0 : k == 11 ? 5 : k).Single() == D(c[10]),
            ["Cas"] = c => c.Replace("-", "").Reverse().Skip(1).Select((ch, i) => D(ch) * (i + 1)).Sum() % 10 == D(c.Last()),
            ["Coden"] = c => c.Take(5).Select((ch, i) => (ch - 'A' + 1) * new[] { 11, 7, 5, 3, 1 }[i]).Sum() % 34 == c[5] - 'A' + 1,
            ["None"] = c => true
        };

        /// <summary>
        /// Each row holds the generator, its rule in Rules, an anchored pattern for the whole value
        /// and a known valid code. Isin and Ismn reuse other rules; Ismn turns M230671187 into the
        /// EAN 9790230671187, which is the known code of the ISMN-13 row.
        /// </summary>
        [Theory]
        [InlineData(typeof(OracleAbaRtnGenerator), "Aba", @"^(0[1-9]|1[0-2]|2[1-9]|3[0-2]|6[1-9]|7[0-2]|80)\d{7}$", "011000015")]
        [InlineData(typeof(OracleCASINGenerator), "Cas", @"^[1-9]\d{1,6}-\d\d-\d$", "7732-18-5")]
        [InlineData(typeof(OracleCODENGenerator), "Coden", "^[A-Z]{6}$", "JACSAT")]
        [InlineData(typeof(OracleCUSIPGenerator), "Cusip", "^[0-9A-Z]{9}$", "037833100")]
        [InlineData(typeof(OracleEAN13Generator), "Ean", @"^\d{13}$", "4006381333931")]
        [InlineData(typeof(OracleUPCGenerator), "Ean", @"^\d{12}$", "036000291452")]
        [InlineData(typeof(OracleIMEIGenerator), "Luhn", @"^\d{15}$", "490154203237518")]
        [InlineData(typeof(OracleIMEISVGenerator), "None", @"^\d{14}([0-8]\d|9[0-8])$", "")]
        [InlineData(typeof(OracleIMOGenerator), "Imo", @"^IMO \d{7}$", "IMO 9074729")]
        [InlineData(typeof(OracleISBNGenerator), "Isbn10", @"^\d{9}[\dX]$", "0306406152")]
        [InlineData(typeof(OracleISBN13Generator), "Ean", "^97[89]\\d{10}$", "9780306406157")]
        [InlineData(typeof(OracleISINGenerator), "Isin", "^[A-Z]{2}[0-9A-Z]{9}\\d$", "US0378331005")]
        [InlineData(typeof(OracleISMNGenerator), "Ismn", @"^M\d{9}$", "M230671187")]
        [InlineData(typeof(OracleISMN13Generator), "Ean", @"^9790\d{9}$", "9790230671187")]
        [InlineData(typeof(OracleISSNGenerator), "Issn", @"^\d{4}-\d{3}[\dX]$", "0378-5955")]
        [InlineData(typeof(OracleISSN13Generator), "Ean", @"^977\d{10}$", "9770378595002")]
        [InlineData(typeof(OracleIbanGenerator), "Iban", "^(DE\\d{20}|GB\\d\\d[A-Z]{4}\\d{14}|AT\\d{18}|CH\\d{19}|IE\\d\\d[A-Z]{4}\\d{14})$", "GB82WEST12345698765432")]
        [InlineData(typeof(OracleNHSGenerator), "Nhs", @"^\d{3} \d{3} \d{4}$", "943 476 5919")]
        [InlineData(typeof(OraclePostTrackingNumberGenerator), "S10", @"^[A-Z]{2}\d{9}[A-Z]{2}$", "RR123456785GB")]
        [InlineData(typeof(OracleSEDOLGenerator), "Sedol", "^[0-9B-DF-HJ-NP-TV-Z]{6}\\d$", "0263494")]
        [InlineData(typeof(OracleVINGenerator), "Vin", "^[0-9A-HJ-NPR-Z]{9}[A-HJ-NPR-TV-Y1-9][0-9A-HJ-NPR-Z]{7}$", "1M8GDM9AXKP042788")]
        [InlineData(typeof(OracleCreditCardGenerator), "Luhn", @"^(4\d{15}|5[1-5]\d{14}|3[47]\d{13}|(6011|65\d\d)\d{12}|35(2[89]|[3-8]\d)\d{12}|(36\d\d|30[0-5]\d)\d{10})$", "4111111111111111")]
        public void Every_value_carries_the_check_digit_of_its_standard(Type generatorType, string rule, string form, string known)
        {
            // Proves the rule on a known code before judging the generator: for ISBN 0306406152
            // the weights 10 down to 1 give 0+27+0+42+24+0+24+3+10+2 = 132 = 12 × 11. Only the
            // IMEISV row has an empty known code, which skips this step.
            Assert.True(known.Length == 0 || Rules[rule](known), "the rule rejects the known code " + known);
            // Size 40 fits every form here; the longest, an IBAN, has 22 characters.
            var values = Gen.Make(generatorType, "VARCHAR2", 40).Take<string>(500);
            Assert.All(values, v => Assert.Matches(form, v));
            Assert.All(values, v => Assert.True(Rules[rule](v), v));
            // More than 100 distinct codes out of 500 rules out a generator that repeats a few
            // values.
            Assert.True(values.Distinct().Count() > 100);
        }

        [Fact]
        public void Card_types_addresses_and_birth_dates_are_valid()
        {
            // CardTypes is a flags value; Visa | Jcb must give both names within 100 draws and no
            // third.
            var types = Gen.Make(typeof(OracleCreditCardTypeGenerator), "VARCHAR2", 30, o => ((CreditCardGeneratorOptions)o).CardTypes = CreditCardTypes.Visa | CreditCardTypes.Jcb);
            Assert.Equal(new[] { "JCB", "Visa" }, types.Take<string>(100).Distinct().OrderBy(t => t));

            var cards = Gen.Make(typeof(OracleCreditCardGenerator), "VARCHAR2", 30, o => ((CreditCardGeneratorOptions)o).CardTypes = CreditCardTypes.AmericanExpress);
            Assert.All(cards.Take<string>(100), v => Assert.Matches("^3[47][0-9]{13}$", v));

            Assert.All(Gen.Make(typeof(OracleIP4AddressGenerator), "VARCHAR2", 15).Take<string>(500), v =>
            {
                byte[] bytes = IPAddress.Parse(v).GetAddressBytes();
                // The text rebuilt from the parsed bytes must equal the value, which rules out
                // leading zeros and the short forms IPAddress.Parse also accepts.
                Assert.Equal(v, string.Join(".", bytes));
                // The first byte stays within 1 to 223 and is not 127, the loopback network; the
                // last byte is neither 0 nor 255.
                Assert.InRange(bytes[0], 1, 223);
                Assert.NotEqual(127, bytes[0]);
                Assert.InRange(bytes[3], 1, 254);
            });

            var births = Gen.Make(typeof(OracleBirthDateGenerator), "DATE", 0, o => { ((BirthDateGeneratorOptions)o).MinAge = 20; ((BirthDateGeneratorOptions)o).MaxAge = 21; });
            DateTime today = DateTime.Today;
            // Age in whole years: the year difference, less one while this year's birthday is
            // still ahead, so a December birth counted in March is one year younger than the
            // difference says.
            var ages = births.Take<DateTime>(500).Select(b => today.Year - b.Year - (b.AddYears(today.Year - b.Year) > today ? 1 : 0)).ToList();
            Assert.Equal(new[] { 20, 21 }, ages.Distinct().OrderBy(a => a));
        }

        [Fact]
        public void A_constant_for_number_6_2_comes_back_rounded_to_the_column_scale()
        {
            // 1234.565 must come back as 1234.57, so the midpoint rounds away from zero; decimal's
            // default to-even rounding would give 1234.56.
            var generator = Gen.Make(typeof(OracleConstantGenerator), Gen.Column("NUMBER", 0, 6, 2), o => ((ConstantGeneratorOptions)o).UserDefinedConstant = 1234.565m);
            Assert.Equal(new object[] { 1234.57m, 1234.57m }, generator.Take<object>(2));
            Assert.Equal("a", Gen.Make(typeof(OracleConstantGenerator), "VARCHAR2", 10).Generate(null));
        }

        [Fact]
        public void A_weighted_list_gives_its_values_in_proportion_to_their_weights()
        {
            // Expected shares are 50, 30 and 20 percent. Over 6000 draws a 50 percent share has a
            // standard deviation near 0.0065, so each ±0.03 band lies about 4.6 deviations out.
            var generator = Gen.Make(typeof(OracleWeightedListGeneratorSingleValues), Gen.Column("NUMBER", 0, 5, 2));
            var counts = generator.Take<decimal>(6000).GroupBy(v => v).ToDictionary(g => g.Key, g => g.Count() / 6000.0);
            Assert.Equal(new[] { 11m, 22m, 33m }, counts.Keys.OrderBy(k => k));
            Assert.InRange(counts[11m], 0.47, 0.53);
            Assert.InRange(counts[22m], 0.27, 0.33);
            Assert.InRange(counts[33m], 0.17, 0.23);

            var nested = Gen.Make(typeof(OracleWeightedListGeneratorNestedValues), "VARCHAR2", 10).Take<string>(6000);
            // A or B together about 40 percent and B alone about 32, which leaves A near 8.
            Assert.InRange(nested.Count(v => v == "A" || v == "B") / 6000.0, 0.37, 0.43);
            Assert.InRange(nested.Count(v => v == "B") / 6000.0, 0.29, 0.35);

            // The item of weight 0 never comes out; 5.678 is rounded to 5.68 for scale 2.
            var rounded = Gen.Make(typeof(OracleWeightedListGeneratorSingleValues), Gen.Column("NUMBER", 0, 5, 2),
                o => ((WeightedListGeneratorOptions)o).Items = new List<WeightedListItem> { new WeightedListItem(1.234m, 0), new WeightedListItem(5.678m, 3) });
            Assert.Equal(new[] { 5.68m }, rounded.Take<decimal>(50).Distinct());
        }

        [Fact]
        public void A_range_list_gives_values_inside_its_ranges()
        {
            // Math.Round(v, 1) == v holds only for values with at most one decimal place, the
            // scale of NUMBER(5,1).
            var numbers = Gen.Make(typeof(OracleWeightedListGeneratorRangeValues), Gen.Column("NUMBER", 0, 5, 1)).Take<decimal>(500);
            Assert.All(numbers, v => { Assert.InRange(v, 11m, 44m); Assert.Equal(Math.Round(v, 1), v); });
            Assert.True(numbers.Distinct().Count() > 100);

            var dates = Gen.Make(typeof(OracleWeightedListGeneratorRangeValues), "DATE").Take<DateTime>(300);
            Assert.All(dates, v => Assert.InRange(v, new DateTime(1970, 1, 1, 0, 0, 1), new DateTime(2011, 11, 11, 11, 11, 11)));

            // Year × 12 + Month turns an interval into months: 1-0 is 12 and 3-6 is 42, and more
            // than 20 of those 31 month counts must appear.
            var intervals = Gen.Make(typeof(OracleWeightedListGeneratorRangeValues), "INTERVAL YEAR TO MONTH", 0,
                o => ((WeightedListGeneratorOptions)o).Items = new List<WeightedListItem> { new WeightedListItem(new WeightedListRangeItem(new YMInterval(1, 0), new YMInterval(3, 6)), 1) })
                .Take<YMInterval>(300).Select(i => i.Year * 12 + i.Month).ToList();
            Assert.All(intervals, m => Assert.InRange(m, 12, 42));
            Assert.True(intervals.Distinct().Count() > 20);
        }

        [Fact]
        public void Regex_values_are_parsed_back_to_numbers_for_numeric_columns()
        {
            // 1[0-4] must arrive as the decimals 10 to 14, while x[a-c], which is not a number,
            // stays a string.
            var generator = Gen.Make(typeof(OracleWeightedListGeneratorRegexValues), Gen.Column("NUMBER", 0, 5, 0),
                o => ((WeightedListGeneratorOptions)o).Items = new List<WeightedListItem> { new WeightedListItem("1[0-4]", 1), new WeightedListItem("x[a-c]", 1) });
            var values = generator.Take<object>(300);
            Assert.Equal(new object[] { 10m, 11m, 12m, 13m, 14m }, values.OfType<decimal>().Distinct().OrderBy(v => v).Cast<object>());
            Assert.Equal(new[] { "xa", "xb", "xc" }, values.OfType<string>().Distinct().OrderBy(v => v));
        }

        [Theory]
        [InlineData(3, 2)]
        [InlineData(1, 0)]
        public void Default_regex_values_of_a_number_with_one_integer_digit_stay_below_ten(int precision, int scale)
        {
            // Both columns leave one digit before the point, so values must fit 0 to 9.99; the
            // cast also requires every value to be a decimal.
            var values = Gen.Make(typeof(OracleWeightedListGeneratorRegexValues), Gen.Column("NUMBER", 0, precision, scale)).Take<object>(300);
            Assert.All(values, v => Assert.InRange((decimal)v, 0m, 9.99m));
        }

        [Fact]
        public void The_constant_editor_is_built_for_a_number_of_scale_30_without_precision()
        {
            // Oracle's NUMBER(*,30): the catalog gives a scale and no precision.
            var options = Gen.Make(typeof(OracleConstantGenerator), Gen.Column("NUMBER", 0, null, 30)).Options;
            var editor = (DevExpress.XtraEditors.SpinEdit)new ConstantGeneration.ConstantGeneratorEditViewModel(options).GetUserDefinedConstantControl();
            Assert.Equal("0", editor.Properties.EditMask);
        }

        [Fact]
        public void A_python_script_result_becomes_the_value_and_a_script_error_gives_an_error()
        {
            // Gives 0, 2, 4: index starts at 0 and rises by one per value. The values must be
            // ints, since a boxed 0m would not equal the boxed 0.
            var generator = Gen.Make(typeof(OraclePythonGenerator), "NUMBER", 0, o => ((PythonGeneratorOptions)o).Script = "index * 2");
            Assert.Equal(new object[] { 0, 2, 4 }, generator.Take<object>(3));

            // None, chosen about half the time, must arrive as DBNull.Value; missing it in 200
            // draws has a chance of 2^-200.
            generator = Gen.Make(typeof(OraclePythonGenerator), "VARCHAR2", 20, o => ((PythonGeneratorOptions)o).Script =
                "n = random.randint(1, 6)\nif n > 3:\n    result = 'high %d' % n\nelse:\n    result = None");
            var values = generator.Take<object>(200);
            Assert.Contains(DBNull.Value, values);
            Assert.All(values.OfType<string>(), v => Assert.Matches("^high [4-6]$", v));

            // Index 0 gives Python's floor division 1 // -1 = -1; the next call, index 1, divides
            // by zero and must throw.
            var failing = Gen.Make(typeof(OraclePythonGenerator), "NUMBER", 0, o => ((PythonGeneratorOptions)o).Script = "1 // (index - 1)");
            Assert.Equal(-1, failing.Generate(null));
            var error = Assert.Throws<PythonScriptException>(() => failing.Generate(null));
            Assert.StartsWith(string.Format(DataGeneratorSR.PythonScriptFailed, ""), error.Message);

            var options = (PythonGeneratorOptions)failing.Options;
            // Validation finding nothing does not make a script work: "x = 1" gets no messages,
            // yet generating with it throws.
            options.Script = "x = 1";
            Assert.Empty(Gen.Messages(options));
            Assert.Throws<PythonScriptException>(() => Gen.Make(typeof(OraclePythonGenerator), "NUMBER", 0, o => ((PythonGeneratorOptions)o).Script = "x = 1").Generate(null));
            // A syntax error gives exactly one message.
            options.Script = "def f(:";
            Assert.StartsWith(string.Format(DataGeneratorSR.ValidationScriptSyntax, ""), Gen.Messages(options).Single());
        }
    }
}
