/*
 * Makes the shared EAN-13 generator available as an Oracle generator; its constructor passes the
 * options straight to EAN13Generator.
 */
using System;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    public class OracleEAN13Generator : EAN13Generator
    {
        public OracleEAN13Generator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
