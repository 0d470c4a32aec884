/*
 * Generator names and descriptions, and the templates of the range-check messages. The fields are
 * read each time a text is needed, so a value changed at run time shows up in every text built
 * after that.
 */
namespace Devart.SytaTor.Oracle
{
    /// <summary>
    /// Texts of the Oracle data generation module: generator names and descriptions (the keys
    /// the generators' DgInfo attributes name) and validation messages. Other parts add their
    /// own texts to this class in files beside this one.
    /// </summary>
    public static partial class OracleDataGeneratorSR
    {
        /// <summary>
        /// Each generator has a GeneratorName field and a GeneratorDescription field with the same
        /// suffix, such as Number. The name is a short label, and the description is a full
        /// sentence.
        /// </summary>
        public static string GeneratorNameNumber = "Number";
        public static string GeneratorDescriptionNumber = "Generates numbers within a range, at the precision and scale of the NUMBER column, at random or in sequence.";
        public static string GeneratorNameFloat = "Float";
        public static string GeneratorDescriptionFloat = "Generates whole numbers of the FLOAT column's precision, at random or in sequence.";
        public static string GeneratorNameBinaryFloat = "Binary float";
        public static string GeneratorDescriptionBinaryFloat = "Generates single-precision floating-point numbers for BINARY_FLOAT columns.";
        public static string GeneratorNameBinaryDouble = "Binary double";
        public static string GeneratorDescriptionBinaryDouble = "Generates double-precision floating-point numbers for BINARY_DOUBLE columns.";
        public static string GeneratorNameDateTime = "Date";
        public static string GeneratorDescriptionDateTime = "Generates dates and times within a range for DATE columns.";
        public static string GeneratorNameTimestamp = "Timestamp";
        public static string GeneratorDescriptionTimestamp = "Generates timestamps within a range, with the fraction of a second the column keeps.";
        public static string GeneratorNameTimestampLTZ = "Timestamp with local time zone";
        public static string GeneratorDescriptionTimestampLTZ = "Generates timestamps for TIMESTAMP WITH LOCAL TIME ZONE columns.";
        public static string GeneratorNameTimestampTZ = "Timestamp with time zone";
        public static string GeneratorDescriptionTimestampTZ = "Generates timestamps with time zone offsets within a range.";
        public static string GeneratorNameIntervalDS = "Interval day to second";
        public static string GeneratorDescriptionIntervalDS = "Generates intervals of days, hours, minutes, seconds and fractions within a range.";
        public static string GeneratorNameIntervalYM = "Interval year to month";
        public static string GeneratorDescriptionIntervalYM = "Generates intervals of years and months within a range.";
        public static string GeneratorNameBinary = "Binary";
        public static string GeneratorDescriptionBinary = "Generates binary values of the column's length.";
        public static string GeneratorNameString = "String";
        public static string GeneratorDescriptionString = "Generates text of the column's length.";
        public static string GeneratorNameXml = "XML";
        public static string GeneratorDescriptionXml = "Generates well-formed XML documents.";

        /// <summary>
        /// Range-check templates: {0} takes the property name and {1} the bound. For example,
        /// formatting ValidationMaxCannotBeMoreThan with ValidationMonthProperty and 11 gives "The
        /// maximum month cannot be more than 11."
        /// </summary>
        public static string ValidationMinCannotBeLessThan = "The minimum {0} cannot be less than {1}.";
        public static string ValidationMinCannotBeMoreThan = "The minimum {0} cannot be more than {1}.";
        public static string ValidationMaxCannotBeLessThan = "The maximum {0} cannot be less than {1}.";
        public static string ValidationMaxCannotBeMoreThan = "The maximum {0} cannot be more than {1}.";
        /// <summary>
        /// Property names that fill {0} in the validation templates. They are lower case because
        /// they appear mid-sentence.
        /// </summary>
        public static string ValidationFractionProperty = "fraction";
        public static string ValidationMonthProperty = "month";
    }
}
