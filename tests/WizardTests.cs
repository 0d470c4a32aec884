using System;
using System.Collections;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ColumnTypeImpls;
using DataGenerationUi;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.Shell.Wizards;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Generators;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DataGeneration.Oracle.Views;
using Devart.SytaTor.DataGeneration.Views;
using Devart.SytaTor.DbObjects;
using Devart.SytaTor.DbObjects.Oracle;
using Devart.SytaTor.Utils;
using DgRegistrationImpl;
using OracleConnectionWizards;
using OracleDataGenHelpers;
using OracleDataPopulationWizards;
using Xunit;

namespace Tests
{
    /// <summary>The module's wizards and NUMBER view on real windows, over a server stand-in with the schemas HR and SCOTT.</summary>
    [Collection("Shell")]
    public class WizardTests : IDisposable
    {
        private readonly string hr;
        private readonly IIocContainer container;
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public WizardTests()
        {
            ShellRunner.NewSettingsFolder();
            ServiceManager.Reset();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            string server = Path.Combine(Path.GetTempPath(), "dg-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(server);
            hr = "Server=" + server + ";User Id=HR;Password=x";
            foreach (string sql in new[] { "CREATE USER HR IDENTIFIED BY x", "CREATE USER SCOTT IDENTIFIED BY x" })
                QueryHelper.ExecuteNonQuery(new OracleConnectionSupport(hr.Replace("=HR", "=SYSTEM")), sql);
            foreach (string sql in new[] { "CREATE TABLE DOCS (ID NUMBER(10), BODY CLOB)", "CREATE DIRECTORY LOB_DIR AS '/tmp'" })
                QueryHelper.ExecuteNonQuery(new OracleConnectionSupport(hr), sql);
            DataConnectionRegistry.Add("HR", hr);
            DataConnectionRegistry.Add("Broken", "Server=" + Path.Combine(server, "none") + ";User Id=HR;Password=x");

            var builder = new IocContainerBuilder();
            builder.RegisterSingletone<DgRegistrator2, IDgRegistrator>();
            builder.RegisterSingletone<DgColumnTypeHelper, IDgColumnTypeHelper>();
            builder.RegisterSingletone<DataGeneratorUiHelper, IDgUiHelper>();
            builder.RegisterSingletone<DgFactory, IDgFactory>();
            builder.Register<OracleDataGenHelper, IDgHelper>();
            builder.Register<OracleDataSynchronizationOptions, DgDataSynchronizationOptions>();
            builder.Register<OracleConnectionWizard, PropertiesWizard>();
            builder.Register<OracleOptionsWizard, DataPopulationWizard>();
            container = builder.Build(ServiceManager.GlobalBuilder);
            container.Resolve<IDgRegistrator>().Register(typeof(OracleOptionsWizard).Assembly);
            ((OptionsService)ServiceManager.Options).Providers.Add(new SyncOptionsProvider());
        }

        public void Dispose()
        {
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        private static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null) return (T)field.GetValue(owner);
            }
        }

        private static void Pump(Func<bool> until)
        {
            var watch = Stopwatch.StartNew();
            while (!until() && watch.ElapsedMilliseconds < 10000)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            Assert.True(until());
        }

        private static string[] ShownSchemas(ConnectionPage page)
        {
            var view = Field<CheckColumnGridView>(page, "gridView");
            var column = Field<GridColumn>(page, "gridColumnSchemaName");
            return Enumerable.Range(0, view.RowCount).Select(i => (string)view.GetRowValue(i, column)).ToArray();
        }

        private sealed class SyncOptionsProvider : IOptionProvider
        {
            public IOptionGroup CreateOptionGroup(string id) { return id == "OracleDataGenerationSync" ? new OracleDataSynchronizationOptions() : null; }
            public IOptionPage CreateOptionPage(string id) { return null; }
        }

        private sealed class LobOptions : OracleDataSynchronizationOptions
        {
            public override bool IsOptionSupported(string name) { return name == "SynchronizeViaFiles" || base.IsOptionSupported(name); }
        }

        private PropertiesWizard ConnectionWizard(string connection)
        {
            var wizard = container.Resolve<PropertiesWizard>();
            wizard.Show();
            var page = (ConnectionPage)wizard.CurrentPage.View;
            Field<DestinationControl>(page, "destinationControl").SetProperty(DestinationProperty.Provider, DataConnectionRegistry.Find(connection));
            Pump(() => Field<Array>(page, "schemas") != null);
            return wizard;
        }

        [Fact]
        public void ConnectionWizardStoresTheConnectionAndTheCheckedSchemas()
        {
            PropertiesWizard wizard = ConnectionWizard("HR");
            var page = (ConnectionPage)wizard.CurrentPage.View;

            Assert.Equal(new[] { "HR", "SCOTT" }, ShownSchemas(page));
            Assert.True(wizard.IsButtonEnabled(WizardButtons.Finish));
            // A click on the checked schema's box stops the wizard; one on another's lets it go on.
            MethodInfo toggle = typeof(CheckColumnGridView).GetMethod("ToggleCheck", BindingFlags.NonPublic | BindingFlags.Instance);
            var view = Field<CheckColumnGridView>(page, "gridView");
            toggle.Invoke(view, new object[] { 0 });
            Assert.False(wizard.IsButtonEnabled(WizardButtons.Finish));
            toggle.Invoke(view, new object[] { 1 });
            Assert.True(wizard.IsButtonEnabled(WizardButtons.Finish));
            wizard.Finish();

            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            Assert.Equal("HR", wizard.ViewModel.DataConnection.Name);
            Assert.Equal(new[] { "SCOTT" }, (string[])wizard.ViewModel.DatabaseName);
        }

        [Fact]
        public void AConnectionThatFailsGivesAnEmptyListAndNoWayOn()
        {
            PropertiesWizard wizard = ConnectionWizard("Broken");

            Assert.Empty(ShownSchemas((ConnectionPage)wizard.CurrentPage.View));
            Assert.False(wizard.CurrentPage.CanContinue);
        }

        [Theory]
        [InlineData("", true, new[] { "HR", "SCOTT" })]
        [InlineData("", false, new[] { "HR", "SCOTT", "SYSTEM" })]
        [InlineData("S", true, new[] { "SCOTT" })]
        [InlineData("S", false, new[] { "SCOTT", "SYSTEM" })]
        public void TheFilterHidesSystemSchemasWhileTheBoxIsChecked(string text, bool hideSystem, string[] shown)
        {
            var page = (ConnectionPage)ConnectionWizard("HR").CurrentPage.View;

            Field<FilterGridControl>(page, "filterControl").Controls.OfType<TextBox>().Single().Text = text;
            Field<CheckEdit>(page, "chkHideSystemSchemas").Checked = hideSystem;

            Assert.Equal(shown, ShownSchemas(page));
        }

        private DataPopulationWizard PopulationWizard(DgDataSynchronizationOptions options, params string[] schemas)
        {
            var presenter = new DataPopulationWizardPresenter(container) { DataConnection = DataConnectionRegistry.Find("HR"), DatabaseName = (DgDatabaseName)schemas };
            if (options != null)
                presenter.SynchronizationOptions = options;
            var items = new ArrayList();
            new OracleConnectionSupport(hr).CreateChildren(items, "HR", false, SchemaType.Data, null);
            presenter.Tables = items.OfType<OracleTable>().Select(t => container.Resolve<IDgHelper>().CreateTable(t)).ToList();
            var wizard = container.Resolve<DataPopulationWizard>(presenter);
            wizard.Show();
            wizard.Go(1);
            return wizard;
        }

        [Theory]
        [InlineData(new string[0], "N/A")]
        [InlineData(new[] { "HR" }, "HR")]
        [InlineData(new[] { "HR", "SCOTT" }, "Multiple schemas")]
        public void PopulationWizardShowsItsTargetInSchemaWording(string[] schemas, string shown)
        {
            DataPopulationWizard wizard = PopulationWizard(null, schemas.Length == 0 ? null : schemas);

            Assert.Equal("Connection: HR   Schemas: " + shown, Field<LabelControl>(wizard, "target").Text);
        }

        [Fact]
        public void OptionsPageWritesChangesBackAndRestoresTheDefaults()
        {
            DataPopulationWizard wizard = PopulationWizard(null, "HR");
            var options = (OracleDataSynchronizationOptions)((DataPopulationWizardPresenter)wizard.PagePresenter).SynchronizationOptions;
            Control page = wizard.CurrentPage.View;
            var exclude = Field<CheckEdit>(page, "chkExcludeComments");
            Assert.False(Field<CheckEdit>(page, "chkSyncLobsViaFiles").Visible);

            exclude.Checked = true;
            Assert.True(options.ExcludeComments);
            Field<SimpleButton>(page, "btSaveMyDefaults").PerformClick();
            Assert.True(ServiceManager.Options.GetOptionGroup(options.OptionsId).GetValue<bool>("ExcludeComments"));

            exclude.Checked = false;
            Field<SimpleButton>(page, "btMyDefaults").PerformClick();
            Assert.True(exclude.Checked && options.ExcludeComments);
            Field<SimpleButton>(page, "btDevartDefaults").PerformClick();
            Assert.False(exclude.Checked || options.ExcludeComments);
            Assert.True(options.UseSchemaNamePrefix);

            options.SynchronizeType = Devart.SytaTor.Compare.SynchronizeType.SaveScript;
            wizard.Finish();
            Assert.Equal(Devart.SytaTor.Compare.SynchronizeType.Execute, options.SynchronizeType);
        }

        [Theory]
        [InlineData("NEW_DIR", "LOB_DIR,NEW_DIR", null)]
        [InlineData("1bad", "LOB_DIR", "The directory name is not valid.")]
        public void NewLobDirectoryIsCreatedOnTheTarget(string name, string directories, string error)
        {
            DataPopulationWizard wizard = PopulationWizard(new LobOptions(), "HR");
            Control page = wizard.CurrentPage.View;
            Pump(() => Field<ComboBoxEdit>(page, "cbLobDir").Properties.Items.Count > 1);
            Field<CheckEdit>(page, "chkSyncLobsViaFiles").Checked = true;

            // The dialog is filled in and accepted once it shows.
            EventHandler fill = null;
            Application.Idle += fill = (sender, e) =>
            {
                var dialog = Application.OpenForms.OfType<DirectoryCreationDialog>().FirstOrDefault();
                if (dialog == null) return;
                Application.Idle -= fill;
                dialog.SetValues(name, "/data/lobs");
                dialog.DialogResult = DialogResult.OK;
            };
            Field<SimpleButton>(page, "btNewLobDir").PerformClick();
            Pump(() => Field<DatabaseRefreshOperation>(page, "localDatabasesOperation") == null);

            Assert.Equal(directories, string.Join(",", new OracleConnectionSupport(hr).GetDirectoryNames()));
            Assert.Equal(error, ServiceManager.Services.Errors.SingleOrDefault());
            wizard.Finish();
            Assert.Equal(error == null ? name : string.Empty, ((DataPopulationWizardPresenter)wizard.PagePresenter).SynchronizationOptions.GetValue("BlobFolderAlias"));
        }

        [Fact]
        public void NumericViewWritesTheEditedRangeAndShowsTheRoundedResult()
        {
            var column = new DgColumn(new DgTable("T", "HR.T"), new DbColumn("V", new DbColumnType("NUMBER", 7, 2, 0), true), true, true, false, false, null);
            IGeneratorOptions options = container.Resolve<IDgFactory>().CreateOptions(typeof(OracleNumericGenerator), column, new DgSettings());
            var view = new OracleNumericGeneratorView { ViewModel = new GeneratorOptionsViewModel(options) };
            new Form { Controls = { view } }.Show();
            view.OnReady();

            Field<SpinEdit>(view, "seMinValue").Value = 12;

            Assert.Equal(12m, Convert.ToDecimal(((IMinMaxValueOptions)options).MinValue));
            Assert.Equal("11.99", Field<LabelControl>(view, "lbMinResult").Text);
        }
    }
}
