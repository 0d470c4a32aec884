/*
 * Oracle subclass of VINGenerator that adds no attributes or behaviour and only forwards its
 * options to the base class.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    public class OracleVINGenerator : VINGenerator
    {

        #region Constructors

        public OracleVINGenerator(IGeneratorOptions options)
            : base(options)
        {
        }


        #endregion

    }
    
}
