// Stand-in for the DevExpress editors (outside code), each on the nearest Windows Forms control:
// SpinEdit on NumericUpDown, TimeEdit and DateEdit on DateTimePicker, CheckEdit on CheckBox,
// ComboBoxEdit on ComboBox, TextEdit on TextBox, LabelControl on Label, SimpleButton on Button and
// GroupControl on GroupBox. Editors keep their settings in Properties and raise EditValueChanged.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>An editor: a host for one Windows Forms control that edits <see cref="EditValue"/>.</summary>
    public abstract class BaseEdit : Control, ISupportInitialize
    {
        private Size givenSize;

        internal BaseEdit(Control editor)
        {
            // The host itself takes no focus; tabbing goes straight to the inner control.
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            editor.Dock = DockStyle.Fill;
            Controls.Add(editor);
            Size = new Size(100, 20);
        }

        public abstract object EditValue { get; set; }

        public event EventHandler EditValueChanged;

        /// <summary>
        /// An editor's preferred size is the size last set on it (not by a layout), so layouts
        /// don't size it to its contents.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            return givenSize;
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, width, height, specified);
            if ((specified & BoundsSpecified.Width) != 0) givenSize.Width = width;
            if ((specified & BoundsSpecified.Height) != 0) givenSize.Height = height;
        }

        /// <summary>
        /// In a table layout the editor is auto-sized, so the table takes its size from
        /// GetPreferredSize rather than from the bounds the table stretched it to; elsewhere it is
        /// not, so that anchors still stretch it.
        /// </summary>
        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            AutoSize = Parent is TableLayoutPanel;
        }

        /// <summary>Scales the size set on the editor, not the one a layout stretched it to.</summary>
        protected override void ScaleControl(SizeF factor, BoundsSpecified specified)
        {
            Size given = givenSize;
            base.ScaleControl(factor, specified);
            givenSize = new Size((int)Math.Round(given.Width * factor.Width), (int)Math.Round(given.Height * factor.Height));
        }

        internal void RaiseEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>A NumericUpDown that shows its value with the editor's format and parses it back.</summary>
    internal sealed class SpinBox : NumericUpDown
    {
        internal string Format = string.Empty;
        internal bool WholeNumbers;

        internal TextBox TextBox
        {
            get { return Controls.OfType<TextBox>().FirstOrDefault(); }
        }

        internal decimal Constrain(decimal value)
        {
            return Math.Min(Maximum, Math.Max(Minimum, value));
        }

        internal void ShowValue()
        {
            UpdateEditText();
        }

        protected override void ValidateEditText()
        {
            ParseText();
            UpdateEditText();
        }

        protected override void UpdateEditText()
        {
            ParseText();
            string text = null;
            if (Format.Length > 0)
            {
                try { text = Value.ToString(Format, CultureInfo.CurrentCulture); }
                catch (FormatException) { }
            }
            ChangingText = true;
            Text = text ?? Value.ToString(CultureInfo.CurrentCulture);
            // Text the same as before raises no TextChanged to clear the flag, which would take
            // the user's next typing for the editor's own.
            ChangingText = false;
        }

        private void ParseText()
        {
            if (!UserEdit) return;
            UserEdit = false;
            decimal value;
            if (decimal.TryParse(Text, NumberStyles.Number, CultureInfo.CurrentCulture, out value))
                Value = Constrain(WholeNumbers ? Math.Round(value) : value);
        }
    }

    /// <summary>Edits a decimal <see cref="Value"/> within Properties.MinValue..MaxValue.</summary>
    public class SpinEdit : BaseEdit
    {
        private readonly SpinBox box;

        public SpinEdit() : this(new SpinBox()) { }

        private SpinEdit(SpinBox box) : base(box)
        {
            this.box = box;
            box.ValueChanged += OnBoxValueChanged;
            Properties.Changed = ApplyProperties;
            ApplyProperties();
        }

        public RepositoryItemSpinEdit Properties { get; } = new RepositoryItemSpinEdit();

        /// <summary>The value; one set outside the bounds is brought within them.</summary>
        public decimal Value
        {
            get { return box.Value; }
            set { box.Value = box.Constrain(value); }
        }

        public override object EditValue
        {
            get { return box.Value; }
            set { Value = value == null || value is DBNull ? 0m : Convert.ToDecimal(value, CultureInfo.CurrentCulture); }
        }

        private void OnBoxValueChanged(object sender, EventArgs e)
        {
            RaiseEditValueChanged();
            Properties.RaiseValueChanged(this);
        }

        private void ApplyProperties()
        {
            RepositoryItemSpinEdit p = Properties;
            // Widened first so that the new bounds never cross the old ones; both 0 means unbounded.
            box.Minimum = decimal.MinValue;
            box.Maximum = decimal.MaxValue;
            if (p.MinValue != 0 || p.MaxValue != 0)
            {
                // A whole-number editor keeps to the whole numbers within the bounds.
                box.Maximum = p.IsFloatValue ? Math.Max(p.MinValue, p.MaxValue) : Math.Floor(Math.Max(p.MinValue, p.MaxValue));
                box.Minimum = p.IsFloatValue ? p.MinValue : Math.Min(box.Maximum, Math.Ceiling(p.MinValue));
            }
            box.Increment = p.Increment;
            box.WholeNumbers = !p.IsFloatValue;
            box.Format = p.GetFormat();
            if (box.TextBox != null)
                box.TextBox.MaxLength = p.MaxLength > 0 ? p.MaxLength : 32767;
            box.ShowValue();
        }
    }

    /// <summary>A DateTimePicker that tells apart the user's changes from the editor's.</summary>
    internal sealed class EditPicker : DateTimePicker
    {
        private bool showing;
        internal Action<DateTime> UserChanged;

        internal EditPicker(bool upDown)
        {
            Format = DateTimePickerFormat.Custom;
            ShowUpDown = upDown;
        }

        internal void Show(DateTime value)
        {
            showing = true;
            try { Value = value < MinDate ? MinDate : value > MaxDate ? MaxDate : value; }
            finally { showing = false; }
        }

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            if (!showing) UserChanged?.Invoke(Value);
        }
    }

    /// <summary>An editor on a DateTimePicker: EditValue stays as set, the picker shows it.</summary>
    public abstract class PickerEdit : BaseEdit
    {
        private object editValue;

        internal PickerEdit(EditPicker picker) : base(picker)
        {
            Picker = picker;
            picker.UserChanged = value => SetEditValue(FromPicker(value));
        }

        internal EditPicker Picker { get; }

        public override object EditValue
        {
            get { return editValue; }
            set { SetEditValue(value); }
        }

        /// <summary>The date and time the picker shows for a value, or null to leave it.</summary>
        internal virtual DateTime? ToPicker(object value)
        {
            return value is DateTime ? (DateTime)value : (DateTime?)null;
        }

        /// <summary>The value for what the user picked.</summary>
        internal virtual object FromPicker(DateTime value)
        {
            return value;
        }

        private void SetEditValue(object value)
        {
            bool changed = !Equals(editValue, value);
            editValue = value;
            DateTime? shown = ToPicker(value);
            if (shown.HasValue) Picker.Show(shown.Value);
            if (changed) RaiseEditValueChanged();
        }
    }

    /// <summary>Edits a time of day; EditValue takes a TimeSpan or DateTime and gives a DateTime after an edit.</summary>
    public class TimeEdit : PickerEdit
    {
        public TimeEdit() : base(new EditPicker(true))
        {
            Properties.Changed = ApplyProperties;
            ApplyProperties();
        }

        public RepositoryItemTimeEdit Properties { get; } = new RepositoryItemTimeEdit();

        /// <summary>A TimeSpan shows as that time of day.</summary>
        internal override DateTime? ToPicker(object value)
        {
            if (!(value is TimeSpan))
                return base.ToPicker(value);
            long ticks = ((TimeSpan)value).Ticks % TimeSpan.TicksPerDay;
            return DateTime.Today.AddTicks(ticks < 0 ? ticks + TimeSpan.TicksPerDay : ticks);
        }

        private void ApplyProperties()
        {
            string format = Properties.GetFormat();
            Picker.CustomFormat = format.Length > 0 ? format : CultureInfo.CurrentCulture.DateTimeFormat.LongTimePattern;
        }
    }

    /// <summary>Edits a date (with its time when CalendarTimeEditing is on) through a drop-down calendar.</summary>
    public class DateEdit : PickerEdit
    {
        public DateEdit() : base(new EditPicker(false))
        {
            Properties.Changed = ApplyProperties;
            ApplyProperties();
        }

        public RepositoryItemDateEdit Properties { get; } = new RepositoryItemDateEdit();

        private void ApplyProperties()
        {
            string format = Properties.GetFormat();
            if (format.Length == 0)
            {
                DateTimeFormatInfo info = CultureInfo.CurrentCulture.DateTimeFormat;
                format = Properties.CalendarTimeEditing == DefaultBoolean.True ? info.ShortDatePattern + " " + info.LongTimePattern : info.ShortDatePattern;
            }
            Picker.CustomFormat = format;
        }
    }

    /// <summary>A check box with its caption in Properties.Caption.</summary>
    public class CheckEdit : BaseEdit
    {
        private readonly CheckBox box;

        public CheckEdit() : this(new CheckBox()) { }

        private CheckEdit(CheckBox box) : base(box)
        {
            this.box = box;
            box.CheckedChanged += OnBoxCheckedChanged;
            Properties.Changed = ApplyProperties;
            ApplyProperties();
            Size = new Size(75, 19);
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();

        public bool Checked
        {
            get { return box.Checked; }
            set { box.Checked = value; }
        }

        public event EventHandler CheckedChanged;

        public override object EditValue
        {
            get { return box.Checked; }
            set { box.Checked = value != null && !(value is DBNull) && Convert.ToBoolean(value, CultureInfo.CurrentCulture); }
        }

        private void OnBoxCheckedChanged(object sender, EventArgs e)
        {
            CheckedChanged?.Invoke(this, EventArgs.Empty);
            RaiseEditValueChanged();
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            ApplyProperties();
        }

        private void ApplyProperties()
        {
            box.Text = Properties.Caption;
            // The glyph and its gap come before the caption.
            if (Properties.AutoWidth)
                Width = TextRenderer.MeasureText(box.Text, Font).Width + 24;
        }
    }

    /// <summary>
    /// A text box. While it is not being edited it shows the display text, which the
    /// CustomDisplayText handlers may replace; <see cref="Text"/> stays the edited text.
    /// </summary>
    public class TextEdit : BaseEdit
    {
        private readonly TextBox box;
        private string text = string.Empty;
        private bool showing;

        public TextEdit() : this(new TextBox()) { }

        private TextEdit(TextBox box) : base(box)
        {
            this.box = box;
            box.TextChanged += OnBoxTextChanged;
            box.Enter += (sender, e) => ShowText(true);
            box.Leave += (sender, e) => ShowText(false);
            Properties.Changed = () => box.MaxLength = Properties.MaxLength > 0 ? Properties.MaxLength : 32767;
        }

        public RepositoryItemTextEdit Properties { get; } = new RepositoryItemTextEdit();

        public event CustomDisplayTextEventHandler CustomDisplayText;

        public override string Text
        {
            get { return text; }
            set
            {
                value = value ?? string.Empty;
                if (text == value) return;
                text = value;
                ShowText(box.ContainsFocus);
                RaiseEditValueChanged();
            }
        }

        public override object EditValue
        {
            get { return text; }
            set { Text = Convert.ToString(value, CultureInfo.CurrentCulture); }
        }

        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            ShowText(box.ContainsFocus);
        }

        private void OnBoxTextChanged(object sender, EventArgs e)
        {
            if (showing) return;
            text = box.Text;
            RaiseEditValueChanged();
        }

        private void ShowText(bool editing)
        {
            string shown = text;
            if (!editing)
            {
                var args = new CustomDisplayTextEventArgs(text, text);
                CustomDisplayText?.Invoke(this, args);
                shown = args.DisplayText;
            }
            showing = true;
            try { box.Text = shown; }
            finally { showing = false; }
        }
    }

    /// <summary>A combo box whose list is Properties.Items; free text may be typed.</summary>
    public class ComboBoxEdit : BaseEdit
    {
        private readonly ComboBox box;

        public ComboBoxEdit() : this(new ComboBox()) { }

        private ComboBoxEdit(ComboBox box) : base(box)
        {
            this.box = box;
            Properties.Items.Target = box;
            box.SelectedIndexChanged += OnBoxSelectedIndexChanged;
            box.TextUpdate += (sender, e) => RaiseEditValueChanged();
            Properties.Changed = ApplyProperties;
            ApplyProperties();
        }

        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();

        public int SelectedIndex
        {
            get { return box.SelectedIndex; }
            set { box.SelectedIndex = value; }
        }

        public event EventHandler SelectedIndexChanged;

        public override string Text
        {
            get { return box.Text; }
            set { box.Text = value; }
        }

        public override object EditValue
        {
            get { return box.SelectedItem ?? box.Text; }
            set
            {
                int index = Properties.Items.IndexOf(value);
                if (index >= 0) box.SelectedIndex = index;
                else box.Text = Convert.ToString(value, CultureInfo.CurrentCulture);
            }
        }

        private void OnBoxSelectedIndexChanged(object sender, EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            RaiseEditValueChanged();
        }

        private void ApplyProperties()
        {
            box.DropDownStyle = Properties.TextEditStyle == TextEditStyles.Standard ? ComboBoxStyle.DropDown : ComboBoxStyle.DropDownList;
            box.AutoCompleteSource = AutoCompleteSource.ListItems;
            box.AutoCompleteMode = Properties.AutoComplete ? AutoCompleteMode.Append : AutoCompleteMode.None;
        }
    }

    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    /// <summary>
    /// A label. With AllowHtmlString its text may hold tags: they are not shown, and a &lt;b&gt;
    /// tag shows the text in bold.
    /// </summary>
    public class LabelControl : Label
    {
        private string rawText = string.Empty;
        private bool allowHtmlString;
        private bool bold;
        private LabelAutoSizeMode autoSizeMode;

        public LabelControl()
        {
            AutoSize = true;
            Appearance.TextOptions.Changed = ApplyAppearance;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();

        public bool AllowHtmlString
        {
            get { return allowHtmlString; }
            set
            {
                allowHtmlString = value;
                Text = rawText;
            }
        }

        /// <summary>None keeps the size set; any other mode sizes the label to its text.</summary>
        public LabelAutoSizeMode AutoSizeMode
        {
            get { return autoSizeMode; }
            set
            {
                autoSizeMode = value;
                AutoSize = value != LabelAutoSizeMode.None;
            }
        }

        public override string Text
        {
            get { return base.Text; }
            set
            {
                rawText = value ?? string.Empty;
                bold = allowHtmlString && rawText.IndexOf("<b>", StringComparison.OrdinalIgnoreCase) >= 0;
                base.Text = allowHtmlString ? Regex.Replace(rawText, "<[^>]*>", string.Empty) : rawText;
                if (AutoSize && bold) Size = GetPreferredSize(Size.Empty);
                Invalidate();
            }
        }

        private bool CustomDrawn
        {
            get { return bold || Appearance.TextOptions.WordWrap == WordWrap.NoWrap; }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            if (!bold) return base.GetPreferredSize(proposedSize);
            using (var font = new Font(Font, FontStyle.Bold))
                return TextRenderer.MeasureText(Text, font) + Padding.Size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!CustomDrawn)
            {
                base.OnPaint(e);
                return;
            }
            TextFormatFlags flags = Appearance.TextOptions.WordWrap == WordWrap.NoWrap ? TextFormatFlags.SingleLine : TextFormatFlags.WordBreak;
            if (Appearance.TextOptions.VAlignment == VertAlignment.Center) flags |= TextFormatFlags.VerticalCenter;
            else if (Appearance.TextOptions.VAlignment == VertAlignment.Bottom) flags |= TextFormatFlags.Bottom;
            if (AutoEllipsis) flags |= TextFormatFlags.EndEllipsis;
            if (!UseMnemonic) flags |= TextFormatFlags.NoPrefix;
            Rectangle bounds = new Rectangle(Padding.Left, Padding.Top, Width - Padding.Horizontal, Height - Padding.Vertical);
            using (var font = bold ? new Font(Font, FontStyle.Bold) : (Font)Font.Clone())
                TextRenderer.DrawText(e.Graphics, Text, font, bounds, Enabled ? ForeColor : SystemColors.GrayText, flags);
        }

        private void ApplyAppearance()
        {
            VertAlignment alignment = Appearance.TextOptions.VAlignment;
            TextAlign = alignment == VertAlignment.Center ? ContentAlignment.MiddleLeft
                : alignment == VertAlignment.Bottom ? ContentAlignment.BottomLeft : ContentAlignment.TopLeft;
            Invalidate();
        }
    }

    public class SimpleButton : Button
    {
    }

    /// <summary>A captioned group of controls.</summary>
    public class GroupControl : GroupBox, ISupportInitialize
    {
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}
