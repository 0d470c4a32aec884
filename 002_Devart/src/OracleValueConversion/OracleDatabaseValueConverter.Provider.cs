using System;
using System.Globalization;
using Devart.Data.Oracle;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators.Oracle;

namespace OracleValueConversion
{
	/// <summary>
	/// The provider converters the constructor registers besides ConvertToProviderNumber: each
	/// converts as the general converter of the type does, then wraps the result in the Oracle
	/// provider's type. A value already of that provider type is passed through.
	/// </summary>
	internal partial class OracleDatabaseValueConverter
	{
		/// <summary>
		/// Text goes to the provider as a .NET string, cut to the column length like the general
		/// converter does.
		/// </summary>
		private bool ConvertToProviderString(DgColumnType columnType, object value, out object result)
		{
			return ConvertToString(columnType, value, out result);
		}

		private bool ConvertToProviderDate(DgColumnType columnType, object value, out object result)
		{
			return ConvertAndWrap<OracleDate>(columnType, value, ConvertToDate, date => new OracleDate((DateTime)date), out result);
		}

		/// <summary>
		/// A TIMESTAMP WITH TIME ZONE keeps the offset the generator made, or that its text names.
		/// </summary>
		private bool ConvertToProviderTimestamp(DgColumnType columnType, object value, out object result)
		{
			bool zoned = columnType.Name == "TIMESTAMP WITH TIME ZONE";
			DateTime local;
			DateTimeOffset text;
			if (zoned && value is string && DateTime.TryParse((string)value, CultureInfo.CurrentCulture, DateTimeStyles.RoundtripKind, out local)
				&& local.Kind != DateTimeKind.Unspecified && DateTimeOffset.TryParse((string)value, out text))
				value = text;
			if (zoned && value is DateTimeOffset)
			{
				result = new OracleTimeStamp((DateTimeOffset)value);
				return true;
			}
			return ConvertAndWrap<OracleTimeStamp>(columnType, value, ConvertToTimestamp, timestamp => new OracleTimeStamp((DateTime)timestamp), out result);
		}

		private bool ConvertToProviderDayToSecond(DgColumnType columnType, object value, out object result)
		{
			return ConvertAndWrap<OracleIntervalDS>(columnType, value, ConvertToDayToSecondInterval, interval => new OracleIntervalDS((TimeSpan)interval), out result);
		}

		/// <summary>
		/// A YMInterval counts Year * 12 + Month months (its arithmetic keeps the month between 0
		/// and 11), and so does the Oracle interval made from it. Text reads as Oracle reads it:
		/// "-56-10" is minus 56 years 10 months.
		/// </summary>
		private bool ConvertToProviderYearToMonth(DgColumnType columnType, object value, out object result)
		{
			bool negativeText = value is string && ((string)value).TrimStart().StartsWith("-");
			return ConvertAndWrap<OracleIntervalYM>(columnType, value, ConvertToYearToMonthInterval, interval =>
			{
				YMInterval y = (YMInterval)interval;
				return new OracleIntervalYM(y.Year, negativeText ? -y.Month : y.Month);
			}, out result);
		}

		/// <summary>
		/// Passes a value already of the provider type <typeparamref name="T"/> through; converts
		/// any other value with the general converter and wraps the result in the provider type.
		/// </summary>
		private static bool ConvertAndWrap<T>(DgColumnType columnType, object value, ConvertValueDelegate convert, Func<object, object> wrap, out object result)
		{
			if (value is T)
			{
				result = value;
				return true;
			}

			object converted;
			result = convert(columnType, value, out converted) ? wrap(converted) : null;
			return result != null;
		}
	}
}
