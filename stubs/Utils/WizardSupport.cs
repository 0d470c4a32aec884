// Stand-in for the shared studio engine's wizard helpers (outside code, Devart.SytaTor.Utils,
// Devart.Common and the studio's string classes): the refresh of a target's Oracle directories,
// the dialog that names a new one, help keywords and plain texts.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Devart.Common;
using Devart.SytaTor.DbObjects.Oracle;

namespace Devart.Common
{
    public class AsyncOperationEventArgs : EventArgs
    {
        public AsyncOperationEventArgs(Exception error) { Error = error; }

        /// <summary>Why the operation failed; null when it succeeded.</summary>
        public Exception Error { get; }
    }

    public static class UnsafeNativeMethods
    {
        /// <summary>Turns a screen point into the client point of the window (false for no window).</summary>
        public static bool ScreenToClient(IntPtr hWnd, ref Point pt)
        {
            Control control = Control.FromHandle(hWnd);
            if (control == null) return false;
            pt = control.PointToClient(pt);
            return true;
        }
    }
}

namespace Devart.SytaTor.Utils
{
    public static class DbHelpKeywords
    {
        public static string DataGenerationPropertiesConnectionPage = "DataGeneration.Properties.Connection";
        public static string DataGenerationPopulationOptionsPage = "DataGeneration.Population.Options";
    }

    public static class DbStringsRes
    {
        public static string RefreshDatabasesItem = "<Refresh>";
    }

    /// <summary>A named object of the server (here an Oracle directory).</summary>
    public class DatabaseInfo
    {
        private readonly string name;

        public DatabaseInfo(string name) { this.name = name; }

        public string GetName() { return name; }

        public override string ToString() { return name; }
    }

    /// <summary>
    /// Reads the Oracle directories of a connection on a worker thread and raises
    /// <see cref="Done"/> on the thread that started it; a failed read gives no directories.
    /// </summary>
    public class DatabaseRefreshOperation
    {
        private readonly IDataConnectionSupport connectionSupport;
        private IList<DatabaseInfo> databases = new DatabaseInfo[0];

        public DatabaseRefreshOperation(IDataConnectionSupport connectionSupport)
        {
            Guard.ArgumentNotNull(connectionSupport, "connectionSupport");
            this.connectionSupport = connectionSupport;
        }

        public event EventHandler<AsyncOperationEventArgs> Done;

        public bool IsDone { get; private set; }

        public IList<DatabaseInfo> GetDatabases() { return databases; }

        /// <summary>Starts the read; with <paramref name="wait"/> it runs on this thread.</summary>
        public void Start(bool wait)
        {
            SynchronizationContext context = SynchronizationContext.Current;
            if (wait || context == null)
            {
                Finish(Read());
                return;
            }
            Task.Run(() => Read()).ContinueWith(t => context.Post(s => Finish(t.Result), null));
        }

        private Exception Read()
        {
            try
            {
                var oracle = connectionSupport as OracleConnectionSupport;
                string[] names = oracle != null ? oracle.GetDirectoryNames() : new string[0];
                databases = names.Select(n => new DatabaseInfo(n)).ToList();
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }

        private void Finish(Exception error)
        {
            IsDone = true;
            Done?.Invoke(this, new AsyncOperationEventArgs(error));
        }
    }

    /// <summary>Lays out a fixed dialog of two labelled fields with OK and Cancel.</summary>
    internal static class TwoFieldDialog
    {
        public static void LayOut(Form dialog, string title, Size clientSize, string firstLabel, Control first, string secondLabel, Control second)
        {
            dialog.Text = title;
            dialog.FormBorderStyle = FormBorderStyle.FixedDialog;
            dialog.StartPosition = FormStartPosition.CenterParent;
            dialog.MinimizeBox = dialog.MaximizeBox = false;
            dialog.ClientSize = clientSize;
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle());
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            buttons.Controls.AddRange(new Control[] { cancel, ok });
            layout.Controls.Add(new Label { Text = firstLabel, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            layout.Controls.Add(first, 1, 0);
            layout.Controls.Add(new Label { Text = secondLabel, AutoSize = true, Anchor = AnchorStyles.Left }, 0, 1);
            layout.Controls.Add(second, 1, 1);
            layout.Controls.Add(buttons, 1, 2);
            dialog.Controls.Add(layout);
            dialog.AcceptButton = ok;
            dialog.CancelButton = cancel;
        }
    }

    /// <summary>Asks for the name and the server path of a new Oracle directory.</summary>
    public class DirectoryCreationDialog : Form
    {
        private readonly TextBox name = new TextBox { Dock = DockStyle.Fill };
        private readonly TextBox path = new TextBox { Dock = DockStyle.Fill };

        public DirectoryCreationDialog()
        {
            TwoFieldDialog.LayOut(this, "New Directory", new Size(380, 104), "&Name:", name, "&Path on the server:", path);
        }

        public string GetDirectoryName() { return name.Text.Trim(); }

        public string GetDirectoryPath() { return path.Text.Trim(); }
    }
}

namespace Devart.SytaTor.Compare
{
    public static class CompareRes
    {
        public static string DatabaseSynchronizationOptionsPage_lbOptionDescription_Text = "Move the mouse cursor to the option to obtain its detailed description.";
    }
}

namespace Devart.Shell
{
    public static class CommonServicesSR
    {
        public static string PleaseWait = "Please wait...";
    }

    public static partial class GlossaryRes
    {
        public static string Schemas = "Schemas";
    }
}
