/*
 * Shows a data-generation document as a checkable tree of tables and of the columns that have a
 * plan, and edits the plan of the selected column. Checking a node writes inclusion back to the
 * document. Selecting a column node fills the generator list, and that list rebuilds the option
 * view and the preview. The tree fill and the generator-list fill share the loading flag, so
 * events raised while the controls take the document's state are not written back. Populate and
 * Save only raise events, and the host of the view decides what they do.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Devart.Shell;
using Devart.SytaTor.DataGeneration.Generators;
using Devart.SytaTor.DataGeneration.Interfaces;
using Devart.SytaTor.DataGeneration.Options;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// The editor of a data-generation document: its tables and columns (each included or left
    /// out), the generator of the selected column with its option view, and a preview of values.
    /// </summary>
    public class DgDocumentView : UserControl
    {
        private readonly DgDocument document;
        private readonly TreeView tree = new TreeView { Dock = DockStyle.Fill, CheckBoxes = true, HideSelection = false, Name = "Tables" };
        private readonly ComboBox generators = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, Name = "Generators" };
        private readonly Panel optionsHost = new Panel { Dock = DockStyle.Fill, AutoScroll = true, Name = "Options" };
        private readonly ListBox preview = new ListBox { Dock = DockStyle.Bottom, Height = 160, Name = "Preview" };
        private readonly NumericUpDown rows = new NumericUpDown { Name = "RowsCount", Minimum = 1, Maximum = int.MaxValue, Width = 90 };
        /// <summary>
        /// True while FillTree or ShowColumn push document state into the controls; OnAfterCheck
        /// and OnGeneratorChanged return early while it is set.
        /// </summary>
        private bool loading;

        public DgDocumentView(DgDocument document)
        {
            this.document = document;
            var generatorPanel = new Panel { Dock = DockStyle.Fill };
            var previewButton = new Button { Text = "Preview", Dock = DockStyle.Bottom };
            previewButton.Click += (s, e) => RefreshPreview();
            // Index 0 of a control collection is docked last, so the options host listed first
            // takes the space that the bottom preview, the button and the top generator list
            // leave.
            generatorPanel.Controls.AddRange(new Control[] { optionsHost, previewButton, preview, generators });
            tree.Dock = DockStyle.Left;
            tree.Width = 320;
            var bar = new ToolStrip();
            bar.Items.Add(new ToolStripButton("Populate", null, (s, e) => Populate?.Invoke(this, EventArgs.Empty)) { Name = "Populate" });
            bar.Items.Add(new ToolStripButton("Save", null, (s, e) => Save?.Invoke(this, EventArgs.Empty)) { Name = "Save" });
            var delete = new CheckBox { Text = "Delete data before population", AutoSize = true, Checked = document.DeleteDataBeforePopulation, Name = "DeleteData" };
            delete.CheckedChanged += (s, e) => document.DeleteDataBeforePopulation = delete.Checked;
            var settings = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30 };
            settings.Controls.AddRange(new Control[] { new Label { Text = "Rows:", AutoSize = true, Margin = new Padding(3, 7, 0, 0) }, rows, delete });
            // The same docking rule applies here: the generator panel added first fills what
            // remains after the tool strip and settings row dock to the top and the tree and
            // splitter dock to the left.
            Controls.Add(generatorPanel);
            Controls.Add(new Splitter { Dock = DockStyle.Left });
            Controls.Add(tree);
            Controls.Add(settings);
            Controls.Add(bar);

            // The spinner stops at int.MaxValue while RowsCount is a long, so a count of
            // 5,000,000,000 shows as 2,147,483,647. The ValueChanged handler is attached after
            // this line, so this assignment doesn't write back.
            rows.Value = Math.Min(rows.Maximum, document.RowsCount);
            rows.ValueChanged += (s, e) => document.RowsCount = (long)rows.Value;
            tree.AfterCheck += OnAfterCheck;
            tree.AfterSelect += (s, e) => ShowColumn();
            generators.SelectedIndexChanged += OnGeneratorChanged;
            FillTree();
        }

        public DgDocument Document { get { return document; } }

        /// <summary>Raised by the Populate command.</summary>
        public event EventHandler Populate;

        /// <summary>Raised by the Save command.</summary>
        public event EventHandler Save;

        public DgColumn SelectedColumn { get { return tree.SelectedNode?.Tag as DgColumn; } }

        private void FillTree()
        {
            // Setting node.Checked below raises AfterCheck; the flag keeps OnAfterCheck from
            // writing the same values back into the document.
            loading = true;
            foreach (DgTable table in document.Tables)
            {
                var node = tree.Nodes.Add(table.FullName);
                node.Tag = table;
                node.Checked = document.IsIncluded(table);
                // Only columns with a plan get a node, so OnAfterCheck can read GetPlan of any
                // column node without meeting a null plan.
                foreach (DgColumn column in table.DataGenerationColumns.Where(c => document.GetPlan(c) != null))
                    node.Nodes.Add(new TreeNode(column.Name + " (" + column.DataType.Name + ")") { Tag = column, Checked = document.GetPlan(column).Include });
            }
            loading = false;
        }

        private void OnAfterCheck(object sender, TreeViewEventArgs e)
        {
            if (loading)
                return;
            // Table nodes go through SetIncluded, and column nodes set their plan's Include flag
            // directly. This handler leaves the check marks of child nodes as they are.
            if (e.Node.Tag is DgTable table)
                document.SetIncluded(table, e.Node.Checked);
            else if (e.Node.Tag is DgColumn column)
                document.GetPlan(column).Include = e.Node.Checked;
        }

        private void ShowColumn()
        {
            var column = SelectedColumn;
            // Clearing and refilling the list changes its selection; the flag stops
            // OnGeneratorChanged from calling SetGenerator with that passing choice.
            loading = true;
            generators.Items.Clear();
            if (column != null)
            {
                foreach (Type type in document.OfferedGenerators(column))
                    generators.Items.Add(new GeneratorItem(type));
                // FindIndex gives -1 when the plan's generator is not among those offered, which
                // leaves the list with no selection.
                generators.SelectedIndex = IndexOfGenerator(document.GetPlan(column).GeneratorType);
            }
            loading = false;
            ShowOptions();
        }

        private int IndexOfGenerator(Type generatorType)
        {
            // The search uses exact type equality, so a generator type derived from an offered one
            // does not match.
            return generators.Items.Cast<GeneratorItem>().ToList().FindIndex(i => i.Type == generatorType);
        }

        private void OnGeneratorChanged(object sender, EventArgs e)
        {
            // Also ignored when no column is selected, for example after the list was cleared
            // because a table node was selected.
            if (loading || SelectedColumn == null)
                return;
            // ShowOptions reads the plan again through GetPlan, so it sees whatever SetGenerator
            // changed.
            document.SetGenerator(SelectedColumn, ((GeneratorItem)generators.SelectedItem).Type);
            ShowOptions();
        }

        /// <summary>
        /// The generator's option view (its DgOptionView with its view model, and the view model's
        /// value distribution view below it), or the options' plain property grid where it names
        /// none.
        /// </summary>
        public Control OptionsView { get { return optionsHost.Controls.Count > 0 ? optionsHost.Controls[0] : null; } }

        private void ShowOptions()
        {
            // The previous option view is dropped first; with no column selected the host stays
            // empty and OptionsView returns null.
            optionsHost.Controls.Clear();
            var plan = SelectedColumn == null ? null : document.GetPlan(SelectedColumn);
            if (plan != null)
            {
                // The attribute is looked up on the generator type and its base classes; without
                // it the options are shown in a PropertyGrid.
                var attribute = plan.GeneratorType.GetCustomAttribute<DgOptionViewAttribute>(true);
                Control view;
                if (attribute != null)
                {
                    // The view type needs a public parameterless constructor.
                    view = (Control)Activator.CreateInstance(attribute.ViewType);
                    // The view model comes from the module's container, made for these options.
                    var resolve = typeof(IIocContainer).GetMethods().First(m => m.Name == "Resolve" && m.GetParameters().Length == 1)
                        .MakeGenericMethod(attribute.ViewModelType ?? typeof(GeneratorOptionsViewModel));
                    // Resolve gets one argument, an object array of the options, the column and
                    // the document settings. Its generic argument is the attribute's view model
                    // type, or GeneratorOptionsViewModel when the attribute names none.
                    object viewModel = resolve.Invoke(document.Container, new object[] { new object[] { plan.Options, SelectedColumn, document.Settings } });
                    // The model is set by reflection, so any view with a settable ViewModel
                    // property receives it; OnReady runs only once the model is in place.
                    view.GetType().GetProperty("ViewModel")?.SetValue(view, viewModel);
                    (view as IGeneratorOptionsView)?.OnReady();
                    view.Dock = DockStyle.Fill;
                    // Only a GeneratorOptionsViewModel can offer a distribution view, and that
                    // view must also be a Control to be shown; the base class returns null.
                    var distribution = (viewModel as GeneratorOptionsViewModel)?.GetValueDistributionView() as Control;
                    if (distribution != null)
                    {
                        // The distribution view gets the same view model instance as the main
                        // view.
                        distribution.GetType().GetProperty("ViewModel")?.SetValue(distribution, viewModel);
                        distribution.Dock = DockStyle.Bottom;
                        optionsHost.Controls.Add(distribution);
                    }
                }
                else
                {
                    view = new PropertyGrid { SelectedObject = plan.Options, Dock = DockStyle.Fill };
                }
                optionsHost.Controls.Add(view);
                // BringToFront moves the view to index 0, which OptionsView returns; docked last,
                // it fills what the bottom distribution view leaves.
                view.BringToFront();
            }
            // The preview is refreshed after every rebuild; with no plan it is only cleared.
            RefreshPreview();
        }

        /// <summary>
        /// Ten values of the selected column's generator, through its DgPreviewGenerator or the
        /// preview value converter where given; the problems of its options while they are not
        /// valid.
        /// </summary>
        public void RefreshPreview()
        {
            preview.Items.Clear();
            var column = SelectedColumn;
            var plan = column == null ? null : document.GetPlan(column);
            if (plan == null)
                return;
            // Only options deriving from GeneratorOptions are validated; any problem replaces the
            // values with the problem messages, and no generator is built.
            var problems = (plan.Options as GeneratorOptions)?.Validate();
            if (problems != null && problems.Count > 0)
            {
                preview.Items.AddRange(problems.Select(p => (object)p.Message).ToArray());
                return;
            }
            try
            {
                // A column left out of the population still previews its generator.
                IGenerator generator = document.Container.Resolve<IDgFactory>().CreateGenerator(plan.GeneratorType, plan.Options);
                var previewType = generator.GetType().GetCustomAttribute<DgPreviewGeneratorAttribute>(true)?.PreviewGenerator;
                // The preview generator wraps the real one through a constructor that takes it as
                // its one argument, searched among public and non-public constructors.
                if (previewType != null)
                    generator = (IGenerator)Activator.CreateInstance(previewType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { generator }, null);
                // A preview generator gives the text itself; other values go through the converter.
                var converter = previewType == null && document.Container.IsRegistered<IDgPreviewValueConverter>() ? document.Container.Resolve<IDgPreviewValueConverter>() : null;
                // The generator is called ten times with a null argument, and the converter gets
                // the column's data type name along with each value.
                for (int i = 0; i < 10; i++)
                {
                    object value = generator.Generate(null);
                    if (converter != null)
                        value = converter.Convert(column.DataType.Name, value);
                    // Null and DBNull both show as "(null)".
                    preview.Items.Add(value == null || value is DBNull ? "(null)" : value.ToString());
                }
            }
            catch (Exception ex)
            {
                // A failure ends the loop; values already listed stay, and the exception message
                // follows them.
                preview.Items.Add(ex.Message);
            }
        }

        private sealed class GeneratorItem
        {
            public GeneratorItem(Type type) { Type = type; }
            public Type Type { get; }
            /// <summary>
            /// The ComboBox shows this text: the DgInfoAttribute name where the type or a base
            /// class carries one and it is not null, otherwise the plain type name.
            /// </summary>
            public override string ToString() { return Type.GetCustomAttribute<DgInfoAttribute>(true)?.GetName() ?? Type.Name; }
        }
    }
}
