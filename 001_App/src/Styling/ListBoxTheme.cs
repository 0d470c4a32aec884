using System.Drawing;
using Devart.Shell;

namespace Styling
{
    /// <summary>Colors and fonts of the recent-files list box: those of the start page's list.</summary>
    internal class ListBoxTheme
    {
        private static readonly ListTheme Palette = new ListTheme();

        /// <summary>Font of the path and last-modified text.</summary>
        public Font PathFont = Palette.PathFont;
        /// <summary>Font of the file name.</summary>
        public Font TitleFont = Palette.TitleFont;
        /// <summary>Selection color.</summary>
        public Color SelectionColor = Palette.SelectionColor;
        /// <summary>Color the selection fades to at its bottom.</summary>
        public Color SelectionGradientColor = Palette.SelectionGradientColor;
        /// <summary>Color of the separator under an item.</summary>
        public Color SeparatorColor = Palette.SeparatorColor;
        /// <summary>Color of the file name.</summary>
        public Color TitleColor = Palette.TitleColor;
        /// <summary>Color of the path and last-modified text.</summary>
        public Color PathColor = Palette.PathColor;
        /// <summary>Color of the focus rectangle.</summary>
        public Color FocusColor = Palette.FocusColor;
    }
}
