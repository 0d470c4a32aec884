namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using System;
    using System.Runtime.CompilerServices;

    /// <summary>
    /// Text-file options. Empty strings are disabled only in the constructor that takes a column
    /// and settings.
    /// </summary>
    [Serializable]
    public class OracleTextFileGeneratorOptions : TextFileGeneratorOptions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public OracleTextFileGeneratorOptions()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public OracleTextFileGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
            base.IsEmptyStringSupported = false;
        }
    }
}
