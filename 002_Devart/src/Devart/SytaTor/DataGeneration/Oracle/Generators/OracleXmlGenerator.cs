/*
 * Registers the shared XML generator for Oracle XMLTYPE columns. The attributes match it to any
 * table and column at priority 1, take its name and description from the Oracle resource class,
 * mark it as a base generator and bind OracleXmlGeneratorOptions. All generation behavior is
 * inherited unchanged from XmlGenerator.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Generators {
    using System;
    using System.Runtime.InteropServices;
    using Devart.SytaTor.DataGeneration.Generators;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Oracle.Options;
    using Devart.SytaTor.Oracle;

    [Guid("7A1C709E-D90A-409C-A5E8-16F51C348FAD")]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgInfo(Name = "GeneratorNameXml", Description = "GeneratorDescriptionXml", ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
    [DgOptionsType(typeof(OracleXmlGeneratorOptions))]
    [DgGeneratedType("XMLTYPE")]
    public class OracleXmlGenerator : XmlGenerator {
        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleXmlGenerator"/> class.
        /// </summary>
        /// <param name="options"></param>
        public OracleXmlGenerator(IGeneratorOptions options)
            : base(options) {
        }

        #endregion
    }
}
