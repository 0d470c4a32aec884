/*
 * Makes the shared NHS number generator available as an Oracle generator; the constructor only
 * forwards the options.
 */
using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Generators;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    public class OracleNHSGenerator : NHSGenerator
    {
        public OracleNHSGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
