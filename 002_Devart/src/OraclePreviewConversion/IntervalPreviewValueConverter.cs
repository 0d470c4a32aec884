using System;
using System.Runtime.CompilerServices;
using Devart.SytaTor.DataGeneration;

#pragma warning disable 436
#pragma warning disable 108
namespace OraclePreviewConversion
{
	/// <summary>
	/// Formats INTERVAL DAY TO SECOND values for preview, adding a leading minus for negative
	/// intervals because the custom format has no sign.
	/// </summary>
	internal class IntervalPreviewValueConverter : BasePreviewValueConverter
	{
		private string negativeIntervalFormat = "\\-dd\\.hh\\:mm\\:ss\\.fff";

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override object PrepareNotNullValue(string typeName, object value)
		{
			if (typeName == "INTERVAL DAY TO SECOND")
			{
				TimeSpan interval = (TimeSpan)value;
				// A custom TimeSpan format prints the magnitude only, so the sign must come from
				// the chosen format.
				return interval.ToString(interval < TimeSpan.Zero ? negativeIntervalFormat : "dd\\.hh\\:mm\\:ss\\.fff");
			}

			return base.PrepareNotNullValue(typeName, value);
		}
	}
}
