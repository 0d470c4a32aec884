using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;

namespace Devart.SytaTor.DataGeneration.GeneralGenerator
{
    /// <summary>
    /// The values of the first column of a query, read once from the database and kept for the
    /// generators that take their values from it. A value of a provider-specific type (one the
    /// provider gives when it has no .NET type for it) is kept as its text, which the value
    /// converters read.
    /// </summary>
    public class CacheDataSource
    {
        private readonly List<object> values = new List<object>();

        /// <summary>
        /// The values read, in the order of the rows; DBNull for a null.
        /// </summary>
        public IList<object> Values
        {
            get { return values; }
        }

        /// <summary>
        /// Reads the first column of every row of <paramref name="reader"/> in place of the
        /// values read before.
        /// </summary>
        public void Load(IDataReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException("reader");
            values.Clear();
            while (reader.Read())
            {
                object value = reader.GetValue(0);
                if (value != null && !(value is DBNull) && IsProviderSpecificType(value.GetType()))
                    value = System.Convert.ToString(value, CultureInfo.InvariantCulture);
                values.Add(value ?? DBNull.Value);
            }
        }

        /// <summary>
        /// True for the value types of the database provider itself; the base knows none.
        /// </summary>
        protected virtual bool IsProviderSpecificType(Type type)
        {
            return false;
        }
    }
}
