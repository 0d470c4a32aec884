/*
 * Registers the shared date-time generator for Oracle DATE columns, matching any table and column
 * at priority 1 with Oracle date options. All generation is inherited from DateTimeGenerator,
 * because the constructor only forwards the options.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Generators.Oracle
{
    [Serializable]
    [Guid("CC43ECB6-7F84-4E8C-93E8-58F629B9B0CB")]
    [DgInfo(Name = "GeneratorNameDateTime", Description = "GeneratorDescriptionDateTime", ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
    [DgOptionsType(typeof(OracleDateGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgGeneratedType("DATE")]
    public class OracleDateGenerator : DateTimeGenerator
    {
        public OracleDateGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
