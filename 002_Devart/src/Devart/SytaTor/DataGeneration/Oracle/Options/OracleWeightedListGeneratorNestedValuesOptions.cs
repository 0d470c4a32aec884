/*
 * Supplies default nested weighted lists for Oracle columns in the weighted-list generator
 * options. For a recognized type name it returns two outer items, weighted 40 and 60 or 40 and 5.
 * Each outer item wraps an inner list of sample values that carry their own weights. The samples
 * are typed per column kind: strings, decimals, floats, doubles, TimeSpans, YMIntervals, byte
 * arrays, DateTimes or DateTimeOffsets. Assign runs the base setup and then turns off empty-string
 * support.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Oracle.Options {
	[Serializable]
	public class OracleWeightedListGeneratorNestedValuesOptions: WeightedListGeneratorNestedValuesOptions {
		public OracleWeightedListGeneratorNestedValuesOptions() { }

		public OracleWeightedListGeneratorNestedValuesOptions(DgColumn column, DgSettings settings) : base(column, settings) { }

		/// <summary>
		/// Matches columnType.Name exactly and case-sensitively, as a C# string switch does; a name
		/// that is not listed hits no case, and the method returns an empty list.
		/// </summary>
		protected override IEnumerable<WeightedListItem> GetWeightedListNestedValuesDefaults(DgColumnType columnType) {
			var helper = this.Container.Resolve<IDgColumnTypeHelper>();
			// Capacity is 2 because every matching case adds exactly two outer items.
			var result = new List<WeightedListItem>(2);
			switch (columnType.Name) {
				// string
				case "NVARCHAR2":
				case "CHAR":
				case "LONG":
				case "CLOB":
				case "NCLOB":
				case "VARCHAR":
				case "VARCHAR2":
				case "NCHAR":
					// Inner weights are relative within their own list: in the first group A has 5
					// and B has 20, while the group itself carries 40 against the second group's
					// 60.
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem("A", 5), new WeightedListItem("B", 20) } ,40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem("C", 25), new WeightedListItem("D", 10), new WeightedListItem("E", 15) }, 60));
					break;
				// decimal
				case "FLOAT":
				case "NUMBER":
					decimal one = 1;
					decimal two = 2;
					decimal three = 3;
					decimal four = 4;
					decimal five = 5;

					// The samples are scaled down only when Precision and Scale are both known and
					// equal; if either is null, the whole-number defaults stay.
					if (columnType.Precision != null && columnType.Scale != null) {
						if (columnType.Precision == columnType.Scale) {
							// Dividing by a decimal 10 keeps the result exact, giving 0.1 through
							// 0.5; with precision equal to scale, as in NUMBER(3,3), the column
							// has no integer digits, so 1 through 5 would not fit.
							one = 1/(decimal)10;
							two = 2/(decimal)10;
							three = 3/(decimal)10;
							four = 4/(decimal)10;
							five = 5/(decimal)10;
						}
					}

					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(one, 5), new WeightedListItem(two, 20) }, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(three, 25), new WeightedListItem(four, 10), new WeightedListItem(five, 15) }, 60));
					break;
				case "BINARY_FLOAT":
					// The f suffix boxes these samples as float, unlike the double literals used
					// for BINARY_DOUBLE below.
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(1f, 5), new WeightedListItem(2f, 20) }, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(3f, 25), new WeightedListItem(4f, 10), new WeightedListItem(5f, 15) }, 60));
					break;
				case "BINARY_DOUBLE":
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(1d, 5), new WeightedListItem(2d, 20) }, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(3d, 25), new WeightedListItem(4d, 10), new WeightedListItem(5d, 15) }, 60));
					break;

				case "INTERVAL DAY TO SECOND":
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.TimeSpan(0, 0, 1), 5), new WeightedListItem(new System.TimeSpan(7, 7, 7), 20) }, 40));
					// Here the second group weighs 5 against the first group's 40, and each group
					// holds two values rather than the two-and-three split used for strings and
					// numbers.
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.TimeSpan(11, 11, 11), 5), new WeightedListItem(new System.TimeSpan(12, 12, 12), 10) }, 5));
					break;
				case "INTERVAL YEAR TO MONTH":
					// YMInterval is built from a year part and then a month part, as in 2 years 5
					// months; the second group includes a negative year.
					result.Add(new WeightedListItem(new List<WeightedListItem> {
						new WeightedListItem(new YMInterval(2, 5), 5),
						new WeightedListItem(new YMInterval(7, 7), 20),
					}, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> {
						new WeightedListItem(new YMInterval(-2, 11), 5), 
						new WeightedListItem(new YMInterval(4, 8), 10),
					}, 5));
					break;
				// binary
				case "RAW":
				case "LONG RAW":
				case "BLOB":
					// Each sample is its own single-byte array, created here for each item.
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new byte[] { 17 }, 5), new WeightedListItem(new byte[] { 34 }, 20) }, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new byte[] { 51 }, 25), new WeightedListItem(new byte[] { 68 }, 10), new WeightedListItem(new byte[] { 85 }, 15) }, 60));
					break;
				// datetime
				case "time":
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.TimeSpan(0, 0, 1), 5), new WeightedListItem(new System.TimeSpan(7, 7, 7), 20) }, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.TimeSpan(11, 11, 11), 5), new WeightedListItem(new System.TimeSpan(12, 12, 12), 10) }, 5));
					break;
				case "DATE":
				case "TIMESTAMP":
				case "TIMESTAMP WITH LOCAL TIME ZONE":
					// DATE and both TIMESTAMP kinds listed here share the same DateTime samples,
					// which carry no offset.
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.DateTime(1970, 1, 1, 00, 00, 01), 5), new WeightedListItem(new System.DateTime(1999, 1, 1, 00, 00, 01), 20) }, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.DateTime(2000, 1, 1, 01, 01, 01), 5), new WeightedListItem(new System.DateTime(2007, 7, 7, 07, 07, 07), 10) }, 5));
					break;
				
				case "TIMESTAMP WITH TIME ZONE":
					// This is the only case that pairs each moment with an explicit offset,
					// ranging from zero to 11 hours, as DateTimeOffset values.
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.DateTimeOffset(new System.DateTime(1970, 1, 1, 00, 00, 01), new System.TimeSpan(0 ,0 ,0)), 25), new WeightedListItem(new System.DateTimeOffset(new System.DateTime(1999, 1, 1, 00, 00, 01), new System.TimeSpan(1,00,00)), 15) }, 40));
					result.Add(new WeightedListItem(new List<WeightedListItem> { new WeightedListItem(new System.DateTimeOffset(new System.DateTime(2007, 7, 7, 07, 07, 07), new System.TimeSpan(7, 00, 00)), 5), new WeightedListItem(new System.DateTimeOffset(new System.DateTime(2011, 11, 11, 11, 11, 11), new System.TimeSpan(11, 00, 00)), 20) }, 5));
					break;
			}
			return result;
		}

		/// <summary>
		/// The false flag must be set after base.Assign so that nothing the base call sets for this
		/// flag replaces it.
		/// </summary>
		public override void Assign(DgColumn column, DgSettings settings) {
			base.Assign(column, settings);

			this.IsEmptyStringSupported = false;
		}
	}
}
