namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Query-values options. Empty strings are disabled after each assignment from a column.
    /// </summary>
    [Serializable]
    public class OracleQueryValuesGeneratorOptions : QueryValuesGeneratorOptions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OracleQueryValuesGeneratorOptions()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OracleQueryValuesGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            // Must follow base.Assign, which could otherwise overwrite the flag.
            base.IsEmptyStringSupported = false;
        }
    }
}
