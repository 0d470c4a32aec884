using System.Windows.Forms;
using Devart.Shell;

namespace Devart.SytaTor.Studio
{
    /// <summary>The start page tool window.</summary>
    public class StartPageControl : UserControl, IToolWindowControl
    {
        public StartPageControl()
        {
            Name = "StartPage";
        }
    }
}
