/*
 * Edits the entries of a weighted list generator's options in a grid of value and weight. The view
 * model hands out the options' own entry list and adds entries seeded from an overridable default
 * value. It also removes entries and raises "Items" on each change. The view rebuilds the grid
 * from that list after OnReady, Add and Remove, and ties each row to its entry through the row's
 * Tag. Cell edits are written back to the entry only once they parse into the type the entry
 * already holds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// The view model of a weighted list's options: its entries, and the value a new entry gets.
    /// </summary>
    public class WeightedListOptionsViewModel : GeneratorOptionsViewModel
    {
        /// <summary>
        /// Null when built through the one-argument constructor.
        /// </summary>
        private readonly DgSettings settings;

        public WeightedListOptionsViewModel(IGeneratorOptions generatorOptions, DgSettings settings)
            : base(generatorOptions)
        {
            this.settings = settings;
        }

        public WeightedListOptionsViewModel(IGeneratorOptions generatorOptions)
            : this(generatorOptions, null)
        {
        }

        /// <summary>
        /// The project's general settings, or null.
        /// </summary>
        public DgSettings Settings
        {
            get { return settings; }
        }

        /// <summary>
        /// The entries of the list.
        /// </summary>
        public List<WeightedListItem> Items
        {
            get
            {
                var listOptions = GeneratorOptions as WeightedListGeneratorOptions;
                // Any other options yield a new empty list on every read, one not tied to the
                // options.
                return listOptions != null ? listOptions.Items : new List<WeightedListItem>();
            }
        }

        /// <summary>
        /// The value of a new entry for the column type; the base gives an empty string.
        /// </summary>
        public virtual object GetNewWeightedListValue(DgColumnType columnType)
        {
            // AddItem passes the options' ColumnType here; subclasses give a value per type.
            return string.Empty;
        }

        /// <summary>
        /// Adds an entry of weight 1: a range from and to the new value in a range list, the
        /// value's text in a regular expression list, the value itself in the others.
        /// </summary>
        public WeightedListItem AddItem()
        {
            object value = GetNewWeightedListValue(ColumnType);
            // The range test comes first. With the base value "", a range list gets a range from
            // "" to "", a regular expression list gets "", and other lists get "".
            if (GeneratorOptions is WeightedListGeneratorRangeValuesOptions)
                value = new WeightedListRangeItem(value, value);
            else if (GeneratorOptions is WeightedListGeneratorRegexValuesOptions)
                value = Convert.ToString(value, CultureInfo.CurrentCulture);
            // Every new entry starts with weight 1.
            var item = new WeightedListItem(value, 1);
            Items.Add(item);
            OnPropertyChanged("Items");
            return item;
        }

        public void RemoveItem(WeightedListItem item)
        {
            // Nothing is raised when the entry is null or not in the list.
            if (Items.Remove(item))
                OnPropertyChanged("Items");
        }
    }

    /// <summary>
    /// Edits the entries of a weighted list in a grid: the value (as text, read back in the
    /// type of the entry's value) and the weight; nested lists and ranges are shown only.
    /// </summary>
    public class WeightedListView : ScalableControl, IGeneratorOptionsView
    {
        private readonly DataGridView grid;
        private readonly Button addButton;
        private readonly Button removeButton;
        private WeightedListOptionsViewModel viewModel;
        /// <summary>
        /// Set while LoadItems fills the grid, so the cell handlers skip values placed by the code.
        /// </summary>
        private bool loading;

        public WeightedListView()
        {
            grid = new DataGridView
            {
                Dock = DockStyle.Fill,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("Value", "Value");
            grid.Columns.Add("Weight", "Weight");
            grid.Columns[1].FillWeight = 30;
            grid.CellValidating += OnCellValidating;
            grid.CellValueChanged += OnCellValueChanged;

            addButton = new Button { Text = "Add", AutoSize = true };
            removeButton = new Button { Text = "Remove", AutoSize = true };
            // Add and Remove call the model without a null check, and OnReady disables both
            // buttons when no model is attached. The grid is rebuilt afterwards to show the new
            // entry.
            addButton.Click += (s, e) => { viewModel.AddItem(); LoadItems(); };
            removeButton.Click += OnRemoveClick;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            buttons.Controls.Add(addButton);
            buttons.Controls.Add(removeButton);

            Controls.Add(grid);
            Controls.Add(buttons);
            Size = new System.Drawing.Size(300, 200);
        }

        public GeneratorOptionsViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value as WeightedListOptionsViewModel; }
        }

        public void OnReady()
        {
            // Runs after ViewModel is set, since both the buttons and the grid depend on it.
            addButton.Enabled = removeButton.Enabled = viewModel != null;
            LoadItems();
        }

        private void LoadItems()
        {
            loading = true;
            try
            {
                grid.Rows.Clear();
                if (viewModel == null)
                    return;
                foreach (WeightedListItem item in viewModel.Items)
                {
                    // Nested entries show their own ToString text, and other entries show their
                    // value formatted in the current culture.
                    int index = grid.Rows.Add(item.IsNested ? item.ToString() : Convert.ToString(item.Value, CultureInfo.CurrentCulture), item.Weight);
                    DataGridViewRow row = grid.Rows[index];
                    row.Tag = item;
                    // The value cell is read-only for entries IsEditable refuses, while the weight
                    // cell stays editable.
                    row.Cells[0].ReadOnly = !IsEditable(item);
                }
            }
            finally
            {
                loading = false;
            }
        }

        private static bool IsEditable(WeightedListItem item)
        {
            // A null value is never editable, nor is a value that is neither a string nor
            // IConvertible.
            return !item.IsNested && (item.Value is string || (item.Value is IConvertible && item.Value != null));
        }

        private static bool TryParse(object cell, Type type, out object value)
        {
            value = null;
            try
            {
                // The cell is turned into text and converted to the target type with the current
                // culture: "12" into Int32 gives 12, while "12.5" or "3000000000" fail.
                value = Convert.ChangeType(Convert.ToString(cell, CultureInfo.CurrentCulture), type, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception e) when (e is FormatException || e is InvalidCastException || e is OverflowException)
            {
                // Only format, cast and overflow failures count as a failed parse; other
                // exceptions propagate.
                return false;
            }
        }

        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            var item = grid.Rows[e.RowIndex].Tag as WeightedListItem;
            if (item == null || loading)
                return;
            object value;
            // The value cell is checked against the type of the entry's current value, or string
            // when that value is null; the weight cell is checked against int.
            Type type = e.ColumnIndex == 0 ? (item.Value != null ? item.Value.GetType() : typeof(string)) : typeof(int);
            // Cancelling keeps the cell in edit mode until its text parses; read-only value cells
            // are not checked.
            if ((e.ColumnIndex == 1 || IsEditable(item)) && !TryParse(e.FormattedValue, type, out value))
                e.Cancel = true;
        }

        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // A negative row index means a header cell.
            if (loading || e.RowIndex < 0)
                return;
            var item = grid.Rows[e.RowIndex].Tag as WeightedListItem;
            object value;
            object cell = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            if (item == null)
                return;
            // The weight is parsed as int. The value is parsed into the type it already has, so an
            // entry never changes type through the grid, and IsEditable has already made sure the
            // value is not null.
            if (e.ColumnIndex == 1 && TryParse(cell, typeof(int), out value))
                item.Weight = (int)value;
            else if (e.ColumnIndex == 0 && IsEditable(item) && TryParse(cell, item.Value.GetType(), out value))
                item.Value = value;
        }

        private void OnRemoveClick(object sender, EventArgs e)
        {
            if (grid.CurrentRow == null)
                return;
            // A row without an entry in its Tag passes null, which RemoveItem ignores; the grid is
            // then rebuilt from the list.
            viewModel.RemoveItem(grid.CurrentRow.Tag as WeightedListItem);
            LoadItems();
        }
    }
}
