namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using Devart.SytaTor.DataGeneration.Options;
    using Devart.Shell;

    [Serializable]
    public class OracleBinaryDoubleGeneratorOptions : FloatGeneratorOptions {
        #region .ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleBinaryDoubleGeneratorOptions"/> class.
        /// </summary>
        public OracleBinaryDoubleGeneratorOptions()
            : this(null, null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleBinaryDoubleGeneratorOptions"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="column">The column.</param>
        public OracleBinaryDoubleGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column) {
        }
        #endregion

        #region Props

        public override int Precision {
            get { return 12; }
            // Setter ignores input, so loading saved settings or a column cannot change the fixed
            // precision of 12.
            set { }
        }

        public override int Scale {
            get { return 3; }
            // Setter ignores input, so the scale always stays 3.
            set { }
        }

        #endregion
    }
}
