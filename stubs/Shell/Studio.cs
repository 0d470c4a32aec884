// Stand-in for the studio shell's host (outside code): a plain main window with menus, a toolbar,
// a tab area for the start page and documents, and module loading. Not the real shell.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using Devart.Shell.Studio;
using Devart.SytaTor.Studio;

namespace Devart.Shell
{
    public enum ProductInfoString { ProductName, Version, Copyright, CompanyName }

    public enum BuildType { Release, Beta, Trial }

    public interface IProductInfo
    {
        string GetProductName();
        string GetString(ProductInfoString productInfoString);
    }

    public static partial class StringsRes
    {
        public static string DevartCopyrightFormat = "Copyright © 2000-{0} Devart. All rights reserved.";
    }

    /// <summary>The product's identity and addresses, as the product sets them.</summary>
    public abstract class ProductInfoBase : IProductInfo
    {
        public Guid ProductId { get; private set; }
        public Guid EditionId { get; private set; }
        public string Edition { get; private set; }
        public string RegistratorBaseUrl { get; private set; }
        public string OrderUrl { get; private set; }
        public string ForumUrl { get; private set; }
        public string FeedbackUrl { get; private set; }
        public string UpdateServiceProductKey { get; private set; }
        public string SupportUrl { get; private set; }
        public string BlogUrl { get; private set; }
        public string HelpTopicsBasePageUrl { get; private set; }
        public string HelpPageIndexUrl { get; private set; }
        public string RegisteredClientDataBaseProductUrl { get; private set; }
        public string LockedFeaturesRestrictionMessage { get; private set; }
        public string CommercialHelpKeyBaseUrl { get; private set; }
        public string PrivacyPolicyUrl { get; set; }
        public BuildType BuildType { get { return BuildType.Release; } }
        public Version Version { get { return GetType().Assembly.GetName().Version; } }

        protected void DeprecatedSetMajorMinor(Guid productId, Guid editionId, string edition)
        {
            ProductId = productId; EditionId = editionId; Edition = edition;
        }
        protected void SetRegistratorBaseUrl(string url) { RegistratorBaseUrl = url; }
        protected void SetOrderURL(string url) { OrderUrl = url; }
        protected void SetForumUrl(string url) { ForumUrl = url; }
        protected void SetFeedbackUrl(string url) { FeedbackUrl = url; }
        protected void SetUpdateServiceProductKey(string key) { UpdateServiceProductKey = key; }
        protected void SetSupportUrl(string url) { SupportUrl = url; }
        protected void SetBlogUrl(string url) { BlogUrl = url; }
        protected void SetHelpTopicsBasePageUrl(string url) { HelpTopicsBasePageUrl = url; }
        protected void SetHelpPageIndexUrl(string url) { HelpPageIndexUrl = url; }
        protected void SetRegisteredClientDataBaseProductUrl(string url) { RegisteredClientDataBaseProductUrl = url; }
        protected void SetLockedFeaturesRestrictionMessage(string message) { LockedFeaturesRestrictionMessage = message; }
        protected void SetCommercialHelpKeyBaseUrl(string url) { CommercialHelpKeyBaseUrl = url; }

        public static string GetLocalizedUrlPart(bool withSlash)
        {
            return string.Empty;
        }

        public static string GetBuildTypeSuffix(BuildType buildType, bool withSpace)
        {
            return buildType == BuildType.Release ? string.Empty : (withSpace ? " " : ".") + buildType;
        }

        /// <summary>The product name the product's assembly declares.</summary>
        public string GetProductName()
        {
            var attribute = GetType().Assembly.GetCustomAttribute<AssemblyProductAttribute>();
            return attribute != null ? attribute.Product : GetType().Assembly.GetName().Name;
        }

        public virtual string GetString(ProductInfoString productInfoString)
        {
            switch (productInfoString)
            {
                case ProductInfoString.ProductName: return GetProductName();
                case ProductInfoString.Version: return Version.ToString();
                case ProductInfoString.Copyright: return string.Format(StringsRes.DevartCopyrightFormat, DateTime.Now.Year);
                default: return "Devart";
            }
        }
    }

    /// <summary>The licence check. No key exists for this build, so it always refuses.</summary>
    public static class LicenseValidator
    {
        public static bool Check(Assembly callingAssembly, IProductInfo productInfo)
        {
            Console.WriteLine("{0} is not licensed.", productInfo.GetProductName());
            return false;
        }
    }

    public enum CommandBarControlType { MenuBar, Button, Popup }

    [Flags]
    public enum CommandBarItemFlags { None = 0, BeginGroup = 1 }

    public interface ICommandBarService
    {
        void AddBarControl(CommandBarControlType type, string name, string caption, string parentName, int position, CommandBarItemFlags? flags);
        /// <summary>Runs the action when any item of this command name is clicked.</summary>
        void RegisterCommand(string name, Action action);
    }

    public interface IToolWindowControl { }

    public static class ShellToolWindows
    {
        public static readonly Guid StartPage = new Guid("5F6C2E3A-3E1B-4C59-9B0B-6F0A1E2D3C4B");
    }

    /// <summary>An option page of the shell, known by its id.</summary>
    public class OptionPage : UserControl, IOptionPage
    {
        public OptionPage(string id) { Id = id; Name = id; }
        public string Id { get; }
    }

    /// <summary>A module the shell attaches at start.</summary>
    public interface IModule
    {
        void Attach();
    }

    /// <summary>A module that owns the IoC container of a database provider.</summary>
    public interface IProviderModule : IModule
    {
        Guid Provider { get; }
    }
}

namespace Devart.Shell.Common.Utils
{
    public static class WinUtils
    {
        public static bool SystemHasLargeFonts
        {
            get
            {
                // With no display (a console start) the fonts count as normal.
                try
                {
                    using (var g = Graphics.FromHwnd(IntPtr.Zero))
                        return g.DpiX > 96;
                }
                catch (NotSupportedException)
                {
                    return false;
                }
            }
        }
    }
}

namespace Devart.SytaTor.Studio
{
    public static class MenuRegistrar
    {
        public static void RegisterOracleSQL()
        {
            var bars = Devart.Shell.ServiceManager.CommandBars;
            bars.AddBarControl(Devart.Shell.CommandBarControlType.Popup, "CROracleSQLMenu", "SQL", null, 400, null);
            bars.AddBarControl(Devart.Shell.CommandBarControlType.MenuBar, "NewSql", "New SQL", "CROracleSQLMenu", 10, null);
        }

        public static void RegisterOracleSchemaLocator()
        {
            Devart.Shell.ServiceManager.CommandBars.AddBarControl(Devart.Shell.CommandBarControlType.MenuBar, "SchemaLocator", "Schema Locator", "CRViewMenu", 100, null);
        }
    }
}

namespace Devart.Shell.Studio
{
    public class SplashSettings
    {
        public Assembly ImageResourceAssembly { get; set; }
        public string ImageResourceName { get; set; }
        public PointF LocalizationTextPosition { get; set; }
        public PointF VersionTextPosition { get; set; }
        public PointF MiscTextPosition { get; set; }
        public PointF BuildTypeTextPosition { get; set; }
    }

    public class ShellFeatures
    {
        public bool DocumentOutline { get; set; } = true;
        public bool ProjectSupport { get; set; } = true;
        public bool PropertyBrowser { get; set; } = true;
        public bool SettingsManagment { get; set; } = true;
    }

    public class ShellUI
    {
        public bool MenuFileNew { get; set; } = true;
    }

    public class StudioInitParameters
    {
        public StudioInitParameters(IProductInfo productInfo)
        {
            ProductInfo = productInfo;
            ApplicationName = productInfo.GetProductName();
        }

        public IProductInfo ProductInfo { get; }
        public string ApplicationName { get; }
        public string MainFormCaption { get; set; }
        public SplashSettings SplashSettings { get; } = new SplashSettings();
        public Assembly DefaultLayoutResourceAssembly { get; set; }
        public string DefaultLayoutResourceName { get; set; }
        public ShellFeatures Features { get; } = new ShellFeatures();
        public ShellUI UI { get; } = new ShellUI();
    }

    /// <summary>The host: loads modules, builds the main window and runs it.</summary>
    public class StudioShellBase : IDisposable
    {
        private readonly StudioInitParameters parameters;
        private readonly CommandBars commandBars = new CommandBars();
        private TabControl tabs;

        public static StudioInitParameters CreateInitParameters(IProductInfo productInfo)
        {
            return new StudioInitParameters(productInfo);
        }

        protected StudioShellBase(StudioInitParameters initParameters)
        {
            parameters = initParameters;
            ServiceManager.Reset();
            ServiceManager.Host = this;
        }

        public object ProductInfo { get { return parameters.ProductInfo; } }
        public Form MainForm { get; private set; }
        internal ICommandBarService CommandBarService { get { return commandBars; } }

        protected bool IsRegisteredProduct(IProductInfo productInfo)
        {
            return false;
        }

        protected virtual SytaTorShellOptionGroup CreateShellOptionGroup()
        {
            return new SytaTorShellOptionGroup();
        }

        public virtual IToolWindowControl CreateToolWindowControl(Guid toolWindowId)
        {
            return null;
        }

        public virtual IOptionPage CreateOptionPage(string optionPageId)
        {
            return new OptionPage(optionPageId);
        }

        /// <summary>The standard menus and toolbar.</summary>
        public virtual void SetupUI()
        {
            commandBars.AddBarControl(CommandBarControlType.Popup, "CRFileMenu", "&File", null, 100, null);
            commandBars.AddBarControl(CommandBarControlType.Popup, "CRViewMenu", "&View", null, 200, null);
            commandBars.AddBarControl(CommandBarControlType.Popup, "CRDatabaseMenu", "&Database", null, 300, null);
            commandBars.AddBarControl(CommandBarControlType.MenuBar, "Exit", "E&xit", "CRFileMenu", 1000, CommandBarItemFlags.BeginGroup);
            commandBars.RegisterCommand("Exit", () => MainForm.Close());
        }

        protected virtual void LoadLastProject()
        {
        }

        /// <summary>Loads the modules, opens the main window and runs it until it closes.</summary>
        public void Start()
        {
            var splash = ShowSplash();
            ((OptionsService)ServiceManager.Options).Add(CreateShellOptionGroup());
            LoadModules();

            MainForm = new Form { Text = parameters.MainFormCaption ?? parameters.ApplicationName, Size = new Size(1024, 720), StartPosition = FormStartPosition.CenterScreen };
            tabs = new TabControl { Dock = DockStyle.Fill, Name = "DocumentTabs" };
            MainForm.Controls.Add(tabs);
            MainForm.Controls.Add(commandBars.Toolbar);
            MainForm.Controls.Add(commandBars.Menu);
            MainForm.MainMenuStrip = commandBars.Menu;
            SetupUI();

            if (LayoutShows("StartPage"))
            {
                var startPage = CreateToolWindowControl(ShellToolWindows.StartPage) as Control;
                if (startPage != null)
                {
                    var page = new TabPage("Start Page") { Name = "StartPage" };
                    startPage.Dock = DockStyle.Fill;
                    page.Controls.Add(startPage);
                    tabs.TabPages.Add(page);
                }
            }
            splash?.Close();
            LoadLastProject();
            Application.Run(MainForm);
        }

        internal void AddDocumentWindow(Document document)
        {
            if (tabs == null)
                return;
            var page = new TabPage(Path.GetFileName(document.Moniker)) { Name = document.Moniker };
            document.View.Dock = DockStyle.Fill;
            page.Controls.Add(document.View);
            tabs.TabPages.Add(page);
            document.Page = page;
        }

        private Form ShowSplash()
        {
            var assembly = parameters.SplashSettings.ImageResourceAssembly;
            var stream = assembly?.GetManifestResourceStream(parameters.SplashSettings.ImageResourceName);
            if (stream == null)
                return null;
            var image = Image.FromStream(stream);
            var splash = new Form { FormBorderStyle = FormBorderStyle.None, StartPosition = FormStartPosition.CenterScreen, ClientSize = image.Size, BackgroundImage = image, ShowInTaskbar = false };
            splash.Show();
            Application.DoEvents();
            return splash;
        }

        private bool LayoutShows(string windowId)
        {
            var stream = parameters.DefaultLayoutResourceAssembly?.GetManifestResourceStream(parameters.DefaultLayoutResourceName);
            if (stream == null)
                return true;
            return XDocument.Load(stream).Descendants("Window").Any(w => (string)w.Attribute("Id") == windowId && (string)w.Attribute("Visible") != "false");
        }

        /// <summary>Runs the IoC registrations and attaches the modules of the program's folder.</summary>
        private void LoadModules()
        {
            var modules = new List<IModule>();
            foreach (var assembly in ProgramAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                var concrete = types.Where(t => t.IsClass && !t.IsAbstract && t.GetConstructor(Type.EmptyTypes) != null).ToList();
                var own = concrete.Where(t => typeof(IModule).IsAssignableFrom(t)).Select(t => (IModule)Activator.CreateInstance(t)).ToList();
                var provider = own.OfType<IProviderModule>().Select(m => m.Provider).FirstOrDefault();
                IocContainerBuilder builder = ServiceManager.GlobalBuilder;
                if (provider != Guid.Empty && !ServiceManager.ProviderBuilders.TryGetValue(provider, out builder))
                    ServiceManager.ProviderBuilders[provider] = builder = new IocContainerBuilder();
                foreach (var type in concrete.Where(t => typeof(IIocModuleRegistration).IsAssignableFrom(t)))
                    ((IIocModuleRegistration)Activator.CreateInstance(type)).Register(builder);
                modules.AddRange(own);
            }
            foreach (var module in modules)
            {
                if (module is IOptionProvider optionProvider)
                    ((OptionsService)ServiceManager.Options).Providers.Add(optionProvider);
                module.Attach();
            }
        }

        private static IEnumerable<Assembly> ProgramAssemblies()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;
            foreach (string file in Directory.GetFiles(folder, "*.dll").Concat(Directory.GetFiles(folder, "*.exe")).OrderBy(f => f))
            {
                Assembly assembly;
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    assembly = Assembly.Load(name);
                    if (!assembly.GetReferencedAssemblies().Any(r => r.Name == "Stubs"))
                        continue;
                }
                catch (Exception)
                {
                    continue;
                }
                yield return assembly;
            }
        }

        public void Dispose()
        {
            MainForm?.Dispose();
            if (ServiceManager.Host == this)
                ServiceManager.Host = null;
        }
    }

    /// <summary>The main menu and standard toolbar; items are found by name.</summary>
    internal sealed class CommandBars : ICommandBarService
    {
        public readonly MenuStrip Menu = new MenuStrip { Name = "MainMenu" };
        public readonly ToolStrip Toolbar = new ToolStrip { Name = "ToolbarStandard" };
        private readonly Dictionary<string, Action> commands = new Dictionary<string, Action>();

        public void RegisterCommand(string name, Action action)
        {
            commands[name] = action;
        }

        private ToolStripItemCollection FindParent(string parentName)
        {
            if (parentName == null)
                return Menu.Items;
            if (parentName == Toolbar.Name)
                return Toolbar.Items;
            var found = Menu.Items.Find(parentName, true).OfType<ToolStripMenuItem>().FirstOrDefault();
            return found?.DropDownItems;
        }

        public void AddBarControl(CommandBarControlType type, string name, string caption, string parentName, int position, CommandBarItemFlags? flags)
        {
            var items = FindParent(parentName);
            if (items == null)
                throw new ArgumentException("No command bar " + parentName, nameof(parentName));
            ToolStripItem item = items == Toolbar.Items
                ? new ToolStripButton(caption) { DisplayStyle = ToolStripItemDisplayStyle.Text }
                : new ToolStripMenuItem(caption);
            item.Name = name;
            item.Tag = position;
            item.Click += (s, e) => { Action action; if (commands.TryGetValue(name, out action)) action(); };
            int index = items.Cast<ToolStripItem>().TakeWhile(i => (i.Tag as int? ?? 0) <= position).Count();
            items.Insert(index, item);
            if (flags.HasValue && (flags.Value & CommandBarItemFlags.BeginGroup) != 0)
                items.Insert(index, new ToolStripSeparator { Tag = position });
        }
    }
}
