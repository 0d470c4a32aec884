/*
 * Starts the desktop application and defines its shell. Main builds the start-up parameters from a
 * new product-info object and sets the caption, splash image, text positions, default layout and
 * the features that are turned off. It runs a DataGeneratorShell only when the license check
 * passes, and it disposes the shell once Start returns. The shell adds its own option defaults,
 * start page, option-page alias and menu and toolbar entries. On start it reopens the first listed
 * recent generator file that still exists.
 */
using System;
using System.Drawing;
using System.IO;
using System.ServiceModel;
using System.Reflection;
using Devart.SytaTor;
using Devart.SytaTor.Studio;
using Devart.Shell.Common.Utils;
using Devart.Shell;
using Devart.Shell.Studio;
using App.ProductInfo;
using App.Shell;

namespace Devart.SytaTor.Studio
{
    public class Startup
    {
        /// <summary>
        /// Windows Forms requires a single-threaded apartment on the main thread.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                StudioInitParameters initParameters = StudioShellBase.CreateInitParameters(new DataGeneratorProductInfo());
                initParameters.MainFormCaption = initParameters.ApplicationName;
                initParameters.SplashSettings.ImageResourceAssembly = typeof(Startup).Assembly;
                initParameters.SplashSettings.ImageResourceName = "Images.Splash.jpg";

                // Large system fonts use their own set of splash text coordinates.
                if (WinUtils.SystemHasLargeFonts)
                {
                    initParameters.SplashSettings.LocalizationTextPosition = new PointF(260, 138);
                    initParameters.SplashSettings.VersionTextPosition = new PointF(260, 157);
                    initParameters.SplashSettings.MiscTextPosition = new PointF(298, 198);
                    initParameters.SplashSettings.BuildTypeTextPosition = new PointF(387, 128);
                }
                else
                {
                    initParameters.SplashSettings.LocalizationTextPosition = new PointF(286, 138);
                    initParameters.SplashSettings.VersionTextPosition = new PointF(286, 157);
                    initParameters.SplashSettings.MiscTextPosition = new PointF(293, 198);
                    initParameters.SplashSettings.BuildTypeTextPosition = new PointF(407, 128);
                }

                // Assigning the default restored layout resource
                initParameters.DefaultLayoutResourceAssembly = typeof(Startup).Assembly;
                initParameters.DefaultLayoutResourceName = "DefaultLayout.xml";

                // Disabling some features before initialization begins
                initParameters.Features.DocumentOutline = false;
                initParameters.Features.ProjectSupport = false;
                initParameters.Features.PropertyBrowser = false;
                initParameters.Features.SettingsManagment = false;
                initParameters.UI.MenuFileNew = false;

                // If the check fails, Main returns without creating a shell.
                if (LicenseValidator.Check(Assembly.GetCallingAssembly(), initParameters.ProductInfo))
                {
                    using (var shell = new DataGeneratorShell(initParameters))
                    {
                        shell.Start();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // A cancellation during start-up ends the program quietly; other exceptions are
                // not caught here.
                return;
            }
		}
    }

    /// <summary>
    /// Option defaults for this product: the update check on start-up is on, and the database
    /// selector is off.
    /// </summary>
    internal sealed class DataGenratorShellOptionGroup : SytaTorShellOptionGroup
    {
        public DataGenratorShellOptionGroup()
        {
            ChangeDefaultValue("CheckUpdatesOnStartup", true);
            ChangeDefaultValue("DbSelectorEnabled", false);
        }
    }
}

namespace App.Shell
{
    internal sealed class DataGeneratorShell : StudioShellBase
    {
        public DataGeneratorShell(StudioInitParameters initParameters) : base(initParameters)
        {
            // The flag is put in the shared globals as soon as the shell is built.
            ServiceManager.Globals["HideNavigationBarOptions"] = true;
        }

        protected override SytaTorShellOptionGroup CreateShellOptionGroup()
        {
            return new DataGenratorShellOptionGroup();
        }

        internal bool IsProductRegistered()
        {
            // Checks registration through the base shell, using the product info that the shell
            // was given.
            bool isReged = base.IsRegisteredProduct(base.ProductInfo as IProductInfo);
            return isReged;
        }

        public override IToolWindowControl CreateToolWindowControl(Guid toolWindowId)
        {
            // Only the start page is replaced; every other tool window comes from the base shell.
            if (toolWindowId == ShellToolWindows.StartPage)
            {
                return new StartPageControl();
            }
            return base.CreateToolWindowControl(toolWindowId);
        }

        public override IOptionPage CreateOptionPage(string optionPageId)
        {
            switch (optionPageId)
            {
                // This id is served by the base class's general document-categories page.
                case "EnvDocumentCategoriesOracle":
                    return base.CreateOptionPage("EnvDocumentCategories");			
                default:
                    return base.CreateOptionPage(optionPageId);
            }
        }

        public override void SetupUI()
        {
            // Base set-up runs first, and the registrations below then add to it.
            base.SetupUI();

            MenuRegistrar.RegisterOracleSQL();
            MenuRegistrar.RegisterOracleSchemaLocator();

            ICommandBarService commandBars = ServiceManager.CommandBars;
            // The generator command is placed in two spots: the file menu, and the standard
            // toolbar, where it starts a new group.
            commandBars.AddBarControl(CommandBarControlType.MenuBar, "DataGenerator", "DataGenerator", "CRFileMenu", 310, null);
            commandBars.AddBarControl(CommandBarControlType.MenuBar, "DataGenerator", "DataGenerator", "ToolbarStandard", 505, CommandBarItemFlags.BeginGroup);
            commandBars.AddBarControl(CommandBarControlType.MenuBar, "ExecuteScript", "Database", "CRDatabaseMenu", 3020, null);
        }

        internal static bool IsDataGeneratorFile(string filePath)
        {
            string extension = Path.GetExtension(filePath);
            // The comparison ignores case, so report.DGEN counts as a generator file.
            return extension.Equals(".dgen", StringComparison.OrdinalIgnoreCase);
        }

        protected override void LoadLastProject()
        {
            // Walks the recent-file list in its stored order and opens only the first entry that
            // exists on disk and has the generator extension. Missing files and other file types
            // are passed over, and a null or empty list opens nothing.
            var recentFiles = ServiceManager.Documents as IRecentFileProvider;
            if (recentFiles.RecentFiles != null)
            {
                foreach (string recentFilePath in recentFiles.RecentFiles)
                {
                    if (File.Exists(recentFilePath) && IsDataGeneratorFile(recentFilePath))
                    {
                        ServiceManager.UIShell.OpenEditor(recentFilePath, null, Guid.Empty, null, null, null, true);
                        return;
                    }
                }
            }
        }
    }
}
