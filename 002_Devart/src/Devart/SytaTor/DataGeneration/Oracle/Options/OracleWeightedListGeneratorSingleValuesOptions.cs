/*
 * Builds Oracle-specific default entries for a weighted list generator that picks single values.
 * Each recognized Oracle type name maps to a few typed sample values with weights, and an
 * unrecognized name yields an empty list. String and binary samples come from two shared helper
 * methods. CLOB, NCLOB and LONG columns ask a type helper resolved from the container to choose
 * between those two helpers. Assign, as in the other Oracle options, calls the base first and then
 * disables empty strings.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Serializables;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
	[Serializable]
	public class OracleWeightedListGeneratorSingleValuesOptions : WeightedListGeneratorSingleValuesOptions
	{
		public OracleWeightedListGeneratorSingleValuesOptions()
		{
		}
		public OracleWeightedListGeneratorSingleValuesOptions(IIocContainer container)
			: base(container)
		{
		}

		public OracleWeightedListGeneratorSingleValuesOptions(DgColumn column, DgSettings settings)
			: base(column, settings)
		{
		}

		public override void Assign(DgColumn column, DgSettings settings)
		{
			base.Assign(column, settings);
			IsEmptyStringSupported = false;
		}

		protected override IEnumerable<WeightedListItem> GetWeightedListSingleValuesDefaults(DgColumnType dbColumnType)
		{
			// A capacity of 3 fits most branches; the year-to-month branch adds four items, and
			// the list grows to hold them.
			List<WeightedListItem> values = new List<WeightedListItem>(3);
			switch (dbColumnType.Name)
			{
				case "NUMBER":
					decimal value1 = 11;
					decimal value2 = 22;
					decimal value3 = 33;

					// Without a precision the values stay 11, 22 and 33, and a missing scale
					// counts as 0. With precision equal to scale, as in NUMBER(3,3), the values
					// are 0.1, 0.2 and 0.3. With exactly one integer digit, as in NUMBER(3,2),
					// they are 1, 2 and 3. Any other combination, such as NUMBER(5,2), keeps 11,
					// 22 and 33.
					if (dbColumnType.Precision.HasValue)
					{
						int scale = dbColumnType.Scale.HasValue ? dbColumnType.Scale.Value : 0;
						if (dbColumnType.Precision.Value == scale)
						{
							value1 = 0.1m;
							value2 = 0.2m;
							value3 = 0.3m;
						}
						else if (dbColumnType.Precision.Value > scale && scale > 0)
						{
							if (dbColumnType.Precision.Value - scale == 1)
							{
								value1 = 1;
								value2 = 2;
								value3 = 3;
							}
						}
					}

					// Most types use this same 25, 15, 10 weight pattern across three values.
					values.Add(new WeightedListItem(value1, 25));
					values.Add(new WeightedListItem(value2, 15));
					values.Add(new WeightedListItem(value3, 10));
					break;

				case "FLOAT":
					values.Add(new WeightedListItem(1m, 25));
					values.Add(new WeightedListItem(2m, 15));
					values.Add(new WeightedListItem(3m, 10));
					break;

				case "BINARY_FLOAT":
					values.Add(new WeightedListItem(11f, 25));
					values.Add(new WeightedListItem(22f, 15));
					values.Add(new WeightedListItem(33f, 10));
					break;

				case "BINARY_DOUBLE":
					values.Add(new WeightedListItem(11d, 25));
					values.Add(new WeightedListItem(22d, 15));
					values.Add(new WeightedListItem(33d, 10));
					break;

				case "CLOB":
				case "NCLOB":
				case "LONG":
					// Resolving the helper goes through Container, so this branch depends on the
					// options having a container. The helper's IsBinary answer decides whether
					// byte arrays or strings are used for the same type name.
					if (Container.Resolve<IDgColumnTypeHelper>().IsBinary(dbColumnType))
						FillBinaryValues(values);
					else
						FillStringValues(values);
					break;

				case "CHAR":
				case "NCHAR":
				case "VARCHAR":
				case "VARCHAR2":
				case "NVARCHAR2":
					FillStringValues(values);
					break;

				case "DATE":
				case "TIMESTAMP":
				case "TIMESTAMP WITH LOCAL TIME ZONE":
					values.Add(new WeightedListItem(new DateTime(1970, 1, 1, 0, 0, 1), 25));
					values.Add(new WeightedListItem(new DateTime(2007, 7, 7, 7, 7, 7), 15));
					values.Add(new WeightedListItem(new DateTime(2011, 11, 11, 11, 11, 11), 10));
					break;

				case "TIMESTAMP WITH TIME ZONE":
					values.Add(new WeightedListItem(new DateTimeOffset(new DateTime(1970, 1, 1, 0, 0, 1), new TimeSpan(0, 0, 0)), 25));
					values.Add(new WeightedListItem(new DateTimeOffset(new DateTime(2007, 7, 7, 7, 7, 7), new TimeSpan(-5, 0, 0)), 15));
					values.Add(new WeightedListItem(new DateTimeOffset(new DateTime(2011, 11, 11, 11, 11, 11), new TimeSpan(11, 0, 0)), 10));
					break;

				case "INTERVAL DAY TO SECOND":
					values.Add(new WeightedListItem(new TimeSpan(0, 0, 0, 1), 25));
					values.Add(new WeightedListItem(new TimeSpan(7, 7, 7), 15));
					values.Add(new WeightedListItem(new TimeSpan(11, 11, 11), 10));
					break;

				case "INTERVAL YEAR TO MONTH":
					// This type uses four values with its own weights of 5, 20, 5 and 10,
					// including one with a negative year count.
					values.Add(new WeightedListItem(new YMInterval(2, 5), 5));
					values.Add(new WeightedListItem(new YMInterval(7, 7), 20));
					values.Add(new WeightedListItem(new YMInterval(-2, 11), 5));
					values.Add(new WeightedListItem(new YMInterval(4, 8), 10));
					break;
				case "RAW":
				case "LONG RAW":
				case "BLOB":
					FillBinaryValues(values);
					break;
			}
			// Names with no case, such as XMLTYPE, return the list empty.
			return values;
		}

		private void FillStringValues(List<WeightedListItem> values)
		{
			values.Add(new WeightedListItem("A", 25));
			values.Add(new WeightedListItem("B", 15));
			values.Add(new WeightedListItem("C", 10));
		}

		private void FillBinaryValues(List<WeightedListItem> values)
		{
			values.Add(new WeightedListItem(new byte[] { 0x11 }, 25));
			values.Add(new WeightedListItem(new byte[] { 0x22 }, 15));
			values.Add(new WeightedListItem(new byte[] { 0x33 }, 10));
		}
	}
}
