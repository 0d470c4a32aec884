/*
 * Shows the step of a sequential date and time distribution as a day count and a time of day in
 * one row, and mirrors it with the view model. Assigning ViewModel pushes the model's range,
 * values and support flags into the editors while a loading flag is set. Afterwards each editor's
 * change handler writes its part back: whole days from the spin editor and a TimeSpan from the
 * time editor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Devart.SytaTor.DataGeneration.Enums;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// Edits the step of sequential date and time values: its days and its time of day, through
    /// an <see cref="IDateTimeSequentialDistributionViewModel"/>.
    /// </summary>
    public class DateTimeValueDistributionView : UserControl, IValueDistributionView
    {
        private readonly LabelControl lbStep;
        private readonly SpinEdit seDays;
        private readonly LabelControl lbDays;
        private readonly TimeEdit teTime;
        private IDateTimeSequentialDistributionViewModel viewModel;
        /// <summary>
        /// True while ViewModel loads the editors, so their change events do not write the values
        /// back.
        /// </summary>
        private bool loading;

        public DateTimeValueDistributionView()
        {
            lbStep = new LabelControl { Text = DataGeneratorSR.DateTimeDistributionStep, AutoSize = true };
            seDays = new SpinEdit { Width = 70 };
            seDays.Properties.IsFloatValue = false;
            lbDays = new LabelControl { Text = DataGeneratorSR.DateTimeDistributionDays, AutoSize = true };
            teTime = new TimeEdit { Width = 80 };
            teTime.Properties.EditMask = TimePrecision.Second.Format();
            teTime.Properties.Mask.UseMaskAsDisplayFormat = true;

            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            foreach (Control control in new Control[] { lbStep, seDays, lbDays, teTime })
            {
                control.Margin = new Padding(0, 4, 6, 0);
                panel.Controls.Add(control);
            }
            Controls.Add(panel);
            Height = 28;

            seDays.EditValueChanged += OnDaysChanged;
            teTime.EditValueChanged += OnTimeChanged;
        }

        /// <summary>
        /// The view model the step is read from and written to; setting it loads its values.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IDateTimeSequentialDistributionViewModel ViewModel
        {
            get { return viewModel; }
            set
            {
                viewModel = value;
                if (viewModel == null)
                    return;
                // Setting each editor raises EditValueChanged; the flag keeps those handlers from
                // writing the model's own values back to it.
                loading = true;
                try
                {
                    seDays.Properties.MinValue = viewModel.MinSequentialDateValue;
                    seDays.Properties.MaxValue = viewModel.MaxSequentialDateValue;
                    seDays.Value = viewModel.SequentialDateValue;
                    // The days editor can be turned off on its own while the time stays editable;
                    // the lines below can turn off the whole control.
                    seDays.Enabled = viewModel.SupportDateSequentialDistributionMode;
                    teTime.EditValue = viewModel.SequentialTimeValue;
                    Enabled = viewModel.SupportSequentialDistributionMode;
                }
                finally
                {
                    // Cleared in finally, so a failing getter does not leave the handlers muted.
                    loading = false;
                }
            }
        }

        private void OnDaysChanged(object sender, EventArgs e)
        {
            // The spin editor takes whole numbers only, so the cast loses nothing.
            if (!loading && viewModel != null)
                viewModel.SequentialDateValue = (int)seDays.Value;
        }

        private void OnTimeChanged(object sender, EventArgs e)
        {
            // A null model leaves the editors unbound, so edits are ignored.
            if (loading || viewModel == null)
                return;
            // The editor gives a DateTime after an edit; only its time of day is the step's.
            if (teTime.EditValue is TimeSpan)
                viewModel.SequentialTimeValue = (TimeSpan)teTime.EditValue;
            else if (teTime.EditValue is DateTime)
                viewModel.SequentialTimeValue = ((DateTime)teTime.EditValue).TimeOfDay;
        }
    }
}
