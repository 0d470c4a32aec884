using System.Drawing;

namespace Styling
{
    /// <summary>Colors and fonts of the recent-files list box.</summary>
    internal class ListBoxTheme
    {
        /// <summary>Font of the path and last-modified text.</summary>
        public Font mrThqHoaT9 = new Font(SystemFonts.DefaultFont.FontFamily, 8.25f);
        /// <summary>Font of the file name.</summary>
        public Font zk1hr43N49 = new Font(SystemFonts.DefaultFont.FontFamily, 11f, FontStyle.Bold);
        /// <summary>Selection color.</summary>
        public Color xCvhu62Ne2 = Color.FromArgb(232, 241, 252);
        /// <summary>Color the selection fades to at its bottom.</summary>
        public Color su9hWLK8Ue = Color.FromArgb(208, 225, 247);
        /// <summary>Color of the separator under an item.</summary>
        public Color C0xhsVYX9O = Color.FromArgb(200, 210, 225);
        /// <summary>Color of the file name.</summary>
        public Color IYmhGJWxwP = Color.FromArgb(21, 66, 139);
        /// <summary>Color of the path and last-modified text.</summary>
        public Color r9OhhEvO2q = Color.Gray;
        /// <summary>Color of the focus rectangle.</summary>
        public Color Mmxh2aCUIj = Color.FromArgb(79, 129, 189);
    }
}
