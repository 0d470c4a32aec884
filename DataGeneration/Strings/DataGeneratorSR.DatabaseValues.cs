namespace Devart.SytaTor
{
    /// <summary>
    /// Texts of the generators that take their values from a database.
    /// </summary>
    public static partial class DataGeneratorSR
    {
        public static string DatabaseValuesNoConnection = "The connection to take the values from is not set.";
        public static string DatabaseValuesNoQuery = "The query (or the table and column) to take the values from is not set.";
        public static string DatabaseValuesNoRows = "The query returns no rows.";
        public static string DatabaseValuesCannotConvert = "The value '{0}' cannot be converted to {1}.";
    }
}
