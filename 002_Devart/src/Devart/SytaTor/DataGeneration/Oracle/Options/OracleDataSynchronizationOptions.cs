/*
 * Holds the Oracle data-synchronization settings as persisted properties, each with attributes
 * that set its default, its sort order and the resource keys for its caption and description. The
 * settings are also reachable by string name: GetValue, SetValue and IsOptionSupported map names
 * and a few aliases onto the properties, and unknown names go to the base class. A companion
 * controller sits between the options UI and this group. It passes reads and writes through to the
 * group and reports a fixed default for four names. For BackupDatabase it opens a folder browser
 * whose selection is written into BackupPathName.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.SytaTor;
using Devart.SytaTor.Compare;
using Devart.Shell;
using Devart.Shell.Controls;


namespace Devart.SytaTor.DataGeneration.Oracle.Options
{
  /// <summary>
  /// The OptionGroupController attribute links this group to the controller class declared at the
  /// end of this file, so UI requests for these options pass through that controller.
  /// </summary>
  [Serializable]
  [CategoryInfo("SynchronizationOptions", typeof (CompareSR), "DataSynchronization_CategoryComparisonOptions", "DataSynchronization_CategoryComparisonOptionsDescription", -1, 1)]
  [OptionGroupController(typeof (OracleDataSyncronizationOptionGroupController))]
  public class OracleDataSynchronizationOptions : DgDataSynchronizationOptions
  {
    /// <summary>
    /// A public persisted field rather than a property like the rest, yet GetValue, SetValue,
    /// IsOptionSupported and Equals all treat it like any other named option.
    /// </summary>
    [Persistent] public string BlobFolderAlias;
    private bool executeAsSingleTransaction;
    private bool excludeComments;
    private bool rollbackOnError;
    private bool disableForeignKeys;
    private bool dropKeys;
    private bool disableDmlTriggers;
    private bool restoreSessionParameters;
    private bool useSchemaNamePrefix;
    private bool useSqlExtensionCommands;
    private bool includePrintComments;
    private bool synchronizeViaFiles;
    private bool backupDatabase;
    private string backupPathName;
    private bool checkConcurrencyUpdates;
    private bool compareNamesOnlyForBFiles;
    private bool copyBFiles;
    private string fileStoragePath;
    private string bFileFolderPath;
    private string bFileFolderAlias;

    /// <summary>
    /// The backing fields start at their language defaults (false or null) and are then set by
    /// SetDefaults, so anything relying on initial values must look there rather than at the
    /// DefaultValue attributes.
    /// </summary>
    public OracleDataSynchronizationOptions()
    {
      this.SetDefaults();
    }

    [Persistent]
    [System.ComponentModel.DefaultValue(false)]
    [SortOrder(3)]
    [System.ComponentModel.Category("SynchronizationOptions")]
    public bool ExecuteAsSingleTransaction
    {
      get
      {
        return this.executeAsSingleTransaction;
      }
      set
      {
        this.executeAsSingleTransaction = value;
      }
    }

    [Name(typeof (CompareSR), "DataSynchronizationOptions_ExcludeComments")]
    [Persistent]
    [SortOrder(1)]
    [System.ComponentModel.Category("SynchronizationOptions")]
    [System.ComponentModel.DefaultValue(false)]
    [FullDescription(typeof (DataGeneratorSR), "DataGenerationOptionDesc_ExcludeComments")]
    public bool ExcludeComments
    {
      get
      {
        return this.excludeComments;
      }
      set
      {
        this.excludeComments = value;
      }
    }

    [FullDescription(typeof (Devart.SytaTor.Oracle.OracleCompareSR), "DataSynchOptionDesc_RollbackOnError")]
    [Persistent]
    [SortOrder(20)]
    [System.ComponentModel.DefaultValue(false)]
    public bool RollbackOnError
    {
      get
      {
        return this.rollbackOnError;
      }
      set
      {
        this.rollbackOnError = value;
      }
    }

    [Name(typeof (CompareSR), "DataSynchronizationOptions_DisableForeignKeys")]
    [FullDescription(typeof (DataGeneratorSR), "DataGenerationOptionDesc_DisableForeignKeys")]
    [Persistent]
    [SortOrder(30)]
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("SynchronizationOptions")]
    public bool DisableForeignKeys
    {
      get
      {
        return this.disableForeignKeys;
      }
      set
      {
        this.disableForeignKeys = value;
      }
    }

    [Name(typeof (CompareSR), "DataSynchronizationOptions_DropKeys")]
    [FullDescription(typeof (DataGeneratorSR), "DataGenerationOptionDesc_DropKeys")]
    [Persistent]
    [SortOrder(40)]
    [System.ComponentModel.DefaultValue(false)]
    [System.ComponentModel.Category("SynchronizationOptions")]
    public bool DropKeys
    {
      get
      {
        return this.dropKeys;
      }
      set
      {
        this.dropKeys = value;
      }
    }

    [Name(typeof (CompareSR), "DataSynchronizationOptions_DisableDmlTrigger")]
    [Persistent]
    [SortOrder(50)]
    [System.ComponentModel.Category("SynchronizationOptions")]
    [FullDescription(typeof (DataGeneratorSR), "DataGenerationOptionDesc_DisableDmlTriggers")]
    [System.ComponentModel.DefaultValue(false)]
    public bool DisableDmlTriggers
    {
      get
      {
        return this.disableDmlTriggers;
      }
      set
      {
        this.disableDmlTriggers = value;
      }
    }

    [Persistent]
    [Name(typeof (CompareSR), "DataSynchronizationOptions_DisableDdlTrigger")]
    [System.ComponentModel.DefaultValue(false)]
    [FullDescription(typeof (DataGeneratorSR), "DataGenerationOptionDesc_DisableDdlTriggers")]
    [SortOrder(60)]
    public bool RestoreSessionParameters
    {
      get
      {
        return this.restoreSessionParameters;
      }
      set
      {
        this.restoreSessionParameters = value;
      }
    }

    /// <summary>
    /// One of the few options whose declared default is true; UseSqlExtensionCommands and
    /// CompareNamesOnlyForBFiles are the others.
    /// </summary>
    [Persistent]
    [SortOrder(70)]
    [System.ComponentModel.Category("SynchronizationOptions")]
    [System.ComponentModel.DefaultValue(true)]
    public bool UseSchemaNamePrefix
    {
      get
      {
        return this.useSchemaNamePrefix;
      }
      set
      {
        this.useSchemaNamePrefix = value;
      }
    }

    [Persistent]
    [System.ComponentModel.DefaultValue(true)]
    [SortOrder(80)]
    public bool UseSqlExtensionCommands
    {
      get
      {
        return this.useSqlExtensionCommands;
      }
      set
      {
        this.useSqlExtensionCommands = value;
      }
    }

    [Persistent]
    [System.ComponentModel.DefaultValue(false)]
    [Name(typeof (CompareSR), "DataSynchronizationOptions_IncludePrintComments")]
    [SortOrder(100)]
    [FullDescription(typeof (CompareSR), "DataSynchronizationOptions_IncludePrintCommentsDesc")]
    [System.ComponentModel.Category("SynchronizationOptions")]
    public bool IncludePrintComments
    {
      get
      {
        return this.includePrintComments;
      }
      set
      {
        this.includePrintComments = value;
      }
    }

    [FullDescription(typeof (CompareSR), "DataSynchronizationOptionDesc_SynchronizeViaFiles")]
    [Persistent]
    [Name(typeof (CompareSR), "DataSynchronizationOptions_SyncLobsViaFiles")]
    [System.ComponentModel.DefaultValue(false)]
    [SortOrder(110)]
    [System.ComponentModel.Category("SynchronizationOptions")]
    public bool SynchronizeViaFiles
    {
      get
      {
        return this.synchronizeViaFiles;
      }
      set
      {
        this.synchronizeViaFiles = value;
      }
    }

    /// <summary>
    /// Browsable(false) keeps it out of a generic property grid; it is edited through the
    /// controller's special editor, which fills BackupPathName.
    /// </summary>
    [System.ComponentModel.Category("SynchronizationOptions")]
    [Persistent]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DefaultValue(false)]
    public bool BackupDatabase
    {
      get
      {
        return this.backupDatabase;
      }
      set
      {
        this.backupDatabase = value;
      }
    }

    [Persistent]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DefaultValue("")]
    public string BackupPathName
    {
      get
      {
        return this.backupPathName;
      }
      set
      {
        this.backupPathName = value;
      }
    }

    [System.ComponentModel.Browsable(false)]
    [Persistent]
    [System.ComponentModel.Category("SynchronizationOptions")]
    [System.ComponentModel.DefaultValue(false)]
    public bool CheckConcurrencyUpdates
    {
      get
      {
        return this.checkConcurrencyUpdates;
      }
      set
      {
        this.checkConcurrencyUpdates = value;
      }
    }

    /// <summary>
    /// Hidden from browsing although it is categorised and ordered like a visible option.
    /// </summary>
    [Persistent]
    [System.ComponentModel.Browsable(false)]
    [System.ComponentModel.DefaultValue(true)]
    [SortOrder(20)]
    [System.ComponentModel.Category("ComparisonOptions")]
    public bool CompareNamesOnlyForBFiles
    {
      get
      {
        return this.compareNamesOnlyForBFiles;
      }
      set
      {
        this.compareNamesOnlyForBFiles = value;
      }
    }

    [Persistent]
    [System.ComponentModel.DefaultValue(false)]
    public bool CopyBFiles
    {
      get
      {
        return this.copyBFiles;
      }
      set
      {
        this.copyBFiles = value;
      }
    }

    [Persistent]
    public string FileStoragePath
    {
      get
      {
        return this.fileStoragePath;
      }
      set
      {
        this.fileStoragePath = value;
      }
    }

    [Persistent]
    public string BFileFolderPath
    {
      get
      {
        return this.bFileFolderPath;
      }
      set
      {
        this.bFileFolderPath = value;
      }
    }

    [Persistent]
    public string BFileFolderAlias
    {
      get
      {
        return this.bFileFolderAlias;
      }
      set
      {
        this.bFileFolderAlias = value;
      }
    }

    /// <summary>
    /// Fixed identifier for this option set, separate from the one used by the base class.
    /// </summary>
    public override string OptionsId
    {
      get
      {
        return "OracleDataGenerationSync";
      }
    }

    /// <summary>
    /// Resolves an option name to its current value; names not matched here fall to base.GetValue,
    /// so a name matched here overrides any base handling of the same name.
    /// </summary>
    public override object GetValue(string optionName)
    {
      switch (optionName)
      {
        case "BackupPathName":
          return this.BackupPathName;
        case "BackupDatabase":
          return this.BackupDatabase;
        case "ExecuteAsSingleTransaction":
          return this.ExecuteAsSingleTransaction;
        // Alias: "UseSubSchemaNamePrefix" reads the same flag as "UseSchemaNamePrefix".
        case "UseSubSchemaNamePrefix":
          return this.UseSchemaNamePrefix;
        case "SynchronizeType":
          return this.SynchronizeType;
        case "UseSchemaNamePrefix":
          return this.UseSchemaNamePrefix;
        case "IncludePrintComments":
          return this.IncludePrintComments;
        case "ExcludeComments":
          return this.ExcludeComments;
        case "DisableForeignKeys":
          return this.DisableForeignKeys;
        case "DisableDmlTriggers":
          return this.DisableDmlTriggers;
        // "DropCheckConstraints" and "DropKeys" share the single DropKeys flag, so both names
        // always report the same value.
        case "DropCheckConstraints":
        case "DropKeys":
          return this.DropKeys;
        case "CheckConcurrencyUpdates":
          return this.CheckConcurrencyUpdates;
        case "FileStoragePath":
          return this.FileStoragePath;
        // These two have no backing field and always read as false; SetValue rejects writes to
        // them.
        case "DropDefaultConstraints":
        case "DropNotNullConstraints":
          return false;
        case "SynchronizeViaFiles":
          return this.SynchronizeViaFiles;
        case "CopyBFiles":
          return this.CopyBFiles;
        case "BlobFolderAlias":
          return this.BlobFolderAlias;
        case "BFileFolderPath":
          return this.BFileFolderPath;
        case "BFileFolderAlias":
          return this.BFileFolderAlias;
        case "RollbackOnError":
          return this.RollbackOnError;
        case "CompareNamesOnlyForBFiles":
          return this.CompareNamesOnlyForBFiles;
        case "RestoreSessionParameters":
          return this.RestoreSessionParameters;
        case "UseSqlExtensionCommands":
          return this.UseSqlExtensionCommands;
        // SchemaMapping is reported as null here instead of going to the base class.
        case "SchemaMapping":
          return null;
        default:
          return base.GetValue(optionName);
      }
    }

    /// <summary>
    /// Writes an option by name with a hard cast, so the caller must pass the exact type: a wrong
    /// type throws InvalidCastException, and null for a bool or SynchronizeType option throws
    /// NullReferenceException on unboxing. Null is accepted for the string options.
    /// </summary>
    public override void SetValue(string optionName, object value)
    {
      switch (optionName)
      {
        case "BackupPathName":
          this.BackupPathName = (string) value;
          break;
        case "BackupDatabase":
          this.BackupDatabase = (bool) value;
          break;
        case "ExecuteAsSingleTransaction":
          this.ExecuteAsSingleTransaction = (bool) value;
          break;
        // Alias write: setting "UseSubSchemaNamePrefix" changes UseSchemaNamePrefix, which the
        // "UseSchemaNamePrefix" name then also returns.
        case "UseSubSchemaNamePrefix":
          this.UseSchemaNamePrefix = (bool) value;
          break;
        case "SynchronizeType":
          this.SynchronizeType = (SynchronizeType) value;
          break;
        case "UseSchemaNamePrefix":
          this.UseSchemaNamePrefix = (bool) value;
          break;
        case "IncludePrintComments":
          this.IncludePrintComments = (bool) value;
          break;
        case "ExcludeComments":
          this.ExcludeComments = (bool) value;
          break;
        case "DisableForeignKeys":
          this.DisableForeignKeys = (bool) value;
          break;
        case "DisableDmlTriggers":
          this.DisableDmlTriggers = (bool) value;
          break;
        // Either name sets DropKeys, matching the shared read in GetValue.
        case "DropKeys":
        case "DropCheckConstraints":
          this.DropKeys = (bool) value;
          break;
        case "CheckConcurrencyUpdates":
          this.CheckConcurrencyUpdates = (bool) value;
          break;
        case "FileStoragePath":
          this.FileStoragePath = (string) value;
          break;
        case "SynchronizeViaFiles":
          this.SynchronizeViaFiles = (bool) value;
          break;
        case "CopyBFiles":
          this.CopyBFiles = (bool) value;
          break;
        case "BFileFolderPath":
          this.BFileFolderPath = (string) value;
          break;
        case "BFileFolderAlias":
          this.BFileFolderAlias = (string) value;
          break;
        case "BlobFolderAlias":
          this.BlobFolderAlias = (string) value;
          break;
        case "RollbackOnError":
          this.RollbackOnError = (bool) value;
          break;
        case "CompareNamesOnlyForBFiles":
          this.CompareNamesOnlyForBFiles = (bool) value;
          break;
        case "RestoreSessionParameters":
          this.RestoreSessionParameters = (bool) value;
          break;
        case "UseSqlExtensionCommands":
          this.UseSqlExtensionCommands = (bool) value;
          break;
        // The fixed-false options from GetValue refuse writes with an exception, so callers must
        // check the name before a generic write loop reaches them.
        case "DropNotNullConstraints":
        case "DropDefaultConstraints":
          throw new NotSupportedException("This option is readonly.");
        // Names not matched here, such as ones only the base knows, are left to base.SetValue.
        default:
          base.SetValue(optionName, value);
          break;
      }
    }

    /// <summary>
    /// Tells callers which names this group handles; unlisted names, including BackupDatabase and
    /// BackupPathName, are answered by the base class.
    /// </summary>
    public override bool IsOptionSupported(string optionName)
    {
      switch (optionName)
      {
        case "ExecuteAsSingleTransaction":
        case "UseSubSchemaNamePrefix":
        case "SynchronizeType":
        case "UseSchemaNamePrefix":
        case "IncludePrintComments":
        case "ExcludeComments":
        case "DisableForeignKeys":
        case "DisableDmlTriggers":
        case "DropKeys":
        case "DropCheckConstraints":
        case "CheckConcurrencyUpdates":
        case "FileStoragePath":
        case "DropNotNullConstraints":
        case "DropDefaultConstraints":
        // Listed as supported although GetValue and SetValue here have no case for it, so its
        // value comes from the base class.
        case "IncludeUseDatabase":
        case "CopyBFiles":
        case "BFileFolderPath":
        case "BFileFolderAlias":
        case "BlobFolderAlias":
        case "RollbackOnError":
        case "CompareNamesOnlyForBFiles":
        case "RestoreSessionParameters":
        case "UseSqlExtensionCommands":
          return true;
        // Reported as unsupported even though GetValue, SetValue and Equals all handle it, so
        // callers that consult this method skip it.
        case "SynchronizeViaFiles":
          return false;
        default:
          return base.IsOptionSupported(optionName);
      }
    }

    /// <summary>
    /// Folder paths and aliases compare with current-culture, case-insensitive rules, so "C:\Data"
    /// and "c:\data" count as equal; all other members, ExecuteAsSingleTransaction, RollbackOnError
    /// and CopyBFiles among them, compare exactly.
    /// </summary>
    public override bool Equals(object obj)
    {
      // A null or differently typed argument returns false before base.Equals is consulted.
      OracleDataSynchronizationOptions other = obj as OracleDataSynchronizationOptions;
      if (other == null)
        return false;
      // base.Equals is evaluated first, and && stops at the first false; BackupPathName uses
      // ordinal == while the four folder values use culture-aware case-insensitive comparison, and
      // a null path equals only another null.
      if (base.Equals(obj) && this.ExecuteAsSingleTransaction == other.ExecuteAsSingleTransaction && this.RollbackOnError == other.RollbackOnError && this.CopyBFiles == other.CopyBFiles && this.SynchronizeType == other.SynchronizeType && this.BackupDatabase == other.BackupDatabase && (this.BackupPathName == other.BackupPathName && this.UseSchemaNamePrefix == other.UseSchemaNamePrefix) && (this.ExcludeComments == other.ExcludeComments && this.IncludePrintComments == other.IncludePrintComments && (this.DisableForeignKeys == other.DisableForeignKeys && this.DisableDmlTriggers == other.DisableDmlTriggers) && (this.SynchronizeViaFiles == other.SynchronizeViaFiles && this.DropKeys == other.DropKeys && this.CheckConcurrencyUpdates == other.CheckConcurrencyUpdates)) && (this.CompareNamesOnlyForBFiles == other.CompareNamesOnlyForBFiles && this.RestoreSessionParameters == other.RestoreSessionParameters && (this.UseSqlExtensionCommands == other.UseSqlExtensionCommands && string.Equals(this.BFileFolderPath, other.BFileFolderPath, StringComparison.CurrentCultureIgnoreCase))) && (string.Equals(this.BFileFolderAlias, other.BFileFolderAlias, StringComparison.CurrentCultureIgnoreCase) && string.Equals(this.BlobFolderAlias, other.BlobFolderAlias, StringComparison.CurrentCultureIgnoreCase) && string.Equals(this.FileStoragePath, other.FileStoragePath, StringComparison.CurrentCultureIgnoreCase)))
        return true;
      return false;
    }

    /// <summary>
    /// The hash comes from the base class alone, so none of the fields declared in this class enter
    /// it.
    /// </summary>
    public override int GetHashCode()
    {
      return base.GetHashCode();
    }
  }

  /// <summary>
  /// Answers the options UI for this group. Names, texts and descriptions are returned as null,
  /// every option is enabled and visible, and only BackupDatabase gets a custom editor.
  /// </summary>
  internal class OracleDataSyncronizationOptionGroupController : IOptionGroupController
  {
    public string GetName(object context, IOptionGroup group, string name)
    {
      return null;
    }

    public string GetDisplayText(object context, IOptionGroup group, string name)
    {
      return null;
    }

    public string GetDescription(object context, IOptionGroup group, string name)
    {
      return null;
    }

    public bool IsEnabled(object context, IOptionGroup group, string name)
    {
      return true;
    }

    public bool IsVisible(object context, IOptionGroup group, string name)
    {
      return true;
    }

    /// <summary>
    /// True only for BackupDatabase, which routes that option to Edit below.
    /// </summary>
    public bool HasSpecialEditor(object context, IOptionGroup group, string name)
    {
      if (name == "BackupDatabase")
        return true;
      return false;
    }

    public object GetValue(object context, IOptionGroup group, string name)
    {
      return group.GetValue(name);
    }

    /// <summary>
    /// For these four names the current value is reported as the default, so resetting them to
    /// default leaves them unchanged; every other name gets the group's own default.
    /// </summary>
    public object GetDefaultValue(object context, IOptionGroup group, string name)
    {
      if (name == "SynchronizeType" || name == "OpenScriptInEditor" || (name == "SynchronizationEditorFileName" || name == "SynchronizationFileName"))
        return group.GetValue(name);
      return group.GetDefaultValue(name);
    }

    /// <summary>
    /// Changing BackupDatabase queues "CreateBackupFolder" for refresh before the value is stored;
    /// the write is always reported as accepted.
    /// </summary>
    public bool SetValue(object context, IOptionGroup group, string name, object value, IList<string> optionsToRefresh)
    {
      if (name == "BackupDatabase")
        optionsToRefresh.Add("CreateBackupFolder");
      group.SetValue(name, value);
      return true;
    }

    /// <summary>
    /// Custom editor for BackupDatabase: it never changes the flag itself but lets the user pick a
    /// folder that is stored as BackupPathName. Returns true only when the dialog ends with OK.
    /// </summary>
    public bool Edit(object context, IOptionGroup group, string name, IList<string> optionsToRefresh)
    {
      if (name == "BackupDatabase")
      {
        string path = (string) group.GetValue("BackupPathName");
        // The file-system browser is resolved from the Oracle provider's service container and
        // bound to the connection chosen by GetConnectionSupport; the current BackupPathName is
        // passed as the starting path.
        using (FolderBrowserForm form = new FolderBrowserForm(ServiceManager.GetContainer(Constants.OracleProviderId).Resolve<IFileSystemBrowserProvider>(GetConnectionSupport(context)), path))
        {
          // IsReadOnlySelectedPath is set before ShowDialog so it is in force when the dialog
          // opens.
          form.IsReadOnlySelectedPath = true;
          if (form.ShowDialog() == DialogResult.OK)
          {
            // The chosen folder goes straight into the group, bypassing SetValue above, so no
            // refresh of "CreateBackupFolder" is queued here.
            group.SetValue("BackupPathName", form.SelectedPath);
            return true;
          }
        }
      }
      // Reached for every other option name and when the dialog is cancelled; nothing is written.
      return false;
    }

    public bool OnValueChanging(object context, IOptionGroup group, string name, object newValue, IList<string> optionsToRefresh)
    {
      return true;
    }

    /// <summary>
    /// The context must implement both IDataSynchronization and IStorageSynchronization, and both
    /// providers must be DatabaseMetadataProvider instances; otherwise a cast throws
    /// InvalidCastException.
    /// </summary>
    private static IDataConnectionSupport GetConnectionSupport(object context)
    {
      IDataSynchronization synchronization = (IDataSynchronization) context;
      // When SourceToTargetDirection is true, the target provider's connection is used; when it is
      // false, the source provider's connection is used.
      return ((IStorageSynchronization) synchronization).SourceToTargetDirection ? ((DatabaseMetadataProvider) ((IStorageSynchronization) synchronization).TargetProvider).ConnectionSupport : ((DatabaseMetadataProvider) ((IStorageSynchronization) synchronization).SourceProvider).ConnectionSupport;
    }
  }
}
