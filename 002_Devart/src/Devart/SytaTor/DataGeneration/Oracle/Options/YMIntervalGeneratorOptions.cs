/*
 * Holds the settings for generating Oracle year-to-month interval values: the share of nulls,
 * uniqueness, increment, distribution, and a min-max range split into year and month parts.
 * Precision drives the allowed year range through its setter, so both construction and Assign set
 * Precision before the year bounds are used. MinValue and MaxValue convert between YMInterval
 * objects and the four year and month properties. Validation checks the month bounds itself and
 * only then defers to the base min-max check.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Validate;
using Devart.SytaTor.Oracle;
using Devart.Shell;

namespace Devart.SytaTor.DataGeneration.Oracle.Options {
	[Serializable]
	[XmlInclude(typeof(YMInterval))]
	public class YMIntervalGeneratorOptions: GeneratorOptions,
		INullableOptions,
		IUniqueableOptions,
		IIncrementOptions,
		IValueDistributionOptions,
		IMinMaxValueOptions,
		IPrecisionScaleOptions,
		IValueDistributionSequential
	{
		public YMIntervalGeneratorOptions(): this(null, null) { }
		/// <summary>
		/// This is the smallest step, one month, and also the starting Increment.
		/// </summary>
		YMInterval minIncement = new YMInterval(0, 1);
		/// <summary>
		/// The constructor replaces this initial value with the largest allowed interval.
		/// </summary>
		YMInterval maxIncement = new YMInterval(9999, 11);
		int precision = 2;

		public YMIntervalGeneratorOptions(IIocContainer container, DgColumn column): base(container, column) {
			Increment = this.minIncement;
			// MaxAllowedYear comes from Precision; without a column the setter has not run yet, so
			// it runs here with the field default of 2, which gives 99 years and 11 months.
			Precision = precision;
			// This is recomputed after Precision, so the largest increment equals the largest
			// allowed value.
			maxIncement = new YMInterval(MaxAllowedYear, MaxAllowedMonth);
		}

		public bool AllowNulls { get; set; }

		public int NullProportion { get; set; }

		public bool Unique { get; set; }

		public bool IsAlwaysUnique { get; set; }

		public ValueDistributionMode ValueDistributionMode { get; set; }

		public int SeedValue { get; set; }

		public object Increment { get; set; }

		[XmlIgnore]
		public object MinIncrement => this.minIncement;

		[XmlIgnore]
		public object MaxIncrement => this.maxIncement;

		/// <summary>
		/// Each read builds a new YMInterval from MinYear and MinMonth, so changing the returned
		/// object leaves the options unchanged; the setter ignores null and any value that is not a
		/// YMInterval.
		/// </summary>
		public object MinValue {
			get {
				return new YMInterval(MinYear, MinMonth);
			}
			set {
				var interval = value as YMInterval;
				if(interval != null) {
					MinYear = interval.Year;
					MinMonth = interval.Month;
				}
			}
		}

		public object MaxValue {
			get {
				return new YMInterval(MaxYear, MaxMonth);
			}
			set {
				var interval = value as YMInterval;
				if(interval != null) {
					MaxYear = interval.Year;
					MaxMonth = interval.Month;
				}
			}
		}

		public object MinAllowedValue => new YMInterval(MinAllowedYear, MinAllowedMonth);

		public object MaxAllowedValue => new YMInterval(MaxAllowedYear, MaxAllowedMonth);

		public int Scale { get; set; }

		/// <summary>
		/// Setting Precision recomputes the year bounds: precision 3 gives MaxAllowedYear 10^3 - 1
		/// = 999 and MinAllowedYear -998, while zero or a negative precision pins both bounds to 0.
		/// </summary>
		public int Precision {
			get {
				return this.precision;
			}
			set {
				this.precision = value;

				if (this.precision > 0) {
					MaxAllowedYear = (int)Math.Pow(10, this.precision) - 1;
					MinAllowedYear = -MaxAllowedYear + 1;
				} else {
					MaxAllowedYear = MinAllowedYear = 0;
				}
			}
		}

		public int MinYear { get; set; }
		[XmlIgnore]
		public int MinAllowedYear { get; set; }

		public int MaxYear { get; set; }
		[XmlIgnore]
		public int MaxAllowedYear { get; set; }

		public int MinMonth { get; set; }
		[XmlIgnore]
		public int MinAllowedMonth => 0;

		public int MaxMonth { get; set; }
		[XmlIgnore]
		public int MaxAllowedMonth => 11;

		public bool IsRandomizeYear { get; set; }
		public bool IsRandomizeMonth { get; set; }

		/// <summary>
		/// A column with no precision gets Precision 0, so both year limits become 0 and only the
		/// month varies, from 0 to 11.
		/// </summary>
		public override void Assign(DgColumn column, DgSettings settings) {
			base.Assign(column, settings);

			IsRandomizeYear = IsRandomizeMonth = true;

			this.Precision = column.DataType.Precision ?? 0;
			MinYear = 0;
			MaxYear = this.MaxAllowedYear;
			MinMonth = 0;
			MaxMonth = MaxAllowedMonth;
		}
		
		protected override List<ValidationSummary> GetValidateSummaries() {
			var errors = new List<ValidationSummary>();
			// The month limits are fixed at 0 and 11, and each bound reports at most one error,
			// either below or above.
			if (this.MinMonth < this.MinAllowedMonth) {
				errors.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMinCannotBeLessThan, OracleDataGeneratorSR.ValidationMonthProperty, MinAllowedMonth)));
			} else if (this.MinMonth > this.MaxAllowedMonth) {
				errors.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMinCannotBeMoreThan, OracleDataGeneratorSR.ValidationMonthProperty, MaxAllowedMonth)));
			}
			if (this.MaxMonth < this.MinAllowedMonth) {
				errors.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMaxCannotBeLessThan, OracleDataGeneratorSR.ValidationMonthProperty, MinAllowedMonth)));
			} else if (this.MaxMonth > this.MaxAllowedMonth) {
				errors.Add(new ValidationSummary(string.Format(OracleDataGeneratorSR.ValidationMaxCannotBeMoreThan, OracleDataGeneratorSR.ValidationMonthProperty, MaxAllowedMonth)));
			}

			// Any month error returns at once, so the base min-max comparison runs only when both
			// months are in range.
			if (errors.Count > 0) {
				return errors;
			}

			return base.GetValidateMinMax<YMInterval>();
		}
	}
}
