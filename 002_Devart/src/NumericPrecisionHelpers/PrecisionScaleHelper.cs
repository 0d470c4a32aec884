/*
 * Works out the precision and scale that numeric generation should use for an Oracle column, and
 * scales generated decimals to match. It caps precision at 26 and scale at 28. Where the declared
 * type does not fit inside those caps, it narrows the effective precision.
 */
using System;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Options;

namespace NumericPrecisionHelpers
{
	internal class PrecisionScaleHelper
	{
		static internal void GetColumnPrecisionAndScale(DgColumnType columnType, out int precision, out int scale, out int effectivePrecision)
		{
			int overflow;
			switch (columnType.Name)
			{
				case "BINARY_FLOAT":
					scale = 2;
					effectivePrecision = precision = 7;
					return;
				case "BINARY_DOUBLE":
					scale = 3;
					effectivePrecision = precision = 12;
					return;
				default:
					break;
			}

			scale = columnType.Scale.GetValueOrDefault(0);
			precision = columnType.Precision.GetValueOrDefault(0);
			int scaleOverPrecision = scale - precision;
			// scaleOverPrecision was taken before this cap, so the scale-over-28 branch still sees
			// the declared gap.
			if (precision > 26)
			{
				precision = 26;
			}

			effectivePrecision = precision;
			overflow = 0;
			// Negative scale adds integer digits: with precision 24 and scale -5, overflow is 26 -
			// 29 = -3, so effectivePrecision becomes 21.
			if (scale < 0)
			{
				overflow = 26 - (precision - scale);
			}
			else if (scale > 28)
			{
				scale = 28;
				overflow = 28 - (precision + scaleOverPrecision);
			}

			if (overflow < 0)
			{
				effectivePrecision += overflow;
			}
		}

		static internal void GetDefaultPrecisionAndScale(DgColumnType columnType, out int precision, out int scale)
		{
			int effectivePrecision;
			GetColumnPrecisionAndScale(columnType, out precision, out scale, out effectivePrecision);
			precision = effectivePrecision;
			if (precision == 0 && scale == 0)
			{
				precision = NumericGeneratorOptions.DefaultPrecision;
			}
			else
			{
				// A scale that is not below the precision, or a negative scale, is reset to 0.
				if ((precision <= scale && scale > 0) || scale < 0)
				{
					scale = 0;
				}
			}
		}

		static internal decimal ApplyColumnScale(decimal value, DgColumnType columnType)
		{
			return ApplyNativeScale(value, columnType.Precision, columnType.Scale);
		}

		static internal decimal ApplyNativeScale(decimal value, int? nativePrecision, int? nativeScale)
		{
			decimal result = value;
			if (!nativeScale.HasValue || nativeScale == 0)
				return result;
			int precision = nativePrecision ?? NumericGeneratorOptions.DefaultPrecision;
			int writePrecision = precision;
			int scaleFromLoader = Math.Abs((int)nativeScale);
			if (writePrecision > 26)
			{
				writePrecision = 26;
			}

			int writeScale = scaleFromLoader;
			if (writeScale > 28)
			{
				writeScale = 28;
			}

			// Only a positive scale below the precision leaves the value unchanged. For
			// NUMBER(3,5), 123 is divided by 10^5 to give 0.00123.
			if (writePrecision > writeScale && nativeScale > 0)
			{
				return result;
			}

			decimal divisor = (decimal)Math.Pow(10, writeScale);
			if (nativeScale < 0)
			{
				// A negative scale multiplies instead: with scale -2, 5 becomes 500.
				result *= divisor;
			}
			else if (writeScale == scaleFromLoader)
			{
				result /= divisor;
			}
			else
			{
				// The scale was capped, so the digits are cut first. With precision 5 and scale
				// 30, lengthSafe is 28 - 25 = 3, and 12345 becomes 123 before it is divided by
				// 10^28. A minus sign takes one more character.
				int lengthSafe = writeScale - (scaleFromLoader - precision);
				string numStr = result.ToString();
				if (result < 0)
				{
					lengthSafe++;
				}

				if (numStr.Length > lengthSafe)
				{
					numStr = numStr.Substring(0, lengthSafe);
					result = Convert.ToDecimal(numStr);
				}

				result /= divisor;
			}

			return result;
		}
	}
}
