/*
 * Converts incoming values into the form an Oracle column expects, looked up by the column type's
 * exact name. The constructor fills two maps of delegates. valueConverters yields plain .NET
 * values such as decimal, float, string, DateTime, TimeSpan and byte arrays. providerConverters is
 * tried first by ConvertToProdiderType, which falls back to the plain map for a type name it
 * lacks. Both public methods return null and DBNull unchanged, and report an unregistered type
 * name as false. They also turn cast, format and overflow exceptions from a converter into false.
 * Date text that the current culture cannot parse is retried with a fixed list of cultures.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Devart;
using Devart.Data.Oracle;
using Devart.SytaTor.Compare.Cache;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.Shell;

namespace OracleValueConversion
{
	internal partial class OracleDatabaseValueConverter : IDgDatabaseValueConverter
	{
		/// <summary>
		/// Keys use the default case-sensitive comparer, so "number" finds no converter.
		/// </summary>
		private Dictionary<string, ConvertValueDelegate> valueConverters;
		/// <summary>
		/// BINARY_FLOAT, BINARY_DOUBLE, BLOB, RAW and LONG RAW have no entry here, so
		/// ConvertToProdiderType uses their plain converters.
		/// </summary>
		private Dictionary<string, ConvertValueDelegate> providerConverters;
		/// <summary>
		/// ConvertToBinary asks this helper whether a column is a BLOB, which decides whether bytes
		/// are truncated.
		/// </summary>
		private IIocDependency<IDgColumnTypeHelper> columnTypeHelper;

		public OracleDatabaseValueConverter(IIocContainer container)
		{
			columnTypeHelper = container.CreateDependency<IDgColumnTypeHelper>();
			valueConverters = new Dictionary<string, ConvertValueDelegate>();
			providerConverters = new Dictionary<string, ConvertValueDelegate>();
			// Dictionary.Add throws on a repeated key, so each type name can be registered only
			// once per map.
			valueConverters.Add("NUMBER", new ConvertValueDelegate(ConvertToDecimal));
			valueConverters.Add("FLOAT", new ConvertValueDelegate(ConvertToDecimal));
			valueConverters.Add("BINARY_FLOAT", new ConvertValueDelegate(ConvertToFloat));
			valueConverters.Add("BINARY_DOUBLE", new ConvertValueDelegate(ConvertToDouble));
			valueConverters.Add("NVARCHAR2", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("NCHAR", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("VARCHAR", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("VARCHAR2", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("CHAR", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("CLOB", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("NCLOB", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("LONG", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("XMLTYPE", new ConvertValueDelegate(ConvertToString));
			valueConverters.Add("DATE", new ConvertValueDelegate(ConvertToDate));
			valueConverters.Add("TIMESTAMP", new ConvertValueDelegate(ConvertToTimestamp));
			valueConverters.Add("TIMESTAMP WITH LOCAL TIME ZONE", new ConvertValueDelegate(ConvertToTimestamp));
			valueConverters.Add("TIMESTAMP WITH TIME ZONE", new ConvertValueDelegate(ConvertToTimestamp));
			valueConverters.Add("INTERVAL DAY TO SECOND", new ConvertValueDelegate(ConvertToDayToSecondInterval));
			valueConverters.Add("INTERVAL YEAR TO MONTH", new ConvertValueDelegate(ConvertToYearToMonthInterval));
			valueConverters.Add("BLOB", new ConvertValueDelegate(ConvertToBinary));
			valueConverters.Add("RAW", new ConvertValueDelegate(ConvertToBinary));
			valueConverters.Add("LONG RAW", new ConvertValueDelegate(ConvertToBinary));
			providerConverters.Add("NUMBER", new ConvertValueDelegate(ConvertToProviderNumber));
			providerConverters.Add("FLOAT", new ConvertValueDelegate(ConvertToProviderNumber));
			providerConverters.Add("NVARCHAR2", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("NCHAR", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("VARCHAR", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("VARCHAR2", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("CHAR", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("CLOB", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("NCLOB", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("LONG", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("XMLTYPE", new ConvertValueDelegate(ConvertToProviderString));
			providerConverters.Add("DATE", new ConvertValueDelegate(ConvertToProviderDate));
			providerConverters.Add("TIMESTAMP", new ConvertValueDelegate(ConvertToProviderTimestamp));
			providerConverters.Add("TIMESTAMP WITH LOCAL TIME ZONE", new ConvertValueDelegate(ConvertToProviderTimestamp));
			providerConverters.Add("TIMESTAMP WITH TIME ZONE", new ConvertValueDelegate(ConvertToProviderTimestamp));
			providerConverters.Add("INTERVAL DAY TO SECOND", new ConvertValueDelegate(ConvertToProviderDayToSecond));
			providerConverters.Add("INTERVAL YEAR TO MONTH", new ConvertValueDelegate(ConvertToProviderYearToMonth));
		}

		public bool ConvertToProdiderType(DgColumnType columnType, object value, out object result)
		{
			Guard.ArgumentNotNull(columnType, "columnType");
			// Empty cells need no converter: they come back as they are and count as success.
			if (ReferenceEquals(value, null) || System.Convert.IsDBNull(value))
			{
				result = value;
				return true;
			}

			ConvertValueDelegate converter;
			// The provider map wins, and the plain map is only a fallback.
			if (!providerConverters.TryGetValue(columnType.Name, out converter))
			{
				if (!valueConverters.TryGetValue(columnType.Name, out converter))
				{
					result = null;
					return false;
				}
			}

			bool converted;
			// Only these three exception types become a false result; any other exception reaches
			// the caller.
			try
			{
				converted = converter(columnType, value, out result);
			}
			catch (InvalidCastException)
			{
				result = null;
				converted = false;
			}
			catch (FormatException)
			{
				result = null;
				converted = false;
			}
			catch (OverflowException)
			{
				result = null;
				converted = false;
			}

			return converted;
		}

		public bool Convert(DgColumnType columnType, object value, out object result)
		{
			Guard.ArgumentNotNull(columnType, "columnType");
			if (ReferenceEquals(value, null) || System.Convert.IsDBNull(value))
			{
				result = value;
				return true;
			}

			ConvertValueDelegate converter;
			// Only the plain map is consulted here.
			if (!valueConverters.TryGetValue(columnType.Name, out converter))
			{
				result = null;
				return false;
			}

			bool converted;
			try
			{
				converted = converter(columnType, value, out result);
			}
			catch (InvalidCastException)
			{
				result = null;
				converted = false;
			}
			catch (FormatException)
			{
				result = null;
				converted = false;
			}
			catch (OverflowException)
			{
				result = null;
				converted = false;
			}

			return converted;
		}

		private bool ConvertToProviderNumber(DgColumnType columnType, object value, out object result)
		{
			// An existing OracleNumber passes through. Anything else is read as a decimal first,
			// and that step's exceptions reach the caller's catch blocks.
			if (value is OracleNumber)
			{
				result = value;
				return true;
			}

			object decimalValue;
			if (!ConvertToDecimal(columnType, value, out decimalValue))
			{
				result = null;
				return false;
			}

			result = new OracleNumber((decimal)decimalValue);
			return true;
		}

		private bool ConvertToDecimal(DgColumnType columnType, object value, out object result)
		{
			if (value is decimal)
			{
				result = value;
				return true;
			}

			string s = value as string;
			// Non-strings and empty text go to Convert.ChangeType. An int 5 becomes 5m, while ""
			// throws FormatException, which the public methods turn into false.
			if (string.IsNullOrEmpty(s))
			{
				result = System.Convert.ChangeType(value, typeof(decimal));
				return true;
			}

			decimal g;
			// Text with a dot is tried in the invariant culture first, so "1.5" reads as 1.5 where
			// the current culture uses a comma. Otherwise, or if that parse fails, the current
			// culture parses the text.
			if (s.Contains(".") && decimal.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out g))
			{
				result = g;
				return true;
			}

			if (decimal.TryParse(s, out g))
			{
				result = g;
				return true;
			}

			result = null;
			return false;
		}

		private bool ConvertToFloat(DgColumnType columnType, object value, out object result)
		{
			if (value is float)
			{
				result = value;
				return true;
			}

			string s = value as string;
			// Same order as ConvertToDecimal, for BINARY_FLOAT.
			if (string.IsNullOrEmpty(s))
			{
				result = System.Convert.ChangeType(value, typeof(float));
				return true;
			}

			float g;
			if (s.Contains(".") && float.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out g))
			{
				result = g;
				return true;
			}

			if (float.TryParse(s, out g))
			{
				result = g;
				return true;
			}

			result = null;
			return false;
		}

		private bool ConvertToDouble(DgColumnType columnType, object value, out object result)
		{
			if (value is double)
			{
				result = value;
				return true;
			}

			string s = value as string;
			// Same order as ConvertToDecimal, for BINARY_DOUBLE.
			if (string.IsNullOrEmpty(s))
			{
				result = System.Convert.ChangeType(value, typeof(double));
				return true;
			}

			double g;
			if (s.Contains(".") && double.TryParse(s, NumberStyles.Any, CultureInfo.InvariantCulture, out g))
			{
				result = g;
				return true;
			}

			if (double.TryParse(s, out g))
			{
				result = g;
				return true;
			}

			result = null;
			return false;
		}

		private bool ConvertToString(DgColumnType columnType, object value, out object result)
		{
			string s = value as string;
			if (s == null)
			{
				s = value == null ? string.Empty : value.ToString();
			}

			// A positive column length cuts the text: with Length 3, "abcdef" becomes "abc". A
			// length of 0 or less keeps the text whole.
			if (columnType.Length > 0 && s.Length > columnType.Length)
			{
				s = s.Substring(0, columnType.Length);
			}

			result = s;
			return true;
		}

		private bool ConvertToBinary(DgColumnType columnType, object value, out object result)
		{
			if (value is byte[])
			{
				result = value;
				return true;
			}

			// Byte arrays and blob streams pass through without any length check.
			if (value is IBlobStream)
			{
				result = value;
				return true;
			}

			// Any other value is read through its text as hex.
			byte[] bytes = HexStringToBytes(value.ToString());
			// Only non-BLOB columns are cut to columnType.Length bytes. For a RAW(2) column,
			// "0x0A0B0C" becomes the two bytes 0A and 0B.
			if (bytes.Length > columnType.Length && !columnTypeHelper.Value.IsBlob(columnType))
			{
				byte[] truncated = new byte[columnType.Length];
				Array.Copy(bytes, truncated, truncated.Length);
				result = truncated;
			}
			else
			{
				result = bytes;
			}

			return true;
		}

		private bool ConvertToDate(DgColumnType columnType, object value, out object result)
		{
			if (value is DateTime)
			{
				result = value;
				return true;
			}

			string s = value as string;
			if (string.IsNullOrEmpty(s))
			{
				result = System.Convert.ChangeType(value, typeof(DateTime));
				return true;
			}

			DateTime g;
			// The current culture is tried first, then each entry of ParseCultures in order. The
			// first culture that parses decides how ambiguous day/month text is read.
			if (DateTime.TryParse(s, out g))
			{
				result = g;
				return true;
			}

			if (TryParseDateTimeWithCultures(s, out g))
			{
				result = g;
				return true;
			}

			result = null;
			return false;
		}

		private bool ConvertToDayToSecondInterval(DgColumnType columnType, object value, out object result)
		{
			if (value is TimeSpan)
			{
				result = value;
				return true;
			}

			string s = value as string;
			TimeSpan t;
			// Only a TimeSpan, or text that TimeSpan.TryParse accepts, succeeds, for example
			// "1.02:03:04" for one day and two hours. Empty text or other types give false, not an
			// exception.
			if (!string.IsNullOrEmpty(s) && TimeSpan.TryParse(s, out t))
			{
				result = t;
				return true;
			}

			result = null;
			return false;
		}

		private bool ConvertToYearToMonthInterval(DgColumnType columnType, object value, out object result)
		{
			YMInterval y = value as YMInterval;
			if (y != null)
			{
				result = y;
				return true;
			}

			string s = value as string;
			// Only a YMInterval, or text YMInterval.TryParse accepts, succeeds.
			if (!string.IsNullOrEmpty(s) && YMInterval.TryParse(s, out y))
			{
				result = y;
				return true;
			}

			result = null;
			return false;
		}

		private bool ConvertToTimestamp(DgColumnType columnType, object value, out object result)
		{
			if (value is DateTime)
			{
				result = value;
				return true;
			}

			if (value is DateTimeOffset)
			{
				DateTimeOffset t = (DateTimeOffset)value;
				// UtcDateTime plus Offset keeps the clock time as written, with Kind Utc: 10:00
				// +02:00 gives 08:00 + 2h = 10:00, and the offset is dropped.
				result = t.UtcDateTime + t.Offset;
				return true;
			}

			string s = value as string;
			if (!string.IsNullOrEmpty(s))
			{
				DateTimeOffset t;
				// Offset-aware parses come before plain DateTime parses, in both cases with the
				// current culture before the culture list.
				if (DateTimeOffset.TryParse(s, out t))
				{
					result = t.UtcDateTime + t.Offset;
					return true;
				}

				if (TryParseDateTimeOffsetWithCultures(s, out t))
				{
					result = t.UtcDateTime + t.Offset;
					return true;
				}

				DateTime y;
				if (DateTime.TryParse(s, out y))
				{
					result = y;
					return true;
				}

				if (TryParseDateTimeWithCultures(s, out y))
				{
					result = y;
					return true;
				}
			}

			result = null;
			return false;
		}

		private bool TryParseDateTimeWithCultures(string text, out DateTime result)
		{
			// If no culture parses the text, result is left at DateTime.MinValue.
			result = DateTime.MinValue;
			foreach (CultureInfo culture in ParseCultures)
			{
				if (DateTime.TryParse(text, culture, DateTimeStyles.None, out result))
					return true;
			}

			return false;
		}

		private bool TryParseDateTimeOffsetWithCultures(string text, out DateTimeOffset result)
		{
			// If no culture parses the text, result is left at DateTimeOffset.MinValue.
			result = DateTimeOffset.MinValue;
			foreach (CultureInfo culture in ParseCultures)
			{
				if (DateTimeOffset.TryParse(text, culture, DateTimeStyles.None, out result))
					return true;
			}

			return false;
		}

		private byte[] HexStringToBytes(string hex) {
			// Empty text gives an empty array. Only a lowercase "0x" prefix is stripped, so "0X12"
			// fails the hex check.
			if (string.IsNullOrEmpty(hex))
				return new byte[0];
			if (hex.StartsWith("0x"))
				hex = hex.Remove(0, 2);
			if (IsHexString(hex))
			{
				// Even indexes start each pair, so "0a0b" is split into "0a" and "0b" and each
				// pair becomes one byte.
				return Enumerable.Range(0, hex.Length).Where(x => x % 2 == 0).Select(x => System.Convert.ToByte(hex.Substring(x, 2), 16)).ToArray();
			}

			// Text that is not even-length hex, such as "ABC", is stored as its ASCII bytes.
			return Encoding.ASCII.GetBytes(hex);
		}

		private bool IsHexString(string text) {
			// Odd length is rejected at once, because hex digits pair up into bytes.
			if (text.Count() % 2 != 0)
				return false;
			foreach (char ch in text)
			{
				if (!(ch >= '0' && ch <= '9' || ch >= 'a' && ch <= 'f' || ch >= 'A' && ch <= 'F'))
					return false;
			}

			return true;
		}

		/// <summary>
		/// Built once for the type; the order sets which culture wins when text parses in more than
		/// one.
		/// </summary>
		private static CultureInfo[] ParseCultures = new CultureInfo[] {
			new CultureInfo("uk-UA"),
			new CultureInfo("en"),
			new CultureInfo("en-CA"),
			new CultureInfo("en-AU"),
			new CultureInfo("ar-SA"),
			new CultureInfo("nl"),
			new CultureInfo("zh-CN"),
			new CultureInfo("he-IL"),
			new CultureInfo("tr-TR"),
			new CultureInfo("ja"),
			// Dari ("prs") is unknown to mono; Persian is its nearest culture there.
			new CultureInfo("fa"),
			new CultureInfo("es-AR")
		};

		/// <summary>
		/// Shared shape of every converter in both maps: the return value says whether conversion
		/// worked, and result holds the converted value.
		/// </summary>
		private delegate bool ConvertValueDelegate(DgColumnType columnType, object value, out object result);
	}
}
