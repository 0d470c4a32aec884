namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// Arithmetic on the values of one column type that the generic code cannot do itself,
    /// such as the point halfway between two values of a range. A provider gives one per type
    /// whose values are not plain numbers.
    /// </summary>
    public abstract class BaseDataAlgebra
    {
        /// <summary>
        /// The value halfway between <paramref name="startRangeValue"/> and
        /// <paramref name="endRangeValue"/>.
        /// </summary>
        public abstract object GetMiddlePoint(object startRangeValue, object endRangeValue);
    }
}
