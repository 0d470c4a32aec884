namespace Devart.SytaTor.DataGeneration.Oracle.Options {
    using System;
    using Devart.Shell;
    using Devart.SytaTor.DataGeneration.Options;

    [Serializable]
    public class OracleBinaryFloatGeneratorOptions : RealGeneratorOptions {

        #region .ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="OracleBinaryFloatGeneratorOptions"/> class.
        /// </summary>
        public OracleBinaryFloatGeneratorOptions()
            : this(null, null) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="OracleBinaryFloatGeneratorOptions"/> class.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="column">The column.</param>
        public OracleBinaryFloatGeneratorOptions(IIocContainer container, DgColumn column)
            : base(container, column) {
            // Default bounds are cut to whole numbers before narrowing to float.
            this.MinValue = Convert.ToSingle(Math.Truncate(DefaultMinValue));
            this.MaxValue = Convert.ToSingle(Math.Truncate(DefaultMaxValue));
            // Sequential mode steps by one by default.
            this.Increment = 1f;
        }
        #endregion

        #region Props -> IPrecisionScaleOptions

        public override int Scale {
            // Fixed scale of 2 and precision of 7; both setters ignore input.
            get { return 2; }
            set { }
        }

        public override int Precision {
            get { return 7; }
            set { }
        }

        #endregion
    }
}
