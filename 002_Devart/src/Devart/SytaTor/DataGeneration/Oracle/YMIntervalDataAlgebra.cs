/*
 * Finds the midpoint of two year-to-month intervals by converting both to total months, halving
 * the sum and splitting the result back into years and months.
 */
using Devart.SytaTor.DataGeneration.Generators.Oracle;

namespace Devart.SytaTor.DataGeneration.Oracle
{
    public class YMIntervalDataAlgebra : BaseDataAlgebra
    {
        public override object GetMiddlePoint(object startRangeValue, object endRangeValue)
        {
            var ymIntervalStart = (YMInterval) startRangeValue;
            var ymIntervalEnd = (YMInterval) endRangeValue;
            var totalMonths = (ymIntervalStart.Year + ymIntervalEnd.Year) * 12 +
                           ymIntervalStart.Month + ymIntervalEnd.Month;
            // Integer division truncates; 1 y 3 m and 2 y 8 m total 47 months, which halves to 23,
            // that is 1 y 11 m.
            totalMonths /= 2;
            var year = totalMonths/12;
            var month = totalMonths - year * 12;
            return new YMInterval(year, month);
        }
    }
}
