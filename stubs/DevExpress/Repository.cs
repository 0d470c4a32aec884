// Stand-in for DevExpress editor settings (outside code): the Properties object of each editor
// (DevExpress.XtraEditors.Repository.RepositoryItem*), its buttons, mask and item list. Each
// change calls back into the editor that owns the settings so the Windows Forms control follows.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Ellipsis, Combo }

    public enum TextEditStyles { Standard, DisableTextEditor, HideTextEditor }

    /// <summary>A button of a button editor (the Windows Forms control draws its own).</summary>
    public class EditorButton
    {
        public EditorButton() : this(ButtonPredefines.Ellipsis) { }

        public EditorButton(ButtonPredefines kind) { Kind = kind; }

        public ButtonPredefines Kind { get; set; }
    }

    public class EditorButtonCollection : Collection<EditorButton>
    {
        public void AddRange(EditorButton[] buttons)
        {
            foreach (EditorButton button in buttons)
                Add(button);
        }
    }

    /// <summary>The items of a combo box editor, kept in step with the Windows Forms list.</summary>
    public class ComboBoxItemCollection : Collection<object>
    {
        internal ComboBox Target;

        protected override void InsertItem(int index, object item)
        {
            base.InsertItem(index, item);
            Target?.Items.Insert(index, item);
        }

        protected override void SetItem(int index, object item)
        {
            base.SetItem(index, item);
            if (Target != null) Target.Items[index] = item;
        }

        protected override void RemoveItem(int index)
        {
            base.RemoveItem(index);
            Target?.Items.RemoveAt(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            Target?.Items.Clear();
        }
    }

    public class CustomDisplayTextEventArgs : EventArgs
    {
        public CustomDisplayTextEventArgs(object value, string displayText)
        {
            Value = value;
            DisplayText = displayText;
        }

        public object Value { get; }
        public string DisplayText { get; set; }
    }

    public delegate void CustomDisplayTextEventHandler(object sender, CustomDisplayTextEventArgs e);
}

namespace DevExpress.XtraEditors.Mask
{
    public class MaskProperties
    {
        private string editMask = string.Empty;
        private bool useMaskAsDisplayFormat;
        internal Action Changed;

        public string EditMask
        {
            get { return editMask; }
            set { editMask = value ?? string.Empty; Changed?.Invoke(); }
        }

        public bool UseMaskAsDisplayFormat
        {
            get { return useMaskAsDisplayFormat; }
            set { useMaskAsDisplayFormat = value; Changed?.Invoke(); }
        }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    using DevExpress.XtraEditors.Mask;

    public enum CalendarView { Default, Classic }

    /// <summary>Settings of an editor; <see cref="OnChanged"/> tells the owning editor.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        internal Action Changed;

        protected void OnChanged() { Changed?.Invoke(); }

        /// <summary>Sets a field and tells the editor when the value differs.</summary>
        protected void Set<T>(ref T field, T value)
        {
            if (EqualityComparer<T>.Default.Equals(field, value)) return;
            field = value;
            OnChanged();
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { OnChanged(); }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        private int maxLength;
        private bool validateOnEnterKey;
        private DefaultBoolean allowNullInput = DefaultBoolean.Default;

        public RepositoryItemTextEdit()
        {
            Mask.Changed = OnChanged;
            DisplayFormat.Changed = OnChanged;
        }

        public MaskProperties Mask { get; } = new MaskProperties();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();

        /// <summary>The mask the value is edited and, with UseMaskAsDisplayFormat, shown with.</summary>
        public string EditMask
        {
            get { return Mask.EditMask; }
            set { Mask.EditMask = value; }
        }

        /// <summary>Longest text the user may type; 0 for no limit.</summary>
        public int MaxLength { get { return maxLength; } set { Set(ref maxLength, value); } }
        public bool ValidateOnEnterKey { get { return validateOnEnterKey; } set { Set(ref validateOnEnterKey, value); } }
        public DefaultBoolean AllowNullInput { get { return allowNullInput; } set { Set(ref allowNullInput, value); } }

        /// <summary>
        /// The format a value is shown and edited with (the Windows Forms control has one for both):
        /// the mask when it serves as display format, else the display format, else the mask.
        /// </summary>
        internal string GetFormat()
        {
            if (Mask.UseMaskAsDisplayFormat && Mask.EditMask.Length > 0) return Mask.EditMask;
            return DisplayFormat.FormatString.Length > 0 ? DisplayFormat.FormatString : Mask.EditMask;
        }
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        private TextEditStyles textEditStyle;

        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection();
        public TextEditStyles TextEditStyle { get { return textEditStyle; } set { Set(ref textEditStyle, value); } }
    }

    public class RepositoryItemSpinEdit : RepositoryItemButtonEdit
    {
        private decimal minValue, maxValue, increment = 1;
        private bool isFloatValue = true;

        /// <summary>Lower bound; with <see cref="MaxValue"/> also 0 the value is not bounded.</summary>
        public decimal MinValue { get { return minValue; } set { Set(ref minValue, value); } }
        public decimal MaxValue { get { return maxValue; } set { Set(ref maxValue, value); } }
        public decimal Increment { get { return increment; } set { Set(ref increment, value); } }

        /// <summary>False when only whole numbers may be entered.</summary>
        public bool IsFloatValue { get { return isFloatValue; } set { Set(ref isFloatValue, value); } }

        /// <summary>Raised after the editor's value changes.</summary>
        public event EventHandler ValueChanged;

        internal void RaiseValueChanged(object sender) { ValueChanged?.Invoke(sender, EventArgs.Empty); }
    }

    public class RepositoryItemTimeEdit : RepositoryItemButtonEdit
    {
    }

    public class RepositoryItemDateEdit : RepositoryItemButtonEdit
    {
        private DefaultBoolean calendarTimeEditing = DefaultBoolean.Default;
        private CalendarView calendarView;

        public RepositoryItemDateEdit()
        {
            CalendarTimeProperties.Changed = OnChanged;
        }

        /// <summary>True to edit the time along with the date.</summary>
        public DefaultBoolean CalendarTimeEditing { get { return calendarTimeEditing; } set { Set(ref calendarTimeEditing, value); } }
        public CalendarView CalendarView { get { return calendarView; } set { Set(ref calendarView, value); } }

        /// <summary>Settings of the time part edited in the calendar.</summary>
        public RepositoryItemTimeEdit CalendarTimeProperties { get; } = new RepositoryItemTimeEdit();
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        private bool autoComplete = true;

        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();

        /// <summary>True to complete typed text from the items.</summary>
        public bool AutoComplete { get { return autoComplete; } set { Set(ref autoComplete, value); } }
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        private string caption = "Check";
        private bool autoWidth;

        public string Caption { get { return caption; } set { Set(ref caption, value); } }

        /// <summary>True to size the editor's width to its caption.</summary>
        public bool AutoWidth { get { return autoWidth; } set { Set(ref autoWidth, value); } }
    }
}
