/*
 * Binds the shared DateTimeGenerator to Oracle TIMESTAMP columns. The attributes tag it for that
 * type, with ".*" table and column patterns at priority 1, and name
 * OracleTimestampGeneratorOptions as its options type, while all generation is inherited.
 */
using System.Runtime.InteropServices;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.Oracle;

namespace Devart.SytaTor.DataGeneration.Generators.Oracle
{
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgGeneratedType("TIMESTAMP")]
    [Guid("ACE180D5-8B65-4E60-9FCD-E409E67B1CB6")]
	[DgInfo(Name = "GeneratorNameTimestamp", Description = "GeneratorDescriptionTimestamp",
		ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
	[DgOptionsType(typeof(OracleTimestampGeneratorOptions))]
	public class OracleTimestampGenerator : DateTimeGenerator
    {
        /// <summary>
        /// Adds no logic; the options go to DateTimeGenerator unchanged.
        /// </summary>
        public OracleTimestampGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
    }
}
