/*
 * Offers ShuffledTextGenerator for Oracle character, LONG and text LOB types, with ".*" patterns
 * at priority 0 and OracleShuffledTextGeneratorOptions as its options type.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[DgGeneratedType("NVARCHAR2")]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("VARCHAR2")]
	[DgOptionsType(typeof(OracleShuffledTextGeneratorOptions))]
	[DgGeneratedType("VARCHAR")]
	[DgGeneratedType("NCHAR")]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("NCLOB")]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
	[DgGeneratedType("LONG")]
	public class OracleShuffledTextGenerator : ShuffledTextGenerator
	{
		/// <summary>
		/// All shuffling logic stays in the base class; this constructor only passes the options
		/// along.
		/// </summary>
		public OracleShuffledTextGenerator(IGeneratorOptions options) : base(options)
		{
		}
	}
}
