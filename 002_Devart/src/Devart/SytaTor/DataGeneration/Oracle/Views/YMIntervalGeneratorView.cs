/*
 * The options editor for an Oracle INTERVAL YEAR TO MONTH column, and the view model it binds to.
 * The view model wraps YMIntervalGeneratorOptions. Each of its properties reads or writes the
 * options directly, and each setter raises a change notice after the write. The view lays out a
 * grid of spin editors and check boxes. Once ViewModel is set, OnReady copies the allowed ranges
 * into the editors and binds them to the view model, so each edit reaches the options as it
 * happens. The Random boxes enable or disable the Max editors through the MaxYearEnabled and
 * MaxMonthEnabled members.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
    using System.Windows.Forms;
    using Devart.Shell.Controls;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Oracle.Options;
    using Devart.SytaTor.DataGeneration.Views;
    using Devart.SytaTor.Oracle;
    using DevExpress.XtraEditors;

    /// <summary>
    /// The view model of the INTERVAL YEAR TO MONTH options: the year and month bounds, each part
    /// randomized or fixed at its minimum.
    /// </summary>
    public interface IYMIntervalGeneratorViewModel
    {
        int MinYear { get; set; }
        int MaxYear { get; set; }
        int MinMonth { get; set; }
        int MaxMonth { get; set; }
        /// <summary>
        /// The allowed ranges are read-only. The view uses the range of each part as the limits of
        /// both its Min and its Max editor.
        /// </summary>
        int MinAllowedYear { get; }
        int MaxAllowedYear { get; }
        int MinAllowedMonth { get; }
        int MaxAllowedMonth { get; }
        bool IsRandomizeYear { get; set; }
        bool IsRandomizeMonth { get; set; }
    }

    /// <summary>
    /// Gives the <see cref="YMIntervalGeneratorOptions"/> to the view, with change notification.
    /// </summary>
    public class YMIntervalGeneratorViewModel : GeneratorOptionsViewModel, IYMIntervalGeneratorViewModel
    {
        /// <summary>
        /// The options being edited. Every property reads and writes them in place and keeps no
        /// copy of its own.
        /// </summary>
        private readonly YMIntervalGeneratorOptions options;

        public YMIntervalGeneratorViewModel(IGeneratorOptions generatorOptions)
            : base(generatorOptions)
        {
            // This cast throws InvalidCastException when the options are of another type, so this
            // view model fits only the year-to-month options.
            options = (YMIntervalGeneratorOptions)generatorOptions;
        }

        public int MinYear
        {
            get { return options.MinYear; }
            // OnReady binds the view by these same member names, so renaming a property means
            // changing its string here and in OnReady together.
            set { options.MinYear = value; OnPropertyChanged("MinYear"); }
        }

        public int MaxYear
        {
            get { return options.MaxYear; }
            set { options.MaxYear = value; OnPropertyChanged("MaxYear"); }
        }

        public int MinMonth
        {
            get { return options.MinMonth; }
            set { options.MinMonth = value; OnPropertyChanged("MinMonth"); }
        }

        public int MaxMonth
        {
            get { return options.MaxMonth; }
            set { options.MaxMonth = value; OnPropertyChanged("MaxMonth"); }
        }

        public int MinAllowedYear
        {
            get { return options.MinAllowedYear; }
        }

        public int MaxAllowedYear
        {
            get { return options.MaxAllowedYear; }
        }

        public int MinAllowedMonth
        {
            get { return options.MinAllowedMonth; }
        }

        public int MaxAllowedMonth
        {
            get { return options.MaxAllowedMonth; }
        }

        public bool IsRandomizeYear
        {
            get { return options.IsRandomizeYear; }
            // MaxYearEnabled is derived from this flag, so its change is announced too. Without
            // that notice, the Max year editor would keep its old enabled state after the Random
            // box is toggled.
            set { options.IsRandomizeYear = value; OnPropertyChanged("IsRandomizeYear"); OnPropertyChanged("MaxYearEnabled"); }
        }

        public bool IsRandomizeMonth
        {
            get { return options.IsRandomizeMonth; }
            set { options.IsRandomizeMonth = value; OnPropertyChanged("IsRandomizeMonth"); OnPropertyChanged("MaxMonthEnabled"); }
        }

        /// <summary>A part that is not randomized keeps its minimum, so its maximum is not edited.</summary>
        public bool MaxYearEnabled
        {
            // Example: unchecking Random under Years sets IsRandomizeYear to false, which reports
            // MaxYearEnabled as false and disables the Max year editor.
            get { return options.IsRandomizeYear; }
        }

        public bool MaxMonthEnabled
        {
            get { return options.IsRandomizeMonth; }
        }
    }

    /// <summary>
    /// Edits the year and month bounds of an INTERVAL YEAR TO MONTH column: a Min and a Max row,
    /// a column for years and one for months, and a Random box under each.
    /// </summary>
    public class YMIntervalGeneratorView : ScalableControl, IGeneratorOptionsView
    {
        private readonly SpinEdit seMinYear = new SpinEdit();
        private readonly SpinEdit seMaxYear = new SpinEdit();
        private readonly SpinEdit seMinMonth = new SpinEdit();
        private readonly SpinEdit seMaxMonth = new SpinEdit();
        private readonly CheckEdit chkYearRandom = new CheckEdit();
        private readonly CheckEdit chkMonthRandom = new CheckEdit();
        /// <summary>
        /// Set from outside through ViewModel. OnReady casts it to IYMIntervalGeneratorViewModel,
        /// so it must be set, and be of that kind, before OnReady runs.
        /// </summary>
        private GeneratorOptionsViewModel viewModel;

        public YMIntervalGeneratorView()
        {
            // The grid has three columns (row labels, years, months) and four rows (headers, Min,
            // Max, Random). Cell (0,0) stays empty.
            TableLayoutPanel table = new TableLayoutPanel { ColumnCount = 3, RowCount = 4, AutoSize = true, Dock = DockStyle.Top };
            table.Controls.Add(new LabelControl { Text = OracleDataGeneratorRes.YMIntervalGeneratorView_lbYear_Text }, 1, 0);
            table.Controls.Add(new LabelControl { Text = OracleDataGeneratorRes.YMIntervalGeneratorView_lbMonth_Text }, 2, 0);
            // AllowHtmlString lets the label show the <b> tags in the Min and Max texts as bold.
            table.Controls.Add(new LabelControl { AllowHtmlString = true, Text = OracleDataGeneratorRes.YMIntervalGeneratorView_lbMin_Text }, 0, 1);
            table.Controls.Add(new LabelControl { AllowHtmlString = true, Text = OracleDataGeneratorRes.YMIntervalGeneratorView_lbMax_Text }, 0, 2);
            table.Controls.Add(seMinYear, 1, 1);
            table.Controls.Add(seMinMonth, 2, 1);
            table.Controls.Add(seMaxYear, 1, 2);
            table.Controls.Add(seMaxMonth, 2, 2);
            table.Controls.Add(chkYearRandom, 1, 3);
            table.Controls.Add(chkMonthRandom, 2, 3);
            foreach (SpinEdit edit in new[] { seMinYear, seMaxYear, seMinMonth, seMaxMonth })
            {
                // The editors take whole numbers only, to match the int members they are bound to.
                edit.Properties.IsFloatValue = false;
                edit.Width = 85;
            }
            chkYearRandom.Properties.Caption = OracleDataGeneratorRes.YMIntervalGeneratorView_chkYearRandom_Caption;
            chkMonthRandom.Properties.Caption = OracleDataGeneratorRes.YMIntervalGeneratorView_chkMonthRandom_Caption;
            Controls.Add(table);
        }

        public GeneratorOptionsViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value; }
        }

        /// <summary>
        /// Sets the editors' limits from the view model, then binds them to its values.
        /// </summary>
        public void OnReady()
        {
            // Clearing first lets OnReady run again, for example with a new view model. Otherwise
            // it would add a second binding to the same control property, which WinForms rejects
            // with an ArgumentException.
            foreach (Control control in new Control[] { seMinYear, seMaxYear, seMinMonth, seMaxMonth, chkYearRandom, chkMonthRandom })
                control.DataBindings.Clear();
            // A null view model gives null here and then a NullReferenceException on the next
            // line; a view model of another type throws InvalidCastException.
            IYMIntervalGeneratorViewModel model = (IYMIntervalGeneratorViewModel)viewModel;

            // The limits are set before binding, so each editor already holds the model's range
            // when the bindings push the first values in.
            seMinYear.Properties.MinValue = seMaxYear.Properties.MinValue = model.MinAllowedYear;
            seMinYear.Properties.MaxValue = seMaxYear.Properties.MaxValue = model.MaxAllowedYear;
            seMinMonth.Properties.MinValue = seMaxMonth.Properties.MinValue = model.MinAllowedMonth;
            seMinMonth.Properties.MaxValue = seMaxMonth.Properties.MaxValue = model.MaxAllowedMonth;

            Bind(seMinYear, "EditValue", "MinYear");
            Bind(seMaxYear, "EditValue", "MaxYear");
            Bind(seMinMonth, "EditValue", "MinMonth");
            Bind(seMaxMonth, "EditValue", "MaxMonth");
            Bind(chkYearRandom, "Checked", "IsRandomizeYear");
            Bind(chkMonthRandom, "Checked", "IsRandomizeMonth");
            // Enabled follows the Random box through the view model, not through any direct link
            // between the two controls.
            Bind(seMaxYear, "Enabled", "MaxYearEnabled");
            Bind(seMaxMonth, "Enabled", "MaxMonthEnabled");
        }

        private void Bind(Control control, string property, string member)
        {
            // Formatting is off. The OnPropertyChanged mode writes each change of the control
            // property to the view model at once, not only when the control is validated.
            control.DataBindings.Add(property, viewModel, member, false, DataSourceUpdateMode.OnPropertyChanged);
        }
    }
}
