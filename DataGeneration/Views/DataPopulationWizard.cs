/*
 * Holds the state of the population wizard and shows its output page. The presenter keeps the
 * options, the target and the tables, and builds the generation plan lazily from them. The
 * abstract wizard registers the output page, asks the subclass for its options page, and fills its
 * caption from the UI helper. The output page reads the options in OnEnter, writes the chosen
 * output type and file name back in OnLeave, and drops the cached plan so the next read of
 * GenerationPlan sees the change.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Wizards;
using Devart.SytaTor.Compare;
using Devart.SytaTor.DataGeneration.Interfaces;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// What the population wizard works on: the target, the tables and the population options.
    /// The generation plan is the population made from them, made anew after any option changes.
    /// </summary>
    public class DataPopulationWizardPresenter
    {
        /// <summary>
        /// Cached until ResetGenerationPlan clears it; see GenerationPlan.
        /// </summary>
        private DgPopulation generationPlan;
        private IDataConnection dataConnection;

        /// <summary>
        /// Starts from the options the user saved as defaults.
        /// </summary>
        public DataPopulationWizardPresenter(IIocContainer container)
        {
            Container = container;
            // Must be set before the next line, because SavedOptions reads the group id from
            // SynchronizationOptions.
            SynchronizationOptions = container.Resolve<DgDataSynchronizationOptions>();
            // Copies the saved group into the freshly resolved options, so a new wizard opens with
            // the user's defaults.
            SavedOptions.CopyTo(SynchronizationOptions);
            Tables = new List<DgTable>();
        }

        public IIocContainer Container { get; private set; }

        public DgDataSynchronizationOptions SynchronizationOptions { get; set; }

        private OptionGroup SavedOptions
        {
            // Looked up on every read, by the id of the current options object.
            get { return ServiceManager.Options.GetOptionGroup(SynchronizationOptions.OptionsId); }
        }

        /// <summary>
        /// The target; the provider's helper fits the options to it.
        /// </summary>
        public IDataConnection DataConnection
        {
            get { return dataConnection; }
            set
            {
                dataConnection = value;
                // Runs after the field is set, so DataConnectionSupport already reflects the new
                // connection; a null connection passes null support.
                Container.Resolve<IDgHelper>().InitializeSynchronizationOptions(DataConnectionSupport, SynchronizationOptions, SavedOptions);
            }
        }

        public DgDatabaseName DatabaseName { get; set; }

        /// <summary>The tables to populate.</summary>
        public IList<DgTable> Tables { get; set; }

        public IDataConnectionSupport DataConnectionSupport
        {
            get { return DataConnection == null ? null : DataConnection.ConnectionSupport; }
        }

        public IEnumerable<DgTable> GetDataGenerationTables()
        {
            return Tables;
        }

        /// <summary>The population of the tables by the current options.</summary>
        public DgPopulation GenerationPlan
        {
            get
            {
                // Built on first read and then reused; the target and options are taken at that
                // moment, so later changes reach the plan only after ResetGenerationPlan.
                return generationPlan ?? (generationPlan = new DgPopulation(Container)
                {
                    Target = DataConnectionSupport,
                    Options = SynchronizationOptions
                });
            }
        }

        public void ResetGenerationPlan()
        {
            generationPlan = null;
        }
    }

    /// <summary>
    /// The wizard that populates the target: where the data goes, then the provider's options page.
    /// </summary>
    public abstract class DataPopulationWizard : Wizard
    {
        protected DataPopulationWizardPresenter presenter;

        protected DataPopulationWizard(DataPopulationWizardPresenter presenter)
        {
            this.presenter = presenter;
            Text = DataGeneratorSR.PopulationWizardCaption;
            // The output page comes first; RegisterOptionsPage adds the subclass's page after it.
            RegisterPage(typeof(WizardPage<DataPopulationOutputPage, DataPopulationWizardPresenter>), "Output", DataGeneratorSR.WizardPageOutputCaption, DataGeneratorSR.WizardPageOutputDescription, string.Empty);
            RegisterOptionsPage();
        }

        internal override object PagePresenter
        {
            get { return presenter; }
        }

        /// <summary>Registers the provider's page of population options.</summary>
        protected abstract void RegisterOptionsPage();

        /// <summary>Shows the target in the provider's wording, with its image.</summary>
        protected override void OnLoad(System.EventArgs e)
        {
            // Without a registered UI helper, the image and the target text are left as they are.
            if (presenter.Container.IsRegistered<IDgUiHelper>())
            {
                IDgUiHelper uiHelper = presenter.Container.Resolve<IDgUiHelper>();
                Image = uiHelper.DataPopulationWizard;
                // The three values fill WizardPopulationTarget in order: server, provider tooltip,
                // database name.
                string server = presenter.DataConnection == null ? "N/A" : uiHelper.GetDestinationServerName(presenter.DataConnection);
                TargetText = string.Format(DataGeneratorSR.WizardPopulationTarget, server, uiHelper.TooltipProviderDatabase, uiHelper.DatabaseNameToString(presenter.DatabaseName));
            }
            base.OnLoad(e);
        }
    }

    /// <summary>
    /// Chooses whether the rows go straight into the target, into a script opened in the editor,
    /// or into a script file (which then needs a name).
    /// </summary>
    public class DataPopulationOutputPage : UserControl, IWizardPageView<DataPopulationWizardPresenter>
    {
        /// <summary>
        /// Each button's Tag holds the SynchronizeType it selects; the SynchronizeType property and
        /// OnEnter both rely on it, and UpdateState relies on the third button being the
        /// script-file choice.
        /// </summary>
        private readonly RadioButton[] types =
        {
            new RadioButton { Text = "&Populate the target directly", Tag = SynchronizeType.Execute },
            new RadioButton { Text = "&Open the population script in the editor", Tag = SynchronizeType.OpenScript },
            new RadioButton { Text = "&Save the population script to a file:", Tag = SynchronizeType.SaveScript }
        };
        private readonly TextBox fileName = new TextBox { Width = 380, Margin = new Padding(20, 0, 0, 0) };

        public DataPopulationOutputPage()
        {
            var layout = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            foreach (RadioButton type in types)
            {
                type.AutoSize = true;
                type.CheckedChanged += (sender, e) => UpdateState();
            }
            layout.Controls.AddRange(types);
            layout.Controls.Add(fileName);
            Controls.Add(layout);
            fileName.TextChanged += (sender, e) => UpdateState();
        }

        public DataPopulationWizardPresenter Presenter { get; set; }

        public string HelpKeyword
        {
            get { return "DataGeneration.Population.Output"; }
        }

        private SynchronizeType SynchronizeType
        {
            get
            {
                RadioButton type = System.Array.Find(types, t => t.Checked);
                // With no button checked, the page reads as direct population.
                return type == null ? SynchronizeType.Execute : (SynchronizeType)type.Tag;
            }
        }

        public bool CanContinue
        {
            // Only the script-file choice needs input; for example, a name of spaces trims to
            // empty and blocks Next.
            get { return SynchronizeType != SynchronizeType.SaveScript || fileName.Text.Trim().Length > 0; }
        }

        public void OnEnter()
        {
            DgDataSynchronizationOptions options = Presenter.SynchronizationOptions;
            fileName.Text = options.SynchronizationFileName;
            // Setting Checked raises CheckedChanged, so UpdateState also runs and sets the file
            // box and the Next button.
            System.Array.Find(types, t => (SynchronizeType)t.Tag == options.SynchronizeType).Checked = true;
        }

        public void OnLeave()
        {
            Presenter.SynchronizationOptions.SynchronizeType = SynchronizeType;
            // The file name is kept only for the script-file choice; otherwise an empty string is
            // stored.
            Presenter.SynchronizationOptions.SynchronizationFileName = SynchronizeType == SynchronizeType.SaveScript ? fileName.Text.Trim() : string.Empty;
            // The options just changed, so the cached plan is dropped and rebuilt on the next
            // read.
            Presenter.ResetGenerationPlan();
        }

        public void OnReady()
        {
        }

        private void UpdateState()
        {
            fileName.Enabled = types[2].Checked;
            // FindForm is null while the page is not on a wizard form; in that case only the file
            // box is updated.
            var wizard = FindForm() as Wizard;
            if (wizard != null)
                wizard.SetButtonsState(WizardButtons.Next, CanContinue);
        }
    }
}
