/*
 * Tests the start page's recent-files list, and a separate recent-files list box, against real
 * project files written into a fresh settings folder. Most tests write .dgen files and a
 * recent.txt list through the helpers, create any servers the projects point at, then start the
 * shell with ShellRunner.Run and inspect the list once the main window is idle. A click is sent by
 * invoking the list's OnMouseUp with a point on an item's first line. Error boxes are answered by
 * a timer that reads their text and presses OK. Steps inside a test depend on their order, because
 * opening a file, or failing to, reorders or shrinks the recent list that the page follows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.ProjectPanel;
using Devart.Shell;
using Devart.SytaTor;
using Devart.SytaTor.Studio;
using RecentFilesUi;
using Xunit;
using FileInfoItem = RecentFilesUi.RecentFilesList.RecentFileItem;

namespace Tests
{
    /// <summary>
    /// Shares the collection with StartTests; both rely on static ServiceManager settings and on
    /// the process's current directory, which NewSettingsFolder changes.
    /// </summary>
    [Collection("Shell")]
    public class StartPageTests
    {
        /// <summary>
        /// An Oracle project on db01 naming two schemas; the list shows such a project's schema as
        /// DgDatabaseNameMultipleSchemas rather than either name.
        /// </summary>
        private const string TwoSchemas = "<Provider>Oracle</Provider><ConnectionString>Data Source=db01;User Id=hr</ConnectionString>"
            + "<DatabaseName><Name>HR</Name><Name>SCOTT</Name></DatabaseName>";

        /// <summary>A .dgen project whose Settings hold the given elements.</summary>
        private static string Project(string folder, string name, string settings)
        {
            string path = Path.Combine(folder, name);
            // The settings text is pasted in unescaped, so callers pass ready-made XML, including
            // the duplicated or out-of-order elements the theories need.
            File.WriteAllText(path, "<DataGeneration><Settings>" + settings + "</Settings><Tables /></DataGeneration>");
            return path;
        }

        /// <summary>A fresh settings folder whose recent-files list holds these files, newest first.</summary>
        private static string RecentFiles(params Func<string, string>[] files)
        {
            // Each function gets the settings folder and returns one line of recent.txt, so it can
            // write the file there or name one that never exists, such as gone.dgen.
            string folder = ShellRunner.NewSettingsFolder();
            // Lines keep argument order, so the first argument becomes the newest entry; the
            // folder is returned so a test can add options.xml beside it.
            File.WriteAllLines(Path.Combine(folder, "recent.txt"), files.Select(f => f(folder)));
            return folder;
        }

        private static T Find<T>(Control root) where T : Control
        {
            // Direct children are checked first; otherwise the first child subtree, in Controls
            // order, that holds a match wins, and null comes back when there is none at any depth.
            return root.Controls.OfType<T>().FirstOrDefault() ?? root.Controls.Cast<Control>().Select(Find<T>).FirstOrDefault(c => c != null);
        }

        /// <summary>The start page's list, with the start page brought to the front.</summary>
        private static DataGeneratorFileInfoProvider StartPage(Form form)
        {
            // The start page sits in a TabPage whose parent is the TabControl; selecting that tab
            // and pumping messages brings the page to the front before its list is searched.
            var page = Find<StartPageControl>(form);
            ((TabControl)page.Parent.Parent).SelectedTab = (TabPage)page.Parent;
            Application.DoEvents();
            return Find<DataGeneratorFileInfoProvider>(page);
        }

        private static FileInfoItem[] Entries(RecentFilesList list)
        {
            // The cast throws InvalidCastException if the list ever holds another item type.
            return list.Items.Cast<FileInfoItem>().ToArray();
        }

        /// <summary>A left click at a point of the list, as the mouse gives it.</summary>
        private static void Click(ListBox list, int x, int y)
        {
            // OnMouseUp is protected, so it is reached by reflection; the call still dispatches
            // virtually, so the list's own override runs synchronously, with no real mouse
            // message.
            typeof(Control).GetMethod("OnMouseUp", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(list, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        /// <summary>A click on the file name of an item, which starts at x on the item's first line.</summary>
        private static void ClickName(ListBox list, int index, int x)
        {
            // Five pixels below the item's top falls on its first line; the x varies by list, 5 on
            // the start page and 60 in the list box.
            Click(list, x, list.GetItemRectangle(index).Y + 5);
        }

        /// <summary>The errors shown (and closed) while clicking the item.</summary>
        private static List<string> ErrorsOfClick(ListBox list, int index, int x)
        {
            var errors = new List<string>();
            // NewSettingsFolder turns message boxes off; they are turned on here so a failed open
            // shows a modal box for the timer to answer, and they stay on afterwards.
            ServiceManager.ShowMessageBoxes = true;
            // The click runs synchronously, and the modal box's own message loop lets the timer
            // tick while the box is open; disposing the timer stops further answers, and no box
            // means an empty list.
            using (ShellRunner.Answer(ShellRunner.ReadError(errors)))
                ClickName(list, index, x);
            return errors;
        }

        [Fact]
        public void StartPageListsRecentProjectsAndOpensOrDropsTheClickedOne()
        {
            // gone.dgen is never written and notes.txt is not a .dgen file, so only the two
            // projects are expected to show, in recent-list order.
            string first = null, second = null;
            RecentFiles(f => first = Project(f, "orders.dgen", TwoSchemas),
                f => second = Project(f, "billing.dgen", TwoSchemas.Replace("Data Source=db01", "Server=db02;Port=1522")),
                f => Path.Combine(f, "gone.dgen"),
                f => Project(f, "notes.txt", TwoSchemas));
            // Both servers hold HR and SCOTT so each project can be opened.
            ShellRunner.CreateServer("db01", "HR", "SCOTT");
            ShellRunner.CreateServer("db02", "HR", "SCOTT");

            ShellRunner.Run(shell =>
            {
                var list = StartPage(shell.MainForm);
                Assert.Equal(new[] { "orders.dgen", "billing.dgen" }, Entries(list).Select(e => e.GetFileName()));
                // Index 1 is billing.dgen, whose Server plus Port gives the target "db02:1522",
                // and whose last write time is compared as ToString renders it.
                FileInfoItem entry = Entries(list)[1];
                Assert.Equal(Path.GetDirectoryName(second), entry.GetDirectory());
                Assert.Equal(File.GetLastWriteTime(second).ToString(), entry.GetLastModifiedText());
                Assert.Equal("db02:1522", entry.GetTargetName());
                Assert.Equal(DataGeneratorSR.DgDatabaseNameMultipleSchemas, entry.GetTargetSchema());

                // The last project was opened at start; a click on another one opens it too.
                Assert.NotNull(ServiceManager.Documents.FindDocument(first));
                ClickName(list, 1, 5);
                Assert.NotNull(ServiceManager.Documents.FindDocument(second));

                // Opening billing.dgen put it first in the recent list, which the page follows.
                Assert.Equal(new[] { "billing.dgen", "orders.dgen" }, Entries(list).Select(e => e.GetFileName()));

                // A project that vanished since the list was filled is reported and removed.
                File.Delete(first);
                ((Document)ServiceManager.Documents.FindDocument(first)).Modified = true;
                // After the reorder, index 1 is orders.dgen, now deleted but still open and marked
                // modified; the click shows exactly one InvalidRecentFile message naming its path.
                Assert.Equal(string.Format(SR.InvalidRecentFile, first), ErrorsOfClick(list, 1, 5).Single());
                Assert.Equal(new[] { "billing.dgen" }, Entries(list).Select(e => e.GetFileName()));

                // With no project left, the placeholder shows and is not clickable.
                File.Delete(second);
                // Fill rebuilds from the recent list; with both files gone, only the placeholder
                // remains, of kind Empty, and clicking it shows no error.
                list.Fill();
                Assert.Equal(StorageKind.Empty, Entries(list).Single().GetTargetKind());
                Assert.Equal(StudioSR.RecentFilesControl_NoRecentProjects, Entries(list).Single().GetFileName());
                Assert.Empty(ErrorsOfClick(list, 0, 5));
            });
        }

        /// <summary>
        /// The server is the Data Source, or Host and Port joined by a colon; a Port with no host
        /// gives null. The second row expects HR although its first Name is empty, a missing
        /// DatabaseName gives a null schema, and element order or a repeated Provider leaves the
        /// server unchanged.
        /// </summary>
        [Theory]
        [InlineData("<Provider>Oracle</Provider><ConnectionString>Data Source=db01;User Id=hr</ConnectionString><DatabaseName><Name>HR</Name></DatabaseName>", "db01", "HR")]
        [InlineData("<Provider>Oracle</Provider><ConnectionString>Host=db03;Port=1521;User Id=hr</ConnectionString><DatabaseName><Name /><Name>HR</Name></DatabaseName>", "db03:1521", "HR")]
        [InlineData("<Provider>Oracle</Provider><ConnectionString>Port=1521;User Id=hr</ConnectionString><DatabaseName><Name>HR</Name></DatabaseName>", null, "HR")]
        [InlineData("<ConnectionString>Data Source=db01</ConnectionString><Provider>Oracle</Provider>", "db01", null)]
        [InlineData("<Provider>Oracle</Provider><ConnectionString>Data Source=db01</ConnectionString><Provider>Oracle</Provider>", "db01", null)]
        public void ServerIsHostWithPortAndSchemaIsTheFirstName(string settings, string server, string schema)
        {
            RecentFiles(f => Project(f, "a.dgen", settings));
            ShellRunner.Run(shell =>
            {
                // No server is created; the entry is built from the file alone and found anywhere
                // under the main form, without bringing the start page forward.
                FileInfoItem entry = Entries(Find<DataGeneratorFileInfoProvider>(shell.MainForm)).Single();
                Assert.Equal(server, entry.GetTargetName());
                Assert.Equal(schema, entry.GetTargetSchema());
            });
        }

        /// <summary>
        /// The expected source name is the file name without extension, "hr" from hr.snap or
        /// hr.dproj, with no schema; a connection with a port but no host gives a null source name
        /// and the schema HR.
        /// </summary>
        [Theory]
        [InlineData("<Source><ConnectionString>Port=1521;User Id=hr</ConnectionString><Schema>HR</Schema></Source>", null, "HR")]
        [InlineData("<Source Type=\"Snapshot\"><Path>hr.snap</Path></Source>", "hr", null)]
        [InlineData("<Source Type=\"Project\"><Path>hr.dproj</Path></Source>", "hr", null)]
        public void ComparisonDocumentWithoutHostOrSnapshotReaderIsListedAndPainted(string source, string name, string schema)
        {
            // With no arguments, recent.txt is written empty and only the folder is used.
            string path = Path.Combine(RecentFiles(), "a.scomp");
            // Written relative to the current directory, which NewSettingsFolder set to the same
            // folder as a.scomp; hr.dproj is never written.
            File.WriteAllText("hr.snap", "");
            File.WriteAllText(path, "<CompareDocument><Properties><DatabaseProvider>Oracle</DatabaseProvider></Properties>" + source
                + "<Target><ConnectionString>Data Source=db01</ConnectionString><Schema>HR</Schema></Target></CompareDocument>");
            ShellRunner.Run(shell =>
            {
                // The item is loaded straight from the file, with null as the first argument,
                // apart from any list.
                FileInfoItem entry = FileInfoItem.Load(null, path);
                Assert.Equal(new[] { name, schema, "db01" }, new[] { entry.GetSourceName(), entry.GetSourceSchema(), entry.GetTargetName() });
                // A separate list is built and disposed here, so the painting below does not touch
                // the start page.
                using (var list = new RecentFilesList(ServiceManager.GetContainer(Guid.Empty), null))
                using (var bitmap = new Bitmap(400, 200))
                using (Graphics g = Graphics.FromImage(bitmap))
                {
                    list.Items.Add(entry);
                    // PaintItem is not public and is invoked by reflection with the whole 400 by
                    // 200 bitmap, index 0 and no draw state; any exception it throws reaches Run
                    // and fails the test.
                    typeof(RecentFilesList).GetMethod("PaintItem", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(list,
                        new object[] { new DevExpress.XtraEditors.ListBoxDrawItemEventArgs(g, new Rectangle(0, 0, 400, 200), entry, 0, DrawItemState.None) });
                }
            });
        }

        /// <summary>
        /// A missing provider, an empty connection string, or an unknown provider name still yields
        /// one listed entry, but its target kind is Empty.
        /// </summary>
        [Theory]
        [InlineData("<ConnectionString>Data Source=db01</ConnectionString>")]
        [InlineData("<Provider>Oracle</Provider><ConnectionString></ConnectionString>")]
        [InlineData("<Provider>NoSuchServer</Provider><ConnectionString>Data Source=db01</ConnectionString>")]
        public void ProjectWithoutProviderOrConnectionIsLeftOut(string settings)
        {
            RecentFiles(f => Project(f, "a.dgen", settings));
            ShellRunner.Run(shell =>
            {
                FileInfoItem entry = Entries(Find<DataGeneratorFileInfoProvider>(shell.MainForm)).Single();
                Assert.Equal(StorageKind.Empty, entry.GetTargetKind());
            });
        }

        [Fact]
        public void MalformedProjectIsListedByPathAndDate()
        {
            string path = null;
            RecentFiles(f =>
            {
                path = Path.Combine(f, "broken.dgen");
                // The file stops in the middle of an element, so it is not well-formed XML, yet
                // the entry keeps its name, path and date and has no target name.
                File.WriteAllText(path, "<DataGeneration><Settings><Provider>Oracle</Provider><ConnectionString>Data Source=db01</Conn");
                return path;
            });
            ShellRunner.Run(shell =>
            {
                FileInfoItem entry = Entries(Find<DataGeneratorFileInfoProvider>(shell.MainForm)).Single();
                Assert.Equal("broken.dgen", entry.GetFileName());
                Assert.Equal(path, entry.GetFilePath());
                Assert.Equal(File.GetLastWriteTime(path).ToString(), entry.GetLastModifiedText());
                Assert.Null(entry.GetTargetName());
            });
        }

        [Fact]
        public void StartPageFollowsTheRecentListAndMruItemsCount()
        {
            string folder = RecentFiles(f => Project(f, "a.dgen", TwoSchemas), f => Project(f, "b.dgen", TwoSchemas));
            // A saved MruItemsCount of 1 limits the page to the newest entry, a.dgen.
            File.WriteAllText(Path.Combine(folder, "options.xml"),
                "<Options><Group Id=\"Shell\"><Option Name=\"MruItemsCount\">1</Option></Group></Options>");
            ShellRunner.Run(shell =>
            {
                var list = StartPage(shell.MainForm);
                Assert.Equal(new[] { "a.dgen" }, Entries(list).Select(e => e.GetFileName()));

                // Finishing the edit with true changes the limit to 5 while the shell runs; the
                // page shows both entries without a Fill call.
                ServiceManager.Options.StartEditGroup("Shell").SetValue("MruItemsCount", 5);
                ServiceManager.Options.FinishEditGroup("Shell", true);
                Assert.Equal(new[] { "a.dgen", "b.dgen" }, Entries(list).Select(e => e.GetFileName()));

                string added = Project(folder, "c.dgen", TwoSchemas);
                // Adding a recent file through the services puts it first on the page, again
                // without Fill.
                ServiceManager.Services.AddRecentFile(added);
                Assert.Equal("c.dgen", Entries(list).First().GetFileName());
            });
        }

        [Fact]
        public void RecentFilesListBoxListsFilesThroughItsLookupAndOpensTheClickedOne()
        {
            string first = null, second = null;
            // gone.dgen sits between the two projects and is expected to be left out of the box's
            // items.
            RecentFiles(f => first = Project(f, "a.dgen", TwoSchemas), f => Path.Combine(f, "gone.dgen"), f => second = Project(f, "b.dgen", TwoSchemas));
            ShellRunner.CreateServer("db01", "HR", "SCOTT");
            ShellRunner.Run(shell =>
            {
                // A different list class, docked over the main form and brought to the front so it
                // takes the clicks.
                var box = new RecentFilesListBox { Dock = DockStyle.Fill };
                box.SetSettings(new Styling.ListBoxTheme());
                shell.MainForm.Controls.Add(box);
                box.BringToFront();
                box.Fill();
                // Refresh paints synchronously, so the drawing code runs on the filled items.
                box.Refresh();
                var items = box.Items.Cast<Model.RecentFileItem>().ToArray();
                Assert.Equal(new[] { first, second }, items.Select(i => i.Path));
                Assert.Equal("b.dgen", items[1].Name);
                Assert.Equal(File.GetLastWriteTime(second), items[1].GetLastModified());

                // The box draws its names further right, so the click lands at x 60.
                ClickName(box, 1, 60);
                Assert.NotNull(ServiceManager.Documents.FindDocument(second));

                // Opening b.dgen put it first in the recent list, which the box follows.
                Assert.Equal(new[] { second, first }, box.Items.Cast<Model.RecentFileItem>().Select(i => i.Path));
                ((Document)ServiceManager.Documents.FindDocument(first)).Modified = true;
                File.Delete(first);
                // Index 1 is now a.dgen, deleted after being marked modified; the click reports it
                // once and removes it from the box.
                Assert.Equal(string.Format(SR.InvalidRecentFile, first), ErrorsOfClick(box, 1, 60).Single());
                Assert.Equal(new[] { second }, box.Items.Cast<Model.RecentFileItem>().Select(i => i.Path));

                File.Delete(second);
                box.Fill();
                // With no file left, Fill leaves one placeholder item.
                Assert.True(box.Items.Cast<Model.RecentFileItem>().Single().IsPlaceholder());
            });
        }
    }
}
