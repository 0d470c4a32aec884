/*
 * Supplies Oracle-specific default constants for the constant generator. It picks a typed sample
 * value from the column's Oracle type name, and defers to the base options when no column type is
 * set or the name is not recognized. Assign runs the base assignment first and then turns off
 * empty-string support, so any value the base set for that flag is overridden.
 */
using System;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Serializables;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
	[Serializable]
	public class OracleConstantGeneratorOptions : ConstantGeneratorOptions
	{
		public OracleConstantGeneratorOptions()
		{
		}
		public OracleConstantGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
		}

		protected override object GetDefaultUserDefinedConstant()
		{
			if (ColumnType == null)
				return string.Empty;

			switch (ColumnType.Name)
			{
				// NUMBER and FLOAT get a decimal zero, while BINARY_FLOAT and BINARY_DOUBLE get a
				// double zero, so the constant's runtime type follows the Oracle numeric family.
				case "NUMBER":
				case "FLOAT":
					return 0.0m;
				case "BINARY_FLOAT":
				case "BINARY_DOUBLE":
					return 0.0d;
				case "CLOB":
				case "NCLOB":
				case "LONG":
				case "CHAR":
				case "NCHAR":
				case "VARCHAR":
				case "VARCHAR2":
				case "NVARCHAR2":
					return "a";
				case "DATE":
				case "TIMESTAMP":
				case "TIMESTAMP WITH LOCAL TIME ZONE":
					return new DateTime(2015, 12, 31, 23, 59, 59);
				case "TIMESTAMP WITH TIME ZONE":
					return new DateTimeOffset(new DateTime(2015, 12, 31, 23, 59, 59), new TimeSpan(1, 30, 0));
				// Both interval types are returned as strings here, unlike the weighted-list
				// defaults, which use TimeSpan and YMInterval objects.
				case "INTERVAL DAY TO SECOND":
					return "0.00:00:01";
				case "INTERVAL YEAR TO MONTH":
					return "+1-1";
				case "RAW":
				case "LONG RAW":
				case "BLOB":
					return "0x01";
				case "XMLTYPE":
					return "<string>value</string>";
				default:
					return base.GetDefaultUserDefinedConstant();
			}

		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			IsEmptyStringSupported = false;
		}
	}
}
