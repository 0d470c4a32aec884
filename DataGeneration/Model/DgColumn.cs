using System;
using Devart.SytaTor.Compare;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// A column of a table to be populated: its schema column, its data type, and the facts the
    /// generator options are set from (nullability, uniqueness, the default seed).
    /// </summary>
    public class DgColumn
    {
        private readonly DgTable table;
        private readonly IDbColumn column;
        private readonly DgColumnType dataType;
        private readonly bool generatable;
        private readonly bool nullable;
        private readonly bool hasOutOfLineForeignKeyReference;
        private readonly CollationInfo collation;
        private bool isUnique;

        /// <summary>
        /// Initializes a new instance of the <see cref="DgColumn"/> class.
        /// </summary>
        /// <param name="table">The table the column belongs to.</param>
        /// <param name="column">The schema column.</param>
        /// <param name="generatable">Whether a generator can fill the column.</param>
        /// <param name="nullable">Whether the column accepts nulls.</param>
        /// <param name="isUnique">Whether the column's values must be unique.</param>
        /// <param name="hasOutOfLineForeignKeyReference">Whether another table refers to the column.</param>
        /// <param name="collation">The collation of a character column, or null.</param>
        public DgColumn(DgTable table, IDbColumn column, bool generatable, bool nullable, bool isUnique,
            bool hasOutOfLineForeignKeyReference, CollationInfo collation)
        {
            if (column == null)
                throw new ArgumentNullException("column");
            this.table = table;
            this.column = column;
            this.dataType = new DgColumnType(column.DataType);
            this.generatable = generatable;
            this.nullable = nullable;
            this.isUnique = isUnique;
            this.hasOutOfLineForeignKeyReference = hasOutOfLineForeignKeyReference;
            this.collation = collation;
        }

        public DgTable Table
        {
            get { return table; }
        }

        public IDbColumn Column
        {
            get { return column; }
        }

        public string Name
        {
            get { return column.Name; }
        }

        public DgColumnType DataType
        {
            get { return dataType; }
        }

        public bool Generatable
        {
            get { return generatable; }
        }

        public bool Nullable
        {
            get { return nullable; }
        }

        /// <summary>
        /// True when the column's values must be unique: given so, or made so by a single-column
        /// unique index of its table.
        /// </summary>
        public bool IsUnique
        {
            get { return isUnique; }
            internal set { isUnique = value; }
        }

        public bool HasOutOfLineForeignKeyReference
        {
            get { return hasOutOfLineForeignKeyReference; }
        }

        public CollationInfo Collation
        {
            get { return collation; }
        }

        /// <summary>
        /// A seed that stays the same for the same table and column names, so a column gets the
        /// same values each time it is generated until the user picks another seed. Never 0,
        /// because 0 means "not set" in the options.
        /// </summary>
        public int DefaultSeed
        {
            get
            {
                string key = (table != null ? table.FullName : string.Empty) + "." + Name;
                unchecked
                {
                    int hash = 17;
                    foreach (char c in key)
                        hash = hash * 31 + c;
                    hash &= int.MaxValue;
                    return hash == 0 ? 1 : hash;
                }
            }
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
