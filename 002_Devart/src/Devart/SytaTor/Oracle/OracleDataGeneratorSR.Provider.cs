/*
 * Composite format strings for the summary of the selected objects. For example, formatting
 * SelectedObjectsTextTables with 3 gives "3 tables", and SelectedObjectsText then joins two such
 * parts, as in "3 tables in 1 schema".
 */
namespace Devart.SytaTor.Oracle
{
    /// <summary>
    /// Texts of the selected-objects summary (OracleDataGenHelper.GetSelectedObjectsText).
    /// </summary>
    public static partial class OracleDataGeneratorSR
    {
        public static string SelectedObjectsText = "{0} in {1}";
        public static string SelectedObjectsTextTable = "1 table";
        public static string SelectedObjectsTextTables = "{0} tables";
        public static string SelectedObjectsTextSchema = "1 schema";
        public static string SelectedObjectsTextSchemas = "{0} schemas";
    }
}
