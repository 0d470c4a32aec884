namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;

    [Serializable]
    public class OracleBinaryGeneratorOptions : BinaryGeneratorOptions {

        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleBinaryGeneratorOptions"/> class.
        /// </summary>
        public OracleBinaryGeneratorOptions() {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleBinaryGeneratorOptions"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="column">The column.</param>
        public OracleBinaryGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column) {
            // Takes effect only when the column is built with a container and column; the
            // parameterless constructor keeps the base default.
            suggestedLenghtWhenToBig = 1000;
        }
        #endregion
    }
}
