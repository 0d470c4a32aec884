namespace Devart.SytaTor
{
    /// <summary>
    /// Texts of the data-generation core: validation messages of the generator options, the
    /// collision error of unique generation and the caption of a multi-schema database name.
    /// Other parts add their own texts to this class in files beside this one.
    /// </summary>
    public static partial class DataGeneratorSR
    {
        public static string ValidationMinLessOrEqualToMax = "The minimum value must be less than or equal to the maximum value.";
        public static string ValidationMinCannotBeLessThanMinAllowed = "The minimum value cannot be less than the minimum allowed value.";
        public static string ValidationMaxCannotBeMoreThanMaxAllowed = "The maximum value cannot be more than the maximum allowed value.";
        public static string ValidationMinCannotBeMoreThanMaxAllowed = "The minimum value cannot be more than the maximum allowed value.";
        public static string ValidationMaxCannotBeLessThanMinAllowed = "The maximum value cannot be less than the minimum allowed value.";
        public static string ValidationThePrecisionCannonBeMoreThan = "The precision cannot be more than {0}.";
        public static string ValidationScaleCannotBeMoreThanPrecision = "The scale cannot be more than the precision.";
        public static string CollisionErrorMessage = "Cannot generate a unique value: every value of the range has already been used. Widen the range or turn off unique values.";
        public static string DgDatabaseNameMultipleSchemas = "Multiple schemas";
    }
}
