/*
 * Registers the shared binary generator for Oracle LONG RAW and BLOB columns. It has a fixed GUID,
 * a resource-based name and description, and Oracle binary options, and it matches any table and
 * column at priority 1 without changing any behavior.
 */
using System;
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    [Guid("C43CD3C0-1598-45D5-9AB8-7BA2337A6740")]
    [DgInfo(Name = "GeneratorNameBinary", Description = "GeneratorDescriptionBinary", ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
    [DgOptionsType(typeof(OracleMaxBinaryGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgGeneratedType("LONG RAW")]
    [DgGeneratedType("BLOB")]

    public class OracleMaxBinaryGenerator : BinaryGenerator
    {
        public OracleMaxBinaryGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
