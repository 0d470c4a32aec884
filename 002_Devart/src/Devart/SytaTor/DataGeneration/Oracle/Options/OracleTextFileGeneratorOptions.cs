/*
 * Oracle text-file options; only the constructor taking a column and settings turns off empty
 * strings, and the parameterless one keeps the base default.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using System;

    [Serializable]
    public class OracleTextFileGeneratorOptions : TextFileGeneratorOptions
    {
        public OracleTextFileGeneratorOptions()
        {
        }

        public OracleTextFileGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
            base.IsEmptyStringSupported = false;
        }
    }
}
