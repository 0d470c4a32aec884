using System;
using System.Runtime.CompilerServices;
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
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ConvertToProviderString(DgColumnType columnType, object value, out object result)
		{
			return ConvertToString(columnType, value, out result);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ConvertToProviderDate(DgColumnType columnType, object value, out object result)
		{
			if (value is OracleDate)
			{
				result = value;
				return true;
			}

			object date;
			result = ConvertToDate(columnType, value, out date) ? (object)new OracleDate((DateTime)date) : null;
			return result != null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ConvertToProviderTimestamp(DgColumnType columnType, object value, out object result)
		{
			if (value is OracleTimeStamp)
			{
				result = value;
				return true;
			}

			object timestamp;
			result = ConvertToTimestamp(columnType, value, out timestamp) ? (object)new OracleTimeStamp((DateTime)timestamp) : null;
			return result != null;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ConvertToProviderDayToSecond(DgColumnType columnType, object value, out object result)
		{
			if (value is OracleIntervalDS)
			{
				result = value;
				return true;
			}

			object interval;
			result = ConvertToDayToSecondInterval(columnType, value, out interval) ? (object)new OracleIntervalDS((TimeSpan)interval) : null;
			return result != null;
		}

		/// <summary>
		/// A YMInterval counts Year * 12 + Month months (its arithmetic keeps the month between 0
		/// and 11), and so does the Oracle interval made from it.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private bool ConvertToProviderYearToMonth(DgColumnType columnType, object value, out object result)
		{
			if (value is OracleIntervalYM)
			{
				result = value;
				return true;
			}

			object interval;
			if (!ConvertToYearToMonthInterval(columnType, value, out interval))
			{
				result = null;
				return false;
			}

			YMInterval y = (YMInterval)interval;
			result = new OracleIntervalYM(y.Year, y.Month);
			return true;
		}
	}
}
