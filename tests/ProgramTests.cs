using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Data.Oracle;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor;
using Devart.SytaTor.Controls;
using Devart.SytaTor.DataGeneration;
using Devart.SytaTor.DataGeneration.Generators.Oracle;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle;
using Devart.SytaTor.DataGeneration.Oracle.Generators;
using Devart.SytaTor.DataGeneration.Oracle.Options;
using Devart.SytaTor.DataGeneration.Oracle.Views;
using Devart.SytaTor.DataGeneration.Views;
using OracleConnectionWizards;
using OracleDataGenHelpers;
using Xunit;
using static Tests.ShellRunner;

namespace Tests
{
    /// <summary>The program as a user works it: started behind the licence, the module attached.</summary>
    [Collection("Shell")]
    public class ProgramTests
    {
        private const string Target = "Server=db;User Id=HR;Password=x";

        /// <summary>Answers the modal windows that open, in order, each by its step.</summary>
        private static Timer Answer(params Func<Form, bool>[] steps)
        {
            int next = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form != null && next < steps.Length && steps[next](form))
                    next++;
            };
            timer.Start();
            return timer;
        }

        private static bool ConnectToHrAndScott(Form form)
        {
            var wizard = (PropertiesWizard)form;
            var page = (ConnectionPage)wizard.CurrentPage.View;
            Field<DestinationControl>(page, "destinationControl").SetProperty(DestinationProperty.Provider, DataConnectionRegistry.Find("HR"));
            Pump(() => page.CanContinue);
            typeof(CheckColumnGridView).GetMethod("ToggleCheck", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Field<CheckColumnGridView>(page, "gridView"), new object[] { 1 });
            wizard.Finish();
            return true;
        }

        private static bool FinishPopulation(Form form)
        {
            ((DataPopulationWizard)form).Finish();
            return true;
        }

        private static bool CloseOutput(Form form)
        {
            form.DialogResult = DialogResult.OK;
            return true;
        }

        private static long Rows(string table)
        {
            using (var connection = new OracleConnection(Target))
            {
                connection.Open();
                return Convert.ToInt64(new OracleCommand("SELECT COUNT(*) FROM " + table, connection).ExecuteScalar());
            }
        }

        private static void Populate(DgDocumentView view)
        {
            using (Answer(FinishPopulation, CloseOutput))
                view.Controls.OfType<ToolStrip>().Single().Items["Populate"].PerformClick();
        }

        [Fact]
        public void OracleModuleIsAttachedAtStartWithItsServices()
        {
            ShellRunner.NewSettingsFolder();
            ShellRunner.Run(shell =>
            {
                IIocContainer container = ServiceManager.GetContainer(Constants.OracleProviderId);
                var number = new DgColumnType(new Devart.SytaTor.DbObjects.DbColumnType("NUMBER", 5, 2, 0));
                Assert.Equal(typeof(OracleNumericGenerator), container.Resolve<IDgRegistrator>().GetGenerators(number, "T", "C").First());
                Assert.IsType<OracleDataGenHelper>(container.Resolve<IDgHelper>());
                Assert.IsType<OracleConnectionWizard>(container.Resolve<PropertiesWizard>());
                Assert.IsType<OracleDataSynchronizationOptions>(ServiceManager.Options.GetOptionGroup("oracleDataGenerationSYNC"));
                var module = new Devart.SytaTor.DataGeneration.Oracle.Module();
                Assert.Throws<NotSupportedException>(() => module.CreateOptionGroup("Shell"));
                Assert.Throws<NotSupportedException>(() => module.CreateOptionPage("OracleDataGenerationSync"));
            });
        }

        [Fact]
        public void NewProjectIsEditedPopulatedSavedAndReopened()
        {
            string folder = ShellRunner.NewSettingsFolder();
            ShellRunner.CreateServer("db", "HR", "SCOTT");
            QueryHelper.ExecuteNonQuery(new Devart.SytaTor.DbObjects.Oracle.OracleConnectionSupport(Target),
                "CREATE TABLE ITEMS (PRICE NUMBER(5,2), SPAN INTERVAL DAY TO SECOND, NAME VARCHAR2(20))");
            DataConnectionRegistry.Add("HR", Target);
            string path = Path.Combine(folder, "items.dgen");

            ShellRunner.Run(shell =>
            {
                var menu = (ToolStripMenuItem)shell.MainForm.MainMenuStrip.Items["CRFileMenu"];
                using (Answer(ConnectToHrAndScott))
                    menu.DropDownItems["DataGenerator"].PerformClick();
                var view = (DgDocumentView)ServiceManager.Documents.FindDocument("DataGeneration1.dgen").Window.ActiveView;
                DgDocument document = view.Document;
                Assert.Equal(new[] { "HR", "SCOTT" }, (string[])document.DatabaseName);
                DgTable items = document.Tables.Single(t => t.FullName == "HR.ITEMS");

                DgColumn price = items.Columns.Single(c => c.Name == "PRICE");
                view.SelectColumn(price);
                Assert.IsType<OracleNumericGeneratorView>(view.OptionsView);
                var options = (OracleDecimalGeneratorOptions)document.GetPlan(price).Options;
                options.MinValue = 10;
                options.MaxValue = 20;
                view.RefreshPreview();
                Assert.All(view.PreviewValues, v => Assert.InRange(decimal.Parse(v), 10m, 20m));

                view.SelectColumn(items.Columns.Single(c => c.Name == "SPAN"));
                Assert.IsType<DSIntervalGeneratorView>(view.OptionsView);
                Assert.All(view.PreviewValues, v => Assert.Matches(@"^-?\d\d\.\d\d:\d\d:\d\d\.\d{3}$", v));

                document.RowsCount = 50;
                Populate(view);
                Assert.Equal(50, Rows("HR.ITEMS"));

                document.FilePath = path;
                document.DeleteDataBeforePopulation = true;
                view.Controls.OfType<ToolStrip>().Single().Items["Save"].PerformClick();
            });

            Assert.Equal(path, File.ReadAllLines(Path.Combine(folder, "recent.txt")).First());
            ShellRunner.Run(shell =>
            {
                // LoadLastProject reopened it, with its settings intact.
                var view = (DgDocumentView)ServiceManager.Documents.FindDocument(path).Window.ActiveView;
                DgColumn price = view.Document.Tables.Single(t => t.FullName == "HR.ITEMS").Columns.Single(c => c.Name == "PRICE");
                var options = (OracleDecimalGeneratorOptions)view.Document.GetPlan(price).Options;
                Assert.Equal(new[] { 10m, 20m }, new[] { options.MinValue, options.MaxValue });
                Assert.Equal(50, view.Document.RowsCount);

                Populate(view);
                Assert.Equal(50, Rows("HR.ITEMS"));
            });
        }
    }
}
