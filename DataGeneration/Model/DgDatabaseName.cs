/*
 * Holds the target schema names of a data generation project in an array it never changes, built
 * only by explicit conversion from one name or a name array. It converts back to a joined string
 * or a copied array. Equality compares the names in order, ordinally, and ignores IsSet.
 */
using System;
using System.Linq;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// The target of a data generation project: one or more schema names.
    /// </summary>
    [Serializable]
    public class DgDatabaseName
    {
        private readonly string[] names;
        private readonly bool isSet;

        private DgDatabaseName(string[] names, bool isSet)
        {
            // A null array becomes empty, so the other members never meet null names.
            this.names = names ?? new string[0];
            this.isSet = isSet;
        }

        /// <summary>
        /// True when the name was given as a set of schema names.
        /// </summary>
        public bool IsSet
        {
            get { return isSet; }
        }

        public static explicit operator string[](DgDatabaseName databaseName)
        {
            // Clone returns a new array, so callers cannot change the stored names.
            return databaseName == null ? null : (string[])databaseName.names.Clone();
        }

        public static explicit operator string(DgDatabaseName databaseName)
        {
            if (databaseName == null)
                return null;
            return databaseName.names.Length == 0 ? string.Empty : string.Join(", ", databaseName.names);
        }

        public static explicit operator DgDatabaseName(string[] names)
        {
            // ToArray copies the caller's array, and an array always counts as a set, even with
            // one name.
            return names == null ? null : new DgDatabaseName(names.ToArray(), true);
        }

        public static explicit operator DgDatabaseName(string name)
        {
            return name == null ? null : new DgDatabaseName(new[] { name }, false);
        }

        public override bool Equals(object obj)
        {
            DgDatabaseName other = obj as DgDatabaseName;
            // IsSet is not compared, so the name "A" equals the set { "A" }.
            return other != null && other.names.SequenceEqual(names, StringComparer.Ordinal);
        }

        public override int GetHashCode()
        {
            return names.Aggregate(0, (h, n) => unchecked(h * 31 + (n ?? string.Empty).GetHashCode()));
        }

        public static bool operator ==(DgDatabaseName left, DgDatabaseName right)
        {
            return ReferenceEquals(left, right) || ((object)left != null && left.Equals(right));
        }

        public static bool operator !=(DgDatabaseName left, DgDatabaseName right)
        {
            return !(left == right);
        }

        public override string ToString()
        {
            return (string)this;
        }
    }
}
