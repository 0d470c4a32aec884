/*
 * Checks the console launcher and the shell's start-up setup. The launcher tests copy
 * ConsoleLauncher.exe as DataGenerator.com into a folder, sometimes next to a DataGenerator.exe,
 * run it under mono with output redirected and DISPLAY removed, and compare the exit code and
 * printed text. The shell tests start the real shell through ShellRunner in a fresh settings
 * folder and check menus, toolbar, start page, option defaults and which recent project opens at
 * start. Two tests call a static method or the IoC registration directly, without a shell.
 */
using System;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using App.ProductInfo;
using App.Shell;
using Devart.Shell;
using Devart.SytaTor.Studio;
using Microsoft.CSharp;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Same collection as StartPageTests, since the shell tests share ServiceManager's static state
    /// and the current directory.
    /// </summary>
    [Collection("Shell")]
    public class StartTests
    {
        /// <summary>
        /// The test run's base folder, holding ConsoleLauncher.exe, Stubs.dll and the program that
        /// the first launcher test runs in place.
        /// </summary>
        private static readonly string BinFolder = AppDomain.CurrentDomain.BaseDirectory;

        private static (int code, string output) Launch(string folder)
        {
            // The launcher path is quoted so a folder name with spaces stays one argument to mono.
            var info = new ProcessStartInfo("mono", "\"" + Path.Combine(folder, "DataGenerator.com") + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = folder,
            };
            // With DISPLAY removed, the child has no X display to open windows on.
            info.EnvironmentVariables.Remove("DISPLAY");
            using (var process = Process.Start(info))
            {
                // All output is read before waiting, so a child that fills the pipe buffer cannot
                // block while the parent waits for it to exit.
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                return (process.ExitCode, output);
            }
        }

        private static string LauncherFolder(string target)
        {
            // A new folder per call keeps each launcher copy and target apart.
            string folder = Path.Combine(Path.GetTempPath(), "dg-launch", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            File.Copy(Path.Combine(BinFolder, "ConsoleLauncher.exe"), Path.Combine(folder, "DataGenerator.com"));
            // A null target leaves DataGenerator.exe absent, the case that exits with 100.
            if (target != null)
                File.Copy(Path.Combine(BinFolder, target), Path.Combine(folder, "DataGenerator.exe"));
            return folder;
        }

        [Fact]
        public void LauncherRunsTheProgramWhichStopsAtTheLicenceCheck()
        {
            string folder = BinFolder;
            // Overwrite is needed because BinFolder persists between runs and already holds the
            // copy.
            File.Copy(Path.Combine(BinFolder, "ConsoleLauncher.exe"), Path.Combine(folder, "DataGenerator.com"), true);

            var (code, output) = Launch(folder);

            Assert.Equal(0, code);
            // Exit code 0 with only the licence message shows the real program started and stopped
            // at its licence check.
            Assert.Equal("Data Generator for Oracle is not licensed.", output.Trim());
        }

        [Fact]
        public void LauncherExitCodesTellAMissingTargetFromOneWithoutEntryPoint()
        {
            var missing = Launch(LauncherFolder(null));
            Assert.Equal(100, missing.code);
            Assert.StartsWith("The file \"", missing.output);
            Assert.EndsWith("DataGenerator.exe\" does not exist.", missing.output);

            // A library has no entry point, so the launcher exits with 101 instead of 100.
            var library = Launch(LauncherFolder("Stubs.dll"));
            Assert.Equal(101, library.code);
            Assert.EndsWith("has no entry point.", library.output);
        }

        [Fact]
        public void LauncherRunsAMainWithoutArgumentsAndPassesOnItsExitCode()
        {
            string folder = LauncherFolder(null);
            var parameters = new CompilerParameters { GenerateExecutable = true, OutputAssembly = Path.Combine(folder, "DataGenerator.exe") };
            // Compiles, at run time, a program whose parameterless Main returns 3, straight into
            // the folder as DataGenerator.exe.
            Assert.False(new CSharpCodeProvider().CompileAssemblyFromSource(parameters, "static class P { static int Main() { return 3; } }").Errors.HasErrors);

            // The launcher passes the 3 back as its own exit code.
            Assert.Equal(3, Launch(folder).code);
        }

        [Fact]
        public void ShellStartsWithTheProgramsMenusStartPageAndOptions()
        {
            ShellRunner.NewSettingsFolder();
            ShellRunner.Run(shell =>
            {
                Form form = shell.MainForm;
                Assert.Equal("Data Generator for Oracle", form.Text);
                var menu = form.MainMenuStrip;
                var fileMenu = (ToolStripMenuItem)menu.Items["CRFileMenu"];
                Assert.Equal("DataGenerator", fileMenu.DropDownItems["DataGenerator"].Text);
                var toolbar = form.Controls.OfType<ToolStrip>().Single(t => t.Name == "ToolbarStandard");
                int index = toolbar.Items.IndexOfKey("DataGenerator");
                // If the button were missing, IndexOfKey would give -1 and the indexer would
                // throw, failing the test.
                Assert.IsType<ToolStripSeparator>(toolbar.Items[index - 1]);
                Assert.NotNull(((ToolStripMenuItem)menu.Items["CRDatabaseMenu"]).DropDownItems["ExecuteScript"]);
                Assert.NotNull(menu.Items["CROracleSQLMenu"]);
                Assert.NotNull(((ToolStripMenuItem)menu.Items["CRViewMenu"]).DropDownItems["SchemaLocator"]);

                var startPage = form.Controls.Find("StartPage", true).OfType<TabPage>().Single();
                Assert.IsType<StartPageControl>(startPage.Controls[0]);
                // An Oracle-specific page id yields the page with the generic Id.
                Assert.Equal("EnvDocumentCategories", ((OptionPage)shell.CreateOptionPage("EnvDocumentCategoriesOracle")).Id);
                Assert.Equal(true, ServiceManager.Options.GetValue("Shell", "CheckUpdatesOnStartup"));
                Assert.Equal(false, ServiceManager.Options.GetValue("Shell", "DbSelectorEnabled"));
                Assert.Equal(true, ServiceManager.Globals["HideNavigationBarOptions"]);
                // No licence is present in the fresh folder, so the product is not registered.
                Assert.False(shell.IsProductRegistered());
            });
        }

        [Fact]
        public void SavedShellOptionsWinOverTheProgramsDefaults()
        {
            string folder = ShellRunner.NewSettingsFolder();
            // A saved True replaces the program's default of false, while CheckUpdatesOnStartup,
            // not saved, keeps its default of true.
            File.WriteAllText(Path.Combine(folder, "options.xml"),
                "<Options><Group Id=\"Shell\"><Option Name=\"DbSelectorEnabled\">True</Option></Group></Options>");
            ShellRunner.Run(shell =>
            {
                Assert.Equal(true, ServiceManager.Options.GetValue("Shell", "DbSelectorEnabled"));
                Assert.Equal(true, ServiceManager.Options.GetValue("Shell", "CheckUpdatesOnStartup"));
            });
        }

        [Theory]
        [InlineData("a.DGEN", true)]
        [InlineData("a.dgen.bak", false)]
        public void DataGeneratorFilesAreMatchedByExtensionInAnyCase(string path, bool expected)
        {
            // "a.DGEN" matches in any case; "a.dgen.bak" ends in .bak and does not.
            Assert.Equal(expected, DataGeneratorShell.IsDataGeneratorFile(path));
        }

        [Fact]
        public void LastProjectIsTheFirstExistingDgenFileOfTheRecentList()
        {
            string folder = ShellRunner.NewSettingsFolder();
            string text = Path.Combine(folder, "notes.txt");
            string upper = Path.Combine(folder, "second.DGEN");
            string later = Path.Combine(folder, "third.dgen");
            ShellRunner.CreateServer("db", "HR");
            foreach (string file in new[] { text, upper, later })
                File.WriteAllText(file, "<DataGeneration><Settings><Provider>Oracle</Provider><ConnectionString>Server=db;User Id=HR</ConnectionString>"
                    + "<DatabaseName><Name>HR</Name></DatabaseName></Settings><Tables /></DataGeneration>");
            // gone.dgen does not exist and notes.txt is not a .dgen file, so second.DGEN is the
            // first entry that qualifies, and third.dgen stays closed.
            File.WriteAllLines(Path.Combine(folder, "recent.txt"), new[] { Path.Combine(folder, "gone.dgen"), text, upper, later });

            ShellRunner.Run(shell =>
            {
                Assert.NotNull(ServiceManager.Documents.FindDocument(upper));
                Assert.Null(ServiceManager.Documents.FindDocument(later));
                Assert.Null(ServiceManager.Documents.FindDocument(text));
            });

            // A second run in the same folder with only notes.txt listed opens nothing.
            File.WriteAllLines(Path.Combine(folder, "recent.txt"), new[] { text });
            ShellRunner.Run(shell => Assert.Null(ServiceManager.Documents.FindDocument(text)));
        }

        [Fact]
        public void ProductInfoComposesTheFeedbackUrl()
        {
            var builder = new IocContainerBuilder();
            // The container is built from the module registration alone, without starting a shell.
            new IocModuleRegistration().Register(builder);
            IIocContainer container = builder.Build();

            var product = Assert.IsType<DataGeneratorProductInfo>(container.Resolve<IProductInfo>());
            // The product name appears percent-encoded, each space as %20, followed by a pv
            // parameter whose value is not checked.
            Assert.Contains("feedback/?pn=Data%20Generator%20for%20Oracle&pv=", product.FeedbackUrl);
        }
    }
}
