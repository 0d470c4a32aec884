/*
 * Binds the base twaddle text generator to Oracle character and large-object types such as CHAR,
 * VARCHAR2, CLOB and LONG. It uses Oracle-specific options and matches any column in any table at
 * priority 0, and all generation is inherited.
 */
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;

namespace Devart.SytaTor.DataGeneration.Oracle.Generators
{
    [DgGeneratedType("CHAR")]
    [DgGeneratedType("NCHAR")]
    [DgGeneratedType("VARCHAR2")]
    [DgGeneratedType("NVARCHAR2")]
    [DgGeneratedType("CLOB")]
    [DgGeneratedType("NCLOB")]
    [DgGeneratedType("VARCHAR")]
    [DgGeneratedType("LONG")]
    [DgOptionsType(typeof(OracleTwaddleGeneratorOptions))]
    [DgMatchPattern(Column = ".*", Table = ".*", Priority = 0)]
    public class OracleTwaddleGenerator : TwaddleGenerator
    {

        #region Constructors

        public OracleTwaddleGenerator(IGeneratorOptions options)
            : base(options)
        {
        }
        #endregion

    }
}
