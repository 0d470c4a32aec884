/*
 * Makes the shared IP4 address generator available as an Oracle generator; the constructor only
 * forwards the options.
 */
using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Generators;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    public class OracleIP4AddressGenerator : IP4AddressGenerator
    {
        public OracleIP4AddressGenerator(IGeneratorOptions options) : base(options) { }
    }
}
