/*
 * Extends the shared partial text class with the captions and page texts of the connection and
 * population wizards.
 */
namespace Devart.SytaTor
{
    /// <summary>
    /// Texts of the connection and population wizards.
    /// </summary>
    public static partial class DataGeneratorSR
    {
        public static string DocWizardCaption = "Data Generation Project Properties";
        public static string DocWizardConnectionPageCaption = "Connection";
        public static string DocWizardConnectionPageDescription = "Choose the connection and the schemas to generate data for.";
        public static string PopulationWizardCaption = "Data Population Wizard";
        public static string WizardPageOutputCaption = "Output";
        public static string WizardPageOutputDescription = "Choose how to manage the data population script.";
        public static string WizardPageOptionsCaption = "Options";
        public static string WizardPageOptionsDescription = "Set the options of the data population.";
        /// <summary>
        /// Filled in DataPopulationWizard.OnLoad: {0} is the server name, or N/A without a
        /// connection, {1} the provider's database tooltip, and {2} the database name as text.
        /// </summary>
        public static string WizardPopulationTarget = "<b>Connection: </b>{0}   {1}{2}";
    }
}
