/*
 * Oracle subclass of UPCGenerator that adds no attributes or behaviour and only forwards its
 * options to the base.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    public class OracleUPCGenerator : UPCGenerator
    {

        #region Constructors

        public OracleUPCGenerator(IGeneratorOptions options)
            : base(options)
        {
        }


        #endregion

    }
}
