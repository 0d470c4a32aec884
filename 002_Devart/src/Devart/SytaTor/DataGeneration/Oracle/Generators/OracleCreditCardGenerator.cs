/*
 * Makes the shared credit card generator available as an Oracle generator; the constructor only
 * forwards the options to the base.
 */
using System;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    public class OracleCreditCardGenerator : CreditCardGenerator
    {
        public OracleCreditCardGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
