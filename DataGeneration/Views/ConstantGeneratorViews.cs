using System;
using System.Windows.Forms;
using Devart.Shell.Controls;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;
using DevExpress.XtraEditors;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// The view model of a constant's options: the constant and the editor it is entered with.
    /// </summary>
    public class ConstantGeneratorViewModel : GeneratorOptionsViewModel
    {
        /// <summary>
        /// The options being edited.
        /// </summary>
        protected readonly IGeneratorOptions options;

        public ConstantGeneratorViewModel(IGeneratorOptions generatorOptions)
            : base(generatorOptions)
        {
            options = generatorOptions;
        }

        /// <summary>
        /// The constant of the options.
        /// </summary>
        public object UserDefinedConstant
        {
            get
            {
                var constantOptions = options as ConstantGeneratorOptions;
                return constantOptions != null ? constantOptions.UserDefinedConstant : null;
            }
            set
            {
                var constantOptions = options as ConstantGeneratorOptions;
                if (constantOptions == null)
                    return;
                constantOptions.UserDefinedConstant = value;
                OnPropertyChanged("UserDefinedConstant");
            }
        }

        /// <summary>
        /// The editor of the constant: a text box, or for a number a spin editor within the
        /// range that <see cref="GetTypeProperties"/> gives.
        /// </summary>
        public virtual BaseEdit GetUserDefinedConstantControl()
        {
            if (UserDefinedConstant is decimal)
            {
                decimal increment, minValue, maxValue;
                GetTypeProperties(options.ColumnType, out increment, out minValue, out maxValue);
                var spinEdit = new SpinEdit();
                spinEdit.Properties.Increment = increment;
                spinEdit.Properties.MinValue = minValue;
                spinEdit.Properties.MaxValue = maxValue;
                return spinEdit;
            }
            return new TextEdit();
        }

        /// <summary>
        /// The step and range of a number of the column type; the base allows every decimal.
        /// </summary>
        protected virtual void GetTypeProperties(DgColumnType columnType, out decimal increment, out decimal minValue, out decimal maxValue)
        {
            increment = 1;
            minValue = decimal.MinValue;
            maxValue = decimal.MaxValue;
        }
    }

    /// <summary>
    /// Edits a constant with the editor its view model gives for the column type.
    /// </summary>
    public class ConstantGeneratorView : ScalableControl, IGeneratorOptionsView
    {
        private readonly Label label;
        private BaseEdit editor;
        private ConstantGeneratorViewModel viewModel;

        public ConstantGeneratorView()
        {
            label = new Label { Text = "Value:", AutoSize = true, Location = new System.Drawing.Point(3, 6) };
            Controls.Add(label);
            Height = 32;
        }

        public GeneratorOptionsViewModel ViewModel
        {
            get { return viewModel; }
            set { viewModel = value as ConstantGeneratorViewModel; }
        }

        public void OnReady()
        {
            if (viewModel == null)
                return;
            if (editor != null)
            {
                Controls.Remove(editor);
                editor.Dispose();
            }
            editor = viewModel.GetUserDefinedConstantControl();
            editor.Location = new System.Drawing.Point(label.Right + 6, 3);
            editor.Width = Math.Max(120, Width - editor.Left - 6);
            editor.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            editor.EditValue = viewModel.UserDefinedConstant;
            editor.EditValueChanged += (s, e) => viewModel.UserDefinedConstant = editor.EditValue;
            Controls.Add(editor);
        }
    }
}
