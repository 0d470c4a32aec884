/*
 * Turns Oracle table and column metadata into the generator's DgTable and DgColumn model. It also
 * answers connection-level questions such as server name, schema names and check-constraint
 * lookups, and it pushes project-wide generation settings onto per-column generator options. The
 * registrator and column type helper are resolved once in the constructor. The compare helper is
 * resolved lazily on the first collation lookup and then cached. CreateTable drives CreateColumn
 * for every column and then initializes the table with its constraint, trigger and unique index
 * flags.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.Oracle;
using Devart.SytaTor.Oracle;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using DgRegistrationImpl;

namespace OracleDataGenHelpers
{
	internal class OracleDataGenHelper : IDgHelper
	{
		private IIocContainer _container;
		private CompareHelper compareHelper;
		private DgRegistrator _registrator;
		private IDgColumnTypeHelper _typeHelper;
		public OracleDataGenHelper(IIocContainer container)
		{
			Devart.Guard.ArgumentNotNull(container, "container");
			_container = container;
			// The cast requires the registered IDgRegistrator to be DgRegistrator.
			_registrator = (DgRegistrator)container.Resolve<IDgRegistrator>();
			_typeHelper = container.Resolve<IDgColumnTypeHelper>();
		}

		public DgTable CreateTable(IDbTable table)
		{
			Devart.Guard.ArgumentNotNull(table, "table");
			var dgTable = new DgTable(table.Name, table.FullName);
			// The argument must be a DbTable; any other IDbTable implementation makes this cast
			// throw InvalidCastException.
			var dbTable = (DbTable)table;
			var dbObjectManager = dbTable.ConnectionSupport.DbObjectManager;
			List<DgColumn> columns = new List<DgColumn>();
			// Columns are built in the table's own order and reference dgTable before it is
			// initialized.
			for (int i = 0; i < dbTable.Columns.Count; i++)
			{
				var column = dbTable.Columns[i];
				columns.Add(CreateColumn(dgTable, column));
			}
			// Only OracleIndex entries are considered; each array element is the column collection
			// of one unique index.
			var uniqueIndices = dbTable.Indexes.OfType<OracleIndex>().Where(c => c.Unique).Select(c => c.Columns).ToArray();
			dgTable.Initialize(columns, HasCheckConstraint(dbTable), HasInsertTrigger(dbTable), uniqueIndices);
			dgTable.CanTruncate = dbTable.CanTruncate;
			// Tables whose TableType is "TableTypeXml" are marked unsupported.
			dgTable.IsSupported = this.IsSupportedDbTable(dbTable);
			return dgTable;
		}

		public DgColumn CreateColumn(DgTable table, IDbColumn column)
		{
			var oracleColumn = (DbColumn)column;
			// Collation info is looked up only for a non-empty collation; otherwise null is passed
			// to the column.
			var collationInfo = !string.IsNullOrEmpty(oracleColumn.Collation) ? this.FindCollationInfo(oracleColumn.Collation) : null;
			var dgColumnType = new DgColumnType(oracleColumn.DataType);
			bool allowNumeric = true;

			if (this._typeHelper.IsNumeric(dgColumnType))
			{
				int precision = dgColumnType.Precision ?? NumericGeneratorOptions.DefaultPrecision;
				// Extreme scales disable generation even when a generator is registered: scale 40
				// with precision 10 differs by 30 (at least 26) and is rejected, scale 35 with
				// precision 10 differs by 25 and is allowed, and any scale of -26 or lower is
				// rejected. A missing precision falls back to
				// NumericGeneratorOptions.DefaultPrecision.
				if ((dgColumnType.Scale > precision && dgColumnType.Scale - precision >= 26) || (dgColumnType.Scale <= -26))
					allowNumeric = false;
			}

			return new DgColumn(table, oracleColumn, allowNumeric && _registrator.HasRegisteredGenerators(dgColumnType),
				IsColumnNullable(oracleColumn.DataType), false, HasOutOfLineForeignKeyReference(oracleColumn), collationInfo);
		}

		public string GetCustomGeneratorsDirectory()
		{
			// Reads the "DataGenerators" directory value from the registry under an empty subkey
			// name.
			return Devart.Shell.Common.Utils.RegUtils.GetDirectoryFromRegistry(string.Empty, "DataGenerators", false);
		}

		public void InitializeGeneratorOptions(IGeneratorOptions options, DgColumn column, DgSettings settings, GeneralSettingsProperties properties)
		{
			SynchHelper(options, column, settings, properties);
		}

		public string GetServerName(string connectionString)
		{
			// Parses the connection string with the Oracle connection string builder and returns
			// only its Server part.
			return new Devart.Data.Oracle.OracleConnectionStringBuilder(connectionString).Server;
		}

		/// <summary>
		/// Returns the sorted names of the connection's schemas, or an empty list when
		/// connectionSupport is null.
		/// </summary>
		public ICollection GetDatabaseNames(IDataConnectionSupport connectionSupport, bool isObject)
		{
			List<string> names = new List<string>();
			if (connectionSupport != null)
			{
				ArrayList items = new ArrayList();
				// The connection's children are created before the "Schemas" property is read;
				// items serves only as the output buffer and is cleared before the schemas' own
				// children are created.
				connectionSupport.CreateChildren(items, null, false, SchemaType.Data, null);
				DbObjectCollection schemas = (DbObjectCollection)connectionSupport.GetProperty("Schemas");
				items.Clear();
				schemas.CreateChildren(items, null, true, SchemaType.Data, null);
				foreach (OracleSchema item in schemas)
				{
					if (OnInclude(item))
					{
						names.Add(item.Name);
					}
				}
				names.Sort();
			}
			return names;
		}

		public void InitializeSynchronizationOptions(IDataConnectionSupport connectionSupport, DgDataSynchronizationOptions options, IOptionGroup initialValues)
		{
			// An existing backup path is kept; the initial value is copied only when the current
			// one is null or empty.
			if (string.IsNullOrEmpty((string)options.GetValue("BackupPathName")))
				options.SetValue("BackupPathName", initialValues.GetValue<string>("BackupPathName"));
		}

		public string GetSelectedObjectsText(IEnumerable<DgTable> selectedTables)
		{
			// Counts distinct owners, so each selected DgTable must also be a DbTable for the cast
			// to succeed. For example, three tables in two schemas use both plural formats with 3
			// and 2, while a single table in a single schema uses both singular strings.
			HashSet<string> schemas = new HashSet<string>();
			foreach (var item in selectedTables)
			{
				schemas.Add(((DbTable)item).Owner);
			}
			var sTables = selectedTables.Count() == 1 ? OracleDataGeneratorSR.SelectedObjectsTextTable : string.Format(OracleDataGeneratorSR.SelectedObjectsTextTables, selectedTables.Count());
			var sSchemas = schemas.Count == 1 ? OracleDataGeneratorSR.SelectedObjectsTextSchema : string.Format(OracleDataGeneratorSR.SelectedObjectsTextSchemas, schemas.Count);
			return string.Format(OracleDataGeneratorSR.SelectedObjectsText, sTables, sSchemas);
		}

		/// <summary>
		/// Returns true when an enabled constraint with a non-null column list covers the column
		/// (name matched ignoring case) and its condition is exactly 'NAME' IS NOT NULL or "NAME"
		/// IS NOT NULL. The condition comparison is ordinal and case-sensitive. Every constraint
		/// must be an OracleCheckConstraint or the cast throws.
		/// </summary>
		public bool HasNotNullCheckConstraint(string columnName, IEnumerable<DbCheckConstraint> constraints)
		{
			return constraints
				.Cast<OracleCheckConstraint>()
				.ToList()
				.Any(constraint => constraint.Columns != null
					&& constraint.Enabled
					&& (constraint.Columns.Cast<DbColumn>().ToList().Any(c => string.Equals(c.Name, columnName, StringComparison.OrdinalIgnoreCase))
						&& (string.Equals(constraint.Condition, string.Format("'{0}' IS NOT NULL", columnName))
						|| string.Equals(constraint.Condition, string.Format("\"{0}\" IS NOT NULL", columnName)))));
		}

		/// <summary>
		/// Returns the complement of HasNotNullCheckConstraint's match: enabled constraints on the
		/// column whose condition is neither of the two exact not-null forms.
		/// </summary>
		public DbCheckConstraint[] GetCheckConstraints(string columnName, IEnumerable<DbCheckConstraint> constraints)
		{
			return
				constraints.Cast<OracleCheckConstraint>().ToList().Where(
				constraint => constraint.Columns != null && constraint.Enabled && (constraint.Columns.Cast<DbColumn>().ToList().Any(c => string.Equals(c.Name, columnName, StringComparison.OrdinalIgnoreCase))
					&& !string.Equals(constraint.Condition, string.Format("'{0}' IS NOT NULL", columnName)) && !string.Equals(constraint.Condition, string.Format("\"{0}\" IS NOT NULL", columnName)))).ToArray<DbCheckConstraint>();
		}

		private static bool OnInclude(OracleSchema schema)
		{
			return true;
		}

		private bool IsColumnNullable(IDbColumnType dataType)
		{
			return false;
		}

		private bool HasOutOfLineForeignKeyReference(IDbColumn column)
		{
			return false;
		}
		
		/// <summary>
		/// True only if some constraint has Type "CheckConstraint" and is an enabled
		/// OracleCheckConstraint; a null or empty collection gives false.
		/// </summary>
		private static bool HasCheckConstraint(IDbTable table)
		{
			Devart.Guard.ArgumentNotNull(table, "table");
			if (table.Constraints == null || table.Constraints.Count == 0)
				return false;

			foreach (IDbConstraint constraint in table.Constraints)
			{
				if (string.Equals(constraint.Type, "CheckConstraint", System.StringComparison.Ordinal))
				{
					var check = constraint as OracleCheckConstraint;
					if (check != null && check.Enabled)
						return true;
				}
			}
			return false;
		}

		private static bool HasInsertTrigger(IDbTable table)
		{
			Devart.Guard.ArgumentNotNull(table, "table");
			if (table.Triggers == null || table.Triggers.Count == 0)
				return false;

			string @event = "INSERT";
			// The foreach casts every trigger to OracleTrigger. Event is matched by substring, so
			// an event such as "INSERT OR UPDATE" also counts.
			foreach (OracleTrigger trigger in table.Triggers)
			{
				if (trigger.Event != null && trigger.Event.Contains(@event))
					return true;
			}
			return false;
		}

		private CollationInfo FindCollationInfo(string collation)
		{
			if (compareHelper == null)
			{
				// The compare helper comes from the comparison service's own container rather than
				// this helper's container.
				var container = this._container.Resolve<IComparisonService>().Container;
				compareHelper = container.Resolve<CompareHelper>();
			}
			return compareHelper.FindCollationInfo(collation);
		}

		private bool IsSupportedDbTable(DbTable table)
		{
			return
				!string.Equals(((OracleTable)table).TableType, "TableTypeXml");
		}

		/// <summary>
		/// Each block runs only when the options implement the matching interface and properties
		/// has the matching flag set. A non-nullable column forces AllowNulls to false but leaves
		/// NullProportion unchanged. A unique column always gets Unique = true, whatever
		/// GenerateUniqueValues says.
		/// </summary>
		private void SynchHelper(IGeneratorOptions options, DgColumn column, DgSettings settings, GeneralSettingsProperties properties)
		{
			Devart.Guard.ArgumentNotNull(options, "options");
			Devart.Guard.ArgumentNotNull(column, "column");
			Devart.Guard.ArgumentNotNull(settings, "settings");

			var nullableOptions = options as INullableOptions;
			if (nullableOptions != null && (properties & GeneralSettingsProperties.Nullable) != 0)
			{
				if (column.Nullable)
				{
					nullableOptions.AllowNulls = settings.AllowNulls;
					nullableOptions.NullProportion = settings.IncludeNullsPercent;
				}
				else
				{
					nullableOptions.AllowNulls = false;
				}
			}

			var emptyStringOptions = options as IEmptyStringOptions;
			if (emptyStringOptions != null && (properties & GeneralSettingsProperties.EmptyString) != 0)
			{
				emptyStringOptions.AllowEmptyStrings = settings.AllowEmptyString;
				emptyStringOptions.EmptyStringProportion = settings.IncludeEmptyStringPercent;
			}

			var uniqueableOptions = options as IUniqueableOptions;
			if (uniqueableOptions != null && (properties & GeneralSettingsProperties.Unique) != 0)
			{
				if (column.IsUnique)
				{
					uniqueableOptions.Unique = true;
				}
				else
				{
					uniqueableOptions.Unique = settings.GenerateUniqueValues;
				}
			}

			var distributionOptions = options as IValueDistributionOptions;
			if (distributionOptions != null && (properties & GeneralSettingsProperties.ValueDistributionMode) != 0)
			{
				// RandomUniqueValues is downgraded to RandomValues unless the options also
				// implement IIncrementOptions.
				if (settings.ValueDistributionMode == ValueDistributionMode.RandomUniqueValues
					&& !(options is IIncrementOptions))
				{
					distributionOptions.ValueDistributionMode = ValueDistributionMode.RandomValues;
				}
				else
				{
					distributionOptions.ValueDistributionMode = settings.ValueDistributionMode;
				}
				// A zero seed is replaced with the column's DefaultSeed; any non-zero seed is
				// kept.
				if (distributionOptions.SeedValue == 0)
					distributionOptions.SeedValue = column.DefaultSeed;
			}
		}
	}
}
