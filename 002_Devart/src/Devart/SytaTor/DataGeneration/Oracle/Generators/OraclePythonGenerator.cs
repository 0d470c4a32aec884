/*
 * Registers the shared PythonGenerator for Oracle column types and leaves all behaviour to the
 * base class. The attributes list character, numeric, date, timestamp, interval, binary, LOB and
 * XMLTYPE types, with ".*" patterns at priority 0.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DataGeneration.Oracle;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	/// <summary>
	/// Unlike the NUMBER and timestamp generators, this class declares no DgOptionsType or DgInfo
	/// attribute.
	/// </summary>
	[DgGeneratedType("NVARCHAR2")]
	[DgGeneratedType("NCHAR")]
	[DgGeneratedType("INTERVAL DAY TO SECOND")]
	[DgGeneratedType("INTERVAL YEAR TO MONTH")]
	[DgGeneratedType("NUMBER")]
	[DgGeneratedType("CLOB")]
	[DgGeneratedType("VARCHAR")]
	[DgGeneratedType("VARCHAR2")]
	[DgGeneratedType("TIMESTAMP WITH TIME ZONE")]
	[DgGeneratedType("BLOB")]
	[DgGeneratedType("LONG RAW")]
	[DgGeneratedType("XMLTYPE")]
	[DgGeneratedType("RAW")]
	[DgGeneratedType("CHAR")]
	[DgGeneratedType("NCLOB")]
	[DgGeneratedType("LONG")]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    [DgGeneratedType("DATE")]
	[DgGeneratedType("BINARY_DOUBLE")]
	[DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
	[DgGeneratedType("TIMESTAMP")]
	[DgGeneratedType("FLOAT")]
    [Guid("379B2015-4E03-46A4-AA99-D636D5E5AF53")]
	[DgGeneratedType("BINARY_FLOAT")]
    public class OraclePythonGenerator : PythonGenerator
    {
        /// <summary>
        /// Passes the options through unchanged.
        /// </summary>
        public OraclePythonGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
