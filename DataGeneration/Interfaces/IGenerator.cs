using System;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
    /// <summary>
    /// Where a value is being generated; given to the generator for each value.
    /// </summary>
    public interface IDgContext
    {
    }

    /// <summary>
    /// The options of one column's generator.
    /// </summary>
    public interface IGeneratorOptions
    {
        /// <summary>
        /// The data type of the column the options were made for, or null when made without a column.
        /// </summary>
        DgColumnType ColumnType { get; }
    }

    /// <summary>
    /// A generator of column values.
    /// </summary>
    public interface IGenerator
    {
        /// <summary>
        /// The type of the values the generator makes.
        /// </summary>
        Type GeneratedType { get; }

        IGeneratorOptions Options { get; }

        /// <summary>
        /// The next value, or DBNull.Value for a null.
        /// </summary>
        object Generate(IDgContext context);

        /// <summary>
        /// True when the generator can make <paramref name="rowsCount"/> values under its options
        /// (in unique mode, when the range holds that many distinct values).
        /// </summary>
        bool CanGenerateAll(long rowsCount);
    }
}
