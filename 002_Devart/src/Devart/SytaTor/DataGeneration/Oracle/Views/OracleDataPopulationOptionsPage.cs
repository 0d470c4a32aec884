/*
 * Binds a wizard page of check boxes and LOB directory controls to the presenter's
 * SynchronizationOptions for Oracle data population. OnEnter loads the option values into the
 * controls, backs up two options and starts a 100 ms timer that shows the description of the
 * option under the mouse. OnLeave stops the timer, writes the LOB folder alias and path, and puts
 * the backed-up options back. Each check box handler writes its option straight to the presenter
 * and resets the generation plan. The Oracle directory list is loaded by an asynchronous refresh
 * whose completion handler fills the combo box, and the three default buttons copy whole option
 * groups in or out before the controls are reloaded.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.Common;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.Oracle;
using Devart.SytaTor.Utils;
using Devart.Shell;
using Devart.Shell.Common.OptionGroup;
using Devart.Shell.Controls;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
    /// <summary>
    /// Provides a user interface for specifying Data Population options.
    /// </summary>
    public partial class OracleDataPopulationOptionsPage : ScalableControl, IWizardPageView<DataPopulationWizardPresenter>
    {
        /// <summary>
        /// Names of options whose values OnEnter saves and OnLeave writes back, so any change made
        /// to them on this page, for example by the default buttons, is undone when the page is
        /// left. The values start as null and are filled on each entry.
        /// </summary>
        Dictionary<string, object> optionsToRestore;
        /// <summary>
        /// Pairs each control with its description text. UpdateOptionDescription scans the whole
        /// list in order and keeps the last pair whose control is under the mouse. The LOB label,
        /// combo box and New button share one text; the path box and Browse button share another.
        /// </summary>
        private readonly List<KeyValuePair<Control, string>> _optionsDescriptionPairs;
        private Timer _findFormTimer;
        /// <summary>
        /// Name of the chosen Oracle directory, which OnLeave stores as BlobFolderAlias. It is set
        /// from the options, from the combo box selection or from a newly created directory, and it
        /// is cleared when the refreshed list has no match.
        /// </summary>
        private string _lobDir;
        /// <summary>
        /// Pending directory refresh, or null once OnRefreshOracleDirsDone has run. While it is
        /// set, the combo box and New button stay disabled.
        /// </summary>
        DatabaseRefreshOperation localDatabasesOperation;

        public OracleDataPopulationOptionsPage()
        {
            InitializeComponent();
            // This runs after InitializeComponent because it overwrites the designer captions with
            // resource strings, so the controls must already exist.
            InitializeAdditionalComponent();

            optionsToRestore = new Dictionary<string, object>();
            optionsToRestore.Add("SynchronizeType", null);
            optionsToRestore.Add("OpenScriptInEditor", null);

            _optionsDescriptionPairs = new List<KeyValuePair<Control, string>>();
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkExcludeComments, DataGeneratorSR.DataGenerationOptionDesc_ExcludeComments));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkRollbackOnError, OracleCompareSR.DataSynchOptionDesc_RollbackOnError));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkDisableForeignKeys, DataGeneratorSR.DataGenerationOptionDesc_DisableForeignKeys));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkDisableIndexesAndCheckConstraints, DataGeneratorSR.DataGenerationOptionDesc_DropKeys));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkDisableTrigger, DataGeneratorSR.DataGenerationOptionDesc_DisableDmlTriggers));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkRestoreSessionParameters, OracleCompareSR.Comparison_RestoreSessionParametersDescription));
            
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkUseSchemaNamePrefix, CompareSR.SchemaComparison_UseSchemaNamePrefix));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkUseSqlExtensionCommands, OracleCompareSR.DataSynchronizationOptionDesc_UseSqlExtensionCommands));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkIncludePrintComments, CompareSR.DataSynchronizationOptions_IncludePrintCommentsDesc));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(chkSyncLobsViaFiles, OracleCompareSR.DataSynchOptionDesc_SyncLobs));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(lbDirectoryLob, OracleCompareSR.DataSynchOptionDesc_SyncLobs_Alias));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(cbLobDir, OracleCompareSR.DataSynchOptionDesc_SyncLobs_Alias));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(btNewLobDir, OracleCompareSR.DataSynchOptionDesc_SyncLobs_Alias));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(lbSharedPathLob, OracleCompareSR.DataSynchOptionDesc_SyncLobs_Alias));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(edLobPath, OracleCompareSR.DataSynchOptionDesc_SyncLobs_Path));
            _optionsDescriptionPairs.Add(new KeyValuePair<Control, string>(btBrowseLobPath, OracleCompareSR.DataSynchOptionDesc_SyncLobs_Path));
        }
        public string HelpKeyword
        {
            get { return DbHelpKeywords.DataGenerationPopulationOptionsPage; }
        }

        public bool CanContinue
        {
            // The page places no condition on moving on, so every option combination is accepted.
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Every method here reads and writes options through this presenter, so it must be set
        /// before OnEnter.
        /// </summary>
        public DataPopulationWizardPresenter Presenter { get; set; }

        public void OnEnter()
        {
            // The controls are loaded first. Assigning Checked raises CheckedChanged when the
            // value changes, and the handlers then write that value back to the options and reset
            // the generation plan.
            RestoreSynchronizationOptions();

            // The keys are copied into an array so that the loop below does not enumerate the
            // dictionary whose values it overwrites.
            string[] keys = new string[optionsToRestore.Keys.Count];
            optionsToRestore.Keys.CopyTo(keys, 0);

            foreach (string key in keys)
            {
                // backup the defined option values
                optionsToRestore[key] = Presenter.SynchronizationOptions.GetValue(key);
            }

            // The polling timer is created on the first entry and runs every 100 ms to update the
            // description pane from the mouse position; OnLeave stops it and each entry starts it
            // again.
            if (_findFormTimer == null)
            {
                _findFormTimer = new Timer();
                _findFormTimer.Interval = 100;
                _findFormTimer.Tick += FindFormTimer_Tick;
            }
            _findFormTimer.Start();
        }

        public void OnLeave()
        {
            // The timer is created only in OnEnter, so this assumes OnEnter ran first.
            _findFormTimer.Stop();

            // With LOB synchronization off, both LOB options are cleared to null. Otherwise the
            // directory name and path are stored as they stand, even when the name was cleared
            // after a failed match.
            if (chkSyncLobsViaFiles.Checked)
            {
                Presenter.SynchronizationOptions.SetValue("BlobFolderAlias", _lobDir);
                // The placeholder text shown by edLobPath_CustomDisplayText is treated as an
                // empty path, so it is never saved as a real folder.
                string path = string.Equals(edLobPath.Text, CompareSR.DataSynchronizationOptionEditText_SynchronizeViaFiles) ? string.Empty : edLobPath.Text;
                Presenter.SynchronizationOptions.SetValue("FileStoragePath", path);
            }
            else
            {
                Presenter.SynchronizationOptions.SetValue("BlobFolderAlias", null);
                Presenter.SynchronizationOptions.SetValue("FileStoragePath", null);
            }

            // The values backed up in OnEnter are written last, so they override anything set on
            // this page, including the Devart defaults.
            foreach (KeyValuePair<string, object> pair in optionsToRestore)
            {
                Presenter.SynchronizationOptions.SetValue(pair.Key, pair.Value);
            }
        }

        public void OnReady()
        {
        }

        #region Helpers

        /// <summary>
        /// Loads every control from the presenter's options. It is called on entry and after either
        /// defaults button. When LOB columns exist, no directory refresh may still be pending,
        /// because RefreshLobDirectories then throws InvalidOperationException.
        /// </summary>
        private void RestoreSynchronizationOptions()
        {
            chkExcludeComments.Checked = Presenter.SynchronizationOptions.GetValue<bool>("ExcludeComments");
            chkRollbackOnError.Checked = Presenter.SynchronizationOptions.GetValue<bool>("RollbackOnError");

            chkDisableForeignKeys.Checked = Presenter.SynchronizationOptions.GetValue<bool>("DisableForeignKeys");
            chkDisableIndexesAndCheckConstraints.Checked = Presenter.SynchronizationOptions.GetValue<bool>("DropKeys");
            chkDisableTrigger.Checked = Presenter.SynchronizationOptions.GetValue<bool>("DisableDmlTriggers");
            chkRestoreSessionParameters.Checked = Presenter.SynchronizationOptions.GetValue<bool>("RestoreSessionParameters");
            chkUseSchemaNamePrefix.Checked = Presenter.SynchronizationOptions.GetValue<bool>("UseSchemaNamePrefix");
            chkUseSqlExtensionCommands.Checked = Presenter.SynchronizationOptions.GetValue<bool>("UseSqlExtensionCommands");
            chkIncludePrintComments.Checked = Presenter.SynchronizationOptions.GetValue<bool>("IncludePrintComments");

            // Three cases. If the option is unsupported, all LOB controls are hidden. If it is
            // supported but no table has a LOB column, the check box is disabled and unchecked,
            // and its handler then sets SynchronizeViaFiles to false. If it is supported and LOB
            // columns exist, the directory list is refreshed and the controls follow the stored
            // flag.
            if (Presenter.SynchronizationOptions.IsOptionSupported("SynchronizeViaFiles"))
            {
                bool useFiles = Presenter.SynchronizationOptions.GetValue<bool>("SynchronizeViaFiles");
                if (CheckIfAnyTableHasLobColumns())
                {
                    RefreshLobDirectories();

                    chkSyncLobsViaFiles.Checked = useFiles;
                    SetLobFileControlStates(useFiles);

                    // _lobDir is read after the refresh starts. The completion handler compares it
                    // with the returned names to pick the selected item.
                    _lobDir = Presenter.SynchronizationOptions.GetValue<string>("BlobFolderAlias");
                    cbLobDir.Text = _lobDir;
                }
                else
                {
                    chkSyncLobsViaFiles.Enabled = false;
                    chkSyncLobsViaFiles.Checked = false;
                    SetLobFileControlStates(false);               
                }
            }
            else
            {
                chkSyncLobsViaFiles.Visible = false;
                lbDirectoryLob.Visible = false;
                cbLobDir.Visible = false;
                btNewLobDir.Visible = false;                
                lbSharedPathLob.Visible = false;
                edLobPath.Visible = false;
                btBrowseLobPath.Visible = false;
            }
        }

        /// <summary>
        /// Returns true at the first column whose data type name is exactly CLOB, NCLOB, BLOB or
        /// XMLTYPE. The comparison is case-sensitive, and with no tables or no columns the result
        /// is false.
        /// </summary>
        private bool CheckIfAnyTableHasLobColumns()
        {
            foreach (DgTable table in Presenter.GetDataGenerationTables())
            {
                foreach (DgColumn column in table.DataGenerationColumns)
                {
                    if (column.DataType.Name == "CLOB" || column.DataType.Name == "NCLOB" || column.DataType.Name == "BLOB" || column.DataType.Name == "XMLTYPE")
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The directory list and New button stay disabled while a directory refresh is pending;
        /// OnRefreshOracleDirsDone enables them when it ends.
        /// </summary>
        private void SetLobFileControlStates(bool enabled)
        {
            lbDirectoryLob.Enabled = enabled;
            cbLobDir.Enabled = enabled && localDatabasesOperation == null;
            btNewLobDir.Enabled = enabled && localDatabasesOperation == null;
            lbSharedPathLob.Enabled = enabled;
            edLobPath.Enabled = enabled;
            btBrowseLobPath.Enabled = enabled;
        }

        /// <summary>
        /// Runs a CREATE DIRECTORY statement on the current connection. It returns false, after
        /// reporting through ServiceManager.HandleException, when the name fails the pattern or
        /// when the statement throws.
        /// </summary>
        private bool CreateDirectoryOnOracleHost(string dirName, string dirPath)
        {
            // The name must be a letter followed by letters, digits, underscores, dollar signs or
            // hash signs, or else any text in double quotes with no quote inside. LOB_DIR and "my
            // dir" pass; 1DIR and an empty string fail.
            if (dirName == null || !Regex.IsMatch(dirName, "^([A-Za-z][A-Za-z0-9_$#]*|\"[^\"]+\")$"))
            {
                ServiceManager.HandleException(this, new ArgumentException("The directory name is not valid."));
                return false;
            }
            // Single quotes are doubled so the path stays inside the SQL string literal: a'b
            // becomes a''b. A null path becomes an empty literal.
            string escapedPath = dirPath == null ? string.Empty : dirPath.Replace("'", "''");

            IDataConnectionSupport dataConnectionSupport = Presenter.DataConnectionSupport;
            try
            {
                // The connection is opened if needed and is left open afterwards; a failure to
                // open it is reported like a failed statement.
                if (!dataConnectionSupport.IsOpen)
                {
                    dataConnectionSupport.Open();
                }
                // For the name LOB_DIR and the path C:\lobs, the statement is CREATE DIRECTORY
                // LOB_DIR as 'C:\lobs'.
                QueryHelper.ExecuteNonQuery(dataConnectionSupport, string.Format("CREATE DIRECTORY {0} as '{1}'", dirName, escapedPath));
            }
            catch (Exception e)
            {
                ServiceManager.HandleException(this, e);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Starts an asynchronous directory fetch, and OnRefreshOracleDirsDone fills the combo box
        /// when it ends. A second call while one is running throws, and the combo box and New
        /// button stay disabled until completion.
        /// </summary>
        private void RefreshLobDirectories()
        {
            if (localDatabasesOperation != null && !localDatabasesOperation.IsDone)
                throw new InvalidOperationException("The refresh operation is already in a progress.");

            cbLobDir.Enabled = btNewLobDir.Enabled = false;

            localDatabasesOperation = new DatabaseRefreshOperation(Presenter.DataConnectionSupport);
            localDatabasesOperation.Done += OnRefreshOracleDirsDone;
            localDatabasesOperation.Start(false);
        }

        private void UpdateOptionDescription()
        {
            // MousePosition is in screen coordinates; each control converts it into its own client
            // coordinates below.
            Point mousePos = MousePosition;
            string curOptionDescription = null;

            for (int i = 0; i < _optionsDescriptionPairs.Count; i++ )
            {
                KeyValuePair<Control, string> optionDescriptionPair = _optionsDescriptionPairs[i];
                Control ctrl = optionDescriptionPair.Key;

                // Hidden controls are skipped, and so are controls without a window handle,
                // because the conversion needs that handle.
                if (!ctrl.Visible || !ctrl.IsHandleCreated)
                    continue;

                Point ctrlMousePos = mousePos;
                UnsafeNativeMethods.ScreenToClient(ctrl.Handle, ref ctrlMousePos);

                // This hit-tests the client area. Example: for a control at screen point (490,
                // 290) with size 110 by 19, a mouse at (500, 300) converts to (10, 10), which is
                // inside. There is no break, so a later matching pair replaces an earlier one.
                if (ctrlMousePos.X >= 0 && ctrlMousePos.Y >= 0 &&
                    ctrlMousePos.X < ctrl.Width && ctrlMousePos.Y < ctrl.Height)
                {
                    curOptionDescription = optionDescriptionPair.Value;
                }
            }

            // With no match, the label is disabled and shows the general prompt text.
            if (string.IsNullOrEmpty(curOptionDescription))
            {
                lbDescription.Enabled = false;
                lbDescription.Text = CompareRes.DatabaseSynchronizationOptionsPage_lbOptionDescription_Text;
            }
            else
            {
                lbDescription.Enabled = true;
                lbDescription.Text = curOptionDescription;
            }
        }

        private void ResetContinue()
        {
            // Every option change goes through here, so the presenter discards the generation plan
            // built from the previous values.
            Presenter.ResetGenerationPlan();
        }

        private void OnRefreshOracleDirsDone(object sender, AsyncOperationEventArgs e)
        {
            // The list is read before the field is cleared, because the operation can only be
            // reached through that field.
            IList<DatabaseInfo> directories = localDatabasesOperation.GetDatabases();

            localDatabasesOperation.Done -= OnRefreshOracleDirsDone;
            // Clearing the field marks the refresh as finished for SetLobFileControlStates and
            // lets RefreshLobDirectories run again.
            localDatabasesOperation = null;

            cbLobDir.Properties.Items.Clear();
            // Index 0 always holds the refresh entry, so directory i sits at combo index i + 1.
            cbLobDir.Properties.Items.Add(DbStringsRes.RefreshDatabasesItem);

            int selectedDirIndex = -1;

            for (int i = 0; i < directories.Count; i++)
            {
                DatabaseInfo db = directories[i];
                cbLobDir.Properties.Items.Add(db);
                // The match ignores case. Example: a _lobDir of lob_dir and a third returned
                // directory named LOB_DIR give index 3. Selecting it raises
                // cbLobDir_SelectedIndexChanged, which sets _lobDir to the server's spelling.
                if (string.Equals(db.GetName(), _lobDir, StringComparison.OrdinalIgnoreCase))
                    selectedDirIndex = i + 1;
            }

            // A match always gives an index of 1 or more. An index of 0 or below means the stored
            // name is not on the server, so both the text and _lobDir are cleared.
            if (selectedDirIndex <= 0)
            {
                cbLobDir.Text = string.Empty;
                _lobDir = string.Empty;
            }
            else
                cbLobDir.SelectedIndex = selectedDirIndex;

            // The combo box and New button follow the LOB check box as it is when the refresh
            // ends.
            cbLobDir.Enabled = btNewLobDir.Enabled = chkSyncLobsViaFiles.Checked;            
        }

        /// <summary>
        /// Shows the creation dialog. If the user confirms and the directory is created, the new
        /// name is written into newDir before the refresh starts. Because btNewLobDir_Click passes
        /// _lobDir, the completion handler then selects the new directory. On cancel or failure,
        /// newDir is unchanged.
        /// </summary>
        private void OnSelectOracleLobDir(ref string newDir)
        {
            using (DirectoryCreationDialog newOracleDirForm = new DirectoryCreationDialog())
            {
                if (newOracleDirForm.ShowDialog(this) == DialogResult.OK)
                {
                    string dirName = newOracleDirForm.GetDirectoryName();
                    string dirPath = newOracleDirForm.GetDirectoryPath();
                    if (CreateDirectoryOnOracleHost(dirName, dirPath))
                    {
                        newDir = dirName;
                        RefreshLobDirectories();
                    }
                }
            }
        }
        #endregion Helpers

        #region Event handlers OnSelect... & Common methods
        private void edLobPath_CustomDisplayText(object sender, CustomDisplayTextEventArgs e)
        {
            // An empty path is shown as placeholder text, and OnLeave maps that text back to an
            // empty path.
            if (String.IsNullOrEmpty(e.DisplayText))
                e.DisplayText = CompareSR.DataSynchronizationOptionEditText_SynchronizeViaFiles;
        }
        #endregion Event handlers OnSelect... & Common methods

        /// <summary>
        /// Choosing the refresh entry, which is the only item that is not a DatabaseInfo, reloads
        /// the list from the server. Choosing a directory makes it the alias OnLeave stores.
        /// </summary>
        private void cbLobDir_SelectedIndexChanged(object sender, EventArgs e)
        {
	        int selectedIndex = cbLobDir.SelectedIndex;

	        // SelectedIndex is -1 when the typed text matches no item, and nothing changes in that
	        // case.
	        if (selectedIndex < 0 || selectedIndex >= cbLobDir.Properties.Items.Count)
	        {
		        return;
	        }

	        var currentItem = cbLobDir.Properties.Items[selectedIndex] as DatabaseInfo;

            if (currentItem == null)
            {
                // _lobDir is kept, so the refreshed list selects the same directory again.
                RefreshLobDirectories();
            }
            else
            {
                _lobDir = currentItem.GetName();
            }
        }

        void FindFormTimer_Tick(object sender, EventArgs e)
        {
            Form form = FindForm();

            // Descriptions are updated only while the page's form has focus, or when the page is
            // on no form. Moving the mouse over the page from another window leaves the text as it
            // is.
            if (form == null || form.ContainsFocus)
            {
	            UpdateOptionDescription();
            }
        }

        void chkExcludeComments_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("ExcludeComments", chkExcludeComments.Checked);
            ResetContinue();
        }

        void chkRollbackOnError_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("RollbackOnError", chkRollbackOnError.Checked);
            ResetContinue();
        }

        void chkDisableForeignKeys_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("DisableForeignKeys", chkDisableForeignKeys.Checked);
            ResetContinue();
        }

        void chkDisableIndexesAndCheckConstraints_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("DropKeys", chkDisableIndexesAndCheckConstraints.Checked);
            ResetContinue();
        }

        void chkDisableTrigger_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("DisableDmlTriggers", chkDisableTrigger.Checked);
            ResetContinue();
        }

        void chkRestoreSessionParameters_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("RestoreSessionParameters", chkRestoreSessionParameters.Checked);
            ResetContinue();
        }

        void chkUseSchemaNamePrefix_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("UseSchemaNamePrefix", chkUseSchemaNamePrefix.Checked);
            ResetContinue();
        }

        void chkUseSqlExtensionCommands_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("UseSqlExtensionCommands", chkUseSqlExtensionCommands.Checked);
            ResetContinue();
        }

        void chkIncludePrintComments_CheckedChanged(object sender, EventArgs e)
        {
            Presenter.SynchronizationOptions.SetValue("IncludePrintComments", chkIncludePrintComments.Checked);
            ResetContinue();
        }

        void chkSyncLobsViaFiles_CheckedChanged(object sender, EventArgs e)
        {
            // Besides storing the flag, this enables or disables the LOB controls. The directory
            // list and New button stay disabled while a refresh is pending.
            Presenter.SynchronizationOptions.SetValue("SynchronizeViaFiles", chkSyncLobsViaFiles.Checked);
            SetLobFileControlStates(chkSyncLobsViaFiles.Checked);
            ResetContinue();
        }

        void btNewLobDir_Click(object sender, EventArgs e)
        {
            OnSelectOracleLobDir(ref _lobDir);
        }

        void btBrowseLobPath_Click(object sender, EventArgs e)
        {
            using (FolderBrowserDialog dlg = new FolderBrowserDialog())
            {
                dlg.ShowNewFolderButton = true;
                // The dialog starts at the current path. On cancel, the path box is left
                // unchanged.
                dlg.SelectedPath = edLobPath.Text;
                dlg.Description = OracleCompareSR.BrowseFolderDialogTitleForOracleDirectory;

                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    edLobPath.Text = dlg.SelectedPath;
                }
            }
        }

        void btMyDefaults_Click(object sender, EventArgs e)
        {
            // Copies the saved user group into the live options, then reloads the controls from
            // them. Check box handlers reset the plan only for the values that actually change.
            OptionGroup group = ServiceManager.Options.GetOptionGroup(Presenter.SynchronizationOptions.OptionsId);
            group.CopyTo(Presenter.SynchronizationOptions);

            RestoreSynchronizationOptions();
        }

        void btSaveMyDefaults_Click(object sender, EventArgs e)
        {
            // Opens the stored user group for editing and copies every current option into it,
            // including the two that OnEnter backed up, with their values as they are now.
            IOptionGroup newGroup = ServiceManager.Options.StartEditGroup(Presenter.SynchronizationOptions.OptionsId);
            Presenter.SynchronizationOptions.CopyTo(newGroup);
            ServiceManager.Options.FinishEditGroup(Presenter.SynchronizationOptions.OptionsId, true);
        }

        void btDevartDefaults_Click(object sender, EventArgs e)
        {
            // Reads the option metadata of the options' runtime type and sets each option to the
            // default its controller reports, passing null as the first argument. The LOB alias
            // and path are reset too; SynchronizeType and OpenScriptInEditor are put back by
            // OnLeave.
            OptionGroupInfo info = OptionGroupInfo.FromType(Presenter.SynchronizationOptions.GetType());
            IOptionGroupController controller = info.Controller;
            object defVal;

            foreach (OptionInfo oi in info.Options)
            {
                defVal = controller.GetDefaultValue(null, Presenter.SynchronizationOptions, oi.Id);
                Presenter.SynchronizationOptions.SetValue(oi.Id, defVal);
            }

            // The plan is reset explicitly because SetValue raises no check box events. Reloading
            // the controls afterwards raises them only for values that changed.
            ResetContinue();
            RestoreSynchronizationOptions();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The timer is stopped and disposed.
            if (disposing)
            {
                // The timer is null if the page was never entered.
                if (_findFormTimer != null)
                {
                    _findFormTimer.Stop();
                    _findFormTimer.Dispose();
                    _findFormTimer = null;
                }
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
