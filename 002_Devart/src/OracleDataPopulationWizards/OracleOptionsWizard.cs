/*
 * Specializes the data population wizard so its options step uses an Oracle-specific options page,
 * with all other behavior coming from the base wizard.
 */
using Devart.SytaTor;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Oracle.Views;
using Devart.SytaTor.DataGeneration.Views;
using Devart.Shell;

namespace OracleDataPopulationWizards
{
	class OracleOptionsWizard
	: Devart.SytaTor.DataGeneration.Views.DataPopulationWizard
	{
		public OracleOptionsWizard(Devart.SytaTor.DataGeneration.Views.DataPopulationWizardPresenter presenter)
			: base(presenter)
		{
		}

		protected override void RegisterOptionsPage()
		{
			// The helper comes from the presenter's container and supplies the description shown
			// for the options page.
			IDgUiHelper uiHelper = presenter.Container.Resolve<IDgUiHelper>();

			// The generic page type pairs the Oracle options view with the shared presenter, and
			// the page is registered under the key "Options".
			RegisterPage(typeof(Devart.SytaTor.DataGeneration.Views.WizardPage<Devart.SytaTor.DataGeneration.Oracle.Views.OracleDataPopulationOptionsPage, Devart.SytaTor.DataGeneration.Views.DataPopulationWizardPresenter>), "Options", DataGeneratorSR.WizardPageOptionsCaption, uiHelper.OptionsPageDescription, "");
		}
	}
}
