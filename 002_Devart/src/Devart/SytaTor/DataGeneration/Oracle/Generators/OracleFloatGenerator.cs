/*
 * Generates Oracle FLOAT values by reusing DecimalGenerator unchanged. It is registered with a
 * fixed GUID, resource-based name and description, Oracle float options, and a pattern that
 * matches any table and column at priority 1.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    [Guid("4EE06377-5572-4D77-A35B-EF443C1F6DC8")]
    [DgInfo(Name = "GeneratorNameFloat", Description = "GeneratorDescriptionFloat", ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgOptionsType(typeof(OracleFloatGeneratorOptions))]
    [DgGeneratedType("FLOAT")]
    public class OracleFloatGenerator : DecimalGenerator
    {
        public OracleFloatGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
