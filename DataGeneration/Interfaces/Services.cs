using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Reflection;

namespace Devart.SytaTor.DataGeneration.Interfaces
{
    /// <summary>
    /// Registers the generators that can be offered for columns.
    /// </summary>
    public interface IDgRegistrator
    {
        /// <summary>
        /// Registers the generators of an assembly.
        /// </summary>
        void Register(Assembly assembly);

        /// <summary>
        /// Registers the generators of the assemblies in a folder; a missing folder registers nothing.
        /// </summary>
        void Register(string directory);

        /// <summary>
        /// Whether any registered generator is offered for the column type.
        /// </summary>
        bool HasRegisteredGenerators(DgColumnType columnType);

        /// <summary>
        /// The generators offered for a column of the type, best match first.
        /// </summary>
        IList<Type> GetGenerators(DgColumnType columnType, string tableName, string columnName);
    }

    /// <summary>
    /// Creates a column's generator options and generators.
    /// </summary>
    public interface IDgFactory
    {
        /// <summary>
        /// Creates the options of <paramref name="generatorType"/> (the type its DgOptionsType
        /// attribute names) for a column, with the general settings applied.
        /// </summary>
        IGeneratorOptions CreateOptions(Type generatorType, DgColumn column, DgSettings settings);

        /// <summary>
        /// Creates a generator of <paramref name="generatorType"/> working by the given options.
        /// </summary>
        IGenerator CreateGenerator(Type generatorType, IGeneratorOptions options);
    }

    /// <summary>
    /// Tells what kind of values a column type holds.
    /// </summary>
    public interface IDgColumnTypeHelper
    {
        bool IsNumeric(DgColumnType columnType);
        bool IsInteger(DgColumnType columnType);
        bool IsFloat(DgColumnType columnType);
        bool IsUnsigned(DgColumnType columnType);
        bool IsDateTime(DgColumnType columnType);
        bool IsDateTimeOffset(DgColumnType columnType);
        bool IsBlob(DgColumnType columnType);
        bool IsBinary(DgColumnType columnType);
    }

    /// <summary>
    /// Converts a data generation document between its saved forms.
    /// </summary>
    public interface IDgDocumentConverter
    {
    }

    /// <summary>
    /// Converts generated values to the values the database provider takes.
    /// </summary>
    public interface IDgDatabaseValueConverter
    {
        bool ConvertToProdiderType(DgColumnType columnType, object value, out object result);
        bool Convert(DgColumnType columnType, object value, out object result);
    }

    /// <summary>
    /// Converts generated values to the values shown in the preview.
    /// </summary>
    public interface IDgPreviewValueConverter
    {
        object Convert(string typeName, object value);
    }

    /// <summary>
    /// The provider's texts and images for the data generation windows.
    /// </summary>
    public interface IDgUiHelper
    {
        Bitmap DataGeneratorImage { get; }
        Bitmap DataGeneratorWizard { get; }
        Bitmap DataPopulationWizard { get; }
        string OptionsPageDescription { get; }
        string DescribeDatabaseText { get; }
        string ArrowButtonHint { get; }
        string TooltipProviderDatabase { get; }
        string SqlQueryWelcomeMessage { get; }
        string GetDestinationServerName(IDataConnection connection);
        string DatabaseNameToString(DgDatabaseName databaseName);
        bool IsEmptyStringSupported { get; }
    }

    /// <summary>
    /// The provider's help for data generation: columns of tables and the general settings of
    /// generator options.
    /// </summary>
    public interface IDgHelper
    {
        DgTable CreateTable(IDbTable table);
        DgColumn CreateColumn(DgTable table, IDbColumn column);
        ICollection GetDatabaseNames(IDataConnectionSupport connectionSupport, bool isObject);
        void InitializeSynchronizationOptions(IDataConnectionSupport connectionSupport, DgDataSynchronizationOptions options, Devart.Shell.IOptionGroup initialValues);
        string GetCustomGeneratorsDirectory();
        void InitializeGeneratorOptions(IGeneratorOptions options, DgColumn column, DgSettings settings, GeneralSettingsProperties properties);
        string GetServerName(string connectionString);
        string GetSelectedObjectsText(IEnumerable<DgTable> selectedTables);
    }
}
