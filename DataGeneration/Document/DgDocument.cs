using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// A column's part of the generation plan: whether it is filled, and by which generator with
    /// which options.
    /// </summary>
    public class DgColumnPlan
    {
        public bool Include = true;
        public Type GeneratorType;
        public IGeneratorOptions Options;
    }

    /// <summary>
    /// A data-generation project: the target (provider, connection string, schemas), its tables,
    /// and each column's generator and options. Saved as the .dgen XML that the start page reads.
    /// </summary>
    public class DgDocument
    {
        private readonly IIocContainer container;
        private readonly Dictionary<DgColumn, DgColumnPlan> plans = new Dictionary<DgColumn, DgColumnPlan>();
        private readonly HashSet<DgTable> excluded = new HashSet<DgTable>();

        public DgDocument(IIocContainer container, string connectionString, DgDatabaseName databaseName)
        {
            this.container = container;
            ConnectionString = connectionString;
            DatabaseName = databaseName;
            Settings = new DgSettings();
            Tables = new List<DgTable>();
            RowsCount = 1000;
        }

        public string Provider { get { return OracleDatabaseProvider.ProviderName; } }
        public string ConnectionString { get; private set; }
        public Guid CategoryId { get; set; }
        public DgDatabaseName DatabaseName { get; private set; }
        public DgSettings Settings { get; private set; }
        public List<DgTable> Tables { get; private set; }
        public long RowsCount { get; set; }
        public bool DeleteDataBeforePopulation { get; set; }
        public string FilePath { get; set; }
        public IIocContainer Container { get { return container; } }

        /// <summary>
        /// The target: the user's connection of this connection string, else one named by it.
        /// </summary>
        public DataConnection Connection
        {
            get { return DataConnectionRegistry.GetConnections().FirstOrDefault(c => c.ConnectionString == ConnectionString) ?? new DataConnection(ConnectionString, ConnectionString); }
        }

        /// <summary>
        /// Reads the tables of the document's schemas from the target; each generatable column
        /// gets the best generator the registrator offers for its type.
        /// </summary>
        public void Fill()
        {
            var helper = container.Resolve<IDgHelper>();
            var support = Connection.ConnectionSupport;
            support.Open();
            try
            {
                foreach (string schema in (string[])DatabaseName)
                {
                    var items = new ArrayList();
                    support.CreateChildren(items, schema, false, SchemaType.Data, null);
                    foreach (IDbTable table in items.OfType<IDbTable>())
                    {
                        DgTable dgTable = helper.CreateTable(table);
                        Tables.Add(dgTable);
                        foreach (DgColumn column in dgTable.DataGenerationColumns)
                        {
                            var offered = OfferedGenerators(column);
                            if (offered.Count > 0)
                                SetGenerator(column, offered[0]);
                        }
                    }
                }
            }
            finally
            {
                support.Close();
            }
        }

        public IList<Type> OfferedGenerators(DgColumn column)
        {
            return container.Resolve<IDgRegistrator>().GetGenerators(column.DataType, column.Table.Name, column.Name);
        }

        public DgColumnPlan GetPlan(DgColumn column)
        {
            DgColumnPlan plan;
            return plans.TryGetValue(column, out plan) ? plan : null;
        }

        /// <summary>
        /// Gives the column another generator, with new options made for the column.
        /// </summary>
        public void SetGenerator(DgColumn column, Type generatorType)
        {
            var plan = GetPlan(column) ?? (plans[column] = new DgColumnPlan());
            plan.GeneratorType = generatorType;
            plan.Options = container.Resolve<IDgFactory>().CreateOptions(generatorType, column, Settings);
        }

        public bool IsIncluded(DgTable table)
        {
            return !excluded.Contains(table);
        }

        public void SetIncluded(DgTable table, bool include)
        {
            if (include) excluded.Remove(table); else excluded.Add(table);
        }

        /// <summary>
        /// The included tables, to be populated.
        /// </summary>
        public IEnumerable<DgTable> SelectedTables
        {
            get { return Tables.Where(IsIncluded); }
        }

        /// <summary>
        /// The generator of an included column, working by its options; null leaves the column
        /// to its default value.
        /// </summary>
        public IGenerator CreateGenerator(DgColumn column)
        {
            var plan = GetPlan(column);
            if (plan == null || !plan.Include || plan.GeneratorType == null)
                return null;
            return container.Resolve<IDgFactory>().CreateGenerator(plan.GeneratorType, plan.Options);
        }

        public void Save(string path)
        {
            var tables = Tables.Select(t => new XElement("Table", new XAttribute("Name", t.FullName), new XAttribute("Include", IsIncluded(t)),
                t.Columns.Where(c => GetPlan(c) != null).Select(c => new XElement("Column", new XAttribute("Name", c.Name),
                    new XAttribute("Include", GetPlan(c).Include), new XAttribute("Generator", GetPlan(c).GeneratorType.FullName),
                    SerializeOptions(GetPlan(c).Options)))));
            // DatabaseName goes last: the start page's reader skips the element that follows it.
            new XDocument(new XElement("DataGeneration",
                new XElement("Settings",
                    new XElement("Provider", Provider),
                    new XElement("ConnectionString", ConnectionString),
                    new XElement("CategoryId", CategoryId),
                    new XElement("RowsCount", RowsCount),
                    new XElement("DeleteDataBeforePopulation", DeleteDataBeforePopulation),
                    new XElement("DatabaseName", ((string[])DatabaseName).Select(n => new XElement("Name", n)))),
                new XElement("Tables", tables))).Save(path);
            FilePath = path;
        }

        /// <summary>
        /// Reads a saved project: its target, and for the tables the target still has, the saved
        /// choices of each column.
        /// </summary>
        public static DgDocument Load(IIocContainer container, string path)
        {
            var root = XDocument.Load(path).Root;
            var settings = root.Element("Settings");
            var document = new DgDocument(container, (string)settings.Element("ConnectionString"),
                (DgDatabaseName)settings.Element("DatabaseName").Elements("Name").Select(n => n.Value).ToArray());
            document.CategoryId = (Guid?)settings.Element("CategoryId") ?? Guid.Empty;
            document.RowsCount = (long?)settings.Element("RowsCount") ?? document.RowsCount;
            document.DeleteDataBeforePopulation = (bool?)settings.Element("DeleteDataBeforePopulation") ?? false;
            document.FilePath = path;
            document.Fill();
            foreach (var element in root.Element("Tables").Elements("Table"))
            {
                var table = document.Tables.FirstOrDefault(t => t.FullName == (string)element.Attribute("Name"));
                if (table == null)
                    continue;
                document.SetIncluded(table, (bool)element.Attribute("Include"));
                foreach (var columnElement in element.Elements("Column"))
                {
                    var column = table.Columns.FirstOrDefault(c => c.Name == (string)columnElement.Attribute("Name"));
                    var type = column == null ? null : document.OfferedGenerators(column).FirstOrDefault(t => t.FullName == (string)columnElement.Attribute("Generator"));
                    if (type == null)
                        continue;
                    // Fill gave the column the best generator with fresh options; another one gets its own.
                    if (document.GetPlan(column).GeneratorType != type)
                        document.SetGenerator(column, type);
                    var plan = document.GetPlan(column);
                    plan.Include = (bool)columnElement.Attribute("Include");
                    DeserializeOptions(columnElement.Element("Options"), plan.Options);
                }
            }
            return document;
        }

        /// <summary>
        /// The options' public settable values: as text where their type converts to and from
        /// text, else as XML; a value of neither kind is not saved.
        /// </summary>
        private static XElement SerializeOptions(IGeneratorOptions options)
        {
            var element = new XElement("Options");
            foreach (PropertyInfo property in SavedProperties(options))
            {
                object value = property.GetValue(options);
                if (value == null)
                    continue;
                var item = new XElement("Option", new XAttribute("Name", property.Name));
                if (value.GetType() != property.PropertyType)
                    item.Add(new XAttribute("Type", value.GetType().AssemblyQualifiedName));
                TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
                if (converter.CanConvertFrom(typeof(string)) && converter.CanConvertTo(typeof(string)))
                {
                    item.Value = converter.ConvertToInvariantString(value);
                }
                else
                {
                    var writer = new StringWriter();
                    try
                    {
                        new XmlSerializer(value.GetType()).Serialize(writer, value);
                    }
                    catch (InvalidOperationException)
                    {
                        continue;
                    }
                    item.Add(XElement.Parse(writer.ToString()));
                }
                element.Add(item);
            }
            return element;
        }

        /// <summary>
        /// Puts the saved values onto options made for the column, which keep what the column
        /// gave them (its data type).
        /// </summary>
        private static void DeserializeOptions(XElement element, IGeneratorOptions target)
        {
            foreach (XElement item in element.Elements("Option"))
            {
                PropertyInfo property = SavedProperties(target).FirstOrDefault(p => p.Name == (string)item.Attribute("Name"));
                if (property == null)
                    continue;
                Type type = item.Attribute("Type") == null ? property.PropertyType : Type.GetType((string)item.Attribute("Type"));
                property.SetValue(target, item.HasElements
                    ? new XmlSerializer(type).Deserialize(item.Elements().First().CreateReader())
                    : TypeDescriptor.GetConverter(type).ConvertFromInvariantString(item.Value));
            }
        }

        private static IEnumerable<PropertyInfo> SavedProperties(IGeneratorOptions options)
        {
            return options.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.GetSetMethod() != null
                && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(XmlIgnoreAttribute), true));
        }
    }
}
