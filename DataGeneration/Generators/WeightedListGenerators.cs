using System;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Base of the weighted list generators: an entry is drawn with a chance of its weight
    /// against the sum of the weights, and gives the value. Decimal values are rounded to the
    /// column's scale.
    /// </summary>
    public abstract class WeightedListGenerator : DataGenerator<object>
    {
        private readonly WeightedListGeneratorOptions listOptions;

        protected WeightedListGenerator(IGeneratorOptions options)
            : base(options)
        {
            listOptions = (WeightedListGeneratorOptions)options;
        }

        protected WeightedListGeneratorOptions ListOptions
        {
            get { return listOptions; }
        }

        protected override object GenerateNextRandom(IDgContext context)
        {
            List<WeightedListItem> items = listOptions.Items;
            if (items.Count == 0)
                throw new InvalidOperationException(DataGeneratorSR.ValidationWeightedListEmpty);
            return FitNumber(GetValue(PickItem(items)));
        }

        /// <summary>
        /// The value a drawn entry gives.
        /// </summary>
        protected virtual object GetValue(WeightedListItem item)
        {
            return item.Value;
        }

        /// <summary>
        /// Draws an entry by the weights; when no weight is above 0 all entries are equally likely.
        /// </summary>
        protected WeightedListItem PickItem(IList<WeightedListItem> items)
        {
            decimal total = items.Sum(i => (decimal)Math.Max(0, i.Weight));
            if (total <= 0)
                return Pick(items);
            decimal point = Random.NextIndex(total);
            foreach (WeightedListItem item in items)
            {
                int weight = Math.Max(0, item.Weight);
                if (point < weight)
                    return item;
                point -= weight;
            }
            return items[items.Count - 1];
        }

        /// <summary>
        /// The entry reached from <paramref name="item"/> by drawing within nested entries until
        /// one holds a value or no entries.
        /// </summary>
        protected WeightedListItem PickNestedItem(WeightedListItem item)
        {
            while (item.IsNested && item.NestedItems.Count > 0)
                item = PickItem(item.NestedItems);
            return item;
        }

        /// <summary>
        /// A decimal rounded to the column's scale; other values as they are.
        /// </summary>
        protected object FitNumber(object value)
        {
            int? scale = listOptions.Scale;
            if (value is decimal && scale.HasValue && scale.Value >= 0)
                return Math.Round((decimal)value, Math.Min(28, scale.Value), MidpointRounding.AwayFromZero);
            return value;
        }
    }

    /// <summary>
    /// One of the list's values, drawn by their weights.
    /// </summary>
    [DgOptionsType(typeof(WeightedListGeneratorSingleValuesOptions))]
    [DgInfo(Name = "Weighted List", Description = "Values of a list, each in the share of its weight.")]
    public class WeightedListGeneratorSingleValues : WeightedListGenerator
    {
        public WeightedListGeneratorSingleValues(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override decimal GetDistinctValuesCount()
        {
            return ListOptions.Items.Where(i => i.Weight > 0).Select(i => i.Value).Distinct().Count();
        }
    }

    /// <summary>
    /// A value of nested weighted lists: an entry is drawn by the weights, and within a nested
    /// entry again, until an entry with a value is reached.
    /// </summary>
    [DgOptionsType(typeof(WeightedListGeneratorNestedValuesOptions))]
    [DgInfo(Name = "Nested Weighted List", Description = "Values of weighted lists within a weighted list.")]
    public class WeightedListGeneratorNestedValues : WeightedListGenerator
    {
        public WeightedListGeneratorNestedValues(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override object GetValue(WeightedListItem item)
        {
            item = PickNestedItem(item);
            return item.IsNested ? DBNull.Value : item.Value;
        }
    }

    /// <summary>
    /// A string that matches the regular expression of an entry drawn by the weights.
    /// </summary>
    [DgOptionsType(typeof(WeightedListGeneratorRegexValuesOptions))]
    [DgInfo(Name = "Weighted Regular Expressions", Description = "Strings matching regular expressions, each in the share of its weight.")]
    public class WeightedListGeneratorRegexValues : WeightedListGenerator
    {
        /// <summary>The preferred longest string of an expression with repetitions.</summary>
        private const int PreferredLength = 100;
        private readonly Dictionary<string, RegexPattern> patterns = new Dictionary<string, RegexPattern>(StringComparer.Ordinal);

        public WeightedListGeneratorRegexValues(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override object GetValue(WeightedListItem item)
        {
            item = PickNestedItem(item);
            string expression = Convert.ToString(item.Value);
            RegexPattern pattern;
            if (!patterns.TryGetValue(expression, out pattern))
                patterns[expression] = pattern = RegexPattern.Parse(expression);
            return pattern.Generate(Random.Next, PreferredLength);
        }
    }

    /// <summary>
    /// A random value within the range of an entry drawn by the weights. Numbers, dates, date
    /// and time offsets and time spans are drawn evenly; values of another type by halving the
    /// range at random with the type's data algebra (a <see cref="BaseDataAlgebra"/> named after
    /// the type, with the suffix DataAlgebra, in the type's assembly).
    /// </summary>
    [DgOptionsType(typeof(WeightedListGeneratorRangeValuesOptions))]
    [DgInfo(Name = "Weighted Ranges", Description = "Values within ranges, each range in the share of its weight.")]
    public class WeightedListGeneratorRangeValues : WeightedListGenerator
    {
        /// <summary>The most halvings of a range with a data algebra.</summary>
        private const int MaxHalvings = 64;
        private readonly Dictionary<Type, BaseDataAlgebra> algebras = new Dictionary<Type, BaseDataAlgebra>();

        public WeightedListGeneratorRangeValues(IGeneratorOptions options)
            : base(options)
        {
        }

        protected override object GetValue(WeightedListItem item)
        {
            item = PickNestedItem(item);
            var range = item.Value as WeightedListRangeItem;
            if (range == null)
                return item.Value;
            object from = range.From;
            object to = range.To;
            if (from == null || to == null)
                return from ?? to ?? DBNull.Value;
            if (from is decimal)
                return NextDecimal((decimal)from, Convert.ToDecimal(to));
            if (from is double || from is float)
            {
                double value = Random.Next(Convert.ToDouble(from), Convert.ToDouble(to));
                return from is float ? (object)(float)value : value;
            }
            if (from is DateTime)
                return Random.Next((DateTime)from, (DateTime)to);
            if (from is DateTimeOffset)
            {
                var start = (DateTimeOffset)from;
                var end = (DateTimeOffset)to;
                DateTime utc = Random.Next(start.UtcDateTime, end.UtcDateTime);
                return new DateTimeOffset(utc, TimeSpan.Zero).ToOffset(start.Offset);
            }
            if (from is TimeSpan)
                return Random.Next((TimeSpan)from, (TimeSpan)to);
            if (from is IConvertible && to is IConvertible && !(from is string))
                return Convert.ChangeType(NextDecimal(Convert.ToDecimal(from), Convert.ToDecimal(to)), from.GetType());
            return Halve(from, to);
        }

        /// <summary>
        /// A decimal in the range, with the column's scale, or when the column has none, the
        /// larger scale of the bounds.
        /// </summary>
        private decimal NextDecimal(decimal from, decimal to)
        {
            int? columnScale = ListOptions.Scale;
            int scale = columnScale.HasValue ? columnScale.Value : Math.Max(GetScale(from), GetScale(to));
            return Random.Next(from, to, scale);
        }

        private static int GetScale(decimal value)
        {
            return (decimal.GetBits(value)[3] >> 16) & 0xFF;
        }

        /// <summary>
        /// A value of the range found by halving it at random with the type's data algebra; a
        /// type without one gives one of the bounds.
        /// </summary>
        private object Halve(object from, object to)
        {
            BaseDataAlgebra algebra = GetAlgebra(from.GetType());
            if (algebra == null)
                return Random.Next(0, 2) == 0 ? from : to;
            object low = from;
            object high = to;
            for (int i = 0; i < MaxHalvings; i++)
            {
                object middle = algebra.GetMiddlePoint(low, high);
                if (Equals(middle, low) || Equals(middle, high))
                    break;
                if (Random.Next(0, 2) == 0)
                    high = middle;
                else
                    low = middle;
            }
            return Random.Next(0, 2) == 0 ? low : high;
        }

        private BaseDataAlgebra GetAlgebra(Type valueType)
        {
            BaseDataAlgebra algebra;
            if (!algebras.TryGetValue(valueType, out algebra))
            {
                Type algebraType = valueType.Assembly.GetTypes().FirstOrDefault(t =>
                    t.Name == valueType.Name + "DataAlgebra" && !t.IsAbstract && typeof(BaseDataAlgebra).IsAssignableFrom(t)
                    && t.GetConstructor(Type.EmptyTypes) != null);
                algebra = algebraType != null ? (BaseDataAlgebra)Activator.CreateInstance(algebraType) : null;
                algebras[valueType] = algebra;
            }
            return algebra;
        }
    }
}
