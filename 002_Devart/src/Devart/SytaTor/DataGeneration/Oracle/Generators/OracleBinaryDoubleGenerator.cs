/*
 * Registers a base generator for BINARY_DOUBLE columns that matches any table and column at
 * priority 1 and uses the Oracle binary double options type. Values come unchanged from the
 * inherited FloatGenerator, and names and descriptions come from OracleDataGeneratorSR.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[Guid("558200C1-15A1-40B9-9504-8DB69AA7B16D")]
	[DgGeneratedType("BINARY_DOUBLE")]
	[DgInfo(Name="GeneratorNameBinaryDouble",Description="GeneratorDescriptionBinaryDouble",ResourceSource=typeof(Devart.SytaTor.Oracle.OracleDataGeneratorSR),IsBaseGenerator=true)]
	[DgOptionsType(typeof(Devart.SytaTor.DataGeneration.Oracle.Options.OracleBinaryDoubleGeneratorOptions))]
	[DgMatchPattern(Table=".*",Column=".*",Priority=1)]
	public class OracleBinaryDoubleGenerator : Devart.SytaTor.DataGeneration.Generators.FloatGenerator
	{
		public OracleBinaryDoubleGenerator(Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions options):base(options){}
		
	}
}
