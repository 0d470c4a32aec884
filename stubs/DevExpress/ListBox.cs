// Stand-in for DevExpress list box controls (outside code): BaseListBoxControl/ListBoxControl on a
// Windows Forms ListBox, with the DevExpress border styles and owner-draw item event.
using System;
using System.Drawing;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum BorderStyles { Default, NoBorder, Simple, Flat, HotFlat, UltraFlat, Style3D, Office2003 }
}

namespace DevExpress.XtraEditors
{
    /// <summary>Data of one item to draw.</summary>
    public class ListBoxDrawItemEventArgs : EventArgs
    {
        public ListBoxDrawItemEventArgs(Graphics graphics, Rectangle bounds, object item, int index, DrawItemState state)
        {
            Graphics = graphics;
            Bounds = bounds;
            Item = item;
            Index = index;
            State = state;
        }

        public Graphics Graphics { get; }
        public Rectangle Bounds { get; }
        public object Item { get; }
        public int Index { get; }
        public DrawItemState State { get; }
        public bool Handled { get; set; }
    }

    public delegate void ListBoxDrawItemEventHandler(object sender, ListBoxDrawItemEventArgs e);

    /// <summary>The scroll bars of a list box.</summary>
    public sealed class ListBoxScrollInfo
    {
        private const int GWL_STYLE = -16, WS_VSCROLL = 0x00200000;
        private static readonly FieldInfo monoVScrollBar = typeof(ListBox).GetField("vscrollbar", BindingFlags.NonPublic | BindingFlags.Instance);
        private readonly ListBox owner;

        internal ListBoxScrollInfo(ListBox owner) { this.owner = owner; }

        /// <summary>True while the vertical scroll bar shows.</summary>
        public bool VScrollVisible
        {
            get
            {
                // Mono draws its own scroll bar control; Windows sets a window style.
                if (monoVScrollBar != null)
                    return monoVScrollBar.GetValue(owner) is Control bar && bar.Visible;
                return owner.IsHandleCreated && (GetWindowLong(owner.Handle, GWL_STYLE) & WS_VSCROLL) != 0;
            }
        }

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hWnd, int index);
    }

    /// <summary>
    /// Derives from the Windows Forms ListBox in this stub, unlike DevExpress, whose list box
    /// controls are their own controls and not ListBox subclasses.
    /// </summary>
    public class BaseListBoxControl : ListBox
    {
        private BorderStyles borderStyle = BorderStyles.Default;

        public BaseListBoxControl()
        {
            ScrollInfo = new ListBoxScrollInfo(this);
        }

        public new BorderStyles BorderStyle
        {
            get { return borderStyle; }
            set
            {
                borderStyle = value;
                base.BorderStyle = value == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None
                    : value == BorderStyles.Default || value == BorderStyles.Style3D ? System.Windows.Forms.BorderStyle.Fixed3D
                    : System.Windows.Forms.BorderStyle.FixedSingle;
            }
        }

        public ListBoxScrollInfo ScrollInfo { get; }

        /// <summary>Raised for each item to draw while the list is owner-drawn.</summary>
        public new event ListBoxDrawItemEventHandler DrawItem;

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            if (DrawMode == DrawMode.Normal || e.Index < 0 || e.Index >= Items.Count)
            {
                base.OnDrawItem(e);
                return;
            }
            // Handled is never read in this stub, so once the event is raised nothing else draws
            // the item, unlike DevExpress, where the control still paints an item whose handler
            // leaves Handled false.
            DrawItem?.Invoke(this, new ListBoxDrawItemEventArgs(e.Graphics, e.Bounds, Items[e.Index], e.Index, e.State));
        }
    }

    public class ListBoxControl : BaseListBoxControl
    {
    }
}
