/*
 * Extends the shared partial text class with the option checks and the errors raised while
 * generating for the text-like generators; entries with placeholders are composite format strings
 * whose arguments are named only by their wording.
 */
namespace Devart.SytaTor
{
    /// <summary>
    /// Texts of the text, binary, code, constant, weighted-list and Python generators: the
    /// validation messages of their options and the errors they raise while generating.
    /// </summary>
    public static partial class DataGeneratorSR
    {
        public static string ValidationMinLengthNegative = "The minimum length cannot be negative.";
        public static string ValidationMinLengthMoreThanMax = "The minimum length cannot be more than the maximum length.";
        /// <summary>
        /// {0} is the largest length the generator allows.
        /// </summary>
        public static string ValidationMaxLengthMoreThanAllowed = "The maximum length cannot be more than {0}.";
        public static string ValidationFileNotSpecified = "Specify the file to take the values from.";
        public static string ValidationFileNotFound = "The file '{0}' does not exist.";
        public static string ValidationFolderNotSpecified = "Specify the folder to take the files from.";
        public static string ValidationFolderNotFound = "The folder '{0}' does not exist.";
        /// <summary>
        /// Two placeholders: {0} is the folder and {1} the file pattern the folder was searched
        /// with.
        /// </summary>
        public static string ValidationFolderHasNoFiles = "The folder '{0}' has no files that match '{1}'.";
        public static string ValidationTextEmpty = "Enter the text whose words are shuffled.";
        public static string ValidationPasswordNoCharacters = "Select at least one kind of characters for the passwords.";
        /// <summary>
        /// {0} is the count of character kinds each password must hold, which is also the least
        /// length that can hold one of each.
        /// </summary>
        public static string ValidationPasswordTooShort = "The minimum length cannot be less than the number of kinds of characters a password must hold ({0}).";
        public static string ValidationExpressionEmpty = "Enter a regular expression.";
        /// <summary>
        /// {0} follows the colon and carries the reason the expression does not parse.
        /// </summary>
        public static string ValidationExpressionInvalid = "The regular expression is not valid: {0}";
        public static string ValidationXmlRootName = "'{0}' is not a valid name of an XML element.";
        public static string ValidationXmlElements = "The number of elements must be at least 1, and the minimum cannot be more than the maximum.";
        /// <summary>
        /// {0} is the largest width and height allowed; one bound serves both sides.
        /// </summary>
        public static string ValidationImageSize = "The image width and height must be between 1 and {0}, and each minimum cannot be more than its maximum.";
        /// <summary>
        /// {0} is the oldest age allowed.
        /// </summary>
        public static string ValidationAgeRange = "The ages must be between 0 and {0}, and the minimum age cannot be more than the maximum age.";
        public static string ValidationCardTypes = "Select at least one card type.";
        public static string ValidationWeightedListEmpty = "Add at least one value to the list.";
        public static string ValidationWeightNegative = "A weight cannot be negative.";
        public static string ValidationWeightsZero = "At least one weight must be more than zero.";
        public static string ValidationRangeBounds = "The start of a range cannot be after its end.";
        public static string ValidationScriptEmpty = "Enter the Python script that gives the value.";
        /// <summary>
        /// Syntax errors found while checking the options use this text, and failures while
        /// generating use the next one; both put the detail in {0}.
        /// </summary>
        public static string ValidationScriptSyntax = "The Python script has an error: {0}";
        public static string PythonScriptFailed = "The Python script failed: {0}";
        /// <summary>
        /// Names the two ways a script can yield its value: a final expression or an assignment to
        /// result.
        /// </summary>
        public static string PythonScriptNoValue = "The Python script gives no value: end it with an expression, or assign the value to 'result'.";
    }
}
