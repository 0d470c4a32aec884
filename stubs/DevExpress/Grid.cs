// Stand-in for the DevExpress grid (outside code) on a Windows Forms DataGridView: GridControl
// shows the rows of its DataSource through its MainView, a GridView with GridColumns bound by
// FieldName. The view filters its rows by ActiveFilterString (a DevExpress criteria string such
// as "Contains([Name], 'x') AND [IsSystem] == false"); row handles are positions among the shown rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraBars
{
    /// <summary>A context menu a control may show (none is set by the pages).</summary>
    public class PopupMenu : Component
    {
    }
}

namespace DevExpress.XtraGrid
{
    public class ViewRepositoryCollection : Collection<BaseView>
    {
        public void AddRange(BaseView[] views)
        {
            foreach (BaseView view in views)
                Add(view);
        }
    }

    /// <summary>Hosts the grid that <see cref="MainView"/> fills from <see cref="DataSource"/>.</summary>
    public class GridControl : Control, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;

        private BaseView mainView;
        private object dataSource;
        private int updateCount;

        public GridControl()
        {
            Grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                AllowUserToResizeRows = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                BackgroundColor = System.Drawing.SystemColors.Window,
                ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.DisableResizing,
            };
            Controls.Add(Grid);
        }

        internal DataGridView Grid { get; }

        public BaseView MainView
        {
            get { return mainView; }
            set
            {
                mainView = value;
                if (value != null)
                    value.GridControl = this;
            }
        }

        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();

        /// <summary>The rows: a list or array of objects whose properties the columns name.</summary>
        public object DataSource
        {
            get { return dataSource; }
            set
            {
                dataSource = value;
                RefreshDataSource();
            }
        }

        public void BeginUpdate()
        {
            updateCount++;
        }

        public void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                RefreshDataSource();
        }

        internal bool IsUpdating
        {
            get { return updateCount > 0; }
        }

        private void RefreshDataSource()
        {
            if (!IsUpdating && mainView != null)
                mainView.RefreshData();
        }

        void ISupportInitialize.BeginInit() { BeginUpdate(); }
        void ISupportInitialize.EndInit() { EndUpdate(); }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    public enum ShowFilterPanelMode { Default, ShowAlways, Never }

    /// <summary>A way of presenting a grid's data.</summary>
    public abstract class BaseView : Component
    {
        private GridControl gridControl;

        public string Name { get; set; }

        public GridControl GridControl
        {
            get { return gridControl; }
            set
            {
                if (gridControl == value) return;
                gridControl = value;
                if (value != null)
                    Attach(value.Grid);
            }
        }

        internal abstract void Attach(DataGridView grid);

        internal abstract void RefreshData();
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }

    /// <summary>
    /// AutoPopulateColumns is only stored here, and the stub never builds columns from the data
    /// source. DevExpress, when this is true, creates columns for the source's fields if the view
    /// has none.
    /// </summary>
    public class GridOptionsBehavior { public bool AutoPopulateColumns { get; set; } = true; }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
    }

    public class ColumnViewOptionsFind { public bool AllowFindPanel { get; set; } = true; }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public bool EnableAppearanceFocusedCell { get; set; } = true;
        public bool InvertSelection { get; set; }
    }

    public class GridOptionsView
    {
        public bool RowAutoHeight { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public ShowFilterPanelMode ShowFilterPanelMode { get; set; }
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }

    /// <summary>
    /// Shows the rows that pass <see cref="ActiveFilterString"/> in its <see cref="Columns"/>;
    /// edits of editable cells are written back to the row objects.
    /// </summary>
    public class GridView : BaseView, ISupportInitialize
    {
        private readonly List<object> records = new List<object>();
        private readonly List<int> shown = new List<int>();
        private string activeFilterString = string.Empty;
        private int dataUpdateCount;
        private bool filling;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        internal DataGridView Grid { get; private set; }

        public GridColumnCollection Columns { get; }
        /// <summary>
        /// Of the view's settings, this stub applies only ShowIndicator, AllowColumnMoving and
        /// BorderStyle, in LayoutChanged. FocusRectStyle and the other options are stored and
        /// ignored, unlike DevExpress, where they change how the view draws and behaves.
        /// </summary>
        public DrawFocusRectStyle FocusRectStyle { get; set; }
        public BorderStyles BorderStyle { get; set; }
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        /// <summary>The criteria rows must meet to be shown; empty shows all.</summary>
        public string ActiveFilterString
        {
            get { return activeFilterString; }
            set
            {
                activeFilterString = value ?? string.Empty;
                RefreshData();
            }
        }

        /// <summary>Count of the rows shown.</summary>
        public int RowCount
        {
            get { return shown.Count; }
        }

        /// <summary>Count of all rows of the data source.</summary>
        internal int DataRowCount
        {
            get { return records.Count; }
        }

        public int FocusedRowHandle
        {
            get { return Grid != null && Grid.CurrentCell != null ? Grid.CurrentCell.RowIndex : GridControl.InvalidRowHandle; }
            set
            {
                if (Grid == null || value < 0 || value >= Grid.Rows.Count) return;
                DataGridViewColumn column = Grid.Columns.Cast<DataGridViewColumn>().LastOrDefault(c => c.Visible);
                if (column == null) return;
                Grid.CurrentCell = Grid.Rows[value].Cells[column.Index];
                Grid.Rows[value].Selected = true;
            }
        }

        /// <summary>The handle of the row showing the data source's row at that index, if shown.</summary>
        public int GetRowHandle(int dataSourceIndex)
        {
            int handle = shown.IndexOf(dataSourceIndex);
            return handle >= 0 ? handle : GridControl.InvalidRowHandle;
        }

        public void BeginDataUpdate()
        {
            dataUpdateCount++;
        }

        public void EndDataUpdate()
        {
            if (dataUpdateCount > 0 && --dataUpdateCount == 0)
                RefreshData();
        }

        void ISupportInitialize.BeginInit()
        {
            BeginDataUpdate();
        }

        /// <summary>Shows the columns as the designer code left them.</summary>
        void ISupportInitialize.EndInit()
        {
            if (dataUpdateCount > 0) dataUpdateCount--;
            LayoutChanged();
        }

        internal override void Attach(DataGridView grid)
        {
            Grid = grid;
            grid.CurrentCellDirtyStateChanged += (sender, e) =>
            {
                // Check boxes take effect at once rather than when the cell is left.
                if (grid.IsCurrentCellDirty && grid.CurrentCell is DataGridViewCheckBoxCell)
                    grid.CommitEdit(DataGridViewDataErrorContexts.Commit);
            };
            grid.CellValueChanged += OnCellValueChanged;
            LayoutChanged();
        }

        /// <summary>Rebuilds the grid's columns from <see cref="Columns"/> and refills it.</summary>
        internal void LayoutChanged()
        {
            if (Grid == null) return;
            Grid.Columns.Clear();
            Grid.RowHeadersVisible = OptionsView.ShowIndicator;
            Grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            Grid.BorderStyle = BorderStyle == BorderStyles.NoBorder ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
            foreach (GridColumn column in Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex))
            {
                DataGridViewColumn gridColumn = CreateGridColumn(column);
                gridColumn.HeaderText = column.OptionsColumn.ShowCaption ? column.Caption : string.Empty;
                gridColumn.Width = column.Width;
                gridColumn.Resizable = column.OptionsColumn.AllowSize ? DataGridViewTriState.True : DataGridViewTriState.False;
                gridColumn.AutoSizeMode = column.OptionsColumn.FixedWidth ? DataGridViewAutoSizeColumnMode.None : DataGridViewAutoSizeColumnMode.Fill;
                gridColumn.ReadOnly = !column.OptionsColumn.AllowEdit;
                // Row handles are the grid's row indices, so the grid must not sort on its own.
                gridColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                gridColumn.Tag = column;
                Grid.Columns.Add(gridColumn);
            }
            RefreshData();
        }

        internal virtual DataGridViewColumn CreateGridColumn(GridColumn column)
        {
            return new DataGridViewTextBoxColumn();
        }

        /// <summary>Reads the data source and shows the rows that pass the filter.</summary>
        internal override void RefreshData()
        {
            if (Grid == null || dataUpdateCount > 0 || GridControl.IsUpdating) return;
            records.Clear();
            if (GridControl.DataSource is IEnumerable items)
                records.AddRange(items.Cast<object>());
            Func<object, bool> filter = FilterCriteria.Parse(activeFilterString);
            shown.Clear();
            for (int i = 0; i < records.Count; i++)
                if (filter(records[i])) shown.Add(i);

            filling = true;
            try
            {
                Grid.Rows.Clear();
                foreach (int index in shown)
                    Grid.Rows.Add(Grid.Columns.Cast<DataGridViewColumn>().Select(c => GetValue(records[index], ((GridColumn)c.Tag).FieldName)).ToArray());
            }
            finally
            {
                filling = false;
            }
            OnDataShown();
        }

        internal virtual void OnDataShown()
        {
        }

        /// <summary>Writes a value to the field of a shown row and to its cell.</summary>
        internal void SetRowValue(int rowHandle, GridColumn column, object value)
        {
            SetValue(records[shown[rowHandle]], column.FieldName, value);
            DataGridViewColumn gridColumn = Grid.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == column);
            if (gridColumn == null) return;
            filling = true;
            try { Grid.Rows[rowHandle].Cells[gridColumn.Index].Value = value; }
            finally { filling = false; }
        }

        internal object GetRowValue(int rowHandle, GridColumn column)
        {
            return GetValue(records[shown[rowHandle]], column.FieldName);
        }

        /// <summary>Writes an edited cell's value to the row.</summary>
        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (filling || e.RowIndex < 0 || e.RowIndex >= shown.Count) return;
            var column = (GridColumn)Grid.Columns[e.ColumnIndex].Tag;
            SetValue(records[shown[e.RowIndex]], column.FieldName, Grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value);
        }

        internal static object GetValue(object record, string field)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(record)[field];
            return property != null ? property.GetValue(record) : null;
        }

        private static void SetValue(object record, string field, object value)
        {
            PropertyDescriptor property = TypeDescriptor.GetProperties(record)[field];
            if (property != null && !property.IsReadOnly)
                property.SetValue(record, value);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    /// <summary>Keeps the namespace, which the connection page imports, in the assembly.</summary>
    internal static class NamespaceMarker { }
}

namespace DevExpress.XtraGrid.Columns
{
    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        /// <summary>
        /// AllowFocus is stored only, so this stub lets such a column's cells take focus, unlike
        /// DevExpress.
        /// </summary>
        public bool AllowFocus { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
    }

    /// <summary>A column showing the row objects' property named <see cref="FieldName"/>.</summary>
    public class GridColumn
    {
        private string caption = string.Empty;
        internal GridView View;

        public string Name { get; set; }
        public string FieldName { get; set; } = string.Empty;
        /// <summary>
        /// Visible and VisibleIndex are independent here: a column shows only when Visible is true,
        /// and it is placed by VisibleIndex. In DevExpress, setting Visible to true gives the
        /// column a VisibleIndex, and a negative VisibleIndex hides it.
        /// </summary>
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; } = 75;
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();

        public string Caption
        {
            get { return caption; }
            set
            {
                caption = value ?? string.Empty;
                DataGridViewColumn shown = View?.Grid?.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Tag == this);
                if (shown != null && OptionsColumn.ShowCaption) shown.HeaderText = caption;
            }
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView view;

        internal GridColumnCollection(GridView view)
        {
            this.view = view;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (GridColumn column in columns)
                Add(column);
            view.LayoutChanged();
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            base.InsertItem(index, item);
            item.View = view;
        }
    }
}

namespace DevExpress.XtraGrid
{
    /// <summary>
    /// Evaluates the DevExpress criteria strings the grid is filtered with: [Field] == true/false;
    /// Contains([Field], 'text') (case-insensitive); AND, OR and parentheses.
    /// </summary>
    internal sealed class FilterCriteria
    {
        private readonly string text;
        private int pos;

        private FilterCriteria(string text)
        {
            this.text = text;
        }

        /// <summary>The test for a row; an empty criteria passes every row.</summary>
        internal static Func<object, bool> Parse(string criteria)
        {
            // The stub understands only ==, Contains, AND, OR and parentheses, and it throws
            // FormatException for anything else. The DevExpress criteria language also has
            // operators such as <, > and NOT, and functions such as StartsWith.
            if (string.IsNullOrWhiteSpace(criteria)) return record => true;
            var parser = new FilterCriteria(criteria);
            Func<object, bool> result = parser.ParseOr();
            parser.SkipSpaces();
            if (parser.pos < criteria.Length)
                throw parser.Error();
            return result;
        }

        private Func<object, bool> ParseOr()
        {
            Func<object, bool> left = ParseAnd();
            while (TakeWord("OR"))
            {
                Func<object, bool> first = left, second = ParseAnd();
                left = record => first(record) || second(record);
            }
            return left;
        }

        private Func<object, bool> ParseAnd()
        {
            Func<object, bool> left = ParseOperand();
            while (TakeWord("AND"))
            {
                Func<object, bool> first = left, second = ParseOperand();
                left = record => first(record) && second(record);
            }
            return left;
        }

        private Func<object, bool> ParseOperand()
        {
            if (Take("("))
            {
                Func<object, bool> inner = ParseOr();
                Expect(")");
                return inner;
            }
            if (TakeWord("Contains"))
            {
                Expect("(");
                string field = ParseField();
                Expect(",");
                string part = Convert.ToString(ParseLiteral(), CultureInfo.InvariantCulture);
                Expect(")");
                return record => (Convert.ToString(GridView.GetValue(record, field), CultureInfo.InvariantCulture) ?? string.Empty)
                    .IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
            }
            string name = ParseField();
            Expect("==");
            string literal = Convert.ToString(ParseLiteral(), CultureInfo.InvariantCulture);
            return record => Convert.ToString(GridView.GetValue(record, name), CultureInfo.InvariantCulture) == literal;
        }

        private string ParseField()
        {
            Expect("[");
            int end = text.IndexOf(']', pos);
            if (end < 0) throw Error();
            string field = text.Substring(pos, end - pos);
            pos = end + 1;
            return field;
        }

        private object ParseLiteral()
        {
            SkipSpaces();
            if (Take("'"))
            {
                var value = new System.Text.StringBuilder();
                while (true)
                {
                    if (pos >= text.Length) throw Error();
                    char c = text[pos++];
                    if (c != '\'') value.Append(c);
                    else if (pos < text.Length && text[pos] == '\'') value.Append(text[pos++]);
                    else return value.ToString();
                }
            }
            if (TakeWord("true")) return true;
            if (TakeWord("false")) return false;
            throw Error();
        }

        private void SkipSpaces()
        {
            while (pos < text.Length && char.IsWhiteSpace(text[pos])) pos++;
        }

        private bool Take(string token)
        {
            SkipSpaces();
            if (string.CompareOrdinal(text, pos, token, 0, token.Length) != 0) return false;
            pos += token.Length;
            return true;
        }

        /// <summary>Takes a keyword (any case) that is not the start of a longer name.</summary>
        private bool TakeWord(string word)
        {
            SkipSpaces();
            if (pos + word.Length > text.Length || string.Compare(text, pos, word, 0, word.Length, StringComparison.OrdinalIgnoreCase) != 0) return false;
            if (pos + word.Length < text.Length && char.IsLetterOrDigit(text[pos + word.Length])) return false;
            pos += word.Length;
            return true;
        }

        private void Expect(string token)
        {
            if (!Take(token)) throw Error();
        }

        private FormatException Error()
        {
            return new FormatException(string.Format(CultureInfo.InvariantCulture, "The filter \"{0}\" is not valid at position {1}.", text, pos));
        }
    }
}
