using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace Controls
{
    /// <summary>
    /// An owner-drawn list box whose items react to a click on a part of them: derived lists paint
    /// their items, tell which item (if any) lies under a point and act on the clicked one.
    /// </summary>
    internal abstract class ListBoxBase : ListBoxControl
    {
        private bool ownerDraw;
        private bool variableItemHeight;

        public ListBoxBase()
        {
            DrawItem += (sender, e) => PaintItem(e);
        }

        /// <summary>Items are painted by <see cref="PaintItem" /> when set.</summary>
        public void SetOwnerDraw(bool value)
        {
            ownerDraw = value;
            ApplyDrawMode();
        }

        /// <summary>Each item is measured on its own (see OnMeasureItem) when set.</summary>
        public void SetVariableItemHeight(bool value)
        {
            variableItemHeight = value;
            ApplyDrawMode();
        }

        /// <summary>Paints one item.</summary>
        protected abstract void PaintItem(ListBoxDrawItemEventArgs e);

        /// <summary>The index of the item whose clickable part lies under the point, or -1.</summary>
        protected abstract int IndexFromPointCustom(int x, int y);

        /// <summary>Called when the clickable part of an item is clicked.</summary>
        protected abstract void OnItemClicked(int index);

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The hand cursor marks the clickable part of an item.
            Cursor = IndexFromPointCustom(e.X, e.Y) >= 0 ? Cursors.Hand : Cursors.Default;
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
                return;
            int index = IndexFromPointCustom(e.X, e.Y);
            if (index >= 0)
                OnItemClicked(index);
        }

        private void ApplyDrawMode()
        {
            DrawMode = !ownerDraw ? DrawMode.Normal
                : variableItemHeight ? DrawMode.OwnerDrawVariable : DrawMode.OwnerDrawFixed;
        }
    }
}
