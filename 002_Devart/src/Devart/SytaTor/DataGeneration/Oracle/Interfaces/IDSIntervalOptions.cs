/*
 * Options for generated interval values: a settable day range, read-only day limits, and inherited
 * time and fraction settings.
 */
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Interfaces
{
    public interface IDSIntervalOptions : ITimeOptions, ITimeFractionOptions
    {
        int MinDay { get; set; }
        int MaxDay { get; set; }
        int MinAllowedDay { get; }
        int MaxAllowedDay { get; }
        bool IsRandomizeDay { get; set; }
    }
}
