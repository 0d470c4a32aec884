using System.Drawing;
using Devart.Shell;

namespace Styling
{
    /// <summary>Colors and fonts of the recent-files list box: those of the start page's list.</summary>
    internal class ListBoxTheme
    {
        private static readonly ListTheme Palette = new ListTheme();

        /// <summary>Font of the path and last-modified text.</summary>
        public Font mrThqHoaT9 = Palette.PathFont;
        /// <summary>Font of the file name.</summary>
        public Font zk1hr43N49 = Palette.TitleFont;
        /// <summary>Selection color.</summary>
        public Color xCvhu62Ne2 = Palette.SelectionColor;
        /// <summary>Color the selection fades to at its bottom.</summary>
        public Color su9hWLK8Ue = Palette.SelectionGradientColor;
        /// <summary>Color of the separator under an item.</summary>
        public Color C0xhsVYX9O = Palette.SeparatorColor;
        /// <summary>Color of the file name.</summary>
        public Color IYmhGJWxwP = Palette.TitleColor;
        /// <summary>Color of the path and last-modified text.</summary>
        public Color r9OhhEvO2q = Palette.PathColor;
        /// <summary>Color of the focus rectangle.</summary>
        public Color Mmxh2aCUIj = Palette.FocusColor;
    }
}
