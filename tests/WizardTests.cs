/*
 * Drives the module's connection wizard, data population wizard and NUMBER generator view on real
 * Windows Forms windows, against a server ShellRunner sets up in a temporary folder. Each test's
 * constructor resets shell services and installs a Windows Forms synchronization context so
 * background page loads can post back. It then creates HR and SCOTT schemas, a DOCS table and a
 * LOB_DIR directory, and registers an HR and a Broken connection. Finally it builds a container
 * mapping the Oracle wizards to their base types. Tests reach private controls by name through
 * Field, wait on background work with Pump, and answer modal dialogs with Answer. Dispose closes
 * every open form and restores the earlier context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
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
using Devart.SytaTor.Compare;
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
using static Tests.ShellRunner;

namespace Tests
{
    /// <summary>The module's wizards and NUMBER view on windows, over a server stand-in.</summary>
    [Collection("Shell")]
    public class WizardTests : IDisposable
    {
        /// <summary>
        /// Set again for each test, since xUnit builds a new instance per test: server is that
        /// test's folder and hr the HR connection string to it.
        /// </summary>
        private readonly string hr, server;
        private readonly IIocContainer container;
        /// <summary>
        /// Captured before the constructor installs its own context, so Dispose can put the test
        /// runner's context back.
        /// </summary>
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public WizardTests()
        {
            ShellRunner.NewSettingsFolder();
            ServiceManager.Reset();
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            // A GUID subfolder under dg-tests keeps each test's server apart from the others.
            server = Path.Combine(Path.GetTempPath(), "dg-tests", Guid.NewGuid().ToString("N"));
            ShellRunner.CreateServer(server, "HR", "SCOTT");
            hr = "Server=" + server + ";User Id=HR;Password=x";
            // DOCS gives the population wizard a table to list, and LOB_DIR is the directory the
            // LOB tests expect to find first.
            foreach (string sql in new[] { "CREATE TABLE DOCS (ID NUMBER(10), BODY CLOB)", "CREATE DIRECTORY LOB_DIR AS '/tmp'" })
                QueryHelper.ExecuteNonQuery(new OracleConnectionSupport(hr), sql);
            DataConnectionRegistry.Add("HR", hr);
            // Broken differs only in its Server value, which points under "/none", so opening it
            // fails; the expected error text in the LOB theory formats this folder into
            // "'/none{0}'".
            DataConnectionRegistry.Add("Broken", hr.Replace("Server=", "Server=/none"));

            var builder = new IocContainerBuilder();
            // Registrator, column type helper, UI helper and factory are singletons. The rest are
            // created per resolve, and resolving PropertiesWizard or DataPopulationWizard yields
            // the Oracle subclass.
            builder.RegisterSingletone<DgRegistrator, IDgRegistrator>();
            builder.RegisterSingletone<DgColumnTypeHelper, IDgColumnTypeHelper>();
            builder.RegisterSingletone<DataGeneratorUiHelper, IDgUiHelper>();
            builder.RegisterSingletone<DgFactory, IDgFactory>();
            builder.Register<OracleDataGenHelper, IDgHelper>();
            builder.Register<OracleDataSynchronizationOptions, DgDataSynchronizationOptions>();
            builder.Register<OracleConnectionWizard, PropertiesWizard>();
            builder.Register<OracleOptionsWizard, DataPopulationWizard>();
            container = builder.Build(ServiceManager.GlobalBuilder);
            // Feeds the Oracle generator assembly to the registrator so the NUMBER view test can
            // create options for OracleNumericGenerator.
            container.Resolve<IDgRegistrator>().Register(typeof(OracleOptionsWizard).Assembly);
            ((OptionsService)ServiceManager.Options).Add(new OracleDataSynchronizationOptions());
        }

        public void Dispose()
        {
            // ToList copies the open forms first, since disposing a form removes it from
            // Application.OpenForms while the loop would still be walking it.
            foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                form.Dispose();
            SynchronizationContext.SetSynchronizationContext(context);
        }

        /// <summary>
        /// Reads the schema names from the grid in displayed row order, so the result reflects the
        /// filter text and the system-schema box.
        /// </summary>
        private static string[] ShownSchemas(ConnectionPage page)
        {
            var view = Field<CheckColumnGridView>(page, "gridView");
            return Enumerable.Range(0, view.RowCount).Select(i => (string)view.GetRowValue(i, Field<GridColumn>(page, "gridColumnSchemaName"))).ToArray();
        }

        private sealed class LobOptions : OracleDataSynchronizationOptions
        {
            /// <summary>
            /// Adds SynchronizeViaFiles to what the base options support; with plain options the
            /// file-transfer box stays hidden.
            /// </summary>
            public override bool IsOptionSupported(string name) { return name == "SynchronizeViaFiles" || base.IsOptionSupported(name); }
        }

        /// <summary>
        /// Shows the wizard, hands its destination control the named connection, and pumps messages
        /// until the page's private schemas array is filled. This means the list has loaded, or
        /// failed to load, before the test reads it.
        /// </summary>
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
            var finish = Field<Button>(wizard, "finish");
            Assert.True(finish.Enabled);
            // Clicks on the boxes: with none checked the wizard stops.
            MethodInfo toggle = typeof(CheckColumnGridView).GetMethod("ToggleCheck", BindingFlags.NonPublic | BindingFlags.Instance);
            var view = Field<CheckColumnGridView>(page, "gridView");
            // HR, the connection's own schema, is the only row checked at the start, so unchecking
            // row 0 leaves none; checking row 1 then selects SCOTT alone, which is what the
            // finished view model holds.
            toggle.Invoke(view, new object[] { 0 });
            Assert.False(finish.Enabled);
            toggle.Invoke(view, new object[] { 1 });
            Assert.True(finish.Enabled);
            finish.PerformClick();

            Assert.Equal(DialogResult.OK, wizard.DialogResult);
            Assert.Equal("HR", wizard.ViewModel.DataConnection.Name);
            Assert.Equal(new[] { "SCOTT" }, (string[])wizard.ViewModel.DatabaseName);
        }

        // A new connection whose own schema is a system one checks nothing, so Finish goes off.
        [Fact]
        public void SwitchingToAConnectionOfASystemSchemaLeavesNoWayOn()
        {
            // Same server as HR, but logging in as SYSTEM.
            DataConnectionRegistry.Add("System", hr.Replace("User Id=HR", "User Id=SYSTEM"));
            PropertiesWizard wizard = ConnectionWizard("HR");
            var page = (ConnectionPage)wizard.CurrentPage.View;
            Assert.True(Field<Button>(wizard, "finish").Enabled);

            Field<DestinationControl>(page, "destinationControl").SetProperty(DestinationProperty.Provider, DataConnectionRegistry.Find("System"));
            // Waits for the new connection's schemas before reading the Finish button.
            Pump(() => Field<Array>(page, "schemas") != null);

            Assert.False(Field<Button>(wizard, "finish").Enabled);
        }

        // A connection that fails to open gives an empty list and no way on.
        [Theory]
        [InlineData("HR", "", true, new[] { "HR", "SCOTT" })]
        [InlineData("HR", "", false, new[] { "HR", "SCOTT", "SYSTEM" })]
        [InlineData("HR", "S", true, new[] { "SCOTT" })]
        [InlineData("HR", "S", false, new[] { "SCOTT", "SYSTEM" })]
        [InlineData("Broken", "", true, new string[0])]
        public void SchemaListShowsWhatFilterAndSystemBoxLeave(string connection, string text, bool hideSystem, string[] shown)
        {
            // Per the data rows, filter text "S" keeps SCOTT and SYSTEM but not HR, and the system
            // box removes SYSTEM. The Broken connection shows nothing and the page cannot
            // continue.
            WizardPage page = ConnectionWizard(connection).CurrentPage;

            // The filter control holds one TextBox; setting its Text is what applies the filter.
            Field<FilterGridControl>(page.View, "filterControl").Controls.OfType<TextBox>().Single().Text = text;
            Field<CheckEdit>(page.View, "chkHideSystemSchemas").Checked = hideSystem;

            Assert.Equal(shown, ShownSchemas((ConnectionPage)page.View));
            Assert.Equal(connection == "HR", page.CanContinue);
        }

        /// <summary>
        /// The presenter gets the connection, the schemas (null is allowed and shows as "N/A"), the
        /// options, and the HR tables converted through IDgHelper. Go(1) moves to the options page
        /// every caller reads.
        /// </summary>
        private DataPopulationWizard PopulationWizard(DgDataSynchronizationOptions options, string[] schemas, string connection = "HR")
        {
            var presenter = new DataPopulationWizardPresenter(container) { DataConnection = DataConnectionRegistry.Find(connection), DatabaseName = (DgDatabaseName)schemas };
            presenter.SynchronizationOptions = options;
            var items = new ArrayList();
            new OracleConnectionSupport(hr).CreateChildren(items, "HR", false, SchemaType.Data, null);
            presenter.Tables = items.OfType<OracleTable>().Select(t => container.Resolve<IDgHelper>().CreateTable(t)).ToList();
            var wizard = container.Resolve<DataPopulationWizard>(presenter);
            wizard.Show();
            wizard.Go(1);
            return wizard;
        }

        [Fact]
        public void OptionsPageWritesChangesBackAndRestoresTheDefaults()
        {
            var options = new OracleDataSynchronizationOptions();
            DataPopulationWizard wizard = PopulationWizard(options, new[] { "HR" });
            Control page = wizard.CurrentPage.View;
            Assert.Equal("Connection: HR   Schemas: HR", Field<LabelControl>(wizard, "target").Text);
            var exclude = Field<CheckEdit>(page, "chkExcludeComments");
            Assert.False(Field<CheckEdit>(page, "chkSyncLobsViaFiles").Visible);

            // Checking the box writes straight through to the options object, with no Finish
            // needed.
            exclude.Checked = true;
            Assert.True(options.ExcludeComments);
            Field<SimpleButton>(page, "btSaveMyDefaults").PerformClick();
            // A fresh presenter picks up the saved value, so "save my defaults" stores it outside
            // this wizard.
            Assert.True((bool)new DataPopulationWizardPresenter(container).SynchronizationOptions.GetValue("ExcludeComments"));

            exclude.Checked = false;
            Field<SimpleButton>(page, "btMyDefaults").PerformClick();
            Assert.True(exclude.Checked && options.ExcludeComments);
            // "My defaults" brings back the saved true, and the vendor defaults then clear both
            // the box and the options.
            Field<SimpleButton>(page, "btDevartDefaults").PerformClick();
            Assert.False(exclude.Checked || options.ExcludeComments);

            options.SynchronizeType = SynchronizeType.SaveScript;
            // Finish turns SaveScript back into Execute in the options.
            wizard.Finish();
            Assert.Equal(SynchronizeType.Execute, options.SynchronizeType);
        }

        // A connection that can't open gives an error box, not an exception ({0}: the server folder).
        [Theory]
        [InlineData("NEW_DIR", "LOB_DIR,NEW_DIR", null, "Multiple schemas", "HR")]
        [InlineData("1bad", "LOB_DIR", "The directory name is not valid.", "N/A", "HR")]
        [InlineData("NEW_DIR", "LOB_DIR", "ORA-12541: TNS:no listener (no server folder '/none{0}')", "Multiple schemas", "Broken")]
        public void NewLobDirectoryIsCreatedOnTheTarget(string name, string directories, string error, string schemas, string connection)
        {
            // Data rows: a valid name is created and listed after LOB_DIR with no error. "1bad" is
            // rejected by name check, and Broken fails on connect with the server folder formatted
            // into the text. In both failing rows the directories stay as they were and the alias
            // ends empty.
            var options = new LobOptions();
            DataPopulationWizard wizard = PopulationWizard(options, schemas == "N/A" ? null : new[] { "HR", "SCOTT" }, connection);
            Assert.Equal("Connection: " + connection + "   Schemas: " + schemas, Field<LabelControl>(wizard, "target").Text);
            Control page = wizard.CurrentPage.View;
            // Lets the initial directory load finish before the file-transfer box is checked.
            Pump(() => Field<DatabaseRefreshOperation>(page, "localDatabasesOperation") == null);
            Field<CheckEdit>(page, "chkSyncLobsViaFiles").Checked = true;

            // Fills in and accepts the dialog once it shows; an error box is read and closed.
            var errors = new List<string>();
            // Turns on real message boxes so ReadError can capture an error's text instead of
            // nothing being shown.
            ServiceManager.ShowMessageBoxes = true;
            using (Answer(dialog =>
            {
                Field<TextBox>(dialog, "name").Text = name;
                Field<TextBox>(dialog, "path").Text = "/data/lobs";
                dialog.AcceptButton.PerformClick();
                return true;
            }, ReadError(errors)))
            {
                Field<SimpleButton>(page, "btNewLobDir").PerformClick();
                // Pumps until the refresh is done and exactly the expected number of errors, zero
                // or one, has been read.
                Pump(() => Field<DatabaseRefreshOperation>(page, "localDatabasesOperation") == null && errors.Count == (error == null ? 0 : 1));
            }

            // Reads the directories straight from the HR server, so the Broken row proves nothing
            // was created there.
            Assert.Equal(directories, string.Join(",", new OracleConnectionSupport(hr).GetDirectoryNames()));
            Assert.Equal(error == null ? null : string.Format(error, server), errors.SingleOrDefault());
            wizard.Finish();
            // The alias is the new name only when creation succeeded; otherwise it stays empty.
            Assert.Equal(error == null ? name : string.Empty, options.BlobFolderAlias);
        }

        // Entered with file transfer on, the directory controls wait for the list; the one picked is stored.
        [Fact]
        public void LobDirectoryControlsWaitForTheListAndThePickedOneIsStored()
        {
            // Entering with file transfer already on makes the page load the directory list at
            // once.
            var options = new LobOptions { SynchronizeViaFiles = true };
            DataPopulationWizard wizard = PopulationWizard(options, new[] { "HR" });
            Control page = wizard.CurrentPage.View;
            var list = Field<ComboBoxEdit>(page, "cbLobDir");
            // The list and the new-directory button start disabled and become usable only once the
            // load ends.
            Assert.False(list.Enabled || Field<SimpleButton>(page, "btNewLobDir").Enabled);
            Pump(() => list.Enabled);

            // Index 1 holds LOB_DIR, the server's directory, and Finish stores the picked name as
            // the alias.
            list.SelectedIndex = 1;
            wizard.Finish();
            Assert.Equal("LOB_DIR", options.BlobFolderAlias);
        }

        [Fact]
        public void NumericViewWritesTheEditedRangeAndShowsTheRoundedResult()
        {
            // NUMBER(7,2), so the largest value the column holds is 99999.99.
            var column = new DgColumn(new DgTable("T", "HR.T"), new DbColumn("V", new DbColumnType("NUMBER", 7, 2, 0), true), true, true, false, false, null);
            var options = container.Resolve<IDgFactory>().CreateOptions(typeof(OracleNumericGenerator), column, new DgSettings());
            var view = new OracleNumericGeneratorView { ViewModel = new GeneratorOptionsViewModel(options) };
            new Form { Controls = { view } }.Show();
            // OnReady is called once the view sits on a shown form, before any editor is touched.
            view.OnReady();

            // The editor writes through to the options at once, while the label beside it shows
            // 11.99 for a minimum of 12.
            Field<SpinEdit>(view, "seMinValue").Value = 12;

            Assert.Equal(12m, Convert.ToDecimal(((IMinMaxValueOptions)options).MinValue));
            Assert.Equal("11.99", Field<LabelControl>(view, "lbMinResult").Text);

            // Typed past its bound 99999.99, the whole-number editor stops at 99999.
            Assert.Equal(99999m, Type(view, "seMaxValue", "123456789"));
            Assert.Equal(99999m, Convert.ToDecimal(((IMinMaxValueOptions)options).MaxValue));
            Assert.Equal("99998.99", Field<LabelControl>(view, "lbMaxResult").Text);
        }
    }
}
