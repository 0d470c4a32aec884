using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Devart.Shell;
using Devart.Shell.Wizards;

namespace Devart.SytaTor.DataGeneration.Views
{
    /// <summary>
    /// A registered page of a wizard: its key and texts, and the view that shows it.
    /// </summary>
    public abstract class WizardPage
    {
        public string Key { get; internal set; }

        public string Caption { get; internal set; }

        public string Description { get; internal set; }

        public abstract Control View { get; }

        public abstract bool CanContinue { get; }

        internal abstract void Attach(object presenter);

        internal abstract void OnEnter();

        internal abstract void OnLeave();

        internal abstract void OnReady();
    }

    /// <summary>
    /// A page whose view is a new <typeparamref name="TView"/> driven by the wizard's presenter.
    /// </summary>
    public class WizardPage<TView, TPresenter> : WizardPage
        where TView : Control, IWizardPageView<TPresenter>, new()
    {
        private readonly TView view = new TView();

        public override Control View
        {
            get { return view; }
        }

        public override bool CanContinue
        {
            get { return view.CanContinue; }
        }

        internal override void Attach(object presenter)
        {
            view.Presenter = (TPresenter)presenter;
        }

        internal override void OnEnter() { view.OnEnter(); }

        internal override void OnLeave() { view.OnLeave(); }

        internal override void OnReady() { view.OnReady(); }
    }

    /// <summary>
    /// A dialog that runs its registered pages in order: a header with the page's caption and
    /// description, the page, and Back, Next, Finish and Cancel. Leaving a page forward or
    /// finishing asks the page whether it can continue; Cancel leaves no page.
    /// </summary>
    public abstract class Wizard : Form
    {
        private readonly List<WizardPage> pages = new List<WizardPage>();
        private readonly Label caption = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label description = new Label { Dock = DockStyle.Top, Height = 32 };
        private readonly LabelControl target = new LabelControl { Dock = DockStyle.Top, AllowHtmlString = true };
        private readonly PictureBox picture = new PictureBox { Dock = DockStyle.Left, Width = 56, SizeMode = PictureBoxSizeMode.CenterImage };
        private readonly Panel pageArea = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8) };
        private readonly Button back = new Button { Text = "< &Back" }, next = new Button { Text = "&Next >" };
        private readonly Button finish = new Button { Text = "&Finish" }, cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        private int index = -1;

        protected Wizard()
        {
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(620, 680);
            MinimizeBox = false;
            ShowInTaskbar = false;
            var text = new Panel { Dock = DockStyle.Fill, Padding = new Padding(8, 8, 8, 0) };
            text.Controls.AddRange(new Control[] { target, description, caption });
            var header = new Panel { Dock = DockStyle.Top, Height = 76, BackColor = SystemColors.Window };
            header.Controls.AddRange(new Control[] { text, picture });
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(6) };
            buttons.Controls.AddRange(new Control[] { cancel, finish, next, back });
            Controls.AddRange(new Control[] { pageArea, new Label { Dock = DockStyle.Top, Height = 1, BackColor = SystemColors.ControlDark }, header, buttons });
            CancelButton = cancel;
            back.Click += (sender, e) => Go(index - 1);
            next.Click += (sender, e) => Go(index + 1);
            finish.Click += (sender, e) => Finish();
        }

        /// <summary>The presenter the pages' views are given.</summary>
        internal abstract object PagePresenter { get; }

        internal WizardPage CurrentPage
        {
            get { return index < 0 ? null : pages[index]; }
        }

        protected Image Image
        {
            get { return picture.Image; }
            set { picture.Image = value; }
        }

        /// <summary>A line under the description (tags as LabelControl.AllowHtmlString takes them).</summary>
        protected string TargetText
        {
            get { return target.Text; }
            set { target.Text = value; }
        }

        /// <summary>
        /// Adds a page of <paramref name="pageType"/> (a WizardPage with a parameterless
        /// constructor) after the registered ones.
        /// </summary>
        protected void RegisterPage(Type pageType, string key, string caption, string description, string hint)
        {
            var page = (WizardPage)Activator.CreateInstance(pageType);
            page.Key = key;
            page.Caption = caption;
            page.Description = string.IsNullOrEmpty(hint) ? description : description + " " + hint;
            page.Attach(PagePresenter);
            page.View.Dock = DockStyle.Fill;
            page.View.Visible = false;
            pageArea.Controls.Add(page.View);
            pages.Add(page);
        }

        /// <summary>
        /// Sets the buttons' state. Next stands for going on from the page: it sets Finish too,
        /// and Next itself only where a page follows.
        /// </summary>
        public void SetButtonsState(WizardButtons buttons, bool enabled)
        {
            if ((buttons & WizardButtons.Back) != 0) back.Enabled = enabled;
            if ((buttons & WizardButtons.Next) != 0) next.Enabled = enabled && index < pages.Count - 1;
            if ((buttons & (WizardButtons.Next | WizardButtons.Finish)) != 0) finish.Enabled = enabled;
            if ((buttons & WizardButtons.Cancel) != 0) cancel.Enabled = enabled;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            back.Visible = next.Visible = pages.Count > 1;
            if (pages.Count > 0 && index < 0)
                Go(0);
        }

        internal void Go(int to)
        {
            WizardPage page = CurrentPage;
            if (page != null)
            {
                if (to > index && !page.CanContinue)
                    return;
                page.OnLeave();
                page.View.Visible = false;
            }
            index = to;
            page = pages[to];
            caption.Text = page.Caption;
            description.Text = page.Description;
            page.View.Visible = true;
            page.OnEnter();
            back.Enabled = to > 0;
            SetButtonsState(WizardButtons.Next, page.CanContinue);
            page.OnReady();
        }

        internal void Finish()
        {
            WizardPage page = CurrentPage;
            if (page == null || !page.CanContinue)
                return;
            page.OnLeave();
            DialogResult = DialogResult.OK;
        }
    }
}
