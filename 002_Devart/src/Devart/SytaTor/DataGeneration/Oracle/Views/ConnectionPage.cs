/*
 * Lets the user pick a connection and check the schemas a wizard step works on. A provider change
 * in the destination control stores the connection in the wizard view model, clears the schema
 * list and reloads schema names on a background task behind a wait overlay. Loaded names become
 * SchemaViewModel rows, and earlier checks are carried over. The Next button follows whether any
 * row is checked. OnEnter restores a saved connection into the control, and OnLeave writes the
 * connection and the checked names back to the view model.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.Controls;
using Devart.SytaTor.Utils;
using Devart.SytaTor.Oracle;
using Devart.Shell.Wizards;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
	public class ConnectionPage : ScalableControl, IWizardPageView<PropertiesWizardPresenter>, IWaitContainer
	{
		/// <summary>
		/// Set before a header check toggle and cleared after it. While it is set, per-row
		/// CheckChanged events skip SetWizardButtons, and the header handler sets the Next state
		/// once from e.Checked.
		/// </summary>
		private bool gridViewUpdateLock;
		/// <summary>
		/// Null until a load finishes and again right after a provider change. FindUserList treats
		/// null as "take the selection from the view model" instead of carrying over the current
		/// checks.
		/// </summary>
		private SchemaViewModel[] schemas;

		private WaitControl waitControl;

		private IContainer components;
		private DestinationControl destinationControl;
		private CustomGridControl gridControl;
		private CheckColumnGridView gridView;
		private GroupControl groupControl;
		private TableLayoutPanel tableLayoutPanel;
		private CheckEdit chkHideSystemSchemas;
		private SimpleButton btnRefresh;
		private GridColumn gridColumnCheck;
		private GridColumn gridColumnSchemaName;
		private FilterGridControl filterControl;

		public ConnectionPage()
		{
			InitializeComponent();
			InitializeControls();

			gridView.AddCheckColumn(gridView.Columns[0]);

			destinationControl.PropertyChanged += OnDestinationControlPropertyChanged;
			waitControl = WaitControl.PlaceStandardWaitControl(gridControl, CommonServicesSR.PleaseWait);
		}

		#region IWizardPageView<PropertiesWizardPresenter> Members

		PropertiesWizardPresenter presenter;

		public PropertiesWizardPresenter Presenter
		{
			get { return presenter; }
			set { presenter = value; }
		}

		public string HelpKeyword
		{
			get { return DbHelpKeywords.DataGenerationPropertiesConnectionPage; }
		}

		public bool CanContinue
		{
			// False before any list has loaded, and also when the loaded list has no checked row.
			get { return destinationControl.IsValid && schemas != null &&
							schemas.Any(c => c.Checked); }
		}

		public WaitControl WaitControl
		{
			get { return waitControl; }
		}

		public void OnEnter()
		{
			destinationControl.InitializeConnections();

			object provider = destinationControl.GetProperty(DestinationProperty.Provider);
			var viewModel = Presenter.Wizard.ViewModel;
			// Seeds the control only when it has no provider yet and the view model holds a
			// connection, then resets the view model's modified state.
			if (provider == null && viewModel.DataConnection != null)
			{
				destinationControl.SetProperty(DestinationProperty.Provider, viewModel.DataConnection);
				viewModel.ResetModified();
			}
		}

		public void OnLeave()
		{
			var viewModel = Presenter.Wizard.ViewModel;
			// The as cast yields null when the provider is not an IDataConnection.
			viewModel.DataConnection = destinationControl.GetProperty(DestinationProperty.Provider) as IDataConnection;
			// With no loaded list, the previously stored DatabaseName is left as it was.
			if (schemas != null)
			{
				var list = new List<string>();
				for (int i = 0; i < schemas.Length; ++i)
				{
					var schema = schemas[i];
					if (schema.Checked)
					{
						list.Add(schema.SchemaName);
					}
				}
				viewModel.DatabaseName = (DgDatabaseName)list.ToArray();
			}
		}

		public void OnReady()
		{
		}

		#endregion

		async void PopulateSchemasAsync()
		{
			string[] loadedNames;

			// Any failure, including a null DataConnection inside GetSchemasAsync, is caught below
			// and turns into an empty list.
			Task<string[]> loadTask = GetSchemasAsync();
			this.BeginWaiting();
			try
			{
				try
				{
					loadedNames = await loadTask;
				}
				catch (Exception)
				{
					loadedNames = new string[0];
				}
			}
			finally
			{
				this.EndWaiting();
			}

			// The page may have been disposed while the load was awaited, so its controls are left
			// alone.
			if (Disposing || IsDisposed)
			{
				return;
			}

			gridControl.BeginUpdate();
			gridView.BeginDataUpdate();

			int firstCheckedIndex = -1;
			// This must run before schemas is replaced, because it reads the current checks. For
			// example, a refresh with A and B checked that loads [A, C, B] checks A and B, and
			// firstCheckedIndex becomes 0.
			string[] selectedNames = FindUserList();

			try
			{
				gridControl.DataSource = null;
				schemas = new SchemaViewModel[loadedNames.Length];
				for (int i = 0; i < loadedNames.Length; i++)
				{
					schemas[i] = new SchemaViewModel(loadedNames[i]);
					if (selectedNames != null && selectedNames.Contains(loadedNames[i]))
					{
						if (firstCheckedIndex == -1)
						{
							firstCheckedIndex = i;
						}

						schemas[i].Checked = true;
					}
				}
				gridControl.DataSource = schemas;
				// An empty result disables both the filter checkbox and Refresh.
				chkHideSystemSchemas.Enabled = btnRefresh.Enabled = schemas.Length > 0;
			}
			finally
			{
				gridView.EndDataUpdate();
				gridControl.EndUpdate();

				if (firstCheckedIndex != -1)
				{
					// GetRowHandle maps the data index to the grid's row handle, which can differ
					// once rows are filtered.
					gridView.FocusedRowHandle = gridView.GetRowHandle(firstCheckedIndex);
				}

				// The Next button state is recomputed for every loaded list, also when nothing in it
				// is checked (such as for a new connection whose own schema is a system one).
				if (schemas != null)
				{
					SetWizardButtons();
				}

				filterControl.UpdateFilter();
			}
		}


		/// <summary>
		/// When no list is loaded, it returns the view model's DatabaseName if one is set.
		/// Otherwise it returns the connection's own database, unless that database is in
		/// ExcludeSchemaList, in which case it returns null and nothing is checked. With no
		/// connection at all it returns an empty array. Once a list is loaded, it returns the
		/// currently checked names.
		/// </summary>
		string[] FindUserList()
		{
			string[] checkCurrentSchemaNames = null;

			if (this.schemas == null)
			{
				if (Presenter.Wizard.ViewModel.DatabaseName == null)
				{
					if (Presenter.Wizard.ViewModel.DataConnection != null)
					{
						string database = Presenter.Wizard.ViewModel.DataConnection.ConnectionSupport.Database;

						if (!Constants.ExcludeSchemaList.Contains(database, StringComparer.Ordinal))
						{
							checkCurrentSchemaNames = new string[] { database };
						}
					}
					else
					{
						checkCurrentSchemaNames = new string[0];
					}
				}
				else
				{
					checkCurrentSchemaNames = (string[]) Presenter.Wizard.ViewModel.DatabaseName;
				}
			}
			else
			{
				var newlist = new List<string>();
				foreach (var schema in this.schemas)
				{
					if (schema.Checked)
					{
						newlist.Add(schema.SchemaName);
					}
				}
				checkCurrentSchemaNames = newlist.ToArray();
			}

			return checkCurrentSchemaNames;
		}

		private Task<string[]> GetSchemasAsync()
		{
			// Runs on a worker thread; it opens the connection before asking for the names.
			return Task.Factory.StartNew<string[]>(() =>
			{
				var vm = Presenter.Wizard.ViewModel;
				IDataConnectionSupport support = vm.DataConnection.ConnectionSupport;
				support.Open();
				return support.GetDatabaseNames(true);
			});
		}

		private void SetWizardButtons()
		{
			var wizard = Presenter.Wizard;
			// Callers must only call this after schemas is non-null.
			wizard.SetButtonsState(WizardButtons.Next, schemas.Any(c => c.Checked));
		}

		void OnDestinationControlPropertyChanged(object sender, PropertyChangedEventArgs<DestinationProperty> e)
		{
			if (e.PropertyId != DestinationProperty.Provider)
			{
				return;
			}
			var viewModel = Presenter.Wizard.ViewModel;
			viewModel.DataConnection = destinationControl.GetProperty(DestinationProperty.Provider) as IDataConnection;
			// Clearing schemas first makes the reload take its checks from the view model rather
			// than from the old connection's rows.
			schemas = null;
			PopulateSchemasAsync();
		}

		/// <summary>
		/// Given a user filter F, it returns "(F) AND [IsSystem] == false" while system schemas are
		/// hidden. An empty F yields only the IsSystem clause.
		/// </summary>
		string CustomFilterEventHandler()
		{
			if (chkHideSystemSchemas.Checked)
			{
				string filterString = this.filterControl.GetFilterString();
				if (string.IsNullOrEmpty(filterString))
				{
					return "[IsSystem] == false";
				}
				else
				{
					return string.Format("({0}) AND [IsSystem] == false", filterString);
				}
			}
			else
			{
				return this.filterControl.GetFilterString();
			}
		}

		void chkHideSystemSchemas_CheckedChanged(object sender, EventArgs e)
		{
			this.filterControl.UpdateFilter();
		}

		void gridView_CheckChanged(object sender, CheckChangedEventArgs e)
		{
			if (!gridViewUpdateLock)
			{
				SetWizardButtons();
			}
		}

		void gridView_HeaderCheckToggled(object sender, HeaderCheckToggledEventArgs e)
		{
			gridViewUpdateLock = false;
			Presenter.Wizard.SetButtonsState(WizardButtons.Next, e.Checked);
		}

		void gridView_BeforeHeaderCheckToggle(object sender, HeaderCheckToggledEventArgs e)
		{
			gridViewUpdateLock = true;
		}

		void btnRefresh_Click(object sender, EventArgs e)
		{
			// schemas is not cleared here, so the current checks survive the reload.
			PopulateSchemasAsync();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The captions set here are overwritten by InitializeControls, which the constructor calls
		/// afterwards.
		/// </summary>
		private void InitializeComponent()
		{
			this.destinationControl = new DestinationControl();
			this.gridControl = new CustomGridControl();
			this.gridView = new CheckColumnGridView();
			this.gridColumnCheck = new GridColumn();
			this.gridColumnSchemaName = new GridColumn();
			this.groupControl = new GroupControl();
			this.tableLayoutPanel = new TableLayoutPanel();
			this.chkHideSystemSchemas = new CheckEdit();
			this.filterControl = new FilterGridControl();
			this.btnRefresh = new SimpleButton();
			((ISupportInitialize)this.gridControl).BeginInit();
			((ISupportInitialize)this.gridView).BeginInit();
			((ISupportInitialize)this.groupControl).BeginInit();
			this.groupControl.SuspendLayout();
			this.tableLayoutPanel.SuspendLayout();
			((ISupportInitialize)this.chkHideSystemSchemas).BeginInit();
			((ISupportInitialize)this.chkHideSystemSchemas.Properties).BeginInit();
			this.SuspendLayout();
			// 
			// destinationControl
			// 
			this.destinationControl.AutoHeight = true;
			this.destinationControl.Dock = DockStyle.Top;
			this.destinationControl.Font = new Font("Tahoma", 8.25F);
			this.destinationControl.Location = new Point(16, 16);
			this.destinationControl.Margin = new Padding(0);
			this.destinationControl.Name = "destinationControl";
			this.destinationControl.ScaleControls = true;
			this.destinationControl.ShowConnectionButtons = true;
			this.destinationControl.ShowServerVersion = true;
			this.destinationControl.Size = new Size(445, 89);
			this.destinationControl.TabIndex = 0;
			this.destinationControl.UseCustomActiveControlTracking = false;
			// 
			// gridControl
			// 
			this.tableLayoutPanel.SetColumnSpan(this.gridControl, 3);
			this.gridControl.CurrentPageOffset = 0;
			this.gridControl.Dock = DockStyle.Fill;
			this.gridControl.EditImmediatelly = false;
			this.gridControl.Location = new Point(0, 30);
			this.gridControl.MainView = this.gridView;
			this.gridControl.Margin = new Padding(0, 8, 0, 0);
			this.gridControl.Name = "gridControl";
			this.gridControl.PopupMenu = null;
			this.gridControl.Size = new Size(425, 142);
			this.gridControl.TabIndex = 2;
			this.gridControl.UseDisabledStatePainter = false;
			this.gridControl.ViewCollection.AddRange(new BaseView[] { this.gridView });
			// 
			// gridView
			// 
			this.gridView.AllowEditorNullInput = false;
			this.gridView.AllowReorderingDuringCustomization = false;
			this.gridView.AlwaysShowHint = true;
			this.gridView.BestFitMaxColumnsCount = ((ushort)(0));
			this.gridView.Columns.AddRange(new GridColumn[] {
				this.gridColumnCheck,
				this.gridColumnSchemaName});
			this.gridView.CustomizationHelpKeyword = "Devart.Shell.VisibleColumns";
			this.gridView.DoubleClickSupressesClick = false;
			this.gridView.FocusRectStyle = DrawFocusRectStyle.None;
			this.gridView.GridControl = this.gridControl;
			this.gridView.KeepSelection = false;
			this.gridView.Name = "gridView";
			this.gridView.OptionsBehavior.AutoPopulateColumns = false;
			this.gridView.OptionsCustomization.AllowColumnMoving = false;
			this.gridView.OptionsCustomization.AllowGroup = false;
			this.gridView.OptionsFind.AllowFindPanel = false;
			this.gridView.OptionsMenu.EnableColumnMenu = false;
			this.gridView.OptionsMenu.EnableFooterMenu = false;
			this.gridView.OptionsMenu.EnableGroupPanelMenu = false;
			this.gridView.OptionsSelection.EnableAppearanceFocusedCell = false;
			this.gridView.OptionsSelection.InvertSelection = true;
			this.gridView.OptionsView.RowAutoHeight = true;
			this.gridView.OptionsView.ShowButtonMode = ShowButtonModeEnum.ShowAlways;
			this.gridView.OptionsView.ShowFilterPanelMode = ShowFilterPanelMode.Never;
			this.gridView.OptionsView.ShowGroupPanel = false;
			this.gridView.OptionsView.ShowIndicator = false;
			this.gridView.SimulateMultiCheck = true;
			this.gridView.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
			this.gridView.CheckChanged += new EventHandler<CheckChangedEventArgs>(this.gridView_CheckChanged);
			this.gridView.BeforeHeaderCheckToggle += new EventHandler<HeaderCheckToggledEventArgs>(this.gridView_BeforeHeaderCheckToggle);
			this.gridView.HeaderCheckToggled += new EventHandler<HeaderCheckToggledEventArgs>(this.gridView_HeaderCheckToggled);
			// 
			// gridColumnCheck
			// 
			this.gridColumnCheck.FieldName = "Checked";
			this.gridColumnCheck.Name = "gridColumnCheck";
			this.gridColumnCheck.OptionsColumn.AllowFocus = false;
			this.gridColumnCheck.OptionsColumn.AllowSize = false;
			this.gridColumnCheck.OptionsColumn.FixedWidth = true;
			this.gridColumnCheck.OptionsColumn.ShowCaption = false;
			this.gridColumnCheck.Visible = true;
			this.gridColumnCheck.VisibleIndex = 0;
			this.gridColumnCheck.Width = 40;
			// 
			// gridColumnSchemaName
			// 
			this.gridColumnSchemaName.Caption = "Schema Name";
			this.gridColumnSchemaName.FieldName = "SchemaName";
			this.gridColumnSchemaName.Name = "gridColumnSchemaName";
			this.gridColumnSchemaName.OptionsColumn.AllowEdit = false;
			this.gridColumnSchemaName.Visible = true;
			this.gridColumnSchemaName.VisibleIndex = 1;
			this.gridColumnSchemaName.Width = 383;
			// 
			// groupControl
			// 
			this.groupControl.Controls.Add(this.tableLayoutPanel);
			this.groupControl.Dock = DockStyle.Fill;
			this.groupControl.Location = new Point(16, 105);
			this.groupControl.Margin = new Padding(0);
			this.groupControl.Name = "groupControl";
			this.groupControl.Padding = new Padding(8, 2, 8, 8);
			this.groupControl.Size = new Size(445, 232);
			this.groupControl.TabIndex = 2;
			this.groupControl.Text = "Schemas";
			// 
			// tableLayoutPanel
			// 
			this.tableLayoutPanel.ColumnCount = 3;
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
			this.tableLayoutPanel.Controls.Add(this.chkHideSystemSchemas, 0, 2);
			this.tableLayoutPanel.Controls.Add(this.gridControl, 0, 1);
			this.tableLayoutPanel.Controls.Add(this.filterControl, 0, 0);
			this.tableLayoutPanel.Controls.Add(this.btnRefresh, 2, 2);
			this.tableLayoutPanel.Dock = DockStyle.Fill;
			this.tableLayoutPanel.Location = new Point(10, 23);
			this.tableLayoutPanel.Margin = new Padding(0);
			this.tableLayoutPanel.Name = "tableLayoutPanel";
			this.tableLayoutPanel.RowCount = 3;
			this.tableLayoutPanel.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
			this.tableLayoutPanel.RowStyles.Add(new RowStyle());
			this.tableLayoutPanel.Size = new Size(425, 199);
			this.tableLayoutPanel.TabIndex = 3;
			// 
			// chkHideSystemSchemas
			// 
			this.chkHideSystemSchemas.Anchor = AnchorStyles.Left;
			this.tableLayoutPanel.SetColumnSpan(this.chkHideSystemSchemas, 2);
			this.chkHideSystemSchemas.Checked = true;
			this.chkHideSystemSchemas.Enabled = false;
			this.chkHideSystemSchemas.Location = new Point(0, 180);
			this.chkHideSystemSchemas.Margin = new Padding(0, 8, 0, 0);
			this.chkHideSystemSchemas.Name = "chkHideSystemSchemas";
			this.chkHideSystemSchemas.Properties.Caption = "Hide S&ystem Schemas";
			this.chkHideSystemSchemas.Size = new Size(200, 19);
			this.chkHideSystemSchemas.TabIndex = 3;
			this.chkHideSystemSchemas.CheckedChanged += new EventHandler(this.chkHideSystemSchemas_CheckedChanged);
			// 
			// filterControl
			// 
			this.tableLayoutPanel.SetColumnSpan(this.filterControl, 2);
			this.filterControl.CellImageSize = new Size(0, 0);
			this.filterControl.DrawEntrances = true;
			this.filterControl.Font = new Font("Tahoma", 8.25F);
			this.filterControl.Location = new Point(32, 0);
			this.filterControl.Margin = new Padding(0);
			this.filterControl.Name = "filterControl";
			this.filterControl.NavigateToFirstItemAfterFiltering = false;
			this.filterControl.ScaleControls = false;
			this.filterControl.ShowCount = true;
			this.filterControl.Size = new Size(187, 22);
			this.filterControl.TabIndex = 1;
			this.filterControl.UseCustomActiveControlTracking = false;
			this.filterControl.View = this.gridView;
			this.filterControl.CustomFilterString += new FilterEventHandler(this.CustomFilterEventHandler);
			// 
			// btnRefresh
			// 
			this.btnRefresh.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			this.btnRefresh.Enabled = false;
			this.btnRefresh.Margin = new Padding(4, 8, 0, 0);
			this.btnRefresh.Name = "btnRefresh";
			this.btnRefresh.Size = new Size(80, 24);
			this.btnRefresh.TabIndex = 4;
			this.btnRefresh.Text = "&Refresh";
			this.btnRefresh.Click += new EventHandler(this.btnRefresh_Click);
			// 
			// ConnectionPage
			// 
			this.AutoScaleDimensions = new SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupControl);
			this.Controls.Add(this.destinationControl);
			this.Margin = new Padding(4);
			this.Name = "ConnectionPage";
			this.Padding = new Padding(16);
			this.Size = new Size(477, 353);
			((ISupportInitialize)this.gridControl).EndInit();
			((ISupportInitialize)this.gridView).EndInit();
			((ISupportInitialize)this.groupControl).EndInit();
			this.groupControl.ResumeLayout(false);
			this.tableLayoutPanel.ResumeLayout(false);
			this.tableLayoutPanel.PerformLayout();
			((ISupportInitialize)this.chkHideSystemSchemas.Properties).EndInit();
			((ISupportInitialize)this.chkHideSystemSchemas).EndInit();
			this.ResumeLayout(false);
		}

		private void InitializeControls()
		{
			gridColumnSchemaName.Caption = OracleDataGeneratorRes.ConnectionPage_gridColumnSchemaName_Caption;
			groupControl.Text = OracleDataGeneratorRes.ConnectionPage_groupControl_Text;
			chkHideSystemSchemas.Properties.Caption = OracleDataGeneratorRes.ConnectionPage_chkHideSystemSchemas_Properties_Caption;
			btnRefresh.Text = OracleDataGeneratorRes.ConnectionPage_btnRefresh_Text;
		}

		/// <summary>
		/// Maps the wait container's Enabled onto the control's own Enabled.
		/// </summary>
		bool IWaitContainer.Enabled
		{
			get { return base.Enabled; }
			set { base.Enabled = value; }
		}

		/// <summary>
		/// One grid row. IsSystem is computed once by ordinal membership in ExcludeSchemaList and
		/// drives the hide-system filter.
		/// </summary>
		class SchemaViewModel
		{
			public SchemaViewModel(string schemaName)
			{
				this.SchemaName = schemaName;
				this.IsSystem = Constants.ExcludeSchemaList.Contains(this.SchemaName, StringComparer.Ordinal);
			}
			public bool Checked { get; set; }
			public string SchemaName { get; private set; }
			public bool IsSystem { get; private set; }
		}
	}
}
