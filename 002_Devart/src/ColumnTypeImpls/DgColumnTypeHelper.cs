/*
 * Classifies Oracle column types by looking up the normalized type name in fixed, read-only name
 * sets, so the class keeps no state that changes. Every check goes through Name first. A null
 * column type maps to an empty string, which is in no set and equals neither "RAW" nor "TIMESTAMP
 * WITH TIME ZONE", so every check returns false for it.
 */
using System;
using System.Collections.Generic;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace ColumnTypeImpls
{
    /// <summary>
    /// Tells what kind of values an Oracle column type holds, by the type's name (the parts in
    /// parentheses left out) and, for NUMBER, its scale.
    /// </summary>
    public class DgColumnTypeHelper : IDgColumnTypeHelper
    {
        /// <summary>
        /// All sets compare ordinally, so a name matches only in the exact upper case listed.
        /// </summary>
        private static readonly HashSet<string> IntegerTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "INTEGER", "INT", "SMALLINT"
        };

        private static readonly HashSet<string> FloatTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "FLOAT", "BINARY_FLOAT", "BINARY_DOUBLE", "REAL", "DOUBLE PRECISION"
        };

        private static readonly HashSet<string> DecimalTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "NUMBER", "DECIMAL", "NUMERIC", "DEC"
        };

        private static readonly HashSet<string> DateTimeTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "DATE", "TIMESTAMP", "TIMESTAMP WITH LOCAL TIME ZONE"
        };

        private static readonly HashSet<string> BlobTypes = new HashSet<string>(StringComparer.Ordinal)
        {
            "BLOB", "LONG RAW", "BFILE"
        };

        public bool IsNumeric(DgColumnType columnType)
        {
            string name = Name(columnType);
            // FLOAT and the other float types count as numeric here but never as integer.
            return DecimalTypes.Contains(name) || IntegerTypes.Contains(name) || FloatTypes.Contains(name);
        }

        /// <summary>
        /// True for the integer types, and for NUMBER with a precision and a scale of 0 or less.
        /// </summary>
        public bool IsInteger(DgColumnType columnType)
        {
            string name = Name(columnType);
            if (IntegerTypes.Contains(name))
                return true;
            // Worked cases: NUMBER(10) has precision 10 and no scale, so the scale reads as 0 and
            // this returns true. NUMBER(10,2) returns false, and so does NUMBER with no precision
            // at all. DECIMAL, NUMERIC and DEC follow the same rule.
            return DecimalTypes.Contains(name) && columnType.Precision.HasValue && columnType.Scale.GetValueOrDefault() <= 0;
        }

        public bool IsFloat(DgColumnType columnType)
        {
            return FloatTypes.Contains(Name(columnType));
        }

        /// <summary>
        /// Always false: Oracle has no unsigned number types.
        /// </summary>
        public bool IsUnsigned(DgColumnType columnType)
        {
            return false;
        }

        public bool IsDateTime(DgColumnType columnType)
        {
            return DateTimeTypes.Contains(Name(columnType));
        }

        public bool IsDateTimeOffset(DgColumnType columnType)
        {
            // This name is kept out of DateTimeTypes, so a zoned timestamp is a date-time offset
            // but not a date-time.
            return Name(columnType) == "TIMESTAMP WITH TIME ZONE";
        }

        public bool IsBlob(DgColumnType columnType)
        {
            return BlobTypes.Contains(Name(columnType));
        }

        public bool IsBinary(DgColumnType columnType)
        {
            string name = Name(columnType);
            // Every blob type also counts as binary, alongside RAW.
            return name == "RAW" || BlobTypes.Contains(name);
        }

        private static string Name(DgColumnType columnType)
        {
            return columnType == null ? string.Empty : DgColumnType.NormalizeName(columnType.Name);
        }
    }
}
