/*
 * Produces Oracle INTERVAL DAY TO SECOND values as TimeSpan objects between a configured min and
 * max. The constructor reads the options once. In unique mode it turns the bounds into a long
 * range whose encoding depends on which parts are randomized: time, day or fraction. Otherwise it
 * keeps the span as milliseconds. Random generation draws from that encoding through a lazily
 * created UniqueRandom and decodes it, or adds a drawn millisecond offset to min and keeps only
 * the randomized components. Sequential generation starts at min, adds the increment each step and
 * reports overflow once a value exceeds max.
 */
using System;
using System.Runtime.InteropServices;
using DateTimeDistribution;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DataGeneration.Oracle.Views;
using Devart.SytaTor.DataGeneration.Randomizers;
using Devart.SytaTor.DataGeneration.Extentions;

namespace Devart.SytaTor.DataGeneration.Generators.Oracle
{
    /// <summary>
    /// The match pattern accepts any table and column name; the generated type ties the generator
    /// to INTERVAL DAY TO SECOND columns.
    /// </summary>
    [Serializable]
    [Guid("FD82C3C9-A359-470E-A7D1-791F2BC06293")]
    [DgInfo(Name = "GeneratorNameIntervalDS", Description = "GeneratorDescriptionIntervalDS", ResourceSource = typeof(OracleDataGeneratorSR), IsBaseGenerator = true)]
    [DgOptionsType(typeof(DSIntervalGeneratorOptions))]
    [DgMatchPattern(Table = ".*", Column = ".*", Priority = 1)]
    [DgGeneratedType("INTERVAL DAY TO SECOND")]
    [DgPreviewGenerator(typeof(PreviewGeneratorProvider.DsIntervalStringGenerator))]
    [DgOptionView(typeof(DSIntervalGeneratorView), ViewModelType = typeof(DateTimeDistributionOptionsViewModel))]
    public class OracleDSIntervalGenerator : DataGenerator<object>
    {
        protected IDSIntervalOptions dsIntervalOptions;
        protected IIncrementOptions incrementOptions;
        protected IPrecisionScaleOptions precisionScaleOptions;
        protected IMinMaxValueOptions minMaxValueOptions;
        /// <summary>
        /// Bounds cast from the min and max options; every random result outside them is replaced
        /// by min.
        /// </summary>
        private TimeSpan min;
        private TimeSpan max;
        /// <summary>
        /// Created on the first unique draw and then kept, so uniqueness holds across all later
        /// calls on this instance.
        /// </summary>
        private UniqueRandom<long> uniqueRandom;
        /// <summary>
        /// Encoded bounds for unique mode; what one unit means depends on the randomize flags, as
        /// set in the constructor.
        /// </summary>
        private long minValue;
        private long maxValue;
        /// <summary>
        /// Span from min to max in whole milliseconds, used only outside unique mode.
        /// </summary>
        private long range;
        /// <summary>
        /// Ticks per encoded unit when time is randomized, 10^(7-scale); scale 3 gives 10,000
        /// ticks, that is one millisecond.
        /// </summary>
        private long defFracMul;
        /// <summary>
        /// 10^scale, the number of fraction steps per second or per encoded day; scale 2 gives 100.
        /// </summary>
        private long curFracMul;
        /// <summary>
        /// Number of fraction digits that are randomized; 0 when fraction is off or precision
        /// options are absent.
        /// </summary>
        private int scale;
        private TimeSpan increment;

        public OracleDSIntervalGenerator(IGeneratorOptions options) : base(options)
        {
            dsIntervalOptions = Options as IDSIntervalOptions;
            incrementOptions = Options as IIncrementOptions;
            precisionScaleOptions = Options as IPrecisionScaleOptions;
            minMaxValueOptions = Options as IMinMaxValueOptions;
            // The scale is capped at 3 because TimeSpan components stop at milliseconds; a
            // precision scale of 6 becomes 3, and curFracMul becomes 1000.
            scale = precisionScaleOptions != null && dsIntervalOptions.IsRandomizeFraction ?
                precisionScaleOptions.Scale <= 3 ? precisionScaleOptions.Scale : 3 : 0;
            curFracMul = (long)Math.Pow(10, scale);
            min = (TimeSpan)minMaxValueOptions.MinValue;
            max = (TimeSpan)minMaxValueOptions.MaxValue;
            increment = (TimeSpan)IncrementOptions.Increment;
            if (IsUniqueMode)
            {
                if (dsIntervalOptions.IsRandomizeTime)
                {
                    // Example at scale 3: a min of 1.5 s is 15,000,000 ticks, and dividing by
                    // 10,000 gives minValue 1500.
                    defFracMul = (long)Math.Pow(10, 7 - scale);

                    minValue = min.Ticks / defFracMul;
                    maxValue = max.Ticks / defFracMul;
                }
                else
                {
                    // The branches below decode with curFracMul, so defFracMul is not used when
                    // time is not randomized.
                    defFracMul = 0;
                    if (dsIntervalOptions.IsRandomizeDay)
                    {
                        if (dsIntervalOptions.IsRandomizeFraction)
                        {
                            // Encodes day and fraction as day*10^scale+fraction. For a negative
                            // bound the fraction is subtracted, so both parts keep the same sign.
                            minValue = min >= TimeSpan.Zero ?
                                dsIntervalOptions.MinDay * curFracMul + (int)dsIntervalOptions.MinFraction :
                                dsIntervalOptions.MinDay * curFracMul - (int)dsIntervalOptions.MinFraction;

                            maxValue = max >= TimeSpan.Zero ?
                                dsIntervalOptions.MaxDay * curFracMul + (int)dsIntervalOptions.MaxFraction :
                                dsIntervalOptions.MaxDay * curFracMul - (int)dsIntervalOptions.MaxFraction;
                        }
                        else
                        {
                            // Only the day count varies; decoding takes hours, minutes, seconds
                            // and milliseconds from min.
                            minValue = dsIntervalOptions.MinDay;
                            maxValue = dsIntervalOptions.MaxDay;
                        }
                    }
                    else
                    {
                        if (dsIntervalOptions.IsRandomizeFraction)
                        {
                            // Only the fraction varies. Its sign follows min, so the encoded
                            // range matches the fixed day part.
                            minValue = min >= TimeSpan.Zero ?
                                (long)dsIntervalOptions.MinFraction :
                                -(long)dsIntervalOptions.MinFraction;

                            maxValue = min >= TimeSpan.Zero ?
                                (long)dsIntervalOptions.MaxFraction :
                                -(long)dsIntervalOptions.MaxFraction;
                        }
                        else
                        {
                            // Nothing is encoded; decoding leaves the result at min.
                            minValue = 0;
                            maxValue = 0;
                        }
                    }
                }
            }
            else
            {
                // Example: min 0 and max one day give a range of 86,400,000.
                range = (long)(max - min).TotalMilliseconds;
            }
        }

        protected override object GenerateNextRandom(IDgContext context)
        {
            return InternalGenerateNextRandom(context);
        }


        private object InternalGenerateNextRandom(IDgContext context)
        {
            long val;
            int days;
            int hours;
            int minutes;
            int seconds;
            var result = min;

            if (IsUniqueMode)
            {
                // Built here rather than in the constructor, so that the collision check below has
                // a generator to ask.
                if (uniqueRandom == null)
                {
                    uniqueRandom = new UniqueRandom<long>(Random, minValue, maxValue);
                }
                // Once UniqueRandom has no unused values left, ThrowCollisionException is called
                // instead of returning a repeat.
                if (!uniqueRandom.CanGenerateNext)
                {
                    ThrowCollisionException();
                }
            }

            if (IsUniqueMode)
            {
                var next = uniqueRandom.Next();

                if (dsIntervalOptions.IsRandomizeTime)
                {
                    // This reverses the constructor's division: 1500 units × 10,000 ticks =
                    // 15,000,000 ticks, that is 1.5 s.
                    result = new TimeSpan(next * defFracMul);
                }
                else if (dsIntervalOptions.IsRandomizeDay)
                {
                    if (dsIntervalOptions.IsRandomizeFraction)
                    {
                        // Splits the encoded value back into day and fraction. For example, 1234
                        // at scale 3 gives day 1 and fraction 234, and 123 at scale 2 gives day 1
                        // and fraction 23, that is 230 milliseconds.
                        var dayAndFraction = (double)next / curFracMul;
                        var trunc = Math.Truncate(dayAndFraction);
                        var rest = Math.Round((dayAndFraction - trunc) * curFracMul);
                        // A negative min stores negative hours, minutes and seconds. When next is
                        // not negative they are negated to match the positive day; for example, a
                        // min.Hours of -3 becomes 3.
                        if (next < 0 || min >= TimeSpan.Zero)
                        {
                            // rest × 1000 / curFracMul turns fraction steps into milliseconds;
                            // rest 23 at scale 2 gives 230.
                            result = new TimeSpan((int)trunc, min.Hours, min.Minutes, min.Seconds, (int)(rest * 1000 / curFracMul));
                        }
                        else
                        {
                            result = new TimeSpan((int)trunc, -min.Hours, -min.Minutes, -min.Seconds, (int)(rest * 1000 / curFracMul));
                        }
                    }
                    else
                    {
                        result = new TimeSpan((int)next, min.Hours, min.Minutes, min.Seconds, min.Milliseconds);
                    }
                }
                else
                {
                    if (dsIntervalOptions.IsRandomizeFraction)
                    {
                        // The fraction is in units of the scale; 1000 / 10^scale milliseconds each.
                        result = new TimeSpan(min.Days, min.Hours, min.Minutes, min.Seconds, (int)(next * 1000 / curFracMul));
                    }
                }
            }
            else
            {
                // The constant is added to both bounds and subtracted again, so val is a
                // millisecond offset between 0 and range.
                val = Random.Next<long>(1000000000000000, 1000000000000000 + range) - 1000000000000000;
                var valTimeSpan = new TimeSpan(val * TimeSpan.TicksPerMillisecond);
                valTimeSpan += min;
                // Each component comes from the drawn value only when its part is randomized, and
                // otherwise from min; with only the day randomized, the hours, minutes and seconds
                // stay as in min.
                days = dsIntervalOptions.IsRandomizeDay ? valTimeSpan.Days : min.Days;
                hours = dsIntervalOptions.IsRandomizeTime ? valTimeSpan.Hours : min.Hours;
                minutes = dsIntervalOptions.IsRandomizeTime ? valTimeSpan.Minutes : min.Minutes;
                seconds = dsIntervalOptions.IsRandomizeTime ? valTimeSpan.Seconds : min.Seconds;
                if (dsIntervalOptions.IsRandomizeFraction)
                {
                    // The fraction takes the sign of the drawn value (a day part of zero has no
                    // sign) so the components of the TimeSpan agree.
                    val = valTimeSpan >= TimeSpan.Zero ? GetRandomizedFraction() : -GetRandomizedFraction();
                }
                else
                {
                    // Without a randomized fraction, min's millisecond size is kept but takes the
                    // drawn value's sign.
                    val = valTimeSpan >= TimeSpan.Zero ? Math.Abs(min.Milliseconds) : -Math.Abs(min.Milliseconds);
                }
                result = new TimeSpan(days, hours, minutes, seconds, (int)val);
            }
            // Mixing drawn and fixed components can land outside the bounds; whenever IsBetween
            // rejects the result, min is returned.
            if (result.IsBetween(min, max))
            {
                return result;
            }
            return min;
        }

        /// <summary>
        /// Returns milliseconds at the granularity of scale: 0 for scale 0, multiples of 100 up to
        /// 900 for scale 1, and multiples of 10 up to 990 for scale 2. For scale 3 it draws up to
        /// MaxAllowedFraction.
        /// </summary>
        protected int GetRandomizedFraction()
        {
            int frac;
            if (scale == 0)
            {
                frac = 0;
            }
            else if (scale == 1)
            {
                frac = Random.Next(0, 10) * 100;
            }
            else if (scale == 2)
            {
                frac = Random.Next(0, 100) * 10;
            }
            else
            {
                frac = (int)Random.Next(0m, dsIntervalOptions.MaxAllowedFraction + 1);
            }
            return frac;
        }

        protected override object TryGenerateNextSequential()
        {
            // The first step starts from GetDefaultSequentialValue, that is min.
            var currValue = (TimeSpan)LastGeneratedValue;
            var result = currValue + increment;
            if (dsIntervalOptions.IsRandomizeFraction)
            {
                // The millisecond part is replaced at every step, so fractions in the increment do
                // not accumulate; 1.5 s plus 1 s gives 2.5 s, and then a fresh fraction replaces
                // the 500 ms.
                result = result.SetMilliseconds(GetRandomizedFraction());
            }
            return result;
        }

        protected override object GetDefaultSequentialValue()
        {
            return min;
        }

        protected override bool IsSequentialOverflowed(object newGeneratedValue)
        {
            var newVal = (TimeSpan)newGeneratedValue;
            // A value equal to max still counts as in range.
            return newVal > max;
        }
    }
}
