/*
 * Oracle shuffled-text options; only the constructor taking a container and column turns off empty
 * strings, while the parameterless one keeps the base default.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;
    using System;

    [Serializable]
    public class OracleShuffledTextGeneratorOptions : ShuffledTextGeneratorOptions
    {
        public OracleShuffledTextGeneratorOptions()
        {
        }

        public OracleShuffledTextGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
            base.IsEmptyStringSupported = false;
        }
    }
}
