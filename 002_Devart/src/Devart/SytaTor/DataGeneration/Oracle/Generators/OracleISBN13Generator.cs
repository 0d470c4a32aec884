/*
 * Makes the shared ISBN-13 generator available as an Oracle generator; the constructor only
 * forwards the options.
 */
using System;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Generators;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    public class OracleISBN13Generator : ISBN13Generator
    {
        public OracleISBN13Generator(IGeneratorOptions options): base(options){}
    }
}
