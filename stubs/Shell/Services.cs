// Stand-in for the studio shell's services (outside code): a plain host, not the real shell.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell.Studio;

namespace Devart.Shell
{
    public enum IdeType { Standalone, Integrated }

    public interface IShell
    {
        IdeType IdeType { get; }
        IFormatProvider LocaleInfo { get; }
    }

    public interface IRecentFileProvider
    {
        IEnumerable<string> RecentFiles { get; }
        event EventHandler ListChanged;
    }

    public interface IWindow
    {
        void Activate();
        object ActiveView { get; }
    }

    public interface IDocument
    {
        bool Modified { get; }
        string Moniker { get; }
        IWindow Window { get; }
    }

    public interface IDocumentWindow : IWindow
    {
        IDocument Document { get; }
    }

    public interface IDocumentService
    {
        IDocument FindDocument(string moniker);

        /// <summary>The open document goes by another moniker (its file after Save As).</summary>
        void RenameDocument(IDocument document, string moniker);
    }

    public interface IUIShell
    {
        IWindow OpenEditor(string path, object hierarchy, Guid editorId, object data, object caption, object view, bool activate);
    }

    public interface IMessageService
    {
        void ShowError(IWin32Window owner, string format, params object[] args);
    }

    public interface IWaitService
    {
        void Start();
        void Stop();
    }

    public interface IWindowService
    {
        event Action<IWindow> WindowCreated;
    }

    public class MessageException : Exception
    {
        public MessageException(string message) : base(message) { }
    }

    /// <summary>Makes the editor control of a document of one file extension.</summary>
    public delegate Control EditorFactory(IDocument document);

    /// <summary>The host's services, reached through ServiceManager.</summary>
    internal sealed class HostServices : IShell, IDocumentService, IRecentFileProvider, IUIShell, IMessageService, IWaitService, IWindowService
    {
        private readonly List<string> recentFiles = new List<string>();
        internal readonly List<Document> Opened = new List<Document>();

        public HostServices()
        {
            if (File.Exists(RecentFilesPath))
                recentFiles.AddRange(File.ReadAllLines(RecentFilesPath).Where(l => l.Length > 0));
        }

        internal static string RecentFilesPath { get { return Path.Combine(ServiceManager.SettingsFolder, "recent.txt"); } }

        public IdeType IdeType { get { return IdeType.Standalone; } }
        public IFormatProvider LocaleInfo { get { return CultureInfo.CurrentCulture; } }

        public IEnumerable<string> RecentFiles { get { return recentFiles.ToArray(); } }
        public event EventHandler ListChanged;

        /// <summary>Puts a file at the head of the recent-files list and saves the list.</summary>
        public void AddRecentFile(string path)
        {
            recentFiles.RemoveAll(p => string.Equals(p, path, StringComparison.OrdinalIgnoreCase));
            recentFiles.Insert(0, path);
            Directory.CreateDirectory(ServiceManager.SettingsFolder);
            File.WriteAllLines(RecentFilesPath, recentFiles);
            ListChanged?.Invoke(this, EventArgs.Empty);
        }

        public IDocument FindDocument(string moniker)
        {
            return Opened.FirstOrDefault(d => string.Equals(d.Moniker, moniker, StringComparison.OrdinalIgnoreCase));
        }

        public void RenameDocument(IDocument document, string moniker)
        {
            var opened = (Document)document;
            opened.Moniker = moniker;
            if (opened.Page != null)
                opened.Page.Text = Path.GetFileName(moniker);
        }

        public IWindow OpenEditor(string path, object hierarchy, Guid editorId, object data, object caption, object view, bool activate)
        {
            var document = (Document)FindDocument(path);
            if (document == null)
            {
                document = new Document(path);
                EditorFactory factory;
                ServiceManager.EditorFactories.TryGetValue(Path.GetExtension(path).ToLowerInvariant(), out factory);
                try
                {
                    document.View = factory != null ? factory(document) : new Label { Text = path };
                }
                catch (Exception e)
                {
                    // An editor that can't open its document is reported, as the shell does.
                    ShowError(null, "{0}", e.Message);
                    return null;
                }
                Opened.Add(document);
                ServiceManager.Host?.AddDocumentWindow(document);
                WindowCreated?.Invoke(document);
                if (File.Exists(path))
                    AddRecentFile(path);
            }
            if (activate)
                document.Activate();
            return document;
        }

        public void ShowError(IWin32Window owner, string format, params object[] args)
        {
            string text = args == null || args.Length == 0 ? format : string.Format(format, args);
            if (ServiceManager.ShowMessageBoxes)
                MessageBox.Show(owner, text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public void Start() { Cursor.Current = Cursors.WaitCursor; }
        public void Stop() { Cursor.Current = Cursors.Default; }

        public event Action<IWindow> WindowCreated;
    }

    /// <summary>An open document and its window (a tab of the main window).</summary>
    public sealed class Document : IDocument, IDocumentWindow
    {
        public Document(string moniker) { Moniker = moniker; }

        public bool Modified { get; set; }
        public string Moniker { get; internal set; }
        public IWindow Window { get { return this; } }
        IDocument IDocumentWindow.Document { get { return this; } }
        public Control View { get; internal set; }
        public object ActiveView { get { return View; } }
        public TabPage Page { get; internal set; }

        public void Activate()
        {
            if (Page != null && Page.Parent is TabControl tabs)
                tabs.SelectedTab = Page;
        }
    }

    /// <summary>The shell's static entry to its services.</summary>
    public static class ServiceManager
    {
        internal static HostServices Services;
        internal static StudioShellBase Host;
        internal static readonly Dictionary<string, EditorFactory> EditorFactories = new Dictionary<string, EditorFactory>();
        private static readonly Dictionary<Type, object> services = new Dictionary<Type, object>();
        private static readonly Dictionary<Guid, IIocContainer> containers = new Dictionary<Guid, IIocContainer>();
        internal static IocContainerBuilder GlobalBuilder;
        internal static readonly Dictionary<Guid, IocContainerBuilder> ProviderBuilders = new Dictionary<Guid, IocContainerBuilder>();
        private static string settingsFolder;

        static ServiceManager()
        {
            Reset();
        }

        /// <summary>Where the user's settings and the recent-files list are kept.</summary>
        public static string SettingsFolder
        {
            get { return settingsFolder ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DataGenerator"); }
            set { settingsFolder = value; }
        }

        /// <summary>False while no one sits at the screen (tests): errors are not shown.</summary>
        public static bool ShowMessageBoxes = true;

        public static Dictionary<string, object> Globals { get; } = new Dictionary<string, object>();
        public static ICommandBarService CommandBars { get { return Host?.CommandBarService; } }
        public static IDocumentService Documents { get { return Services; } }
        public static IUIShell UIShell { get { return Services; } }
        public static IShell Shell { get { return Services; } }
        public static IMessageService Messages { get { return Services; } }
        public static IWaitService Wait { get { return Services; } }
        public static IWindowService Windows { get { return Services; } }
        public static IOptionsService Options { get; internal set; }

        public static event Action<Guid, object> ServiceCreated;

        public static bool IsServiceLoaded(Type serviceType)
        {
            return serviceType.IsInstanceOfType(Services) || services.ContainsKey(serviceType);
        }

        public static T GetService<T>()
        {
            object service;
            if (services.TryGetValue(typeof(T), out service))
                return (T)service;
            return Services is T own ? own : default(T);
        }

        /// <summary>Puts a saved file at the head of the recent-files list.</summary>
        public static void AddRecentFile(string path)
        {
            Services.AddRecentFile(path);
        }

        /// <summary>Opens files of this extension in the editor the factory makes.</summary>
        public static void RegisterEditor(string extension, EditorFactory factory)
        {
            EditorFactories[extension.ToLowerInvariant()] = factory;
        }

        /// <summary>The container of a provider's module; the global one for Guid.Empty.</summary>
        public static IIocContainer GetContainer(Guid providerId)
        {
            IIocContainer container;
            if (!containers.TryGetValue(providerId, out container))
            {
                IocContainerBuilder builder;
                container = providerId != Guid.Empty && ProviderBuilders.TryGetValue(providerId, out builder)
                    ? builder.Build(GlobalBuilder)
                    : GlobalBuilder.Build();
                containers[providerId] = container;
            }
            return container;
        }

        public static void HandleException(object sender, Exception e)
        {
            Messages.ShowError(sender as IWin32Window, "{0}", e.Message);
        }

        /// <summary>Starts the services afresh for a new shell.</summary>
        internal static void Reset()
        {
            Services = new HostServices();
            Options = new OptionsService();
            Globals.Clear();
            services.Clear();
            containers.Clear();
            EditorFactories.Clear();
            GlobalBuilder = new IocContainerBuilder();
            ProviderBuilders.Clear();
            services[typeof(Devart.SytaTor.IDatabaseProviderService)] = new Devart.SytaTor.DatabaseProviderService();
            GlobalBuilder.RegisterSingletone<Devart.SytaTor.Compare.ComparisonService, Devart.SytaTor.Compare.IComparisonService>();
        }
    }
}
