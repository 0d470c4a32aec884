/*
 * Registers a base generator for RAW columns that matches any table and column at priority 1 and
 * uses the Oracle binary options type. Values come unchanged from the inherited BinaryGenerator,
 * with texts from OracleDataGeneratorSR.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[Guid("8F9942B6-6643-415E-BF8E-B85C555E3313")]
	[DgGeneratedType("RAW")]
	[DgInfo(Name="GeneratorNameBinary",Description="GeneratorDescriptionBinary",ResourceSource=typeof(Devart.SytaTor.Oracle.OracleDataGeneratorSR),IsBaseGenerator=true)]
	[DgOptionsType(typeof(Devart.SytaTor.DataGeneration.Oracle.Options.OracleBinaryGeneratorOptions))]
	[DgMatchPattern(Table=".*",Column=".*",Priority=1)]
	public class OracleBinaryGenerator : Devart.SytaTor.DataGeneration.Generators.BinaryGenerator
	{
		public OracleBinaryGenerator(Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions options):base(options){}
		
	}
}
