using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// An entry of a weighted list: a value (or a nested list of entries) and its weight, the
    /// share of rows it gets relative to the other entries' weights.
    /// </summary>
    [Serializable]
    public class WeightedListItem
    {
        public WeightedListItem()
        {
        }

        public WeightedListItem(object value, int weight)
        {
            Value = value;
            Weight = weight;
        }

        public WeightedListItem(List<WeightedListItem> nestedItems, int weight)
        {
            NestedItems = nestedItems;
            Weight = weight;
        }

        /// <summary>
        /// The value; for a range list a <see cref="WeightedListRangeItem"/>, for a regular
        /// expression list the expression.
        /// </summary>
        public object Value { get; set; }

        public int Weight { get; set; }

        /// <summary>
        /// The entries one of which is given when this entry is drawn, or null.
        /// </summary>
        public List<WeightedListItem> NestedItems { get; set; }

        public bool IsNested
        {
            get { return NestedItems != null; }
        }

        public override string ToString()
        {
            return string.Format("{0} ({1})", IsNested ? "[" + string.Join(", ", NestedItems) + "]" : Convert.ToString(Value), Weight);
        }
    }

    /// <summary>
    /// A range of values, both bounds included.
    /// </summary>
    [Serializable]
    public class WeightedListRangeItem
    {
        public WeightedListRangeItem()
        {
        }

        public WeightedListRangeItem(object from, object to)
        {
            From = from;
            To = to;
        }

        public object From { get; set; }

        public object To { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - {1}", From, To);
        }
    }

    /// <summary>
    /// Base of the options of weighted lists: the entries, filled with the column type's default
    /// entries when first read, and the column's type name, precision and scale.
    /// </summary>
    [Serializable]
    public abstract class WeightedListGeneratorOptions : CommonGeneratorOptions
    {
        private List<WeightedListItem> items;

        protected WeightedListGeneratorOptions()
        {
        }

        protected WeightedListGeneratorOptions(IIocContainer container)
            : base(container)
        {
        }

        protected WeightedListGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>
        /// The entries of the list. The defaults are made when first read, once the factory has
        /// given the options their container.
        /// </summary>
        public List<WeightedListItem> Items
        {
            get
            {
                if (items == null)
                    items = ColumnType != null ? (GetDefaultItems(ColumnType) ?? Enumerable.Empty<WeightedListItem>()).ToList() : new List<WeightedListItem>();
                return items;
            }
            set { items = value; }
        }

        /// <summary>The column's type name, such as NUMBER.</summary>
        [XmlIgnore]
        public string ColumnDataTypeName
        {
            get { return ColumnType != null ? ColumnType.Name : null; }
        }

        [XmlIgnore]
        public int? Precision
        {
            get { return ColumnType != null ? ColumnType.Precision : null; }
        }

        [XmlIgnore]
        public int? Scale
        {
            get { return ColumnType != null ? ColumnType.Scale : null; }
        }

        /// <summary>
        /// The entries a new list of the column type starts with.
        /// </summary>
        protected abstract IEnumerable<WeightedListItem> GetDefaultItems(DgColumnType columnType);

        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            List<WeightedListItem> all = Flatten(Items).ToList();
            if (Items.Count == 0)
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationWeightedListEmpty));
            else if (all.Any(i => i.Weight < 0))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationWeightNegative));
            else if (!Items.Any(i => i.Weight > 0))
                summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationWeightsZero));
            ValidateItems(all, summaries);
            return summaries;
        }

        /// <summary>
        /// Checks the values of the entries (nested ones included).
        /// </summary>
        protected virtual void ValidateItems(IEnumerable<WeightedListItem> entries, List<ValidationSummary> summaries)
        {
        }

        private static IEnumerable<WeightedListItem> Flatten(IEnumerable<WeightedListItem> list)
        {
            foreach (WeightedListItem item in list)
            {
                yield return item;
                if (item.IsNested)
                    foreach (WeightedListItem nested in Flatten(item.NestedItems))
                        yield return nested;
            }
        }
    }

    /// <summary>
    /// Options of a weighted list of single values.
    /// </summary>
    [Serializable]
    public class WeightedListGeneratorSingleValuesOptions : WeightedListGeneratorOptions
    {
        public WeightedListGeneratorSingleValuesOptions()
        {
        }

        public WeightedListGeneratorSingleValuesOptions(IIocContainer container)
            : base(container)
        {
        }

        public WeightedListGeneratorSingleValuesOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        protected sealed override IEnumerable<WeightedListItem> GetDefaultItems(DgColumnType columnType)
        {
            return GetWeightedListSingleValuesDefaults(columnType);
        }

        protected virtual IEnumerable<WeightedListItem> GetWeightedListSingleValuesDefaults(DgColumnType dbColumnType)
        {
            return new List<WeightedListItem>();
        }
    }

    /// <summary>
    /// Options of a weighted list whose entries may hold weighted lists of their own.
    /// </summary>
    [Serializable]
    public class WeightedListGeneratorNestedValuesOptions : WeightedListGeneratorOptions
    {
        public WeightedListGeneratorNestedValuesOptions()
        {
        }

        public WeightedListGeneratorNestedValuesOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        protected sealed override IEnumerable<WeightedListItem> GetDefaultItems(DgColumnType columnType)
        {
            return GetWeightedListNestedValuesDefaults(columnType);
        }

        protected virtual IEnumerable<WeightedListItem> GetWeightedListNestedValuesDefaults(DgColumnType columnType)
        {
            return new List<WeightedListItem>();
        }
    }

    /// <summary>
    /// Options of a weighted list of ranges (<see cref="WeightedListRangeItem"/> values).
    /// </summary>
    [Serializable]
    public class WeightedListGeneratorRangeValuesOptions : WeightedListGeneratorOptions
    {
        public WeightedListGeneratorRangeValuesOptions()
        {
        }

        public WeightedListGeneratorRangeValuesOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        protected sealed override IEnumerable<WeightedListItem> GetDefaultItems(DgColumnType columnType)
        {
            return GetWeightedListRangeValuesDefaults(columnType);
        }

        protected virtual IEnumerable<WeightedListItem> GetWeightedListRangeValuesDefaults(DgColumnType columnType)
        {
            return new List<WeightedListItem>();
        }

        protected override void ValidateItems(IEnumerable<WeightedListItem> entries, List<ValidationSummary> summaries)
        {
            foreach (WeightedListItem item in entries)
            {
                var range = item.Value as WeightedListRangeItem;
                if (range != null && range.From is IComparable && range.To != null
                    && range.From.GetType() == range.To.GetType() && ((IComparable)range.From).CompareTo(range.To) > 0)
                {
                    summaries.Add(new ValidationSummary(DataGeneratorSR.ValidationRangeBounds));
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Options of a weighted list of regular expressions: a drawn entry gives a string that
    /// matches its expression.
    /// </summary>
    [Serializable]
    public class WeightedListGeneratorRegexValuesOptions : WeightedListGeneratorOptions
    {
        public WeightedListGeneratorRegexValuesOptions()
        {
        }

        public WeightedListGeneratorRegexValuesOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        protected sealed override IEnumerable<WeightedListItem> GetDefaultItems(DgColumnType columnType)
        {
            return GetWeightedListRegexValuesDefaults(columnType);
        }

        protected virtual IEnumerable<WeightedListItem> GetWeightedListRegexValuesDefaults(DgColumnType dbColumnType)
        {
            return new List<WeightedListItem>();
        }

        protected override void ValidateItems(IEnumerable<WeightedListItem> entries, List<ValidationSummary> summaries)
        {
            foreach (WeightedListItem item in entries.Where(i => !i.IsNested))
            {
                string error;
                if (!RegexPattern.TryParse(Convert.ToString(item.Value), out error))
                {
                    summaries.Add(new ValidationSummary(string.Format(DataGeneratorSR.ValidationExpressionInvalid, error)));
                    return;
                }
            }
        }
    }
}
