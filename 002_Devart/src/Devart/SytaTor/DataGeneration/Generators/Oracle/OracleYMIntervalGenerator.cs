/*
 * Generates Oracle INTERVAL YEAR TO MONTH values, either at random or as a sequence. The
 * constructor turns the options into one numeric range. When months are randomized the range
 * counts total months (years * 12 + months); otherwise it counts years only. GenerateNextRandom
 * draws a number from that range and splits it back into years and months. In unique mode the draw
 * goes through a lazily built unique-value source, otherwise through the shared Random. Sequential
 * mode starts at MinYear/MinMonth, adds the configured increment each step and stops once a value
 * passes the maximum interval.
 */
namespace Devart.SytaTor.DataGeneration.Generators.Oracle {
    using System;
    using System.Runtime.InteropServices;
    using Devart.SytaTor.DataGeneration.Enums;
    using Devart.SytaTor.DataGeneration.GeneralGenerator;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Oracle.Options;
    using Devart.SytaTor.DataGeneration.Oracle.Views;
    using Devart.SytaTor.Oracle;

    [Guid("F5A3CD7D-5A11-4463-8C8D-F06A3A659D72")]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgInfo(Name = "GeneratorNameIntervalYM",
            Description = "GeneratorDescriptionIntervalYM",
            ResourceSource = typeof(OracleDataGeneratorSR),
            IsBaseGenerator = true)]
    [DgOptionsType(typeof(YMIntervalGeneratorOptions))]
    [DgOptionView(typeof(YMIntervalGeneratorView), ViewModelType = typeof(IYMIntervalGeneratorViewModel))]
    [DgGeneratedType("INTERVAL YEAR TO MONTH")]

    public class OracleYMIntervalGenerator : DataGenerator<YMInterval> {
        #region Fields

        private YMIntervalGeneratorOptions _options;
        private YMInterval _maxValue;
        /// <summary>
        /// Built on first access. It stays null when months are not randomized and unique mode is
        /// off, and it is read only in unique mode.
        /// </summary>
        private Lazy<Randomizers.UniqueRandom<long>> _uniqueRandom;
        /// <summary>
        /// This is the lower bound of the draw range: a total month count in month mode, or a year
        /// number otherwise.
        /// </summary>
        private long _minValue;
        private long _maxNumber;

        #endregion

        #region Properties

        private Randomizers.UniqueRandom<long> UniqueRandom {
            get { return _uniqueRandom.Value; }
        }

        #endregion

        #region .ctor

        public OracleYMIntervalGenerator(IGeneratorOptions options)
            : base(options) {
            _options = options as YMIntervalGeneratorOptions;
            _maxValue = new YMInterval(
                _options.MaxYear,
                _options.MaxMonth);
            if (_options.IsRandomizeMonth) {
                // For example, MinYear 1 and MinMonth 3 give 15. MaxYear 2 and MaxMonth 5 give an
                // upper bound of 29 when years are randomized. Otherwise the year stays at
                // MinYear, giving 1 * 12 + 5 = 17.
                _minValue = _options.MinYear * 12 + _options.MinMonth;
                long itemMaxYear = _options.IsRandomizeYear ? _options.MaxYear : _options.MinYear;
                long itemMaxMonth = _options.IsRandomizeMonth ? _options.MaxMonth : _options.MinMonth;
                _maxNumber = itemMaxYear * 12 + itemMaxMonth;
                _uniqueRandom = new Lazy<Randomizers.UniqueRandom<long>>(() => new Randomizers.UniqueRandom<long>(Random, _minValue, _maxNumber, 0));
            }
            else {
                // In year-only mode the range covers years, and every generated value keeps
                // MinMonth.
                _minValue = _options.MinYear;
                _maxNumber = _options.IsRandomizeYear ? _options.MaxYear : _options.MinYear;
            }

            if (IsUniqueMode) {
                _uniqueRandom = new Lazy<Randomizers.UniqueRandom<long>>(() => new Randomizers.UniqueRandom<long>(Random, _minValue, _maxNumber, 0));
            }
        }

        #endregion

        #region Methods

        protected override YMInterval GenerateNextRandom(IDgContext context) {
            long value = (IsUniqueMode) ?
                UniqueRandom.Next() : Random.Next<long>(_minValue, _maxNumber, 0);

            if (_options.IsRandomizeMonth) {
                // Splits total months back into parts: 27 gives 2 years and 27 - 24 = 3 months.
                int years = (int)(value / 12);
                int months = (int)(value - (years * 12));
                return new YMInterval(years, months);
            }

            return new YMInterval((int)value, _options.MinMonth);
        }

        protected override YMInterval GetDefaultSequentialValue() {
            return new YMInterval(_options.MinYear, _options.MinMonth);
        }

        protected override YMInterval TryGenerateNextSequential() {
            return LastGeneratedValue + (IncrementOptions.Increment as YMInterval);
        }

        protected override bool IsSequentialOverflowed(YMInterval newGeneratedValue) {
            // Sequential overflow is checked against the configured maximum interval, not against
            // the numeric range used for random draws.
            return newGeneratedValue > _maxValue;
        }

        #endregion
    }
}
