/*
 * Registers a constant generator for the full list of Oracle types below, edited through the
 * constant generator view. Each value comes from the base ConstantGenerator. For numeric column
 * types, a decimal result is then passed through the column scale helper before it is returned.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[DgOptionsType(typeof(Devart.SytaTor.DataGeneration.Oracle.Options.OracleConstantGeneratorOptions))]
	[DgOptionView(typeof(Devart.SytaTor.DataGeneration.Views.ConstantGeneratorView),ViewModelType=typeof(global::ConstantGeneration.ConstantGeneratorEditViewModel))]
	[DgGeneratedType("XMLTYPE")]
	[DgGeneratedType("BLOB")]
	[DgGeneratedType("VARCHAR2")]
	[DgGeneratedType("NUMBER")]
	[DgGeneratedType("FLOAT")]
	[Guid("99AE20BC-25A2-453B-BC8E-7DC7ADF2EC5F")]
	[DgGeneratedType("RAW")]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("LONG RAW")]
	[DgGeneratedType("NCHAR")]
	[DgGeneratedType("NCLOB")]
	[DgGeneratedType("BINARY_FLOAT")]
	[DgGeneratedType("INTERVAL YEAR TO MONTH")]
	[DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
	[DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
	[DgGeneratedType("INTERVAL DAY TO SECOND")]
	[DgGeneratedType("BINARY_DOUBLE")]
	[DgGeneratedType("DATE")]
	[DgGeneratedType("TIMESTAMP")]
	[DgGeneratedType("VARCHAR")]
	[DgGeneratedType("LONG")]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("NVARCHAR2")]
	public class OracleConstantGenerator : Devart.SytaTor.DataGeneration.Generators.ConstantGenerator
	{
		public OracleConstantGenerator(Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions options):base(options){}
		
		protected override object GenerateNextRandom(Devart.SytaTor.DataGeneration.Interfaces.IDgContext context)
		{
			// The base produces the constant first; this override only adjusts that result and
			// never replaces it.
			var res = base.GenerateNextRandom(context);
			// The type name is matched exactly and case-sensitively. Any type outside the four
			// numeric names returns the base value untouched.
			switch (options.ColumnType.Name)
			{
				case "NUMBER":
				case "FLOAT":
				case "BINARY_FLOAT":
				case "BINARY_DOUBLE":
					// Only a boxed decimal is rescaled to the column's scale. A value of any other
					// runtime type passes through as produced, even for these numeric columns.
					if (res is decimal)
						res = global::NumericPrecisionHelpers.PrecisionScaleHelper.ApplyColumnScale((decimal) res, options.ColumnType);
					break;
			}
			return res;
		}
	}
}
