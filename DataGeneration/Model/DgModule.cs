using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Views;

namespace Devart.SytaTor.DataGeneration
{
    /// <summary>
    /// Base of a database provider's data generation module. The shell attaches it and puts the
    /// provider's IoC registrations into the container of <see cref="Provider"/>.
    /// </summary>
    public abstract class DgModule : IProviderModule
    {
        private readonly Guid provider;
        private readonly Dictionary<string, DgDocument> opening = new Dictionary<string, DgDocument>(StringComparer.OrdinalIgnoreCase);
        private int untitled;

        protected DgModule(Guid provider)
        {
            this.provider = provider;
        }

        /// <summary>
        /// The id of the database provider whose container the module uses.
        /// </summary>
        public Guid Provider
        {
            get { return provider; }
        }

        /// <summary>
        /// Attaches the module to the shell: the DataGenerator command starts a new project, and
        /// .dgen files open in the data generation editor. A provider module registers its
        /// generators here.
        /// </summary>
        public virtual void Attach()
        {
            if (ServiceManager.CommandBars != null)
                ServiceManager.CommandBars.RegisterCommand("DataGenerator", () => NewDocument());
            ServiceManager.RegisterEditor(".dgen", CreateEditor);
        }

        /// <summary>
        /// Opens the connection wizard; on Finish, a document for the checked schemas opens in
        /// the editor.
        /// </summary>
        public DgDocument NewDocument()
        {
            IIocContainer container = ServiceManager.GetContainer(provider);
            using (PropertiesWizard wizard = container.Resolve<PropertiesWizard>())
            {
                if (wizard.ShowDialog() != DialogResult.OK)
                    return null;
                var document = new DgDocument(container, ((DataConnection)wizard.ViewModel.DataConnection).ConnectionString, wizard.ViewModel.DatabaseName);
                document.Fill();
                string moniker = "DataGeneration" + ++untitled + ".dgen";
                opening[moniker] = document;
                ServiceManager.UIShell.OpenEditor(moniker, null, Guid.Empty, null, null, null, true);
                return document;
            }
        }

        private Control CreateEditor(IDocument shellDocument)
        {
            DgDocument document;
            if (opening.TryGetValue(shellDocument.Moniker, out document))
                opening.Remove(shellDocument.Moniker);
            else
                document = DgDocument.Load(ServiceManager.GetContainer(provider), shellDocument.Moniker);
            var view = new DgDocumentView(document);
            view.Save += (sender, e) =>
            {
                Save(document);
                // The saved document goes by its file from then on.
                if (document.FilePath != null)
                    ServiceManager.Documents.RenameDocument(shellDocument, document.FilePath);
            };
            view.Populate += (sender, e) => Populate(document);
            return view;
        }

        /// <summary>
        /// Saves the document (asking for a file the first time) and puts it in the recent files.
        /// </summary>
        public void Save(DgDocument document)
        {
            string path = document.FilePath;
            if (path == null)
            {
                using (var dialog = new SaveFileDialog { Filter = "Data generation projects (*.dgen)|*.dgen", DefaultExt = "dgen" })
                {
                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    path = dialog.FileName;
                }
            }
            document.Save(path);
            ServiceManager.AddRecentFile(path);
        }

        /// <summary>
        /// Opens the population wizard for the document's included tables; on Finish, populates
        /// the target (or writes the script), showing the progress and the output.
        /// </summary>
        public DgPopulation Populate(DgDocument document)
        {
            var presenter = new DataPopulationWizardPresenter(document.Container)
            {
                DataConnection = document.Connection,
                DatabaseName = document.DatabaseName,
                Tables = document.SelectedTables.ToList(),
            };
            using (DataPopulationWizard wizard = document.Container.Resolve<DataPopulationWizard>(presenter))
            {
                if (wizard.ShowDialog() != DialogResult.OK)
                    return null;
            }
            DgPopulation population = presenter.GenerationPlan;
            population.RowsCount = document.RowsCount;
            population.Settings = document.Settings;
            population.DeleteDataBeforePopulation = document.DeleteDataBeforePopulation;
            population.GeneratorSelector = document.CreateGenerator;
            population.ProductInfo = document.Container.Resolve<IProductInfo>();
            using (var output = new PopulationOutputForm(population))
            {
                // The population runs once the dialog shows; Close ends the dialog after it.
                output.Shown += (sender, e) =>
                {
                    try
                    {
                        population.Run(presenter.GetDataGenerationTables());
                    }
                    catch (Exception ex)
                    {
                        output.Write(ex.Message);
                    }
                };
                output.ShowDialog();
            }
            return population;
        }

        /// <summary>
        /// Shows a population's progress and output messages.
        /// </summary>
        private sealed class PopulationOutputForm : Form
        {
            private readonly ProgressBar progress = new ProgressBar { Dock = DockStyle.Top };
            private readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical, Name = "Output" };

            public PopulationOutputForm(DgPopulation population)
            {
                Text = "Data Population";
                Size = new Size(600, 400);
                StartPosition = FormStartPosition.CenterScreen;
                var close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
                Controls.AddRange(new Control[] { text, progress, close });
                population.Strategy.Output += (sender, e) => Write(e.Message);
                population.Output += (sender, e) => Write(e.Message);
                population.Strategy.Progress += (sender, e) =>
                {
                    progress.Maximum = (int)Math.Max(1, Math.Min(int.MaxValue, e.Total));
                    progress.Value = (int)Math.Min(progress.Maximum, e.Position);
                    Application.DoEvents();
                };
            }

            public void Write(string message)
            {
                text.AppendText(message + Environment.NewLine);
                Application.DoEvents();
            }
        }
    }
}
