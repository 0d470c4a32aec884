/*
 * Oracle XML generator options that turn off empty-string support in both constructors, so the
 * flag starts off whichever way the object is created.
 */
using System;
using Devart.SytaTor.DataGeneration.Options;
using Devart.Shell;
using Devart.Shell.Serializables;

namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
	[Serializable]
	public class OracleXmlGeneratorOptions : XmlGeneratorOptions
	{
		public OracleXmlGeneratorOptions()
		{
			IsEmptyStringSupported = false;
		}

		public OracleXmlGeneratorOptions(IIocContainer container, DgColumn column)
			: base(container, column)
		{
			IsEmptyStringSupported = false;
		}
	}
}
