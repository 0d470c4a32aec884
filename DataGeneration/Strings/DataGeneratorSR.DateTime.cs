namespace Devart.SytaTor
{
    /// <summary>
    /// Texts of the date and time parts of the data-generation core.
    /// </summary>
    public static partial class DataGeneratorSR
    {
        public static string DateTimeDistributionStep = "Step:";
        public static string DateTimeDistributionDays = "days and";
    }
}
