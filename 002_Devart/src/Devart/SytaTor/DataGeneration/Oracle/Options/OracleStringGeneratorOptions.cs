namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;

    [Serializable]
    public class OracleStringGeneratorOptions : StringGeneratorOptions {
        /// <summary>
        /// Upper limit on generated text length, even when the column allows longer values.
        /// </summary>
        protected const int defaultMaxLength = 1000;

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleStringGeneratorOptions"/> class.
        /// </summary>
        public OracleStringGeneratorOptions()
            : this(null, null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleStringGeneratorOptions"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="column">The column.</param>
        public OracleStringGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column) {
            // An empty string is not offered as a value for these columns.
            IsEmptyStringSupported = false;
        }
        #endregion

        /// <summary>
        /// Gets the max length string allowed length.
        /// </summary>
        /// <param name="column">The column.</param>
        /// <returns></returns>
        protected override int GetMaxStringAllowedLenght(DgColumn column) {
            // For example, a column declared at 200 gives 200, and one declared at 4000 gives
            // 1000.
            if (column.DataType.Length <= defaultMaxLength) {
                return column.DataType.Length;
            }
            return defaultMaxLength;
        }
    }
}
