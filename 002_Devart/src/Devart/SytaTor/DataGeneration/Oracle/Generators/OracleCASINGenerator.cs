/*
 * An Oracle-named subclass of CASINGenerator that adds no behavior. Its constructor passes the
 * options straight to the base generator.
 */
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	public class OracleCASINGenerator : Devart.SytaTor.DataGeneration.Generators.CASINGenerator
	{
		public OracleCASINGenerator(Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions options):base(options){}
		
	}
}
