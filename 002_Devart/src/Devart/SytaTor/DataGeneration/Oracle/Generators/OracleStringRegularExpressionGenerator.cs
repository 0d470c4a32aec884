/*
 * Applies RegularExpressionGenerator to Oracle character, LONG and text LOB columns at priority 1.
 * That is one above the priority 0 of OracleRegularExpressionGenerator, which lists the other
 * types.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	[DgGeneratedType("NVARCHAR2")]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("VARCHAR2")]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
	[DgGeneratedType("VARCHAR")]
	[DgOptionsType(typeof(OracleRegularExpressionGeneratorOptions))]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("NCHAR")]
    [Guid("E781F50E-0C3E-4D03-84EF-2EA4EF6C1827")]
	[DgGeneratedType("NCLOB")]
	[DgGeneratedType("LONG")]
	public class OracleStringRegularExpressionGenerator : RegularExpressionGenerator
	{
		/// <summary>
		/// Passes the options straight to the base.
		/// </summary>
		public OracleStringRegularExpressionGenerator(IGeneratorOptions options) : base(options)
		{
		}
	}
}
