/*
 * Connects TextFileGenerator to Oracle character, LONG and text LOB types at priority 0, with
 * OracleTextFileGeneratorOptions as its options type.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[DgGeneratedType("VARCHAR")]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
	[DgGeneratedType("LONG")]
	[DgOptionsType(typeof(OracleTextFileGeneratorOptions))]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("VARCHAR2")]
	[DgGeneratedType("NCLOB")]
	[DgGeneratedType("NVARCHAR2")]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("NCHAR")]
	public class OracleTextFileGenerator : TextFileGenerator
	{
		/// <summary>
		/// Accepts TextFileGeneratorOptions and hands them unchanged to the base.
		/// </summary>
		public OracleTextFileGenerator(TextFileGeneratorOptions options) : base(options)
		{
		}
	}
}
