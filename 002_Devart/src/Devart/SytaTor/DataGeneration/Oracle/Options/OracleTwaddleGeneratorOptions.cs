/*
 * Oracle variant of the twaddle text options that turns off empty-string support in both of its
 * constructors, after any base construction.
 */
using System;

using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    [Serializable]
    public class OracleTwaddleGeneratorOptions : TwaddleGeneratorOptions
    {
        public OracleTwaddleGeneratorOptions()
        {
            IsEmptyStringSupported = false;
        }

        public OracleTwaddleGeneratorOptions(Shell.IIocContainer container, DgColumn column)
            : base(container, column)
        {
            IsEmptyStringSupported = false;
        }
    }
}
