using System;
using Devart.Data.Oracle;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators.Oracle;

namespace OraclePreviewConversion
{
	/// <summary>
	/// Formats INTERVAL DAY TO SECOND values for preview, adding a leading minus for negative
	/// intervals because the custom format has no sign, and INTERVAL YEAR TO MONTH values as they
	/// are stored.
	/// </summary>
	internal class IntervalPreviewValueConverter : BasePreviewValueConverter
	{
		private string negativeIntervalFormat = "\\-dd\\.hh\\:mm\\:ss\\.fff";

		protected override object PrepareNotNullValue(string typeName, object value)
		{
			if (typeName == "INTERVAL DAY TO SECOND" && value is TimeSpan)
			{
				TimeSpan interval = (TimeSpan)value;
				// A custom TimeSpan format prints the magnitude only, so the sign must come from
				// the chosen format.
				return interval.ToString(interval < TimeSpan.Zero ? negativeIntervalFormat : "dd\\.hh\\:mm\\:ss\\.fff");
			}

			// One sign for the whole interval, as Oracle keeps it: (-21, -2) shows as -21-02.
			YMInterval yearToMonth = value as YMInterval;
			if (typeName == "INTERVAL YEAR TO MONTH" && yearToMonth != null)
				return new OracleIntervalYM(yearToMonth.Year, yearToMonth.Month).ToString();

			return base.PrepareNotNullValue(typeName, value);
		}
	}
}
