/*
 * Lets the user edit a numeric generator's minimum and maximum in two spin editors, showing next
 * to each the value as it would look with the column's scale. OnReady must run after ViewModel is
 * set: it copies the allowed bounds and current values into the editors while loadingData is
 * raised, then shows the layout. After that, each edit writes straight back to ViewModel and
 * refreshes the matching result label through PrepareResult.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.Oracle;
using Devart.Shell.Controls;
using DevExpress.XtraEditors;
using Devart.SytaTor.DataGeneration.Views;
using NumericPrecisionHelpers;

namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
	public partial class OracleNumericGeneratorView : ScalableControl, IGeneratorOptionsView
	{
		/// <summary>
		/// Set only while OnReady fills the editors, so the ValueChanged handlers do not write
		/// those loaded values back into ViewModel.
		/// </summary>
		private bool loadingData;

		public GeneratorOptionsViewModel ViewModel { get; set; }

		public OracleNumericGeneratorView()
		{
			InitializeComponent();
			LocalizeComponent();
		}

		public void OnReady()
		{
			loadingData = true;

			seMaxValue.Properties.MaxValue = seMinValue.Properties.MaxValue = Convert.ToDecimal(ViewModel.MaxAllowedValue);
			seMaxValue.Properties.MinValue = seMinValue.Properties.MinValue = Convert.ToDecimal(ViewModel.MinAllowedValue);
			// Limits typed length to the longer bound's text; bounds -999 and 999 give 4.
			seMaxValue.Properties.MaxLength = seMinValue.Properties.MaxLength = Math.Max(
				seMaxValue.Properties.MaxValue.ToString().Length, seMaxValue.Properties.MinValue.ToString().Length);

			seMinValue.Value = Convert.ToDecimal(ViewModel.MinValue);
			lbMinResult.Text = PrepareResult(seMinValue.Value);

			seMaxValue.Value = Convert.ToDecimal(ViewModel.MaxValue);
			lbMaxResult.Text = PrepareResult(seMaxValue.Value);

			loadingData = false;
			tlpLayoutPanel.Visible = true;
		}

		private string PrepareResult(decimal value)
		{

			var precisionScaleOptions = ViewModel.GeneratorOptions as IPrecisionScaleOptions;
			// Options with precision and scale use the helper's column scaling when their scale is
			// 0 but the column's is not, or when their scale equals their precision.
			if (precisionScaleOptions != null
				&& ((ViewModel.ColumnType.Scale.HasValue
						&& precisionScaleOptions.Scale == 0
						&& ViewModel.ColumnType.Scale.Value != 0)
					|| precisionScaleOptions.Scale == precisionScaleOptions.Precision))
			{
				return PrecisionScaleHelper.ApplyColumnScale(value, ViewModel.ColumnType).ToString();
			}

			// Zero is returned as is; the step below would turn it into 1.99.
			if (value == 0)
			{
				return "0";
			}

			if (ViewModel.ColumnType.Scale == null || ViewModel.ColumnType.Scale == 0)
			{
				return value.ToString();
			}

			// For -1 the corrected value is 0, which prints without a sign, so the minus is
			// written into the format.
			string format = value == -1 ? "-{0}.{1}" : "{0}.{1}";

			// Steps one toward zero and then appends Scale nines: with scale 2, 5 becomes 4.99 and
			// -3 becomes -2.99.
			decimal correction = value > 0 ? --value : ++value;

			return string.Format(format, correction.ToString(), string.Concat(Enumerable.Repeat("9", (int) ViewModel.ColumnType.Scale)));
		}

		private void OnMinValueChanged(object sender, EventArgs e)
		{
			if (loadingData)
			{
				return;
			}

			ViewModel.MinValue = seMinValue.Value;
			lbMinResult.Text = PrepareResult(seMinValue.Value);
		}

		private void OnMaxValueChanged(object sender, EventArgs e)
		{
			if (loadingData)
			{
				return;
			}

			ViewModel.MaxValue = seMaxValue.Value;
			lbMaxResult.Text = PrepareResult(seMaxValue.Value);
		}

		private void LocalizeComponent()
		{
			lbMin.Text = OracleDataGeneratorRes.OracleNumericGeneratorView_lbMin_Text;
			lbMax.Text = OracleDataGeneratorRes.OracleNumericGeneratorView_lbMax_Text;
			lbValue.Text = OracleDataGeneratorRes.OracleNumericGeneratorView_lbValue_Text;
			lbResult.Text = OracleDataGeneratorRes.OracleNumericGeneratorView_lbResult_Text;
		}
	}
}
