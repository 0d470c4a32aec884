using System;
using System.ComponentModel;
using Devart.SytaTor.DataGeneration.Enums;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// A control that edits a generator's options through a view model.
    /// </summary>
    public interface IGeneratorOptionsView
    {
        GeneratorOptionsViewModel ViewModel { get; set; }

        /// <summary>
        /// Called once the view model is set, to load its values into the controls.
        /// </summary>
        void OnReady();
    }

    /// <summary>
    /// The control that edits how a generator distributes its values.
    /// </summary>
    public interface IValueDistributionView
    {
    }

    /// <summary>
    /// The view model behind a generator's options view: the options' range and distribution
    /// mode, with change notification for bindings.
    /// </summary>
    public class GeneratorOptionsViewModel : INotifyPropertyChanged
    {
        private readonly IGeneratorOptions generatorOptions;

        public GeneratorOptionsViewModel(IGeneratorOptions generatorOptions)
        {
            if (generatorOptions == null)
                throw new ArgumentNullException("generatorOptions");
            this.generatorOptions = generatorOptions;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public IGeneratorOptions GeneratorOptions
        {
            get { return generatorOptions; }
        }

        /// <summary>
        /// The data type of the column the options were made for.
        /// </summary>
        public DgColumnType ColumnType
        {
            get { return generatorOptions.ColumnType; }
        }

        protected IIncrementOptions IncrementOptions
        {
            get { return generatorOptions as IIncrementOptions; }
        }

        private IMinMaxValueOptions MinMaxOptions
        {
            get { return generatorOptions as IMinMaxValueOptions; }
        }

        public object MinValue
        {
            get { return MinMaxOptions != null ? MinMaxOptions.MinValue : null; }
            set
            {
                if (MinMaxOptions == null)
                    return;
                MinMaxOptions.MinValue = value;
                OnPropertyChanged("MinValue");
            }
        }

        public object MaxValue
        {
            get { return MinMaxOptions != null ? MinMaxOptions.MaxValue : null; }
            set
            {
                if (MinMaxOptions == null)
                    return;
                MinMaxOptions.MaxValue = value;
                OnPropertyChanged("MaxValue");
            }
        }

        public object MinAllowedValue
        {
            get { return MinMaxOptions != null ? MinMaxOptions.MinAllowedValue : null; }
        }

        public object MaxAllowedValue
        {
            get { return MinMaxOptions != null ? MinMaxOptions.MaxAllowedValue : null; }
        }

        /// <summary>
        /// True when the values run in sequence; setting it switches the options between
        /// sequential and random values and raises "DistributionMode".
        /// </summary>
        public virtual bool SequentialDistributionMode
        {
            get
            {
                IValueDistributionOptions distribution = generatorOptions as IValueDistributionOptions;
                return distribution != null && distribution.ValueDistributionMode == ValueDistributionMode.SequentialValues;
            }
            set
            {
                IValueDistributionOptions distribution = generatorOptions as IValueDistributionOptions;
                if (distribution == null || SequentialDistributionMode == value)
                    return;
                distribution.ValueDistributionMode = value ? ValueDistributionMode.SequentialValues : ValueDistributionMode.RandomValues;
                OnPropertyChanged("DistributionMode");
            }
        }

        /// <summary>
        /// The control that edits the distribution of values, or null when the options have none.
        /// </summary>
        public virtual IValueDistributionView GetValueDistributionView()
        {
            return null;
        }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
