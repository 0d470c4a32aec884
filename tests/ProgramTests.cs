/*
 * Drives the program through its UI inside ShellRunner.Run. Modal forms are answered by the static
 * callbacks passed to Answer. ConnectToHrAndScott fills the connection wizard, FinishPopulation
 * and CloseOutput handle the population wizard and its output window. The static fields target,
 * output, closable and waited carry what these callbacks saw back to the tests, so the tests rely
 * on not running at the same time. Rows and Values query the server directly through Target to
 * confirm what a run stored.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Shell;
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
using Devart.SytaTor.DataGeneration.Options;
using Devart.SytaTor.DataGeneration.Views;
using DevExpress.XtraEditors;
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
        /// <summary>
        /// Registered as the "HR" connection in DataConnectionRegistry and used by Rows and Values.
        /// </summary>
        private const string Target = "Server=db;User Id=HR;Password=x";

        private static bool ConnectToHrAndScott(Form form)
        {
            // Assumes the wizard is open on its connection page.
            var wizard = (PropertiesWizard)form;
            var page = (ConnectionPage)wizard.CurrentPage.View;
            // Choosing the registered HR provider through the private destination control has to
            // happen first. Pump then waits until the page allows continuing.
            Field<DestinationControl>(page, "destinationControl").SetProperty(DestinationProperty.Provider, DataConnectionRegistry.Find("HR"));
            Pump(() => page.CanContinue);
            // Toggles the check on grid row 1 through the private ToggleCheck. The new project
            // then covers two schemas, HR and SCOTT.
            typeof(CheckColumnGridView).GetMethod("ToggleCheck", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(Field<CheckColumnGridView>(page, "gridView"), new object[] { 1 });
            wizard.Finish();
            // True reports the form as dealt with. CloseOutput returns false when it wants to be
            // called again.
            return true;
        }

        /// <summary>
        /// Written by the callbacks during a Populate and read by the test afterwards.
        /// </summary>
        private static string target, output;
        private static bool closable;
        /// <summary>
        /// Counts CloseOutput polls. After 200 the window is closed even without a final message,
        /// and the counter returns to 0 for the next run.
        /// </summary>
        private static int waited;

        private static bool FinishPopulation(Form form)
        {
            // The target label is read before Finish, while the wizard is still showing it.
            target = Field<LabelControl>(form, "target").Text;
            Field<Button>(form, "finish").PerformClick();
            return true;
        }

        /// <summary>Once the run has ended, reads the output and clicks Close (a greyed-out
        /// window, which the user could not close, is closed in code and noted).</summary>
        private static bool CloseOutput(Form form)
        {
            output = form.Controls["Output"].Text;
            // The run has ended once the output shows either the processed-rows summary or an
            // invalid-options message.
            if (!output.Contains("row(s) processed") && !output.Contains("not valid") && ++waited < 200)
                return false;
            waited = 0;
            Button close = form.Controls.OfType<Button>().Single();
            // CanSelect is false for a disabled button. Closing such a window through DialogResult
            // still ends the dialog, and Populate then fails on `closable`.
            closable = close.CanSelect;
            if (closable)
                close.PerformClick();
            else
                form.DialogResult = DialogResult.OK;
            return true;
        }

        private static long Rows(string table)
        {
            // COUNT(*) yields one value, converted from its string form.
            return Convert.ToInt64(Values("COUNT(*)", table).Single());
        }

        private static string[] Values(string column, string table)
        {
            using (var connection = new OracleConnection(Target))
            {
                connection.Open();
                var values = new System.Collections.Generic.List<string>();
                using (var reader = new OracleCommand("SELECT " + column + " FROM " + table, connection).ExecuteReader())
                    while (reader.Read())
                        values.Add(reader.GetValue(0).ToString());
                return values.ToArray();
            }
        }

        /// <summary>Selects the column's node in the editor's tree, as a click on it does.</summary>
        private static void Select(DgDocumentView view, DgColumn column)
        {
            var tree = Field<TreeView>(view, "tree");
            // Table nodes sit at the top and column nodes under them. The match is by Tag
            // reference, and First throws if the column has no node.
            tree.SelectedNode = tree.Nodes.Cast<TreeNode>().SelectMany(n => n.Nodes.Cast<TreeNode>()).First(n => n.Tag == column);
        }

        private static string[] Preview(DgDocumentView view)
        {
            return Field<ListBox>(view, "preview").Items.Cast<object>().Select(o => o.ToString()).ToArray();
        }

        private static void Populate(DgDocumentView view, Func<Form, bool> finish = null)
        {
            // The finish handler answers the population wizard and CloseOutput the output window
            // that follows. Disposing the Answer scope after the click ends both.
            using (Answer(finish ?? FinishPopulation, CloseOutput))
                view.Controls.OfType<ToolStrip>().Single().Items["Populate"].PerformClick();
            Assert.True(closable);
        }

        private static DgDocumentView NewProject(DataGeneratorShell shell)
        {
            var menu = (ToolStripMenuItem)shell.MainForm.MainMenuStrip.Items["CRFileMenu"];
            using (Answer(ConnectToHrAndScott))
                menu.DropDownItems["DataGenerator"].PerformClick();
            // A fresh settings folder names the first new project DataGeneration1.dgen.
            return (DgDocumentView)ServiceManager.Documents.FindDocument("DataGeneration1.dgen").Window.ActiveView;
        }

        [Fact]
        public void OracleModuleIsAttachedAtStartWithItsServices()
        {
            ShellRunner.NewSettingsFolder();
            ShellRunner.Run(shell =>
            {
                // The module's services live in the container kept under the Oracle provider id.
                IIocContainer container = ServiceManager.GetContainer(Constants.OracleProviderId);
                var number = new DgColumnType(new Devart.SytaTor.DbObjects.DbColumnType("NUMBER", 5, 2, 0));
                // For a NUMBER(5,2) column the first generator offered is OracleNumericGenerator.
                Assert.Equal(typeof(OracleNumericGenerator), container.Resolve<IDgRegistrator>().GetGenerators(number, "T", "C").First());
                Assert.IsType<OracleDataGenHelper>(container.Resolve<IDgHelper>());
                Assert.IsType<OracleConnectionWizard>(container.Resolve<PropertiesWizard>());
                Assert.IsType<OracleDataSynchronizationOptions>(ServiceManager.Options.GetOptionGroup("oracleDataGenerationSYNC"));
                // An instance made directly refuses these option group and page ids with
                // NotSupportedException.
                var module = new Devart.SytaTor.DataGeneration.Oracle.Module();
                Assert.Throws<NotSupportedException>(() => module.CreateOptionGroup("Shell"));
                Assert.Throws<NotSupportedException>(() => module.CreateOptionPage("OracleDataGenerationSync"));
            });
        }

        [Fact]
        public void NewProjectIsEditedPopulatedSavedAndReopened()
        {
            string folder = ShellRunner.NewSettingsFolder();
            // A server "db" with schemas HR and SCOTT, ITEMS being created under HR.
            ShellRunner.CreateServer("db", "HR", "SCOTT");
            QueryHelper.ExecuteNonQuery(new Devart.SytaTor.DbObjects.Oracle.OracleConnectionSupport(Target),
                "CREATE TABLE ITEMS (PRICE NUMBER(5,2), SPAN INTERVAL DAY TO SECOND, NAME VARCHAR2(20), YM INTERVAL YEAR TO MONTH)");
            DataConnectionRegistry.Add("HR", Target);
            string path = Path.Combine(folder, "items.dgen");

            ShellRunner.Run(shell =>
            {
                DgDocumentView view = NewProject(shell);
                DgDocument document = view.Document;
                Assert.Equal(new[] { "HR", "SCOTT" }, (string[])document.DatabaseName);
                DgTable items = document.Tables.Single(t => t.FullName == "HR.ITEMS");

                DgColumn price = items.Columns.Single(c => c.Name == "PRICE");
                Select(view, price);
                Assert.IsType<OracleNumericGeneratorView>(view.OptionsView);
                Assert.Contains("Query Values", Field<ComboBox>(view, "generators").Items.Cast<object>().Select(i => i.ToString()));
                // Narrowing PRICE to 10–20 only shows in the preview after RefreshPreview.
                var options = (OracleDecimalGeneratorOptions)document.GetPlan(price).Options;
                options.MinValue = 10;
                options.MaxValue = 20;
                view.RefreshPreview();
                Assert.All(Preview(view), v => Assert.InRange(decimal.Parse(v), 10m, 20m));

                DgColumn span = items.Columns.Single(c => c.Name == "SPAN");
                Select(view, span);
                Assert.IsType<DSIntervalGeneratorView>(view.OptionsView);
                // Each preview value looks like days, then hours:minutes:seconds with three
                // fraction digits, optionally negative.
                Assert.All(Preview(view), v => Assert.Matches(@"^-?\d\d\.\d\d:\d\d:\d\d\.\d{3}$", v));
                // The view fills the options area, its fraction editors shown, the step below it.
                var fraction = Field<Control>(view.OptionsView, "seMaxFraction");
                // The fraction editor's bottom edge lies inside the options view, so it is not cut
                // off.
                Assert.InRange(view.OptionsView.PointToClient(fraction.PointToScreen(Point.Empty)).Y + fraction.Height, 1, view.OptionsView.Height);
                Assert.Single(view.OptionsView.Parent.Controls.OfType<DateTimeValueDistributionView>());

                // Options that are not valid show why in the preview, and stop the population.
                Assert.Equal(9m, Type(view.OptionsView, "seMinDay", "9"));
                Assert.Equal(3m, Type(view.OptionsView, "seMaxDay", "3"));
                // The single button beside the preview refreshes it, and the preview shows only
                // the validation message.
                Field<ListBox>(view, "preview").Parent.Controls.OfType<Button>().Single().PerformClick();
                Assert.Equal(new[] { DataGeneratorSR.ValidationMinLessOrEqualToMax }, Preview(view));
                document.RowsCount = 50;
                Populate(view);
                // The population stops before inserting anything and reports the column,
                // ITEMS.SPAN, with the same reason.
                Assert.Equal(string.Format(DataGeneratorSR.PopulationInvalidOptions, "ITEMS.SPAN", DataGeneratorSR.ValidationMinLessOrEqualToMax), output.Trim());
                Assert.Equal(0, Rows("HR.ITEMS"));

                // Setting the minimum to 0 makes SPAN valid again, so the next Populate can
                // insert.
                Assert.Equal(0m, Type(view.OptionsView, "seMinDay", "0"));
                // A YEAR TO MONTH column whose view shows at Populate stores what its preview shows.
                Select(view, items.Columns.Single(c => c.Name == "YM"));
                Assert.IsType<YMIntervalGeneratorView>(view.OptionsView);
                string[] shown = Preview(view);
                Populate(view);
                Assert.Equal(50, Rows("HR.ITEMS"));
                // The first stored YM values equal what the preview showed before the run.
                Assert.Equal(shown, Values("YM", "HR.ITEMS").Take(shown.Length));

                // Saved, the editor goes by its file, which the start page then only activates.
                document.FilePath = path;
                document.DeleteDataBeforePopulation = true;
                view.Controls.OfType<ToolStrip>().Single().Items["Save"].PerformClick();
                // After saving, the document is found by its file path and still shown in the same
                // view.
                Assert.Same(view, ServiceManager.Documents.FindDocument(path).Window.ActiveView);
            });

            // recent.txt lists the saved project first.
            Assert.Equal(path, File.ReadAllLines(Path.Combine(folder, "recent.txt")).First());
            // A second start reopens the project by itself.
            ShellRunner.Run(shell =>
            {
                // LoadLastProject reopened it, with its settings intact.
                var view = (DgDocumentView)ServiceManager.Documents.FindDocument(path).Window.ActiveView;
                DgColumn price = view.Document.Tables.Single(t => t.FullName == "HR.ITEMS").Columns.Single(c => c.Name == "PRICE");
                var options = (OracleDecimalGeneratorOptions)view.Document.GetPlan(price).Options;
                Assert.Equal(new[] { 10m, 20m }, new[] { options.MinValue, options.MaxValue });
                Assert.Equal(50, view.Document.RowsCount);

                // DeleteDataBeforePopulation was saved as true, so the old 50 rows are deleted and
                // the count stays 50 instead of reaching 100.
                Populate(view);
                Assert.Equal(50, Rows("HR.ITEMS"));
            });
        }

        [Fact]
        public void AGeneratorFailingMidRunIsReportedOnceAndRolledBackUnderTheSavedDefaults()
        {
            string folder = ShellRunner.NewSettingsFolder();
            ShellRunner.CreateServer("db", "HR", "SCOTT");
            foreach (string sql in new[] { "CREATE TABLE ITEMS (ID NUMBER(10), CODE NUMBER(3) NOT NULL)", "CREATE TABLE LOGS (MSG VARCHAR2(30))" })
                QueryHelper.ExecuteNonQuery(new Devart.SytaTor.DbObjects.Oracle.OracleConnectionSupport(Target), sql);
            DataConnectionRegistry.Add("HR", Target);
            // Written before the shell starts, so RollbackOnError = True is loaded as the saved
            // default for the Oracle sync options.
            File.WriteAllText(Path.Combine(folder, "options.xml"),
                "<Options><Group Id=\"OracleDataGenerationSync\"><Option Name=\"RollbackOnError\">True</Option></Group></Options>");
            string script = Path.Combine(folder, "items.sql");

            ShellRunner.Run(shell =>
            {
                DgDocumentView view = NewProject(shell);
                view.Document.RowsCount = 10;
                DgTable logs = view.Document.Tables.Single(t => t.Name == "LOGS");
                DgColumn message = logs.Columns.Single();
                Select(view, message);
                var generators = Field<ComboBox>(view, "generators");
                generators.SelectedIndex = generators.Items.Cast<object>().Select(i => i.ToString()).ToList().IndexOf("Python");
                ((PythonGeneratorOptions)view.Document.GetPlan(message).Options).Script = "str(10 / (5 - index))";

                // A failing insert (CODE left out) and a failing generator each end the run: the
                // error once, the rollback and the count in the output.
                TreeNode code = Field<TreeView>(view, "tree").Nodes[0].Nodes.Cast<TreeNode>().Single(n => n.Text.StartsWith("CODE"));
                // Leaving out CODE, which is NOT NULL, makes each insert fail with ORA-01400.
                code.Checked = false;
                Populate(view);
                // Two schemas are selected, so the label reads "Multiple schemas".
                Assert.Equal("Connection: HR   Schemas: Multiple schemas", target);
                // The insert error appears on exactly one output line.
                Assert.Single(output.Split('\n'), l => l.Contains("ORA-01400"));
                code.Checked = true;
                Populate(view);
                Assert.Single(output.Split('\n'), l => l.StartsWith("Error: The Python script failed: Attempted to divide by zero."));
                Assert.Contains("The transaction was rolled back.", output);
                // The count is 0 of 20: ten rows for each of ITEMS and LOGS, none kept under the
                // rollback.
                Assert.Contains("Synchronization failed: 0 of 20 row(s) processed.", output);
                Assert.Equal(0, Rows("HR.ITEMS"));

                // The script names the product that made it.
                Field<TreeView>(view, "tree").Nodes.Cast<TreeNode>().Single(n => n.Tag == logs).Checked = false;
                Populate(view, form =>
                {
                    var page = (DataPopulationOutputPage)((DataPopulationWizard)form).CurrentPage.View;
                    // The third option on the output page, together with the file name, makes the
                    // wizard write a script to that file.
                    Field<RadioButton[]>(page, "types")[2].Checked = true;
                    Field<TextBox>(page, "fileName").Text = script;
                    return FinishPopulation(form);
                });
                Assert.StartsWith("-- Script generated by Data Generator for Oracle ", File.ReadAllText(script));
            });
        }
    }
}
