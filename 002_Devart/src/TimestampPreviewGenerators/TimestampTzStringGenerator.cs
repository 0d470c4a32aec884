/*
 * Wraps an OracleTimestampTZGenerator so that its DateTimeOffset values come out as text: day,
 * month, year, 24-hour time with milliseconds, and the UTC offset such as +03:00. DBNull passes
 * through unchanged, and Options and CanGenerateAll are forwarded to the wrapped generator.
 */
namespace TimestampPreviewGenerators {
    using System;
    using Devart.SytaTor.DataGeneration.Generators;
    using Devart.SytaTor.DataGeneration.Generators.Oracle;
    using Devart.SytaTor.DataGeneration.Interfaces;

    [DgRegisterIgnore]
    class TimestampTzStringGenerator : IGenerator {

        #region Fields

        private string _formatString;

        private OracleTimestampTZGenerator _generator;

        #endregion

        #region .ctor
        public System.Type GeneratedType {
            get { return typeof(string); }
        }

        public IGeneratorOptions Options {
            get { return _generator.Options; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TimestampTzStringGenerator"/> class.
        /// </summary>
        /// <param name="generator">The generator.</param>
        public TimestampTzStringGenerator(IGenerator generator) {
            // The cast throws InvalidCastException if a generator of any other type is passed.
            _generator = (OracleTimestampTZGenerator)generator;

            // In custom formats, "/" and ":" are replaced by the current culture's date and time
            // separators, so the output can vary by culture.
            _formatString = "dd/MM/yyyy HH:mm:ss.fff zzz";
        }
        #endregion

        #region Methods

        public object Generate(IDgContext context) {
            object val = _generator.Generate(context);
            if (val is System.DBNull) {
                return val;
            }

            // Any non-DBNull result must be a DateTimeOffset, or this cast throws.
            DateTimeOffset timeStampTZ = (DateTimeOffset)val;
            return timeStampTZ.ToString(_formatString);
        }

        public bool CanGenerateAll(long rowsCount) {
            return _generator.CanGenerateAll(rowsCount);
        }
        #endregion
    }
}
