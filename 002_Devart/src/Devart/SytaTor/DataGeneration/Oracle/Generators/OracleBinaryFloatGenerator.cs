/*
 * Registers a base generator for BINARY_FLOAT columns that matches any table and column at
 * priority 1 and uses the Oracle binary float options type. Values come unchanged from the
 * inherited RealGenerator, and names and descriptions come from OracleDataGeneratorSR.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[Guid("E29D47E5-BF9F-4F2F-88D6-B6B2D092E0CC")]
	[DgGeneratedType("BINARY_FLOAT")]
	[DgInfo(Name="GeneratorNameBinaryFloat",Description="GeneratorDescriptionBinaryFloat",ResourceSource=typeof(Devart.SytaTor.Oracle.OracleDataGeneratorSR),IsBaseGenerator=true)]
	[DgOptionsType(typeof(Devart.SytaTor.DataGeneration.Oracle.Options.OracleBinaryFloatGeneratorOptions))]
	[DgMatchPattern(Table=".*",Column=".*",Priority=1)]
	public class OracleBinaryFloatGenerator : Devart.SytaTor.DataGeneration.Generators.RealGenerator
	{
		public OracleBinaryFloatGenerator(Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions options):base(options){}
		
	}
}
