/*
 * Display texts of the two Oracle interval options views, which read them when they build their
 * controls. They are plain static fields rather than constants, so each can be replaced at run
 * time.
 */
namespace Devart.SytaTor.Oracle
{
    /// <summary>
    /// Texts of the Oracle module's controls; this part holds those of the interval options views.
    /// </summary>
    public static partial class OracleDataGeneratorRes
    {
        /// <summary>
        /// A label shows the &lt;b&gt; tags as bold only when its AllowHtmlString is set. The &amp;
        /// marks the next letter as the control's access key.
        /// </summary>
        public static string DSIntervalGeneratorView_lbMaxValue1_Text = "<b>Ma&x</b>:";
        public static string DSIntervalGeneratorView_lbMinValue1_Text = "<b>M&in</b>:";
        public static string DSIntervalGeneratorView_lbDay_Text = "Day";
        public static string DSIntervalGeneratorView_chkDateRandom_Properties_Caption = "R&andom";
        public static string DSIntervalGeneratorView_lbTime_Text = "Time";
        public static string DSIntervalGeneratorView_chkTimeRandom_Properties_Caption = "Ra&ndom";
        public static string DSIntervalGeneratorView_lbMaxValue2_Text = "<b>Ma&x</b>:";
        public static string DSIntervalGeneratorView_lbMinValue2_Text = "<b>M&in</b>:";
        public static string DSIntervalGeneratorView_lbFraction_Text = "Fraction";
        public static string DSIntervalGeneratorView_chkFractionRandom_Properties_Caption = "Rand&om";
        public static string YMIntervalGeneratorView_lbMin_Text = "<b>M&in</b>:";
        public static string YMIntervalGeneratorView_lbMax_Text = "<b>Ma&x</b>:";
        public static string YMIntervalGeneratorView_lbYear_Text = "Years";
        public static string YMIntervalGeneratorView_lbMonth_Text = "Months";
        /// <summary>
        /// The two Random captions mark different letters (a and n), so each box in the same view
        /// gets its own access key.
        /// </summary>
        public static string YMIntervalGeneratorView_chkYearRandom_Caption = "R&andom";
        public static string YMIntervalGeneratorView_chkMonthRandom_Caption = "Ra&ndom";
    }
}
