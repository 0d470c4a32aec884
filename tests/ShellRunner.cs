using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using App.ProductInfo;
using App.Shell;
using Devart.Shell;
using Devart.Shell.Studio;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>Starts the shell behind the licence check, the way Main builds it, in a fresh
    /// settings folder; the action runs once the main window shows, then the window closes.</summary>
    internal static class ShellRunner
    {
        public static string NewSettingsFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), "dg-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            ServiceManager.SettingsFolder = folder;
            ServiceManager.ShowMessageBoxes = false;
            // Projects name their server stand-in by a folder relative to this one.
            Environment.CurrentDirectory = folder;
            return folder;
        }

        /// <summary>A server stand-in in the current folder, holding these (empty) schemas.</summary>
        public static void CreateServer(string server, params string[] schemas)
        {
            Directory.CreateDirectory(server);
            using (var connection = new Devart.Data.Oracle.OracleConnection("Server=" + server + ";User Id=SYSTEM;Password=x"))
            {
                connection.Open();
                foreach (string schema in schemas)
                    new Devart.Data.Oracle.OracleCommand("CREATE USER " + schema + " IDENTIFIED BY x", connection).ExecuteNonQuery();
            }
        }

        public static StudioInitParameters CreateInitParameters()
        {
            StudioInitParameters initParameters = StudioShellBase.CreateInitParameters(new DataGeneratorProductInfo());
            initParameters.MainFormCaption = initParameters.ApplicationName;
            initParameters.SplashSettings.ImageResourceAssembly = typeof(DataGeneratorShell).Assembly;
            initParameters.SplashSettings.ImageResourceName = "Images.Splash.jpg";
            initParameters.DefaultLayoutResourceAssembly = typeof(DataGeneratorShell).Assembly;
            initParameters.DefaultLayoutResourceName = "DefaultLayout.xml";
            return initParameters;
        }

        /// <summary>A private field of a control, declared on its class or a base.</summary>
        internal static T Field<T>(object owner, string name)
        {
            for (Type type = owner.GetType(); ; type = type.BaseType)
            {
                FieldInfo field = type.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
                if (field != null) return (T)field.GetValue(owner);
            }
        }

        /// <summary>Answers the modal windows that open, in order, each by its step.</summary>
        internal static System.Windows.Forms.Timer Answer(params Func<Form, bool>[] steps)
        {
            int next = 0;
            var timer = new System.Windows.Forms.Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal);
                if (form != null && next < steps.Length && steps[next](form))
                    next++;
            };
            timer.Start();
            return timer;
        }

        /// <summary>A step that reads the error box that shows and closes it with OK, as a user does.</summary>
        internal static Func<Form, bool> ReadError(List<string> errors)
        {
            return form =>
            {
                errors.Add(Field<string>(form, "msgbox_text"));
                form.AcceptButton.PerformClick();
                return true;
            };
        }

        /// <summary>Types the text into a spin editor of the view, as keys do; the value it takes.</summary>
        internal static decimal Type(Control view, string editor, string text)
        {
            var box = (NumericUpDown)Field<DevExpress.XtraEditors.SpinEdit>(view, editor).Controls[0];
            box.Controls.OfType<TextBox>().Single().Text = text;
            return box.Value;
        }

        /// <summary>Pumps the message loop until the condition holds (10 s at most).</summary>
        internal static void Pump(Func<bool> until)
        {
            for (var watch = Stopwatch.StartNew(); !until() && watch.ElapsedMilliseconds < 10000; Thread.Sleep(10))
                Application.DoEvents();
            Assert.True(until());
        }

        public static void Run(Action<DataGeneratorShell> inspect)
        {
            Exception failure = null;
            using (var shell = new DataGeneratorShell(CreateInitParameters()))
            {
                EventHandler idle = null;
                idle = (s, e) =>
                {
                    Application.Idle -= idle;
                    try { inspect(shell); }
                    catch (Exception ex) { failure = ex; }
                    finally { shell.MainForm.Close(); }
                };
                Application.Idle += idle;
                shell.Start();
            }
            if (failure != null)
                throw new Xunit.Sdk.XunitException(failure.ToString());
        }
    }
}
