using System;
using System.Drawing;
using Rendering;

namespace Views
{
    /// <summary>A list of recent files shown on the start page.</summary>
    internal interface IRecentFilesView
    {
        /// <summary>Occurs when the size of the content changes.</summary>
        event EventHandler ContentResized;

        /// <summary>The smallest size that shows the content.</summary>
        Size MinimalSize { get; }

        /// <summary>Draws the background behind the items; none when null.</summary>
        IFrameStyle Frame { get; set; }

        /// <summary>Reloads the list from the shell's recent files.</summary>
        void Fill();
    }
}
