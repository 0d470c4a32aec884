/*
 * Display texts of the Oracle wizard pages: the schema list of the connection page, and the
 * captions, hints and buttons of the data population options page. This file also adds
 * schema-worded window texts to OracleDataGeneratorSR. All of them are public static string
 * fields, so any code can read them, or replace them at run time.
 */
namespace Devart.SytaTor.Oracle
{
    /// <summary>
    /// Texts of the Oracle module's controls; this part holds those of the wizard pages.
    /// </summary>
    public static partial class OracleDataGeneratorRes
    {
        /// <summary>
        /// In a caption or button text, &amp; underlines the next letter and makes it the access
        /// key. On this page the marked letters are y and R, which differ from each other.
        /// </summary>
        public static string ConnectionPage_gridColumnSchemaName_Caption = "Schema Name";
        public static string ConnectionPage_groupControl_Text = "Schemas";
        public static string ConnectionPage_chkHideSystemSchemas_Properties_Caption = "Hide S&ystem Schemas";
        public static string ConnectionPage_btnRefresh_Text = "&Refresh";

        public static string OracleDataPopulationOptionsPage_chkExcludeComments_Properties_Caption = "E&xclude comments";
        public static string OracleDataPopulationOptionsPage_chkRollbackOnError_Properties_Caption = "Ro&llback changes on synchronization error";
        public static string OracleDataPopulationOptionsPage_chkDisableForeignKeys_Properties_Caption = "Disable foreign &keys";
        public static string OracleDataPopulationOptionsPage_chkDisableIndexesAndCheckConstraints_Properties_Caption = "Disable &indexes and check constraints";
        public static string OracleDataPopulationOptionsPage_chkDisableTrigger_Properties_Caption = "Disable &triggers";
        public static string OracleDataPopulationOptionsPage_chkRestoreSessionParameters_Properties_Caption = "Restore session p&arameters";
        public static string OracleDataPopulationOptionsPage_chkUseSchemaNamePrefix_Properties_Caption = "G&enerate fully qualified object names";
        public static string OracleDataPopulationOptionsPage_chkUseSqlExtensionCommands_Properties_Caption = "&Use SQL*Plus commands";
        public static string OracleDataPopulationOptionsPage_chkIncludePrintComments_Properties_Caption = "Include &print comments";
        public static string OracleDataPopulationOptionsPage_chkSyncLobsViaFiles_Properties_Caption = "Synchroni&ze LOBs via files";
        public static string OracleDataPopulationOptionsPage_lbDirectoryLob_Text = "Direct&ory:";
        public static string OracleDataPopulationOptionsPage_btNewLobDir_Text = "Ne&w...";
        public static string OracleDataPopulationOptionsPage_lbSharedPathLob_Text = "Shared path:";
        public static string OracleDataPopulationOptionsPage_btBrowseLobPath_Text = "B&rowse...";
        public static string OracleDataPopulationOptionsPage_gbDescription_Text = "Description";
        public static string OracleDataPopulationOptionsPage_lbDescription_Text = "Move the mouse cursor to the option to obtain its detailed description.";
        /// <summary>
        /// The three defaults buttons mark S, D and M. Across the options page, no marked letter
        /// repeats, either among these buttons or in the captions above them.
        /// </summary>
        public static string OracleDataPopulationOptionsPage_btSaveMyDefaults_Text = "&Save As My Defaults";
        public static string OracleDataPopulationOptionsPage_btDevartDefaults_Text = "&Devart Defaults";
        public static string OracleDataPopulationOptionsPage_btMyDefaults_Text = "&My Defaults";
    }

    /// <summary>
    /// Texts of the data generation windows in schema wording (DataGeneratorUiHelper).
    /// </summary>
    public static partial class OracleDataGeneratorSR
    {
        public static string ProgressTitleDescribeSchemas = "Describing schemas...";
        public static string ArrowButtonHint = "Show the schemas";
        /// <summary>
        /// The text starts with --, the SQL line-comment marker, so it can sit in a query editor
        /// without being read as part of the query.
        /// </summary>
        public static string SqlQueryWelcomeMessage = "-- Type a query over the tables of the target schema; its rows give the column's values.";
    }
}
