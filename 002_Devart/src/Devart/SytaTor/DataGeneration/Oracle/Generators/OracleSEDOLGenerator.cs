/*
 * Subclasses SEDOLGenerator without attributes; the constructor only forwards the options to the
 * base.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	public class OracleSEDOLGenerator : SEDOLGenerator
	{
		public OracleSEDOLGenerator(IGeneratorOptions options) : base(options)
		{
		}
	}
}
