/*
 * Registers the shared files-folder generator for Oracle columns of types CLOB, NCLOB, BLOB, CHAR,
 * NCHAR, VARCHAR2, VARCHAR, NVARCHAR2, RAW, LONG and LONG RAW. It matches any table and column at
 * priority 0 with Oracle options. The constructor only forwards the options.
 */
using System;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DataGeneration.Randomizers;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    [DgOptionsType(typeof(OracleFilesFolderGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    [DgGeneratedType("CLOB")]
    [DgGeneratedType("NCLOB")]
    [DgGeneratedType("BLOB")]
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("VARCHAR")]
    [DgGeneratedType("NVARCHAR2")]
    [DgGeneratedType("RAW")]
    [DgGeneratedType("LONG")]
    [DgGeneratedType("LONG RAW")]
    public class OracleFilesFolderGenerator : FilesFolderGenerator
    {
        public OracleFilesFolderGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
