/*
 * Options for Oracle CLOB columns. They start the maximum string length at the inherited
 * 1000-character default, and they cap it at DefaultMaxAllowedLength instead of the column's
 * declared length.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using Devart.Shell;

    [Serializable]
    public class OracleClobGeneratorOptions : OracleStringGeneratorOptions {
        #region .ctor

        public OracleClobGeneratorOptions()
            : this(null, null) {
        }

        public OracleClobGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column) {
            MaxStringLenght = defaultMaxLength;
        }
        #endregion

        protected override int GetMaxStringAllowedLenght(DgColumn column) {
            return DefaultMaxAllowedLength;
        }
    }
}
