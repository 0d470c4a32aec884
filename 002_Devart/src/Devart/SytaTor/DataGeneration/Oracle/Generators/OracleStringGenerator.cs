/*
 * Ties StringGenerator to the Oracle types CHAR, NCHAR, VARCHAR, VARCHAR2 and NVARCHAR2 at
 * priority 0. It names OracleStringGeneratorOptions as its options type, with the shared string
 * settings view and view model for editing them.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.Oracle;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	/// <summary>
	/// Unlike the shuffled-text, text-file and string regular-expression generators, this class
	/// lists no LOB or LONG type.
	/// </summary>
	[DgGeneratedType("NVARCHAR2")]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("VARCHAR2")]
	[DgInfo(Name = "GeneratorNameString", Description = "GeneratorDescriptionString", ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
	[DgGeneratedType("VARCHAR")]
    [Guid("81B2612F-6A7C-4EE6-B24B-9D582DBFA567")]
	[DgOptionView(typeof(Devart.SytaTor.DataGeneration.Views.StringGeneratorSettingsView), ViewModelType = typeof(Devart.SytaTor.DataGeneration.Views.StringOptionsViewModel))]
	[DgGeneratedType("NCHAR")]
	[DgOptionsType(typeof(OracleStringGeneratorOptions))]
	public class OracleStringGenerator : StringGenerator
	{
		/// <summary>
		/// Forwards the options unchanged.
		/// </summary>
		public OracleStringGenerator(IGeneratorOptions options) : base(options)
		{
		}
	}
}
