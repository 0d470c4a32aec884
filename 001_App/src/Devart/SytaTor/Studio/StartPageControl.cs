using System;
using System.Windows.Forms;
using App.ProjectPanel;
using Devart.Shell;

namespace Devart.SytaTor.Studio
{
    /// <summary>The start page tool window: the list of recent data generation projects.</summary>
    public class StartPageControl : UserControl, IToolWindowControl
    {
        public StartPageControl()
        {
            Name = "StartPage";
            var recentProjects = new DataGeneratorFileInfoProvider(ServiceManager.GetContainer(Guid.Empty), new ListTheme());
            recentProjects.Name = "RecentProjects";
            recentProjects.SetFileExtension(".dgen");
            recentProjects.Dock = DockStyle.Fill;
            Controls.Add(recentProjects);
            // Filled from the shell's recent files at once; later the list refreshes itself when
            // that list or the Shell option MruItemsCount changes.
            recentProjects.Fill();
        }
    }
}
