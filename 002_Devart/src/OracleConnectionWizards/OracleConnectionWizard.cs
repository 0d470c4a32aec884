/*
 * Oracle variant of the properties wizard whose only change is the connection page it registers.
 */
namespace OracleConnectionWizards
{
	using Devart.SytaTor;
	using Devart.Shell;
	using Devart.SytaTor.DataGeneration.Views;

	internal class OracleConnectionWizard : PropertiesWizard
	{
		public OracleConnectionWizard(IIocContainer c)
			: base(c)
		{
		}

		protected override void RegisterConnectionPage()
		{
			// Pairs the Oracle connection view with the shared presenter, titled from shared
			// resources.
			base.RegisterPage(typeof(WizardPage<Devart.SytaTor.DataGeneration.Oracle.Views.ConnectionPage, PropertiesWizardPresenter>), "Connection", DataGeneratorSR.DocWizardConnectionPageCaption, DataGeneratorSR.DocWizardConnectionPageDescription, string.Empty);
		}
	}
}
