namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Password options for this database. Empty strings are disabled in both constructors.
    /// </summary>
    [Serializable]
    public class OraclePasswordGeneratorOptions : PasswordGeneratorOptions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OraclePasswordGeneratorOptions()
        {
            base.IsEmptyStringSupported = false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OraclePasswordGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
            base.IsEmptyStringSupported = false;
        }
    }
}
