/*
 * Binds DateTimeGenerator to Oracle TIMESTAMP WITH LOCAL TIME ZONE columns, with ".*" table and
 * column patterns at priority 1, and leaves generation to the base class.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.Oracle;

namespace Devart.SytaTor.DataGeneration.Generators.Oracle
{
	/// <summary>
	/// Names the same options type as OracleTimestampGenerator, OracleTimestampGeneratorOptions.
	/// </summary>
	[DgOptionsType(typeof(OracleTimestampGeneratorOptions))]
	[DgGeneratedType("TIMESTAMP WITH LOCAL TIME ZONE")]
    [Guid("F2941864-89D4-46B9-86CD-0EFFFB5F2E7C")]
	[DgInfo(Name = "GeneratorNameTimestampLTZ", Description = "GeneratorDescriptionTimestampLTZ",
		ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
	[DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
	public class OracleTimestampLTZGenerator : DateTimeGenerator
    {
        /// <summary>
        /// Forwards the options to DateTimeGenerator without adding behaviour.
        /// </summary>
        public OracleTimestampLTZGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
