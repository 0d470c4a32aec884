/*
 * Makes the shared credit card type generator available as an Oracle generator; the constructor
 * only forwards the options.
 */
using System;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [Serializable]
    public class OracleCreditCardTypeGenerator : CreditCardTypeGenerator
    {
        public OracleCreditCardTypeGenerator(IGeneratorOptions options) : base(options)
        {
        }
    }
}
