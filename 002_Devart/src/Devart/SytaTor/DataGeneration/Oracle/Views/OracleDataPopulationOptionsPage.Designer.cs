using Devart.SytaTor.Oracle;

namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
    partial class OracleDataPopulationOptionsPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            tlpLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            chkExcludeComments = new global::DevExpress.XtraEditors.CheckEdit();
            chkRollbackOnError = new global::DevExpress.XtraEditors.CheckEdit();
            chkDisableForeignKeys = new global::DevExpress.XtraEditors.CheckEdit();
            chkDisableIndexesAndCheckConstraints = new global::DevExpress.XtraEditors.CheckEdit();
            chkDisableTrigger = new global::DevExpress.XtraEditors.CheckEdit();
            chkRestoreSessionParameters = new global::DevExpress.XtraEditors.CheckEdit();
            chkUseSchemaNamePrefix = new global::DevExpress.XtraEditors.CheckEdit();
            chkUseSqlExtensionCommands = new global::DevExpress.XtraEditors.CheckEdit();
            chkIncludePrintComments = new global::DevExpress.XtraEditors.CheckEdit();
            chkSyncLobsViaFiles = new global::DevExpress.XtraEditors.CheckEdit();
            lbDirectoryLob = new global::DevExpress.XtraEditors.LabelControl();
            cbLobDir = new global::DevExpress.XtraEditors.ComboBoxEdit();
            btNewLobDir = new global::DevExpress.XtraEditors.SimpleButton();
            lbSharedPathLob = new global::DevExpress.XtraEditors.LabelControl();
            edLobPath = new global::DevExpress.XtraEditors.TextEdit();
            btBrowseLobPath = new global::DevExpress.XtraEditors.SimpleButton();
            gbDescription = new global::DevExpress.XtraEditors.GroupControl();
            lbDescription = new global::DevExpress.XtraEditors.LabelControl();
            pnButtons = new System.Windows.Forms.TableLayoutPanel();
            btSaveMyDefaults = new global::DevExpress.XtraEditors.SimpleButton();
            btDevartDefaults = new global::DevExpress.XtraEditors.SimpleButton();
            btMyDefaults = new global::DevExpress.XtraEditors.SimpleButton();
            tlpLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)chkExcludeComments.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkExcludeComments).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkRollbackOnError.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkRollbackOnError).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableForeignKeys.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableForeignKeys).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableIndexesAndCheckConstraints.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableIndexesAndCheckConstraints).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableTrigger.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableTrigger).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkRestoreSessionParameters.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkRestoreSessionParameters).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSchemaNamePrefix.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSchemaNamePrefix).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSqlExtensionCommands.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSqlExtensionCommands).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkIncludePrintComments.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkIncludePrintComments).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkSyncLobsViaFiles.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)chkSyncLobsViaFiles).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbLobDir.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)cbLobDir).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edLobPath.Properties).BeginInit();
            ((System.ComponentModel.ISupportInitialize)edLobPath).BeginInit();
            ((System.ComponentModel.ISupportInitialize)gbDescription).BeginInit();
            gbDescription.SuspendLayout();
            pnButtons.SuspendLayout();
            SuspendLayout();
            // 
            // tlpLayoutPanel
            // 
            tlpLayoutPanel.AutoSize = true;
            tlpLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            tlpLayoutPanel.ColumnCount = 3;
            tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            tlpLayoutPanel.Controls.Add(chkExcludeComments, 0, 0);
            tlpLayoutPanel.Controls.Add(chkRollbackOnError, 0, 1);
            tlpLayoutPanel.Controls.Add(chkDisableForeignKeys, 0, 2);
            tlpLayoutPanel.Controls.Add(chkDisableIndexesAndCheckConstraints, 0, 3);
            tlpLayoutPanel.Controls.Add(chkDisableTrigger, 0, 4);
            tlpLayoutPanel.Controls.Add(chkRestoreSessionParameters, 0, 5);
            tlpLayoutPanel.Controls.Add(chkUseSchemaNamePrefix, 0, 6);
            tlpLayoutPanel.Controls.Add(chkUseSqlExtensionCommands, 0, 7);
            tlpLayoutPanel.Controls.Add(chkIncludePrintComments, 0, 8);
            tlpLayoutPanel.Controls.Add(chkSyncLobsViaFiles, 0, 9);
            tlpLayoutPanel.Controls.Add(lbDirectoryLob, 0, 10);
            tlpLayoutPanel.Controls.Add(cbLobDir, 1, 10);
            tlpLayoutPanel.Controls.Add(btNewLobDir, 2, 10);
            tlpLayoutPanel.Controls.Add(lbSharedPathLob, 0, 11);
            tlpLayoutPanel.Controls.Add(edLobPath, 1, 11);
            tlpLayoutPanel.Controls.Add(btBrowseLobPath, 2, 11);
            tlpLayoutPanel.Controls.Add(gbDescription, 0, 13);
            tlpLayoutPanel.Controls.Add(pnButtons, 0, 14);
            tlpLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            tlpLayoutPanel.Location = new System.Drawing.Point(4, 4);
            tlpLayoutPanel.Margin = new System.Windows.Forms.Padding(0);
            tlpLayoutPanel.Name = "tlpLayoutPanel";
            tlpLayoutPanel.RowCount = 15;
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            tlpLayoutPanel.Size = new System.Drawing.Size(406, 490);
            tlpLayoutPanel.TabIndex = 0;
            // 
            // chkExcludeComments
            // 
            tlpLayoutPanel.SetColumnSpan(chkExcludeComments, 3);
            chkExcludeComments.Location = new System.Drawing.Point(4, 4);
            chkExcludeComments.Margin = new System.Windows.Forms.Padding(4);
            chkExcludeComments.Name = "chkExcludeComments";
            chkExcludeComments.Properties.AutoWidth = true;
            chkExcludeComments.Properties.Caption = "E&xclude comments";
            chkExcludeComments.Size = new System.Drawing.Size(110, 19);
            chkExcludeComments.TabIndex = 1;
            chkExcludeComments.CheckedChanged += chkExcludeComments_CheckedChanged;
            // 
            // chkRollbackOnError
            // 
            tlpLayoutPanel.SetColumnSpan(chkRollbackOnError, 3);
            chkRollbackOnError.Location = new System.Drawing.Point(4, 31);
            chkRollbackOnError.Margin = new System.Windows.Forms.Padding(4);
            chkRollbackOnError.Name = "chkRollbackOnError";
            chkRollbackOnError.Properties.AutoWidth = true;
            chkRollbackOnError.Properties.Caption = "Ro&llback changes on synchronization error";
            chkRollbackOnError.Size = new System.Drawing.Size(224, 19);
            chkRollbackOnError.TabIndex = 2;
            chkRollbackOnError.CheckedChanged += chkRollbackOnError_CheckedChanged;
            // 
            // chkDisableForeignKeys
            // 
            tlpLayoutPanel.SetColumnSpan(chkDisableForeignKeys, 3);
            chkDisableForeignKeys.Location = new System.Drawing.Point(4, 58);
            chkDisableForeignKeys.Margin = new System.Windows.Forms.Padding(4);
            chkDisableForeignKeys.Name = "chkDisableForeignKeys";
            chkDisableForeignKeys.Properties.AutoWidth = true;
            chkDisableForeignKeys.Properties.Caption = "Disable foreign &keys";
            chkDisableForeignKeys.Size = new System.Drawing.Size(118, 19);
            chkDisableForeignKeys.TabIndex = 3;
            chkDisableForeignKeys.CheckedChanged += chkDisableForeignKeys_CheckedChanged;
            // 
            // chkDisableIndexesAndCheckConstraints
            // 
            tlpLayoutPanel.SetColumnSpan(chkDisableIndexesAndCheckConstraints, 3);
            chkDisableIndexesAndCheckConstraints.Location = new System.Drawing.Point(4, 85);
            chkDisableIndexesAndCheckConstraints.Margin = new System.Windows.Forms.Padding(4);
            chkDisableIndexesAndCheckConstraints.Name = "chkDisableIndexesAndCheckConstraints";
            chkDisableIndexesAndCheckConstraints.Properties.AutoWidth = true;
            chkDisableIndexesAndCheckConstraints.Properties.Caption = "Disable &indexes and check constraints";
            chkDisableIndexesAndCheckConstraints.Size = new System.Drawing.Size(203, 19);
            chkDisableIndexesAndCheckConstraints.TabIndex = 4;
            chkDisableIndexesAndCheckConstraints.CheckedChanged += chkDisableIndexesAndCheckConstraints_CheckedChanged;
            // 
            // chkDisableTrigger
            // 
            tlpLayoutPanel.SetColumnSpan(chkDisableTrigger, 3);
            chkDisableTrigger.Location = new System.Drawing.Point(4, 112);
            chkDisableTrigger.Margin = new System.Windows.Forms.Padding(4);
            chkDisableTrigger.Name = "chkDisableTrigger";
            chkDisableTrigger.Properties.AutoWidth = true;
            chkDisableTrigger.Properties.Caption = "Disable &triggers";
            chkDisableTrigger.Size = new System.Drawing.Size(96, 19);
            chkDisableTrigger.TabIndex = 5;
            chkDisableTrigger.CheckedChanged += chkDisableTrigger_CheckedChanged;
            // 
            // chkRestoreSessionParameters
            // 
            tlpLayoutPanel.SetColumnSpan(chkRestoreSessionParameters, 3);
            chkRestoreSessionParameters.Location = new System.Drawing.Point(4, 139);
            chkRestoreSessionParameters.Margin = new System.Windows.Forms.Padding(4);
            chkRestoreSessionParameters.Name = "chkRestoreSessionParameters";
            chkRestoreSessionParameters.Properties.AutoWidth = true;
            chkRestoreSessionParameters.Properties.Caption = "Restore session p&arameters";
            chkRestoreSessionParameters.Size = new System.Drawing.Size(156, 19);
            chkRestoreSessionParameters.TabIndex = 6;
            chkRestoreSessionParameters.CheckedChanged += chkRestoreSessionParameters_CheckedChanged;
            // 
            // chkUseSchemaNamePrefix
            // 
            tlpLayoutPanel.SetColumnSpan(chkUseSchemaNamePrefix, 3);
            chkUseSchemaNamePrefix.Location = new System.Drawing.Point(4, 166);
            chkUseSchemaNamePrefix.Margin = new System.Windows.Forms.Padding(4);
            chkUseSchemaNamePrefix.Name = "chkUseSchemaNamePrefix";
            chkUseSchemaNamePrefix.Properties.AutoWidth = true;
            chkUseSchemaNamePrefix.Properties.Caption = "G&enerate fully qualified object names";
            chkUseSchemaNamePrefix.Size = new System.Drawing.Size(200, 19);
            chkUseSchemaNamePrefix.TabIndex = 7;
            chkUseSchemaNamePrefix.CheckedChanged += chkUseSchemaNamePrefix_CheckedChanged;
            // 
            // chkUseSqlExtensionCommands
            // 
            tlpLayoutPanel.SetColumnSpan(chkUseSqlExtensionCommands, 3);
            chkUseSqlExtensionCommands.Location = new System.Drawing.Point(4, 193);
            chkUseSqlExtensionCommands.Margin = new System.Windows.Forms.Padding(4);
            chkUseSqlExtensionCommands.Name = "chkUseSqlExtensionCommands";
            chkUseSqlExtensionCommands.Properties.AutoWidth = true;
            chkUseSqlExtensionCommands.Properties.Caption = "&Use SQL*Plus commands";
            chkUseSqlExtensionCommands.Size = new System.Drawing.Size(140, 19);
            chkUseSqlExtensionCommands.TabIndex = 8;
            chkUseSqlExtensionCommands.CheckedChanged += chkUseSqlExtensionCommands_CheckedChanged;
            // 
            // chkIncludePrintComments
            // 
            tlpLayoutPanel.SetColumnSpan(chkIncludePrintComments, 3);
            chkIncludePrintComments.Location = new System.Drawing.Point(4, 220);
            chkIncludePrintComments.Margin = new System.Windows.Forms.Padding(4);
            chkIncludePrintComments.Name = "chkIncludePrintComments";
            chkIncludePrintComments.Properties.AutoWidth = true;
            chkIncludePrintComments.Properties.Caption = "Include &print comments";
            chkIncludePrintComments.Size = new System.Drawing.Size(133, 19);
            chkIncludePrintComments.TabIndex = 9;
            chkIncludePrintComments.CheckedChanged += chkIncludePrintComments_CheckedChanged;
            // 
            // chkSyncLobsViaFiles
            // 
            tlpLayoutPanel.SetColumnSpan(chkSyncLobsViaFiles, 3);
            chkSyncLobsViaFiles.Location = new System.Drawing.Point(4, 247);
            chkSyncLobsViaFiles.Margin = new System.Windows.Forms.Padding(4);
            chkSyncLobsViaFiles.Name = "chkSyncLobsViaFiles";
            chkSyncLobsViaFiles.Properties.AutoWidth = true;
            chkSyncLobsViaFiles.Properties.Caption = "Synchroni&ze LOBs via files";
            chkSyncLobsViaFiles.Size = new System.Drawing.Size(146, 19);
            chkSyncLobsViaFiles.TabIndex = 10;
            chkSyncLobsViaFiles.CheckedChanged += chkSyncLobsViaFiles_CheckedChanged;
            // 
            // lbDirectoryLob
            // 
            lbDirectoryLob.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lbDirectoryLob.Location = new System.Drawing.Point(8, 274);
            lbDirectoryLob.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
            lbDirectoryLob.Name = "lbDirectoryLob";
            lbDirectoryLob.Size = new System.Drawing.Size(48, 13);
            lbDirectoryLob.TabIndex = 11;
            lbDirectoryLob.Text = "Direct&ory:";
            // 
            // cbLobDir
            // 
            cbLobDir.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbLobDir.Location = new System.Drawing.Point(410, 274);
            cbLobDir.Margin = new System.Windows.Forms.Padding(4);
            cbLobDir.Name = "cbLobDir";
            cbLobDir.Properties.AutoComplete = true;
            cbLobDir.Properties.Buttons.AddRange(new global::DevExpress.XtraEditors.Controls.EditorButton[] { new global::DevExpress.XtraEditors.Controls.EditorButton(global::DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            cbLobDir.Size = new System.Drawing.Size(1, 20);
            cbLobDir.TabIndex = 12;
            cbLobDir.SelectedIndexChanged += cbLobDir_SelectedIndexChanged;
            // 
            // btNewLobDir
            // 
            btNewLobDir.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btNewLobDir.Location = new System.Drawing.Point(323, 274);
            btNewLobDir.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            btNewLobDir.Name = "btNewLobDir";
            btNewLobDir.Size = new System.Drawing.Size(75, 19);
            btNewLobDir.TabIndex = 13;
            btNewLobDir.Text = "Ne&w...";
            btNewLobDir.Click += btNewLobDir_Click;
            // 
            // lbSharedPathLob
            // 
            lbSharedPathLob.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Horizontal;
            lbSharedPathLob.Location = new System.Drawing.Point(8, 302);
            lbSharedPathLob.Margin = new System.Windows.Forms.Padding(8, 4, 4, 4);
            lbSharedPathLob.Name = "lbSharedPathLob";
            lbSharedPathLob.Size = new System.Drawing.Size(63, 13);
            lbSharedPathLob.TabIndex = 14;
            lbSharedPathLob.Text = "Shared path:";
            // 
            // edLobPath
            // 
            edLobPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            edLobPath.Location = new System.Drawing.Point(410, 302);
            edLobPath.Margin = new System.Windows.Forms.Padding(4);
            edLobPath.Name = "edLobPath";
            edLobPath.Size = new System.Drawing.Size(1, 20);
            edLobPath.TabIndex = 15;
            edLobPath.CustomDisplayText += edLobPath_CustomDisplayText;
            // 
            // btBrowseLobPath
            // 
            btBrowseLobPath.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            btBrowseLobPath.Location = new System.Drawing.Point(323, 302);
            btBrowseLobPath.Margin = new System.Windows.Forms.Padding(4, 4, 8, 4);
            btBrowseLobPath.Name = "btBrowseLobPath";
            btBrowseLobPath.Size = new System.Drawing.Size(75, 19);
            btBrowseLobPath.TabIndex = 16;
            btBrowseLobPath.Text = "B&rowse...";
            btBrowseLobPath.Click += btBrowseLobPath_Click;
            // 
            // gbDescription
            // 
            tlpLayoutPanel.SetColumnSpan(gbDescription, 3);
            gbDescription.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gbDescription.Controls.Add(lbDescription);
            gbDescription.Location = new System.Drawing.Point(0, 334);
            gbDescription.Margin = new System.Windows.Forms.Padding(4, 8, 4, 4);
            gbDescription.Name = "gbDescription";
            gbDescription.Padding = new System.Windows.Forms.Padding(8, 4, 4, 8);
            gbDescription.Size = new System.Drawing.Size(406, 80);
            gbDescription.TabIndex = 17;
            gbDescription.Text = "Description";
            // 
            // lbDescription
            // 
            lbDescription.Appearance.TextOptions.VAlignment = DevExpress.Utils.VertAlignment.Top;
            lbDescription.Appearance.TextOptions.WordWrap = DevExpress.Utils.WordWrap.NoWrap;
            lbDescription.AutoEllipsis = true;
            lbDescription.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.None;
            lbDescription.Dock = System.Windows.Forms.DockStyle.Fill;
            lbDescription.Margin = new System.Windows.Forms.Padding(4);
            lbDescription.Name = "lbDescription";
            lbDescription.TabIndex = 0;
            lbDescription.Text = "Move the mouse cursor to the option to obtain its detailed description.";
            // 
            // pnButtons
            // 
            tlpLayoutPanel.SetColumnSpan(pnButtons, 3);
            pnButtons.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnButtons.AutoSize = true;
            pnButtons.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            pnButtons.ColumnCount = 3;
            pnButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            pnButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            pnButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            pnButtons.Controls.Add(btSaveMyDefaults, 0, 0);
            pnButtons.Controls.Add(btDevartDefaults, 1, 0);
            pnButtons.Controls.Add(btMyDefaults, 2, 0);
            pnButtons.Location = new System.Drawing.Point(0, 442);
            pnButtons.Margin = new System.Windows.Forms.Padding(4);
            pnButtons.Name = "pnButtons";
            pnButtons.RowCount = 1;
            pnButtons.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            pnButtons.Size = new System.Drawing.Size(406, 25);
            pnButtons.TabIndex = 18;
            // 
            // btSaveMyDefaults
            // 
            btSaveMyDefaults.Location = new System.Drawing.Point(0, 0);
            btSaveMyDefaults.Margin = new System.Windows.Forms.Padding(0);
            btSaveMyDefaults.Name = "btSaveMyDefaults";
            btSaveMyDefaults.Size = new System.Drawing.Size(130, 25);
            btSaveMyDefaults.TabIndex = 1;
            btSaveMyDefaults.Text = "&Save As My Defaults";
            btSaveMyDefaults.Click += btSaveMyDefaults_Click;
            // 
            // btDevartDefaults
            // 
            btDevartDefaults.Location = new System.Drawing.Point(138, 0);
            btDevartDefaults.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btDevartDefaults.Name = "btDevartDefaults";
            btDevartDefaults.Size = new System.Drawing.Size(130, 25);
            btDevartDefaults.TabIndex = 2;
            btDevartDefaults.Text = "&Devart Defaults";
            btDevartDefaults.Click += btDevartDefaults_Click;
            // 
            // btMyDefaults
            // 
            btMyDefaults.Location = new System.Drawing.Point(276, 0);
            btMyDefaults.Margin = new System.Windows.Forms.Padding(8, 0, 0, 0);
            btMyDefaults.Name = "btMyDefaults";
            btMyDefaults.Size = new System.Drawing.Size(130, 25);
            btMyDefaults.TabIndex = 3;
            btMyDefaults.Text = "&My Defaults";
            btMyDefaults.Click += btMyDefaults_Click;
            // 
            // OracleDataPopulationOptionsPage
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(tlpLayoutPanel);
            Margin = new System.Windows.Forms.Padding(4);
            Name = "OracleDataPopulationOptionsPage";
            Padding = new System.Windows.Forms.Padding(4);
            Size = new System.Drawing.Size(414, 498);
            tlpLayoutPanel.ResumeLayout(false);
            tlpLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)chkExcludeComments.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkExcludeComments).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkRollbackOnError.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkRollbackOnError).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableForeignKeys.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableForeignKeys).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableIndexesAndCheckConstraints.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableIndexesAndCheckConstraints).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableTrigger.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkDisableTrigger).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkRestoreSessionParameters.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkRestoreSessionParameters).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSchemaNamePrefix.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSchemaNamePrefix).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSqlExtensionCommands.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkUseSqlExtensionCommands).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkIncludePrintComments.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkIncludePrintComments).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkSyncLobsViaFiles.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)chkSyncLobsViaFiles).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbLobDir.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)cbLobDir).EndInit();
            ((System.ComponentModel.ISupportInitialize)edLobPath.Properties).EndInit();
            ((System.ComponentModel.ISupportInitialize)edLobPath).EndInit();
            ((System.ComponentModel.ISupportInitialize)gbDescription).EndInit();
            gbDescription.ResumeLayout(false);
            pnButtons.ResumeLayout(false);
            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        private void InitializeAdditionalComponent()
        {
            chkExcludeComments.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkExcludeComments_Properties_Caption;
            chkRollbackOnError.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkRollbackOnError_Properties_Caption;
            chkDisableForeignKeys.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkDisableForeignKeys_Properties_Caption;
            chkDisableIndexesAndCheckConstraints.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkDisableIndexesAndCheckConstraints_Properties_Caption;
            chkDisableTrigger.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkDisableTrigger_Properties_Caption;
            chkRestoreSessionParameters.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkRestoreSessionParameters_Properties_Caption;
            chkUseSchemaNamePrefix.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkUseSchemaNamePrefix_Properties_Caption;
            chkUseSqlExtensionCommands.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkUseSqlExtensionCommands_Properties_Caption;
            chkIncludePrintComments.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkIncludePrintComments_Properties_Caption;
            chkSyncLobsViaFiles.Properties.Caption = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_chkSyncLobsViaFiles_Properties_Caption;
            lbDirectoryLob.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_lbDirectoryLob_Text;
            btNewLobDir.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_btNewLobDir_Text;
            lbSharedPathLob.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_lbSharedPathLob_Text;
            btBrowseLobPath.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_btBrowseLobPath_Text;
            gbDescription.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_gbDescription_Text;
            lbDescription.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_lbDescription_Text;
            btSaveMyDefaults.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_btSaveMyDefaults_Text;
            btDevartDefaults.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_btDevartDefaults_Text;
            btMyDefaults.Text = OracleDataGeneratorRes.OracleDataPopulationOptionsPage_btMyDefaults_Text;
        }
        #region Private fields

        private System.Windows.Forms.TableLayoutPanel tlpLayoutPanel;
        private global::DevExpress.XtraEditors.CheckEdit chkExcludeComments;
        private global::DevExpress.XtraEditors.CheckEdit chkRollbackOnError;
        private global::DevExpress.XtraEditors.CheckEdit chkDisableForeignKeys;
        private global::DevExpress.XtraEditors.CheckEdit chkDisableIndexesAndCheckConstraints;
        private global::DevExpress.XtraEditors.CheckEdit chkDisableTrigger;
        private global::DevExpress.XtraEditors.CheckEdit chkRestoreSessionParameters;
        private global::DevExpress.XtraEditors.CheckEdit chkUseSchemaNamePrefix;
        private global::DevExpress.XtraEditors.CheckEdit chkUseSqlExtensionCommands;
        private global::DevExpress.XtraEditors.CheckEdit chkIncludePrintComments;
        private global::DevExpress.XtraEditors.CheckEdit chkSyncLobsViaFiles;
        private global::DevExpress.XtraEditors.LabelControl lbDirectoryLob;
        private global::DevExpress.XtraEditors.ComboBoxEdit cbLobDir;
        private global::DevExpress.XtraEditors.SimpleButton btNewLobDir;
        private global::DevExpress.XtraEditors.LabelControl lbSharedPathLob;
        private global::DevExpress.XtraEditors.TextEdit edLobPath;
        private global::DevExpress.XtraEditors.SimpleButton btBrowseLobPath;
        private global::DevExpress.XtraEditors.GroupControl gbDescription;
        private global::DevExpress.XtraEditors.LabelControl lbDescription;
        private System.Windows.Forms.TableLayoutPanel pnButtons;
        private global::DevExpress.XtraEditors.SimpleButton btMyDefaults;
        private global::DevExpress.XtraEditors.SimpleButton btSaveMyDefaults;
        private global::DevExpress.XtraEditors.SimpleButton btDevartDefaults;
        #endregion Private fields
    }
}
