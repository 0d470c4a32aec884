/*
 * Edits the shortest and longest text length of a text generator's options through two integer
 * spin editors. The view model maps MinLength and MaxLength onto the options' length properties
 * and raises change notices. It answers 0 and ignores writes when the options are not
 * TextGeneratorOptions. The view takes the model through ViewModel and loads ranges and values in
 * OnReady. After that it writes each editor change straight to the model.
 */
using System;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// The view model of a text generator's options: the shortest and longest text, the longest
    /// within what the column holds.
    /// </summary>
    public class StringOptionsViewModel : GeneratorOptionsViewModel
    {
        public StringOptionsViewModel(IGeneratorOptions generatorOptions)
            : base(generatorOptions)
        {
        }

        private TextGeneratorOptions TextOptions
        {
            get { return GeneratorOptions as TextGeneratorOptions; }
        }

        public int MinLength
        {
            get { return TextOptions != null ? TextOptions.MinStringLenght : 0; }
            set
            {
                // A write to options of another type is dropped without a change notice.
                if (TextOptions == null)
                    return;
                TextOptions.MinStringLenght = value;
                OnPropertyChanged("MinLength");
            }
        }

        public int MaxLength
        {
            get { return TextOptions != null ? TextOptions.MaxStringLenght : 0; }
            set
            {
                if (TextOptions == null)
                    return;
                TextOptions.MaxStringLenght = value;
                OnPropertyChanged("MaxLength");
            }
        }

        /// <summary>
        /// The longest text the column holds.
        /// </summary>
        public int MaxAllowedLength
        {
            get { return TextOptions != null ? TextOptions.MaxStringAllowedLenght : 0; }
        }
    }

    /// <summary>
    /// Edits the length range of texts with two spin editors bounded by what the column holds.
    /// </summary>
    public class StringGeneratorSettingsView : ScalableControl, IGeneratorOptionsView
    {
        private readonly SpinEdit minEdit;
        private readonly SpinEdit maxEdit;
        private StringOptionsViewModel viewModel;

        public StringGeneratorSettingsView()
        {
            minEdit = new SpinEdit { Width = 80 };
            maxEdit = new SpinEdit { Width = 80 };
            minEdit.Properties.IsFloatValue = maxEdit.Properties.IsFloatValue = false;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, WrapContents = false };
            panel.Controls.Add(new Label { Text = "Length from", AutoSize = true, Margin = new Padding(0, 6, 4, 0) });
            panel.Controls.Add(minEdit);
            panel.Controls.Add(new Label { Text = "to", AutoSize = true, Margin = new Padding(4, 6, 4, 0) });
            panel.Controls.Add(maxEdit);
            Controls.Add(panel);
            Height = 32;
            // Changes reach the model only while one is attached; the decimal editor value is cast
            // to int.
            minEdit.EditValueChanged += (s, e) => { if (viewModel != null) viewModel.MinLength = (int)minEdit.Value; };
            maxEdit.EditValueChanged += (s, e) => { if (viewModel != null) viewModel.MaxLength = (int)maxEdit.Value; };
        }

        public GeneratorOptionsViewModel ViewModel
        {
            get { return viewModel; }
            // Any model that is not a StringOptionsViewModel leaves the field null, and OnReady
            // then does nothing.
            set { viewModel = value as StringOptionsViewModel; }
        }

        public void OnReady()
        {
            if (viewModel == null)
                return;
            StringOptionsViewModel model = viewModel;
            // Detaching the model during the load keeps the EditValueChanged handlers from writing
            // the loaded values back into the options.
            viewModel = null;
            foreach (SpinEdit edit in new[] { minEdit, maxEdit })
            {
                edit.Properties.MinValue = 0;
                // The upper bound is at least 1, so a column that reports 0 still gets a range of
                // 0 to 1; with 255, both editors take 0 to 255.
                edit.Properties.MaxValue = Math.Max(1, model.MaxAllowedLength);
            }
            // The ranges are set before the values, so each value is set against the column's
            // bounds.
            minEdit.Value = model.MinLength;
            maxEdit.Value = model.MaxLength;
            viewModel = model;
        }
    }
}
