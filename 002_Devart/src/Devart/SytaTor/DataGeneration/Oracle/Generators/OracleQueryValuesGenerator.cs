/*
 * Exposes QueryValuesGenerator for Oracle column types, with ".*" table and column patterns at
 * priority 0 and OracleQueryValuesGeneratorOptions named as the options type. The values come from
 * the base class.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	/// <summary>
	/// Lists INTEGER and DECIMAL as well as NUMBER; OraclePythonGenerator lists only NUMBER of
	/// these.
	/// </summary>
	[DgGeneratedType("INTERVAL DAY TO SECOND")]
	[DgGeneratedType("INTERVAL YEAR TO MONTH")]
	[DgGeneratedType("FLOAT")]
	[DgGeneratedType("INTEGER")]
	[DgGeneratedType("LONG")]
	[DgGeneratedType("NCLOB")]
	[DgGeneratedType("NUMBER")]
	[DgGeneratedType("LONG RAW")]
	[DgGeneratedType("NCHAR")]
	[DgGeneratedType("VARCHAR2")]
	[DgGeneratedType("RAW")]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("NVARCHAR2")]
	[DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
	[DgGeneratedType("VARCHAR")]
	[DgGeneratedType("TIMESTAMP")]
	[DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
	[DgGeneratedType("XMLTYPE")]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("BINARY_DOUBLE")]
	[DgGeneratedType("DECIMAL")]
	[DgGeneratedType("DATE")]
	[DgOptionsType(typeof(OracleQueryValuesGeneratorOptions))]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
	[DgGeneratedType("BLOB")]
	[DgGeneratedType("BINARY_FLOAT")]
    public class OracleQueryValuesGenerator : QueryValuesGenerator
	{
        /// <summary>
        /// Takes the base QueryValuesGeneratorOptions type rather than IGeneratorOptions and
        /// forwards it unchanged.
        /// </summary>
        public OracleQueryValuesGenerator(QueryValuesGeneratorOptions options)
            : base(options)
        {
        }
	}
}
