using System;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// Turns generated values into what the preview grid shows. Null and DBNull pass unchanged;
    /// a provider changes how other values look by overriding <see cref="PrepareNotNullValue"/>.
    /// </summary>
    public class BasePreviewValueConverter : IDgPreviewValueConverter
    {
        public object Convert(string typeName, object value)
        {
            if (value == null || value is DBNull)
                return value;
            return PrepareNotNullValue(typeName, value);
        }

        /// <summary>
        /// The preview of a value that is not null: binary values as 0x and their hex digits,
        /// other values unchanged.
        /// </summary>
        protected virtual object PrepareNotNullValue(string typeName, object value)
        {
            byte[] bytes = value as byte[];
            if (bytes != null)
                return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
            return value;
        }
    }
}
