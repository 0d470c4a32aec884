/*
 * Registers the shared lorem ipsum text generator for Oracle CLOB, NCLOB, CHAR, NCHAR, VARCHAR2,
 * VARCHAR, NVARCHAR2 and LONG columns. It has a fixed GUID and Oracle options, matches any table
 * and column at priority 0, and inherits all its behavior.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    [Guid("4017D0F3-65A4-41B0-91B5-266AA41B81A9")]
    [DgOptionsType(typeof(OracleLoremIpsumGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 0)]
    [DgGeneratedType("CLOB")]
    [DgGeneratedType("NCLOB")]
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("VARCHAR")]
    [DgGeneratedType("NVARCHAR2")]
    [DgGeneratedType("LONG")]
    public class OracleLoremIpsumGenerator : LoremIpsumGenerator
    {
        public OracleLoremIpsumGenerator(IGeneratorOptions options) : base(options)
        { }
    }
}
