/*
 * Oracle query-values options; the only change from the base is that each Assign turns off empty
 * strings after the base assignment, so the value set by the base call is replaced.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
    using Devart.SytaTor.DataGeneration.Options;
    using System;

    [Serializable]
    public class OracleQueryValuesGeneratorOptions : QueryValuesGeneratorOptions
    {
        public OracleQueryValuesGeneratorOptions()
        {
        }

        public OracleQueryValuesGeneratorOptions(DgColumn column, DgSettings settings) : base(column, settings)
        {
        }

        public override void Assign(DgColumn column, DgSettings settings)
        {
            base.Assign(column, settings);
            base.IsEmptyStringSupported = false;
        }
    }
}
