using Devart.Shell;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// The properties of a data generation project: its connection and the schemas to generate
    /// data for. Set them before the wizard shows; after OK they hold the user's choice.
    /// </summary>
    public class PropertiesWizardViewModel
    {
        private IDataConnection dataConnection;
        private DgDatabaseName databaseName;

        public IDataConnection DataConnection
        {
            get { return dataConnection; }
            set
            {
                Modified |= !Equals(dataConnection, value);
                dataConnection = value;
            }
        }

        public DgDatabaseName DatabaseName
        {
            get { return databaseName; }
            set
            {
                Modified |= !Equals(databaseName, value);
                databaseName = value;
            }
        }

        /// <summary>True once a property changed since the last <see cref="ResetModified"/>.</summary>
        public bool Modified { get; private set; }

        public void ResetModified()
        {
            Modified = false;
        }
    }

    public class PropertiesWizardPresenter
    {
        public PropertiesWizardPresenter(PropertiesWizard wizard)
        {
            Wizard = wizard;
        }

        public PropertiesWizard Wizard { get; private set; }
    }

    /// <summary>
    /// The wizard that sets a project's properties; a provider registers its connection page.
    /// </summary>
    public abstract class PropertiesWizard : Wizard
    {
        private readonly PropertiesWizardPresenter presenter;

        protected PropertiesWizard(IIocContainer container)
        {
            presenter = new PropertiesWizardPresenter(this);
            ViewModel = new PropertiesWizardViewModel();
            Text = DataGeneratorSR.DocWizardCaption;
            if (container.IsRegistered<IDgUiHelper>())
                Image = container.Resolve<IDgUiHelper>().DataGeneratorWizard;
            RegisterConnectionPage();
        }

        public PropertiesWizardViewModel ViewModel { get; private set; }

        internal override object PagePresenter
        {
            get { return presenter; }
        }

        /// <summary>Registers the page that picks the connection and its schemas.</summary>
        protected abstract void RegisterConnectionPage();
    }
}
