namespace Devart.SytaTor.Oracle
{
    /// <summary>
    /// Texts of the Oracle module's controls; this part holds those of the NUMBER options view.
    /// </summary>
    public static partial class OracleDataGeneratorRes
    {
        public static string OracleNumericGeneratorView_lbMin_Text = "<b>&Min</b>:";
        public static string OracleNumericGeneratorView_lbMax_Text = "<b>Ma&x</b>:";
        public static string OracleNumericGeneratorView_lbValue_Text = "Value";
        public static string OracleNumericGeneratorView_lbResult_Text = "Result";
    }
}
