using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.GeneralGenerator;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Validate;

namespace Devart.SytaTor.DataGeneration.Options
{
    /// <summary>
    /// Base of the options of generators that take their values from a database: the connection,
    /// the query whose first column gives the values, nulls, uniqueness and the choice of values
    /// (random with a seed, or the rows in order).
    /// </summary>
    [Serializable]
    public abstract class DatabaseValuesGeneratorOptions : CommonGeneratorOptions
    {
        private string providerName = "Oracle";
        private string connectionString;

        protected DatabaseValuesGeneratorOptions()
        {
        }

        protected DatabaseValuesGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>
        /// The database provider of the connection, as IDatabaseProviderService names it.
        /// </summary>
        public string ProviderName
        {
            get { return providerName; }
            set { providerName = value; }
        }

        public string ConnectionString
        {
            get { return connectionString; }
            set { connectionString = value; }
        }

        /// <summary>
        /// The SQL whose first column gives the values, or null when it is not set yet.
        /// </summary>
        protected abstract string GetQuery();

        /// <summary>
        /// Reads the values from the database, each converted to the provider value of the
        /// column's type. Throws the provider's exception for a query the database refuses and
        /// InvalidOperationException for a missing connection or query, no rows, or a value that
        /// does not convert.
        /// </summary>
        public IList<object> LoadValues()
        {
            string query = GetQuery();
            if (string.IsNullOrEmpty(connectionString))
                throw new InvalidOperationException(DataGeneratorSR.DatabaseValuesNoConnection);
            if (string.IsNullOrWhiteSpace(query))
                throw new InvalidOperationException(DataGeneratorSR.DatabaseValuesNoQuery);

            IDatabaseProvider provider = ServiceManager.GetService<IDatabaseProviderService>()[providerName];
            CacheDataSource source = Container != null ? Container.Resolve<CacheDataSource>() : new CacheDataSource();
            using (DbConnection connection = (DbConnection)provider.CreateObject("Connection"))
            {
                connection.ConnectionString = connectionString;
                connection.Open();
                using (DbCommand command = connection.CreateCommand())
                {
                    command.CommandText = query;
                    using (DbDataReader reader = command.ExecuteReader())
                        source.Load(reader);
                }
            }
            if (source.Values.Count == 0)
                throw new InvalidOperationException(DataGeneratorSR.DatabaseValuesNoRows);

            IDgDatabaseValueConverter converter = Container != null && ColumnType != null ? Container.Resolve<IDgDatabaseValueConverter>() : null;
            List<object> values = new List<object>();
            foreach (object value in source.Values)
            {
                object converted = value;
                if (converter != null && !converter.ConvertToProdiderType(ColumnType, value, out converted))
                    throw new InvalidOperationException(string.Format(DataGeneratorSR.DatabaseValuesCannotConvert, value, ColumnType.Name));
                values.Add(converted);
            }
            return values;
        }

        /// <summary>
        /// Reads the values to check the connection and the query: a failure gives its message.
        /// </summary>
        protected override List<ValidationSummary> GetValidateSummaries()
        {
            List<ValidationSummary> summaries = base.GetValidateSummaries();
            try
            {
                LoadValues();
            }
            catch (Exception e) when (e is DbException || e is InvalidOperationException || e is MessageException)
            {
                summaries.Add(new ValidationSummary(e.Message));
            }
            return summaries;
        }
    }

    /// <summary>
    /// Options of the generator that takes its values from the first column of a query.
    /// </summary>
    [Serializable]
    public class QueryValuesGeneratorOptions : DatabaseValuesGeneratorOptions
    {
        private string query;

        public QueryValuesGeneratorOptions()
        {
        }

        public QueryValuesGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        public string Query
        {
            get { return query; }
            set { query = value; }
        }

        protected override string GetQuery()
        {
            return query;
        }
    }

    /// <summary>
    /// Options of the generator that takes its values from a column of another table.
    /// </summary>
    [Serializable]
    public class DatabaseTableValuesGeneratorOptions : DatabaseValuesGeneratorOptions
    {
        private string tableName;
        private string columnName;

        public DatabaseTableValuesGeneratorOptions()
        {
        }

        public DatabaseTableValuesGeneratorOptions(DgColumn column, DgSettings settings)
            : base(column, settings)
        {
        }

        /// <summary>
        /// The table, as NAME or SCHEMA.NAME.
        /// </summary>
        public string TableName
        {
            get { return tableName; }
            set { tableName = value; }
        }

        public string ColumnName
        {
            get { return columnName; }
            set { columnName = value; }
        }

        /// <summary>
        /// Selects the column of every row; the names are quoted, so they are taken as written.
        /// </summary>
        protected override string GetQuery()
        {
            if (string.IsNullOrEmpty(tableName) || string.IsNullOrEmpty(columnName))
                return null;
            return "SELECT " + DmlGenerator.Quote(columnName) + " FROM " + string.Join(".", tableName.Split('.').Select(DmlGenerator.Quote));
        }
    }
}

namespace Devart.SytaTor.DataGeneration.Generators
{
    /// <summary>
    /// Base of the generators that take their values from a database. The values are read, and
    /// converted to the column's type, when the first value is asked for.
    /// </summary>
    public abstract class DatabaseValuesGenerator : DataGenerator<object>
    {
        private IList<object> values;
        private int position;

        protected DatabaseValuesGenerator(DatabaseValuesGeneratorOptions options)
            : base(options)
        {
        }

        protected IList<object> Values
        {
            get { return values ?? (values = ((DatabaseValuesGeneratorOptions)Options).LoadValues()); }
        }

        protected override object GenerateNextRandom(IDgContext context)
        {
            if (((DatabaseValuesGeneratorOptions)Options).ValueDistributionMode == ValueDistributionMode.SequentialValues)
                return Values[position++ % Values.Count];
            return Pick(Values);
        }

        protected override decimal GetDistinctValuesCount()
        {
            return Values.Distinct().Count();
        }
    }

    [DgInfo(Name = "Query Values", Description = "Values that an SQL query returns.")]
    public class QueryValuesGenerator : DatabaseValuesGenerator
    {
        public QueryValuesGenerator(QueryValuesGeneratorOptions options)
            : base(options)
        {
        }
    }

    [DgInfo(Name = "Table Values", Description = "Values of a column of a table.")]
    public class TableValuesGenerator : DatabaseValuesGenerator
    {
        public TableValuesGenerator(DatabaseTableValuesGeneratorOptions options)
            : base(options)
        {
        }
    }
}
