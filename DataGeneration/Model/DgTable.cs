using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// A table to be populated, with the columns the data generator fills.
    /// </summary>
    public class DgTable
    {
        private readonly string name;
        private readonly string fullName;
        private readonly List<DgColumn> columns = new List<DgColumn>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DgTable"/> class.
        /// </summary>
        /// <param name="name">The table name.</param>
        /// <param name="fullName">The name qualified by the schema.</param>
        public DgTable(string name, string fullName)
        {
            this.name = name;
            this.fullName = fullName;
        }

        public string Name
        {
            get { return name; }
        }

        public string FullName
        {
            get { return fullName; }
        }

        public IList<DgColumn> Columns
        {
            get { return columns; }
        }

        /// <summary>
        /// The columns a generator can fill.
        /// </summary>
        public IEnumerable<DgColumn> DataGenerationColumns
        {
            get { return columns.Where(c => c.Generatable); }
        }

        public bool HasCheckConstraint { get; private set; }

        public bool HasInsertTrigger { get; private set; }

        public bool CanTruncate { get; set; }

        public bool IsSupported { get; set; }

        /// <summary>
        /// The schema model's table of this name, owned by the schema part of FullName.
        /// </summary>
        public static explicit operator DbObjects.DbTable(DgTable table)
        {
            if (table == null)
                return null;
            int dot = table.FullName == null ? -1 : table.FullName.LastIndexOf('.');
            return new DbObjects.DbTable(table.Name) { Owner = dot > 0 ? table.FullName.Substring(0, dot) : null };
        }

        /// <summary>
        /// Sets the table's columns and facts. A unique index of one column makes that column
        /// unique.
        /// </summary>
        /// <param name="columns">The columns in table order.</param>
        /// <param name="hasCheckConstraint">Whether the table has enabled check constraints.</param>
        /// <param name="hasInsertTrigger">Whether the table has insert triggers.</param>
        /// <param name="uniqueIndices">The column set of each unique index; an element enumerates
        /// column names or schema columns.</param>
        public void Initialize(List<DgColumn> columns, bool hasCheckConstraint, bool hasInsertTrigger, IEnumerable[] uniqueIndices)
        {
            this.columns.Clear();
            if (columns != null)
                this.columns.AddRange(columns);
            HasCheckConstraint = hasCheckConstraint;
            HasInsertTrigger = hasInsertTrigger;
            if (uniqueIndices == null)
                return;
            foreach (IEnumerable index in uniqueIndices)
            {
                if (index == null)
                    continue;
                List<string> names = index.Cast<object>().Select(GetColumnName).ToList();
                if (names.Count != 1)
                    continue;
                DgColumn column = this.columns.FirstOrDefault(c => string.Equals(c.Name, names[0], StringComparison.Ordinal));
                if (column != null)
                    column.IsUnique = true;
            }
        }

        private static string GetColumnName(object item)
        {
            IDbColumn column = item as IDbColumn;
            if (column != null)
                return column.Name;
            DbObjects.DbObject dbObject = item as DbObjects.DbObject;
            return dbObject != null ? dbObject.Name : Convert.ToString(item);
        }

        public override string ToString()
        {
            return fullName ?? name;
        }
    }
}
