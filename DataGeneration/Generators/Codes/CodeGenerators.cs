using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// ABA routing transit numbers: 9 digits opening with a Federal Reserve routing symbol
    /// (01-12, 21-32, 61-72 or 80), weights 3, 7, 1 repeated, the sum a multiple of 10.
    /// </summary>
    [DgInfo(Name = "ABA Routing Number", Description = "US bank routing transit numbers with their check digit.")]
    public class AbaRtnGenerator : CodeGenerator
    {
        public AbaRtnGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            int prefix = Pick(new[] { Random.Next(1, 13), Random.Next(21, 33), Random.Next(61, 73), 80 });
            string payload = prefix.ToString("00") + NextDigits(6);
            int sum = CheckDigits.WeightedSum(payload, 3, 7, 1, 3, 7, 1, 3, 7);
            return payload + (10 - sum % 10) % 10;
        }
    }

    /// <summary>
    /// CAS registry numbers of chemical substances: 2 to 7 digits, 2 digits and a check digit,
    /// joined by hyphens; each digit times its place counted from the right sums to the check
    /// digit modulo 10.
    /// </summary>
    [DgInfo(Name = "CAS Registry Number", Description = "Chemical substance numbers with their check digit.")]
    public class CASINGenerator : CodeGenerator
    {
        public CASINGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string first = Random.Next(1, 10) + NextDigits(Random.Next(1, 7));
            string payload = first + NextDigits(2);
            int sum = 0;
            for (int i = 0; i < payload.Length; i++)
                sum += (payload[payload.Length - 1 - i] - '0') * (i + 1);
            return first + "-" + payload.Substring(first.Length) + "-" + sum % 10;
        }
    }

    /// <summary>
    /// CODEN codes of periodicals: 5 letters and a check letter. The letters count 1 (A) to
    /// 26 (Z) with weights 11, 7, 5, 3, 1; the check letter is the sum modulo 34, and only codes
    /// whose remainder names a letter are made.
    /// </summary>
    [DgInfo(Name = "CODEN", Description = "Six-character codes of periodicals with their check character.")]
    public class CODENGenerator : CodeGenerator
    {
        public CODENGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            while (true)
            {
                string payload = NextChars(Letters, 5);
                int[] weights = { 11, 7, 5, 3, 1 };
                int sum = payload.Select((c, i) => (c - 'A' + 1) * weights[i]).Sum();
                int check = sum % 34;
                if (check >= 1 && check <= 26)
                    return payload + (char)('A' + check - 1);
            }
        }
    }

    /// <summary>
    /// CUSIP security identifiers: 6 characters of the issuer, 2 of the issue and the check
    /// digit: letters count 10 to 35, every second value is doubled, and the digits of the
    /// values are summed.
    /// </summary>
    [DgInfo(Name = "CUSIP", Description = "North American security identifiers with their check digit.")]
    public class CUSIPGenerator : CodeGenerator
    {
        public CUSIPGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = NextDigits(3) + NextChars(DigitChars + Letters, 3) + NextChars(DigitChars + Letters, 2);
            int sum = 0;
            for (int i = 0; i < payload.Length; i++)
            {
                int v = CheckDigits.AlnumValue(payload[i]);
                if (i % 2 == 1)
                    v *= 2;
                sum += v / 10 + v % 10;
            }
            return payload + (10 - sum % 10) % 10;
        }
    }

    /// <summary>
    /// Payment card numbers of the kinds the options name: each kind's prefix and length, with
    /// the Luhn check digit last.
    /// </summary>
    [DgOptionsType(typeof(CreditCardGeneratorOptions))]
    [DgInfo(Name = "Credit Card Number", Description = "Card numbers with the prefix of their card type and the Luhn check digit.")]
    public class CreditCardGenerator : CodeGenerator
    {
        private readonly List<CardKind> kinds;

        public CreditCardGenerator(IGeneratorOptions options)
            : base(options)
        {
            kinds = CardKind.Of(options);
        }

        protected override string GenerateCode()
        {
            CardKind kind = Pick(kinds);
            string payload = kind.NextPrefix(Random.Next);
            payload += NextDigits(kind.Length - 1 - payload.Length);
            return payload + CheckDigits.Luhn(payload);
        }
    }

    /// <summary>
    /// The names of card types, of the kinds the options name.
    /// </summary>
    [DgOptionsType(typeof(CreditCardGeneratorOptions))]
    [DgInfo(Name = "Credit Card Type", Description = "Names of payment card types.")]
    public class CreditCardTypeGenerator : CodeGenerator
    {
        private readonly List<CardKind> kinds;

        public CreditCardTypeGenerator(IGeneratorOptions options)
            : base(options)
        {
            kinds = CardKind.Of(options);
        }

        protected override string GenerateCode()
        {
            return Pick(kinds).Name;
        }

        protected override decimal GetDistinctValuesCount()
        {
            return kinds.Count;
        }
    }

    /// <summary>
    /// A kind of payment card: its name, the number prefixes it is issued with and the length of
    /// its numbers.
    /// </summary>
    internal sealed class CardKind
    {
        private static readonly CardKind[] All =
        {
            new CardKind(CreditCardTypes.Visa, "Visa", 16, 4, 4),
            new CardKind(CreditCardTypes.MasterCard, "MasterCard", 16, 51, 55),
            new CardKind(CreditCardTypes.AmericanExpress, "American Express", 15, 34, 34, 37, 37),
            new CardKind(CreditCardTypes.Discover, "Discover", 16, 6011, 6011, 65, 65),
            new CardKind(CreditCardTypes.Jcb, "JCB", 16, 3528, 3589),
            new CardKind(CreditCardTypes.DinersClub, "Diners Club", 14, 36, 36, 300, 305)
        };

        private readonly int[] prefixRanges;

        private CardKind(CreditCardTypes type, string name, int length, params int[] prefixRanges)
        {
            Type = type;
            Name = name;
            Length = length;
            this.prefixRanges = prefixRanges;
        }

        public CreditCardTypes Type { get; private set; }
        public string Name { get; private set; }
        public int Length { get; private set; }

        /// <summary>
        /// A prefix of the kind: one of its ranges (pairs of first and last prefix), then a
        /// number within it.
        /// </summary>
        public string NextPrefix(Func<int, int, int> random)
        {
            int pair = random(0, prefixRanges.Length / 2) * 2;
            return random(prefixRanges[pair], prefixRanges[pair + 1] + 1).ToString();
        }

        /// <summary>
        /// The kinds the options name (all of them for other options).
        /// </summary>
        public static List<CardKind> Of(IGeneratorOptions options)
        {
            var cardOptions = options as CreditCardGeneratorOptions;
            CreditCardTypes types = cardOptions != null ? cardOptions.CardTypes : CreditCardTypes.All;
            List<CardKind> kinds = All.Where(k => (types & k.Type) != 0).ToList();
            if (kinds.Count == 0)
                throw new ArgumentException(DataGeneratorSR.ValidationCardTypes);
            return kinds;
        }
    }

    /// <summary>
    /// EAN-13 article numbers: a GS1 prefix, 9 digits and the EAN check digit.
    /// </summary>
    [DgInfo(Name = "EAN-13", Description = "European article numbers with their check digit.")]
    public class EAN13Generator : CodeGenerator
    {
        public EAN13Generator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = Random.Next(300, 970).ToString() + NextDigits(9);
            return payload + CheckDigits.Ean(payload);
        }
    }

    /// <summary>
    /// UPC-A product codes: 11 digits and the check digit (odd places weigh 3).
    /// </summary>
    [DgInfo(Name = "UPC-A", Description = "Universal product codes with their check digit.")]
    public class UPCGenerator : CodeGenerator
    {
        public UPCGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = NextDigits(11);
            return payload + CheckDigits.Ean(payload);
        }
    }

    /// <summary>
    /// IMEI numbers of mobile phones: a type allocation code of a reporting body, the serial
    /// number and the Luhn check digit (15 digits).
    /// </summary>
    [DgInfo(Name = "IMEI", Description = "Mobile phone identities with the Luhn check digit.")]
    public class IMEIGenerator : CodeGenerator
    {
        private static readonly string[] ReportingBodies = { "01", "35", "86", "99" };

        public IMEIGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = Pick(ReportingBodies) + NextDigits(12);
            return payload + CheckDigits.Luhn(payload);
        }
    }

    /// <summary>
    /// IMEISV numbers: the 14 digits of an IMEI without its check digit and a two-digit software
    /// version (not 99).
    /// </summary>
    [DgInfo(Name = "IMEISV", Description = "Mobile phone identities with a software version.")]
    public class IMEISVGenerator : CodeGenerator
    {
        public IMEISVGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            return Pick(new[] { "01", "35", "86", "99" }) + NextDigits(12) + Random.Next(0, 99).ToString("00");
        }
    }

    /// <summary>
    /// IMO ship numbers: "IMO" and 7 digits, the first six weighted 7 to 2 summing to the
    /// last digit modulo 10.
    /// </summary>
    [DgInfo(Name = "IMO Number", Description = "Ship identification numbers with their check digit.")]
    public class IMOGenerator : CodeGenerator
    {
        public IMOGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = Random.Next(1, 10) + NextDigits(5);
            return "IMO " + payload + CheckDigits.WeightedSum(payload, 7, 6, 5, 4, 3, 2) % 10;
        }
    }

    /// <summary>
    /// IPv4 addresses of hosts: a first byte of 1 to 223 but not 127, a last byte of 1 to 254.
    /// </summary>
    [DgInfo(Name = "IPv4 Address", Description = "Internet addresses of hosts.")]
    public class IP4AddressGenerator : CodeGenerator
    {
        public IP4AddressGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            int first = Random.Next(1, 223);
            if (first >= 127)
                first++;
            return string.Format("{0}.{1}.{2}.{3}", first, Random.Next(0, 256), Random.Next(0, 256), Random.Next(1, 255));
        }
    }

    /// <summary>
    /// ISBN-10 book numbers: 9 digits and the mod 11 check digit (X for 10).
    /// </summary>
    [DgInfo(Name = "ISBN-10", Description = "Ten-digit book numbers with their check digit.")]
    public class ISBNGenerator : CodeGenerator
    {
        public ISBNGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = Random.Next(0, 2) + NextDigits(8);
            return payload + CheckDigits.Mod11(payload);
        }
    }

    /// <summary>
    /// ISBN-13 book numbers: 978 or 979, 9 digits and the EAN check digit.
    /// </summary>
    [DgInfo(Name = "ISBN-13", Description = "Thirteen-digit book numbers with their check digit.")]
    public class ISBN13Generator : CodeGenerator
    {
        public ISBN13Generator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = Pick(new[] { "978", "979" }) + Random.Next(1, 10) + NextDigits(8);
            return payload + CheckDigits.Ean(payload);
        }
    }

    /// <summary>
    /// ISIN security numbers: a country code, 9 letters or digits and the Luhn check digit of
    /// the code with its letters written as numbers (A = 10 ... Z = 35).
    /// </summary>
    [DgInfo(Name = "ISIN", Description = "International security numbers with their check digit.")]
    public class ISINGenerator : CodeGenerator
    {
        private static readonly string[] Countries = { "US", "GB", "DE", "FR", "JP", "CH", "CA", "NL", "AU", "IE" };

        public ISINGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = Pick(Countries) + NextChars(DigitChars + Letters, 3) + NextDigits(6);
            return payload + CheckDigits.Luhn(CheckDigits.ExpandLetters(payload));
        }
    }

    /// <summary>
    /// ISMN music numbers of the 10-character form: M, 8 digits and the check digit (M counts 3,
    /// weights 3 and 1 alternate), the same digit as of 979-0 and the 8 digits.
    /// </summary>
    [DgInfo(Name = "ISMN", Description = "Music numbers (M form) with their check digit.")]
    public class ISMNGenerator : CodeGenerator
    {
        public ISMNGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string digits = NextDigits(8);
            return "M" + digits + CheckDigits.Ean("9790" + digits);
        }
    }

    /// <summary>
    /// ISMN-13 music numbers: 979-0, 8 digits and the EAN check digit.
    /// </summary>
    [DgInfo(Name = "ISMN-13", Description = "Thirteen-digit music numbers with their check digit.")]
    public class ISMN13Generator : CodeGenerator
    {
        public ISMN13Generator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = "9790" + NextDigits(8);
            return payload + CheckDigits.Ean(payload);
        }
    }

    /// <summary>
    /// ISSN serial numbers: 7 digits and the mod 11 check digit (X for 10), written NNNN-NNNC.
    /// </summary>
    [DgInfo(Name = "ISSN", Description = "Serial numbers with their check digit.")]
    public class ISSNGenerator : CodeGenerator
    {
        public ISSNGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = NextDigits(7);
            return payload.Substring(0, 4) + "-" + payload.Substring(4) + CheckDigits.Mod11(payload);
        }
    }

    /// <summary>
    /// ISSN-13 numbers: 977, the 7 ISSN digits, a two-digit variant and the EAN check digit.
    /// </summary>
    [DgInfo(Name = "ISSN-13", Description = "Thirteen-digit serial numbers with their check digit.")]
    public class ISSN13Generator : CodeGenerator
    {
        public ISSN13Generator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string payload = "977" + NextDigits(7) + "00";
            return payload + CheckDigits.Ean(payload);
        }
    }

    /// <summary>
    /// IBANs of countries whose account numbers carry no national check digit: the country
    /// code, the two check digits (98 less the mod 97 of the number with the country code and
    /// 00 moved to its end, letters as numbers) and the country's account number form.
    /// </summary>
    [DgInfo(Name = "IBAN", Description = "International bank account numbers with their check digits.")]
    public class IbanGenerator : CodeGenerator
    {
        public IbanGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string country;
            string bban;
            switch (Random.Next(0, 5))
            {
                case 0:
                    country = "DE";
                    bban = NextDigits(18);
                    break;
                case 1:
                    country = "GB";
                    bban = NextChars(Letters, 4) + NextDigits(14);
                    break;
                case 2:
                    country = "AT";
                    bban = NextDigits(16);
                    break;
                case 3:
                    country = "CH";
                    bban = NextDigits(17);
                    break;
                default:
                    country = "IE";
                    bban = NextChars(Letters, 4) + NextDigits(14);
                    break;
            }
            int check = 98 - CheckDigits.Mod97(CheckDigits.ExpandLetters(bban + country) + "00");
            return country + check.ToString("00") + bban;
        }
    }

    /// <summary>
    /// NHS numbers: 10 digits written 3-3-4, the first nine weighted 10 to 2; the check digit is
    /// 11 less the sum modulo 11 (0 for 11); numbers whose check would be 10 are not issued.
    /// </summary>
    [DgInfo(Name = "NHS Number", Description = "UK National Health Service numbers with their check digit.")]
    public class NHSGenerator : CodeGenerator
    {
        public NHSGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            while (true)
            {
                string payload = Random.Next(4, 8) + NextDigits(8);
                int check = 11 - CheckDigits.WeightedSum(payload, 10, 9, 8, 7, 6, 5, 4, 3, 2) % 11;
                if (check == 10)
                    continue;
                string number = payload + (check == 11 ? 0 : check);
                return number.Substring(0, 3) + " " + number.Substring(3, 3) + " " + number.Substring(6);
            }
        }
    }

    /// <summary>
    /// Postal item numbers of the UPU S10 form: a service code, 8 digits, the check digit
    /// (weights 8, 6, 4, 2, 3, 5, 9, 7; 11 less the sum modulo 11, 0 for 10 and 5 for 11) and
    /// the country code.
    /// </summary>
    [DgInfo(Name = "Postal Tracking Number", Description = "UPU S10 postal item numbers with their check digit.")]
    public class PostTrackingNumberGenerator : CodeGenerator
    {
        private static readonly string[] Services = { "RR", "RA", "EE", "EA", "CP", "CX", "LX", "LZ", "UA", "VV" };
        private static readonly string[] Countries = { "US", "GB", "DE", "FR", "CN", "JP", "CA", "AU", "NL", "SE" };

        public PostTrackingNumberGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            string serial = NextDigits(8);
            int check = 11 - CheckDigits.WeightedSum(serial, 8, 6, 4, 2, 3, 5, 9, 7) % 11;
            if (check == 10)
                check = 0;
            else if (check == 11)
                check = 5;
            return Pick(Services) + serial + check + Pick(Countries);
        }
    }

    /// <summary>
    /// SEDOL security numbers: 6 characters (digits and consonants) weighted 1, 3, 1, 7, 3, 9
    /// (letters count 10 to 35) and the check digit that makes the sum a multiple of 10.
    /// </summary>
    [DgInfo(Name = "SEDOL", Description = "London Stock Exchange security numbers with their check digit.")]
    public class SEDOLGenerator : CodeGenerator
    {
        private const string Consonants = "BCDFGHJKLMNPQRSTVWXYZ";

        public SEDOLGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            // Old numbers are all digits; new ones open with a consonant.
            string payload = Random.Next(0, 2) == 0 ? NextDigits(6) : NextChars(Consonants, 1) + NextChars(DigitChars + Consonants, 5);
            int[] weights = { 1, 3, 1, 7, 3, 9 };
            int sum = payload.Select((c, i) => CheckDigits.AlnumValue(c) * weights[i]).Sum();
            return payload + (10 - sum % 10) % 10;
        }
    }

    /// <summary>
    /// Vehicle identification numbers: a manufacturer code, 17 characters without I, O and Q,
    /// a model year code in place 10, and the check digit in place 9 (transliterated values
    /// weighted 8, 7, 6, 5, 4, 3, 2, 10, 0, 9 ... 2, modulo 11, X for 10).
    /// </summary>
    [DgInfo(Name = "VIN", Description = "Vehicle identification numbers with their check digit.")]
    public class VINGenerator : CodeGenerator
    {
        private const string VinChars = "0123456789ABCDEFGHJKLMNPRSTUVWXYZ";
        private const string YearCodes = "ABCDEFGHJKLMNPRSTVWXY123456789";
        private const string Values = "12345678" + "12345" + "7" + "9" + "23456789";
        private const string ValueLetters = "ABCDEFGH" + "JKLMN" + "P" + "R" + "STUVWXYZ";
        private static readonly int[] Weights = { 8, 7, 6, 5, 4, 3, 2, 10, 0, 9, 8, 7, 6, 5, 4, 3, 2 };
        private static readonly string[] Manufacturers = { "1HG", "1FA", "1G1", "2HM", "3VW", "JHM", "JTD", "KMH", "WBA", "WVW", "WDB", "VF1", "SAL", "YV1", "ZFA" };

        public VINGenerator(IGeneratorOptions options) : base(options) { }

        protected override string GenerateCode()
        {
            char[] vin = (Pick(Manufacturers) + NextChars(VinChars, 5) + "0" + NextChars(YearCodes, 1) + NextChars(VinChars, 7)).ToCharArray();
            int sum = 0;
            for (int i = 0; i < vin.Length; i++)
            {
                char c = vin[i];
                int value = char.IsDigit(c) ? c - '0' : Values[ValueLetters.IndexOf(c)] - '0';
                sum += value * Weights[i];
            }
            int check = sum % 11;
            vin[8] = check == 10 ? 'X' : (char)('0' + check);
            return new string(vin);
        }
    }

    /// <summary>
    /// Birth dates of people whose age today lies within the options' range of ages.
    /// </summary>
    [DgOptionsType(typeof(BirthDateGeneratorOptions))]
    [DgInfo(Name = "Birth Date", Description = "Birth dates of people of the given ages.")]
    [DgGeneratedType("DATE")]
    [DgGeneratedType("TIMESTAMP")]
    [DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
    public class BirthDateGenerator : DataGenerator<DateTime>
    {
        private readonly DateTime earliest;
        private readonly DateTime latest;

        public BirthDateGenerator(IGeneratorOptions options)
            : this(options, DateTime.Today)
        {
        }

        /// <summary>
        /// Initializes the generator for the ages on <paramref name="today"/>.
        /// </summary>
        protected BirthDateGenerator(IGeneratorOptions options, DateTime today)
            : base(options)
        {
            var ageOptions = options as BirthDateGeneratorOptions ?? new BirthDateGeneratorOptions();
            int minAge = Math.Max(0, ageOptions.MinAge);
            int maxAge = Math.Max(minAge, ageOptions.MaxAge);
            // Aged maxAge until the day before the birthday of maxAge + 1.
            earliest = today.Date.AddYears(-(maxAge + 1)).AddDays(1);
            latest = today.Date.AddYears(-minAge);
        }

        protected override DateTime GenerateNextRandom(IDgContext context)
        {
            return earliest.AddDays(Random.Next(0, (int)(latest - earliest).TotalDays + 1));
        }

        protected override decimal GetDistinctValuesCount()
        {
            return (decimal)(latest - earliest).TotalDays + 1;
        }
    }
}
