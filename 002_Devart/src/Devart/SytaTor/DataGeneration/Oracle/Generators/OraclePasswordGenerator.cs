/*
 * Reuses the shared password generator with Oracle password options attached; the constructor only
 * passes the options to PasswordGenerator.
 */
using System;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    [DgOptionsType(typeof(OraclePasswordGeneratorOptions))]
    public class OraclePasswordGenerator : PasswordGenerator
    {
        public OraclePasswordGenerator(IGeneratorOptions options) : base(options) { }
    }
}
