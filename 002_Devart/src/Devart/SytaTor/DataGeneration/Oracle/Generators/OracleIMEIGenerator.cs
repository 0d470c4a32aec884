/*
 * Makes the shared IMEI generator available as an Oracle generator; the constructor only forwards
 * the options to the base.
 */
using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Generators;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    public class OracleIMEIGenerator : IMEIGenerator
    {
        public OracleIMEIGenerator(IGeneratorOptions options) : base(options)
        { }
    }
}
