/*
 * Provides the options panel where a user sets the minimum and maximum day, time and fraction and
 * the randomize flags held by a DateTimeDistributionOptionsViewModel. The constructor builds the
 * controls and applies localized text. The ViewModel setter attaches the model and listens to its
 * change notifications. OnReady then rebuilds the data bindings and shows the time and fraction
 * rows only when the model supplies options for them, so the model must be assigned before OnReady
 * runs. The time editors are not data-bound: they are filled from the model by hand and copy edits
 * back through their EditValueChanged handlers.
 */
namespace Devart.SytaTor.DataGeneration.Oracle.Views
{
    using System;
    using System.Windows.Forms;

    using DateTimeDistribution;
    using Devart.SytaTor.DataGeneration.Enums;
    using Devart.SytaTor.DataGeneration.Interfaces;
    using Devart.SytaTor.DataGeneration.Oracle;
    using Devart.SytaTor.DataGeneration.Views;
    using Devart.SytaTor.Oracle;
    using Devart.Shell.Controls;

    public partial class DSIntervalGeneratorView : ScalableControl, IGeneratorOptionsView
    {
        private DateTimeDistributionOptionsViewModel viewModel;

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        public DSIntervalGeneratorView()
        {
            InitializeComponent();
            // Runs after InitializeComponent so the resource strings replace the captions set by
            // the designer code.
            LocalizeComponent();
        }

        #region Implementation of IGeneratorOptionsView

        public GeneratorOptionsViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                // Detaches the previous model so it can no longer refresh this view after being
                // replaced.
                if (viewModel != null) {
                    viewModel.PropertyChanged -= OnViewModelPropertyChanged;
                }

                // The cast throws InvalidCastException if the value is a different
                // GeneratorOptionsViewModel type.
                viewModel = (DateTimeDistributionOptionsViewModel)value;
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }

        public void OnReady()
        {
            // OnReady may run more than once, and WinForms rejects a second binding to the same
            // control property, so existing bindings are cleared first.
            ResetDataBindings();

            lbDay.Visible = seMinDay.Visible = seMaxDay.Visible = chkDateRandom.Visible = true;
            // Limits come from the model and replace the designer's range of 0 to 100000.
            seMinDay.Properties.MinValue = seMaxDay.Properties.MinValue = viewModel.MinAllowedDay;
            seMinDay.Properties.MaxValue = seMaxDay.Properties.MaxValue = viewModel.MaxAllowedDay;
            seMaxDay.DataBindings.Add("EditValue", ViewModel, "MaxDay", false, DataSourceUpdateMode.OnPropertyChanged);
            seMinDay.DataBindings.Add("Enabled", ViewModel, "MinDayEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
            seMaxDay.DataBindings.Add("Enabled", ViewModel, "MaxDayEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
            seMinDay.DataBindings.Add("EditValue", ViewModel, "MinDay", false, DataSourceUpdateMode.OnPropertyChanged);
            chkDateRandom.Visible = true;
            chkDateRandom.DataBindings.Add("Checked", ViewModel, "IsRandomizeDay", false, DataSourceUpdateMode.OnPropertyChanged);
            // Not bound, so the same rule is reapplied in OnViewModelPropertyChanged whenever
            // DistributionMode changes.
            chkDateRandom.Enabled = !ViewModel.SequentialDistributionMode && viewModel.MinDayEnabled;

            lbTime.Visible = seMaxTime.Visible = seMinTime.Visible = chkTimeRandom.Visible = viewModel.TimeOptions != null;
            if (viewModel.TimeOptions != null) {
                // The input mask follows the column's time precision.
                SetDateTimeMask(viewModel.TimeOptions.TimePrecision);
                // Assigned directly instead of bound; these assignments also raise the
                // EditValueChanged handlers, which write the values back into the model.
                seMaxTime.EditValue = viewModel.MaxTime;
                seMinTime.EditValue = viewModel.MinTime;
                seMaxTime.DataBindings.Add("Enabled", ViewModel, "MaxTimeEnabled", false, DataSourceUpdateMode.OnPropertyChanged);
                // Bound with default settings, so visibility follows the model's
                // IsRandomizeTimeSupported value.
                chkTimeRandom.DataBindings.Add("Visible", ViewModel, "IsRandomizeTimeSupported");
                chkTimeRandom.DataBindings.Add("Checked", ViewModel, "IsRandomizeTime", false, DataSourceUpdateMode.OnPropertyChanged);
                chkTimeRandom.Enabled = !ViewModel.SequentialDistributionMode;
            }

            // GetFractionOptions is called again for each check and limit, not cached.
            lbFraction.Visible = seMaxFraction.Visible = seMinFraction.Visible = chkFractionRandom.Visible = viewModel.GetFractionOptions() != null;
            if (viewModel.GetFractionOptions() != null) {
                seMinFraction.Properties.MinValue = seMaxFraction.Properties.MinValue = viewModel.GetFractionOptions().MinAllowedFraction;
                seMinFraction.Properties.MaxValue = seMaxFraction.Properties.MaxValue = viewModel.GetFractionOptions().MaxAllowedFraction;
                seMaxFraction.DataBindings.Add("EditValue", ViewModel, "MaxFraction", false, DataSourceUpdateMode.OnPropertyChanged);
                // The maximum editor has its own enable flag, while the minimum editor and the
                // randomize check box share EnabledFraction.
                seMaxFraction.DataBindings.Add("Enabled", ViewModel, "EnabledMaxFraction", false, DataSourceUpdateMode.OnPropertyChanged);
                seMinFraction.DataBindings.Add("EditValue", ViewModel, "MinFraction", false, DataSourceUpdateMode.OnPropertyChanged);
                seMinFraction.DataBindings.Add("Enabled", ViewModel, "EnabledFraction", false, DataSourceUpdateMode.OnPropertyChanged);
                chkFractionRandom.DataBindings.Add("Checked", ViewModel, "IsRandomizeFraction", false, DataSourceUpdateMode.OnPropertyChanged);
                chkFractionRandom.DataBindings.Add("Enabled", ViewModel, "EnabledFraction", false, DataSourceUpdateMode.OnPropertyChanged);
            }
        }

        #endregion

        private void SetDateTimeMask(TimePrecision precision)
        {
            // Format is applied to the TimePrecision value, and the resulting mask string is used
            // by both time editors so they always match.
            string mask = precision.Format();
            seMinTime.Properties.EditMask = seMaxTime.Properties.EditMask = mask;
        }

        private void ResetDataBindings()
        {
            seMaxDay.DataBindings.Clear();
            seMinDay.DataBindings.Clear();
            chkDateRandom.DataBindings.Clear();
            seMaxTime.DataBindings.Clear();
            seMinTime.DataBindings.Clear();
            chkTimeRandom.DataBindings.Clear();
            seMaxFraction.DataBindings.Clear();
            seMinFraction.DataBindings.Clear();
            chkFractionRandom.DataBindings.Clear();
        }

        private void OnViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The time editors are not data-bound, so they are refreshed by hand from the model
            // when the time randomize flag changes.
            if (e.PropertyName == "IsRandomizeTime") {
                seMaxTime.EditValue = viewModel.MaxTime;
                seMinTime.EditValue = viewModel.MinTime;
            } else if (e.PropertyName == "DistributionMode") {
                // Same enable rules as in OnReady, so an unbound check box follows a mode change.
                chkTimeRandom.Enabled = !ViewModel.SequentialDistributionMode;
                chkDateRandom.Enabled = !ViewModel.SequentialDistributionMode && viewModel.MinDayEnabled;
            }
        }

        /// <summary>
        /// Converts the minimum time editor's value to a TimeSpan. A null value is ignored, and so
        /// is any type other than TimeSpan or DateTime. For a DateTime only the hour, minute and
        /// second are kept, so 10 Dec 13:05:42.250 becomes 13:05:42.
        /// </summary>
        private void seMinTime_EditValueChanged(object sender, EventArgs e)
        {
            if (seMinTime.EditValue == null) {
                return;
            }

            if (seMinTime.EditValue is TimeSpan) {
                viewModel.MinTime = (TimeSpan)seMinTime.EditValue;
            } else if (seMinTime.EditValue is DateTime) {
                DateTime dateTime = (DateTime)seMinTime.EditValue;
                viewModel.MinTime = new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
            }
        }

        /// <summary>
        /// Same conversion as seMinTime_EditValueChanged, applied to the maximum time.
        /// </summary>
        private void seMaxTime_EditValueChanged(object sender, EventArgs e)
        {
            if (seMaxTime.EditValue == null) {
                return;
            }

            if (seMaxTime.EditValue is TimeSpan) {
                viewModel.MaxTime = (TimeSpan)seMaxTime.EditValue;
            } else if (seMaxTime.EditValue is DateTime) {
                DateTime dateTime = (DateTime)seMaxTime.EditValue;
                viewModel.MaxTime = new TimeSpan(dateTime.Hour, dateTime.Minute, dateTime.Second);
            }
        }

        private void flowLayoutPanel_Resize(object sender, EventArgs e)
        {
            // The second pair of Min/Max labels is shown only when the flow panel is narrower than
            // both tables side by side, so the fraction table wraps under the date-time table and
            // needs its own labels. At 406 pixels (203 + 203) they stay hidden; at 300 they
            // appear.
            lbMaxValue2.Visible = lbMinValue2.Visible = ((FlowLayoutPanel)sender).Width < tlpDateTimePanel.Width + tlpFractionTimeZonePanel.Width;
        }

        /// <summary>
        /// Replaces each designer caption with its text from OracleDataGeneratorRes.
        /// </summary>
        private void LocalizeComponent()
        {
            lbMaxValue1.Text = OracleDataGeneratorRes.DSIntervalGeneratorView_lbMaxValue1_Text;
            lbMinValue1.Text = OracleDataGeneratorRes.DSIntervalGeneratorView_lbMinValue1_Text;
            lbDay.Text = OracleDataGeneratorRes.DSIntervalGeneratorView_lbDay_Text;
            chkDateRandom.Properties.Caption = OracleDataGeneratorRes.DSIntervalGeneratorView_chkDateRandom_Properties_Caption;
            lbTime.Text = OracleDataGeneratorRes.DSIntervalGeneratorView_lbTime_Text;
            chkTimeRandom.Properties.Caption = OracleDataGeneratorRes.DSIntervalGeneratorView_chkTimeRandom_Properties_Caption;
            lbMaxValue2.Text = OracleDataGeneratorRes.DSIntervalGeneratorView_lbMaxValue2_Text;
            lbMinValue2.Text = OracleDataGeneratorRes.DSIntervalGeneratorView_lbMinValue2_Text;
            lbFraction.Text = OracleDataGeneratorRes.DSIntervalGeneratorView_lbFraction_Text;
            chkFractionRandom.Properties.Caption = OracleDataGeneratorRes.DSIntervalGeneratorView_chkFractionRandom_Properties_Caption;
        }
    }
}
