/*
 * Oracle password options that turn off empty strings in both constructors, after the base
 * constructor has run, so the value the base set is replaced.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using System;

    [Serializable]
    public class OraclePasswordGeneratorOptions : PasswordGeneratorOptions
    {
        public OraclePasswordGeneratorOptions()
        {
            base.IsEmptyStringSupported = false;
        }

        public OraclePasswordGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
            base.IsEmptyStringSupported = false;
        }
    }
}
