using System;
using System.Text;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// The data type of a column as the data generator sees it: the type name with its precision,
    /// scale and length, taken from the schema model's column type.
    /// </summary>
    [Serializable]
    public class DgColumnType
    {
        private readonly string name;
        private readonly int? precision;
        private readonly int? scale;
        private readonly int length;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgColumnType"/> class from a schema column type.
        /// </summary>
        /// <param name="columnType">The column type of the schema model.</param>
        public DgColumnType(IDbColumnType columnType)
        {
            if (columnType == null)
                throw new ArgumentNullException("columnType");
            name = columnType.Name;
            precision = columnType.Precision;
            scale = columnType.Scale;
            length = columnType.Length;
        }

        /// <summary>
        /// The type name, such as NUMBER or TIMESTAMP WITH TIME ZONE.
        /// </summary>
        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// The declared precision, or null when the type has none.
        /// </summary>
        public int? Precision
        {
            get { return precision; }
        }

        /// <summary>
        /// The declared scale, or null when the type has none.
        /// </summary>
        public int? Scale
        {
            get { return scale; }
        }

        /// <summary>
        /// The declared length of a character or binary type.
        /// </summary>
        public int Length
        {
            get { return length; }
        }

        /// <summary>
        /// The type name without the parts in parentheses, in upper case with single spaces; for
        /// example "timestamp(6)  with time zone" gives "TIMESTAMP WITH TIME ZONE".
        /// </summary>
        public static string NormalizeName(string typeName)
        {
            if (string.IsNullOrEmpty(typeName))
                return string.Empty;
            StringBuilder sb = new StringBuilder(typeName.Length);
            int depth = 0;
            foreach (char c in typeName)
            {
                if (c == '(')
                    depth++;
                else if (c == ')')
                    depth = Math.Max(0, depth - 1);
                else if (depth == 0)
                {
                    if (char.IsWhiteSpace(c))
                    {
                        if (sb.Length > 0 && sb[sb.Length - 1] != ' ')
                            sb.Append(' ');
                    }
                    else
                        sb.Append(char.ToUpperInvariant(c));
                }
            }
            return sb.ToString().Trim();
        }

        public override string ToString()
        {
            if (precision.HasValue && scale.HasValue)
                return string.Format("{0}({1},{2})", name, precision, scale);
            if (precision.HasValue)
                return string.Format("{0}({1})", name, precision);
            return length > 0 ? string.Format("{0}({1})", name, length) : name;
        }
    }
}
