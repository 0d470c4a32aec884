namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.Shell;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Binary options whose allowed length is fixed at 4000 whatever the column declares.
    /// Assignments to the limit are ignored.
    /// </summary>
    [Serializable]
    public class OracleMaxBinaryGeneratorOptions : OracleBinaryGeneratorOptions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OracleMaxBinaryGeneratorOptions()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OracleMaxBinaryGeneratorOptions(IIocContainer container, DgColumn column) : base(container, column)
        {
        }

        public override int MaxAllowedLength
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return 4000;
            }
            // Intentionally empty; the limit cannot be changed.
            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
            }
        }
    }
}
