/*
 * Wraps an OracleDSIntervalGenerator so that its TimeSpan values come out as text. DBNull passes
 * through unchanged, and Options and CanGenerateAll are forwarded to the wrapped generator.
 */
namespace PreviewGeneratorProvider {
    using System;
    using Devart.SytaTor.DataGeneration.Generators;
    using Devart.SytaTor.DataGeneration.Generators.Oracle;
    using Devart.SytaTor.DataGeneration.Interfaces;

    [DgRegisterIgnore]
    class DsIntervalStringGenerator : IGenerator {


        #region Fields

        private string _formatString;

        private string _negativeString;

        private OracleDSIntervalGenerator _generator;

        #endregion

        #region .ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="DsIntervalStringGenerator"/> class.
        /// </summary>
        /// <param name="generator">The generator.</param>
        public DsIntervalStringGenerator(IGenerator generator) {
            // The cast throws InvalidCastException if a generator of any other type is passed.
            _generator = (OracleDSIntervalGenerator)generator;

            _formatString = @"dd\.hh\:mm\:ss\.fff";
            // Custom TimeSpan formats never print a sign, so negative values need the literal
            // "\-". For example, minus 1 day 2 hours gives "-01.02:00:00.000".
            _negativeString = @"\-dd\.hh\:mm\:ss\.fff";
        }

        public System.Type GeneratedType {
            get { return typeof(string); }
        }

        public IGeneratorOptions Options {
            get { return _generator.Options; }
        }

        #endregion

        #region Methods

        public object Generate(IDgContext context) {
            object val = _generator.Generate(context);

            if (val is System.DBNull) {
                return val;
            }

            // Any non-DBNull result must be a TimeSpan, or this cast throws.
            TimeSpan timeSpan = (TimeSpan)val;
            return timeSpan.ToString((timeSpan < TimeSpan.Zero) ? _negativeString : _formatString);
        }

        public bool CanGenerateAll(long rowsCount) {
            return _generator.CanGenerateAll(rowsCount);
        }
        #endregion
    }
}
