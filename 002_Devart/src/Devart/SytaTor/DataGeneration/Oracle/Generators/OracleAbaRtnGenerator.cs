/*
 * An Oracle-named subclass of AbaRtnGenerator that adds no behavior. Its constructor passes the
 * options straight to the base generator.
 */
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
	public class OracleAbaRtnGenerator : Devart.SytaTor.DataGeneration.Generators.AbaRtnGenerator
	{
		public OracleAbaRtnGenerator(Devart.SytaTor.DataGeneration.Interfaces.IGeneratorOptions options):base(options){}
		
	}
}
