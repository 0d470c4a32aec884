/*
 * Registers one base string generator for the LONG, CLOB and NCLOB column types, matching any
 * table and column at priority 0 rather than the 1 used by the binary generators. Values come
 * unchanged from the inherited StringGenerator, which is edited through the shared string settings
 * view and view model with Oracle CLOB options.
 */
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[DgInfo(Name="GeneratorNameString",Description="GeneratorDescriptionString",ResourceSource=typeof(Devart.SytaTor.Oracle.OracleDataGeneratorSR),IsBaseGenerator=true)]
	[DgOptionsType(typeof(Devart.SytaTor.DataGeneration.Oracle.Options.OracleClobGeneratorOptions))]
	[DgOptionView(typeof(Devart.SytaTor.DataGeneration.Views.StringGeneratorSettingsView),ViewModelType=typeof(Devart.SytaTor.DataGeneration.Views.StringOptionsViewModel))]
	[DgGeneratedType("LONG")]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("NCLOB")]
	[DgMatchPattern(Table=".*",Column=".*",Priority=0)]
	public class OracleClobGenerator : Devart.SytaTor.DataGeneration.Generators.StringGenerator
	{
		public OracleClobGenerator(Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions options):base(options){}
		
	}
}
