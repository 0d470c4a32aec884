/*
 * Makes TableValuesGenerator available for Oracle column types, from character and LOB types
 * through numbers, dates, timestamps, intervals, binary types and XMLTYPE, with ".*" patterns at
 * priority 0. The values come from the base class.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	/// <summary>
	/// Names OracleDatabaseTableValuesGeneratorOptions as its options type, while the constructor
	/// accepts DatabaseTableValuesGeneratorOptions.
	/// </summary>
	[DgGeneratedType("LONG RAW")]
	[DgGeneratedType("NCHAR")]
	[DgGeneratedType("INTERVAL YEAR TO MONTH")]
	[DgGeneratedType("LONG")]
	[DgGeneratedType("NVARCHAR2")]
	[DgGeneratedType("RAW")]
	[DgGeneratedType("NCLOB")]
	[DgGeneratedType("NUMBER")]
	[DgGeneratedType("DATE")]
	[DgOptionsType(typeof(OracleDatabaseTableValuesGeneratorOptions))]
	[DgGeneratedType("FLOAT")]
	[DgGeneratedType("DECIMAL")]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
	[DgGeneratedType("VARCHAR")]
	[DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
	[DgGeneratedType("XMLTYPE")]
	[DgGeneratedType("VARCHAR2")]
	[DgGeneratedType("INTEGER")]
	[DgGeneratedType("BINARY_DOUBLE")]
	[DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
	[DgGeneratedType("INTERVAL DAY TO SECOND")]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("BINARY_FLOAT")]
	[DgGeneratedType("TIMESTAMP")]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("BLOB")]
	public class OracleTableValuesGenerator : TableValuesGenerator
	{
		/// <summary>
		/// Forwards the options unchanged to TableValuesGenerator.
		/// </summary>
		public OracleTableValuesGenerator(DatabaseTableValuesGeneratorOptions options) : base(options)
		{
		}
	}
}
