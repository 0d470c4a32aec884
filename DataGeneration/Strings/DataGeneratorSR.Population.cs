/*
 * Extends the shared partial text class with the descriptions shown for the population options and
 * two messages raised for a column during the run.
 */
namespace Devart.SytaTor
{
    /// <summary>
    /// Texts of the population of the target: the descriptions of the population options and the
    /// messages of the run.
    /// </summary>
    public static partial class DataGeneratorSR
    {
        public static string DataGenerationOptionDesc_ExcludeComments = "Leaves the comments out of the population script.";
        public static string DataGenerationOptionDesc_DisableForeignKeys = "Disables the foreign keys of the populated tables during the population and enables them afterwards.";
        public static string DataGenerationOptionDesc_DropKeys = "Disables the indexes and check constraints of the populated tables during the population and enables them afterwards.";
        public static string DataGenerationOptionDesc_DisableDmlTriggers = "Disables the DML triggers of the populated tables during the population and enables them afterwards.";
        public static string DataGenerationOptionDesc_DisableDdlTriggers = "Disables the DDL triggers of the schema during the population and enables them afterwards.";
        /// <summary>
        /// {0} stands for the column and {1} for the number of values, so a format call must pass
        /// them in that order.
        /// </summary>
        public static string PopulationCannotGenerateAll = "The generator of column {0} cannot make {1} value(s) under its options.";
        /// <summary>
        /// {1} follows the colon, where the reason the options fail goes.
        /// </summary>
        public static string PopulationInvalidOptions = "The options of column {0} are not valid: {1}";
    }
}
