/*
 * Oracle binary options whose MaxAllowedLength is always 4000; the setter discards any assigned
 * value, so deserialized or user-set lengths have no effect.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.Shell;
    using System;

    [Serializable]
    public class OracleMaxBinaryGeneratorOptions : OracleBinaryGeneratorOptions
    {
        public OracleMaxBinaryGeneratorOptions()
        {
        }

        public OracleMaxBinaryGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
        }

        public override int MaxAllowedLength
        {
            get
            {
                return 4000;
            }
            set
            {
            }
        }
    }
}
