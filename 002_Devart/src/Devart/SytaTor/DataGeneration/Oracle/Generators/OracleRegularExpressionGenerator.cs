/*
 * Applies RegularExpressionGenerator at priority 0 to Oracle types other than character text, such
 * as numbers, dates, timestamps, intervals, binary data and XMLTYPE. Character and text LOB types
 * are listed on OracleStringRegularExpressionGenerator instead.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	/// <summary>
	/// Shares OracleRegularExpressionGeneratorOptions with the string variant.
	/// </summary>
	[DgGeneratedType("BINARY_FLOAT")]
	[DgGeneratedType("RAW")]
	[DgGeneratedType("DATE")]
	[DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
	[DgGeneratedType("TIMESTAMP")]
	[DgGeneratedType("XMLTYPE")]
    [Guid("5625FCE5-6184-4C77-A24B-CD5627271F0E")]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
	[DgOptionsType(typeof(OracleRegularExpressionGeneratorOptions))]
	[DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
	[DgGeneratedType("BLOB")]
	[DgGeneratedType("INTERVAL DAY TO SECOND")]
	[DgGeneratedType("DECIMAL")]
	[DgGeneratedType("FLOAT")]
	[DgGeneratedType("BINARY_DOUBLE")]
	[DgGeneratedType("INTEGER")]
	[DgGeneratedType("NUMBER")]
	[DgGeneratedType("INTERVAL YEAR TO MONTH")]
	[DgGeneratedType("LONG RAW")]
	public class OracleRegularExpressionGenerator : RegularExpressionGenerator
	{
		/// <summary>
		/// Only forwards the options to the base.
		/// </summary>
		public OracleRegularExpressionGenerator(IGeneratorOptions options) : base(options)
		{
		}
	}
}
