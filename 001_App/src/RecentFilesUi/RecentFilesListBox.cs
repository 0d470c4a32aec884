using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Devart.Shell;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Controls;
using Views;
using Model;
using Loading;
using Styling;
using Rendering;
namespace RecentFilesUi
{
	/// <summary>
	/// Represents an object that can return the content that needs to be displayed.
	/// </summary>
	internal sealed partial class RecentFilesListBox : ListBoxBase, IRecentFilesView
	{
		// Fields
		private ListBoxTheme settings;
		private IFrameStyle frame;
		
		private SolidBrush nameBrush;
		private SolidBrush pathBrush;
		
		private Pen focusPen;
		
		private StringFormat nameFormat;
		private StringFormat pathFormat;
		
		private IList<string> pendingFiles;
		
		private Timer refreshTimer;
		private bool refreshPending;
		
		private RecentFileLookup itemLookup;
		
		/// <summary>
		/// Occurs when size of content to display is changed. 
		/// </summary>
		public event EventHandler ContentResized;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RecentFilesListBox" /> class.
		/// </summary>
		public RecentFilesListBox() : this(null, null)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="RecentFilesListBox" /> class with
		/// specified formatting instructions and method getting recent files.
		/// </summary>
		/// <param name="theme">
		/// An object that specifies formatting instructions for the items in the list box.
		/// </param>
		/// <param name="lookup">
		/// A delegate to the method that gets recent files.
		/// </param>
		public RecentFilesListBox(ListBoxTheme theme, RecentFileLookup lookup)
		{
			if (theme == null)
				theme = new ListBoxTheme();
			settings = theme;
			if (lookup == null)
				lookup = this.CreateDefaultItem;
			itemLookup = lookup;
			
			pendingFiles = new List<string>();
			
			this.BorderStyle = BorderStyles.NoBorder;
			SetOwnerDraw(true);
			this.Size = new Size(250, 300);
			SetVariableItemHeight(true);
			
			pathFormat = new StringFormat();
			pathFormat.Trimming = StringTrimming.EllipsisPath;
			pathFormat.FormatFlags = StringFormatFlags.NoWrap;
			
			nameFormat = new StringFormat();
			nameFormat.Trimming = StringTrimming.EllipsisCharacter;
			nameFormat.FormatFlags = StringFormatFlags.NoWrap;

			SubscribeToRecentFiles();
		}
		
		private Size minimalSize = new Size(1000, 300);
		private Color topBackColor = Color.White;
		private Color bottomBackColor = Color.White;
		private int textIndent = 56;
		
		/// <summary>
		/// Gets the minimum size of the content.
		/// </summary>
		public Size MinimalSize
		{
			get { return new Size(this.CalculateMinimalWidth(), minimalSize.Height); }
		}
		
		/// <summary>
		/// Gets or sets a frame to draw borders and background in above and under content
		/// provider.
		/// </summary>
		public IFrameStyle Frame
		{
			get { return frame; }
			set
			{
				frame = value;
				if (frame != null)
				{
					// In the provided renderer, colors for top and bottom are defined at first pixels of the frame.
					// To be sure that the exact color is returned we specify zero offset explicitly.
					topBackColor = frame.GetBackColor(0.0f, 1f);
					bottomBackColor = frame.GetBackColor(1f, 1f);

				}
			}
		}
		
		/// <summary>
		/// Gets the formatting instructions for the items in the list box.
		/// </summary>
		/// <returns>
		/// An instance of <see cref="ListBoxTheme" />.
		/// </returns>
		public ListBoxTheme GetSettings()
		{
			return this.settings;
		}
		
		/// <summary>
		/// Sets the formatting instructions for the items in the list box.
		/// </summary>
		/// <param name="theme">
		/// A specified <see cref="ListBoxTheme" /> object.
		/// </param>
		public void SetSettings(ListBoxTheme theme)
		{
			this.settings = theme;
			ApplySettings(this.settings);
			this.Invalidate();
		}



		/// <summary>
		/// Fills tool window.
		/// </summary>
		public void Fill()
		{
			RefreshItems();
			refreshPending = false;
		}

		// The default lookup lists every file with the icon of its type.
		private RecentFileItem CreateDefaultItem(string filePath)
		{
			return new RecentFileItem(filePath);
		}
		
		#region Control events
		
		/// <summary>
		/// Raises the MeasureItem event.
		/// </summary>
		/// <param name="e">
		/// A MeasureItemEventArgs that contains the event data.
		/// </param>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			// Measurement is skipped for out-of-range indexes, which can arrive while the item
			// list is being rebuilt.
			if (e.Graphics != null && e.Index >= 0 && e.Index < this.Items.Count)
			{
				// The width excludes a visible vertical scroll bar so text wraps and trims within
				// the client area.
				int maxTextWidth = this.Width - (ScrollInfo.VScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0);
				Size sz = MeasureItemSize(e.Index, maxTextWidth);
				e.ItemHeight = sz.Height;
				e.ItemWidth = maxTextWidth;
			}
		}
		
		/// <summary>
		/// Raises the PaintItem event.
		/// </summary>
		/// <param name="e">
		/// A ListBoxDrawItemEventArgs that contains the event data.
		/// </param>
		protected override void PaintItem(ListBoxDrawItemEventArgs e)
		{
			Graphics g = e.Graphics;
			Rectangle rc = e.Bounds;
			// The last item is stretched to the bottom edge so the frame background also covers
			// the empty area below the list.
			if (e.Index == (this.Items.Count - 1))
				rc.Height = this.Height - rc.Top;
			if (frame != null)
				frame.DrawBackground(this, g, rc, Point.Empty);
			RecentFileItem item = (RecentFileItem)Items[e.Index];
			Image img = item.GetIcon();
			int maxTextWidth = rc.Width - (ScrollInfo.VScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0) - 10;
			SizeF szTx = g.MeasureString(Devart.SytaTor.StudioSR.LastModified + " " + item.GetLastModifiedText(), this.GetSettings().PathFont, maxTextWidth);
			SizeF szText = MeasureName(g, item.Name, maxTextWidth - (int)szTx.Width - this.textIndent);
			SizeF szPath = g.MeasureString(item.Path, this.GetSettings().PathFont, maxTextWidth, this.pathFormat);
			// With an icon, the name and path block is centred vertically against the icon height;
			// without one it starts 5 pixels down.
			int y = img != null ? (img.Height - (int)(szText.Height + szPath.Height)) / 2 : 5;
			szPath.Height = img != null ? Math.Max(szPath.Height, img.Height * 2f / 3) : szPath.Height;
			RectangleF rect = new RectangleF(rc.Left + 5 + this.textIndent, rc.Top + y, szText.Width, szText.Height);
			RectangleF rectPath = new RectangleF(rc.Left + 5 + this.textIndent, (rc.Top + y) + szText.Height, rc.Width, szPath.Height);
			if (item.IsPlaceholder())
			{
				g.DrawString(item.Name, this.GetSettings().TitleFont, this.nameBrush, rect, this.nameFormat);
				g.DrawString(item.Path, this.GetSettings().PathFont, this.pathBrush, rectPath, this.nameFormat);
				return;
			}
			bool drawSeparator = true;
			if (e.Index == this.SelectedIndex)
			{
				Rectangle frameRc = new Rectangle(rc.Location, new Size(rc.Width - 1, (int)rectPath.Bottom - rc.Top + 5));
				// The top two thirds are filled with the solid highlight colour and the lower
				// third with a gradient; for a 60-pixel frame that is 40 solid and 20 graded.
				int popupTopGradientHeight = (int)(frameRc.Height * 2f / 3);
				Rectangle gradRc1 = new Rectangle(frameRc.X + 1, frameRc.Y + popupTopGradientHeight, frameRc.Width - 1, frameRc.Height - popupTopGradientHeight);
				Rectangle gradRc2 = new Rectangle(frameRc.X + 1, frameRc.Y + 1, frameRc.Width - 1, popupTopGradientHeight);
				LinearGradientBrush brButton = new LinearGradientBrush(new Point(0, gradRc1.Top), new Point(0, gradRc1.Top + popupTopGradientHeight), this.settings.SelectionColor, this.settings.SelectionGradientColor);
				SolidBrush br = new SolidBrush(this.settings.SelectionColor);
				try
				{
					g.FillRectangle(brButton, gradRc1);
					g.FillRectangle(br, gradRc2);
					if (Focused)
					{
						g.DrawRectangle(this.focusPen, frameRc);
						drawSeparator = false;
					}
				}
				finally
				{
					brButton.Dispose();
					br.Dispose();
				}
			}
			if (drawSeparator)
			{
				// The separator under an item is drawn in two halves so that it fades in from the
				// top colour to the theme colour and back out to the bottom colour; it is skipped
				// only when the focus rectangle was drawn.
				int offsetY = (int)rectPath.Y + 10;
				using (LinearGradientBrush b1 = new LinearGradientBrush(new Point((int)rectPath.X, offsetY), new Point((int)((rectPath.X + rectPath.Width) * 0.5) + 1, offsetY), this.topBackColor, this.settings.SeparatorColor))
				using (LinearGradientBrush b2 = new LinearGradientBrush(new Point((int)((rectPath.X + rectPath.Width) * 0.5) - 1, offsetY), new Point((int)rectPath.Right, offsetY), this.settings.SeparatorColor, this.bottomBackColor))
				using (Pen p1 = new Pen(b1), p2 = new Pen(b2))
				{
					int y1 = (int)(rc.Y + szText.Height + szPath.Height + 10f);
					int middle = (int)((rectPath.X + rectPath.Width) * 0.5);
					g.DrawLine(p1, rectPath.X + 1f, y1, middle, y1);
					g.DrawLine(p2, middle, y1, ((int)rectPath.X + rectPath.Width), y1);
				}
			}
			g.DrawImage(img, rc.X, rc.Y, img.Width, img.Height);
			g.DrawString(item.Name, this.settings.TitleFont, this.nameBrush, rect, this.nameFormat);
			g.DrawString(item.Path, this.settings.PathFont, this.pathBrush, rectPath, this.pathFormat);
			if (!string.IsNullOrEmpty(item.GetLastModifiedText()))
				g.DrawString(Devart.SytaTor.StudioSR.LastModified + " " + item.GetLastModifiedText(), this.settings.PathFont, this.pathBrush, rc.Width - szTx.Width - 5, rect.Y);
		}

		/// <summary>
		/// Returns the index of the item located at the specified (x,y) coordinates.
		/// </summary>
		/// <param name="x">
		/// The x-coordinate of the location to search for an item.
		/// </param>
		/// <param name="y">
		/// The y-coordinate of the location to search for an item.
		/// </param>
		/// <returns>
		/// The zero-based index of the item found at the specified coordinates, or -1 if
		/// no item is found.
		/// </returns>
		protected override int IndexFromPointCustom(int x, int y)
		{
			int index = base.IndexFromPoint(new Point(x, y));
			if (index >= this.Items.Count)
				index = -1;
			if (index >= 0)
			{
				RecentFileItem item = (RecentFileItem)this.Items[index];
				// Placeholder items, such as the no-recent-files entry, are never hit, clicked or
				// highlighted.
				if (item.IsPlaceholder())
				{
					index = -1;
					return index;
				}
				using (Graphics gr = this.CreateGraphics())
				{
					SizeF szText = MeasureName(gr, item.Name, 65535);
					// A point only counts as a hit when it lies over the drawn name text, between
					// the indent and the end of the name, so clicks on the path or empty space
					// select nothing.
					if ((int)szText.Width + this.textIndent < x || x < this.textIndent)
						index = -1;
					else
					{
						int bottom = 0;
						// Item tops are summed from the first visible item because items have
						// varying heights; the width passed must match OnMeasureItem or the hit
						// band drifts from what was painted.
						for (int i = this.TopIndex; i < index; i++)
							bottom += MeasureItemSize(i, this.Width - (ScrollInfo.VScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0)).Height;
						int maxTextWidth = this.Bounds.Width - (base.ScrollInfo.VScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0) - 10;
						SizeF szPath = gr.MeasureString(item.Path, this.settings.PathFont, maxTextWidth, this.pathFormat);
						int offset = item.GetIcon() != null ? (item.GetIcon().Height - (int)(szText.Height + szPath.Height)) / 2 : 5;
						bottom += offset;
						// Only the height of the name line, after the same centring offset used in
						// painting, is accepted.
						if (y < bottom || y > bottom + (int)szText.Height)
							index = -1;
					}
				}
			}
			return index;
		}
		
		/// <summary>
		/// Raises the ItemClicked event.
		/// </summary>
		/// <param name="index">
		/// The index of the clicked item.
		/// </param>
		protected override void OnItemClicked(int index)
		{
			if (index >= 0 && this.Items.Count > 0)
			{
				RecentFileItem item = (RecentFileItem)Items[index];
				if (item.IsPlaceholder())
					return;
				IDocument doc = ServiceManager.Documents.FindDocument(item.Path);
				// A file that is not open, or open with unsaved changes, goes through OpenEditor;
				// an unmodified open document just has its window activated.
				if (doc == null || doc.Modified)
				{
					// A file that vanished since the list was built is reported and dropped here;
					// when it was the last entry, the placeholder is put back so the list is never
					// empty.
					if (!System.IO.File.Exists(item.Path))
					{
						ServiceManager.Messages.ShowError(null, Devart.SytaTor.SR.InvalidRecentFile, item.Path);
						this.Items.RemoveAt(index);
						if (this.Items.Count == 0) this.Items.Add(new RecentFileItem(Devart.SytaTor.StudioSR.RecentFilesControl_NoRecentFiles, Devart.SytaTor.StudioSR.RecentFilesControl_NoRecentFilesDescription));
						return;
					}
					ServiceManager.Wait.Start();
					try
					{
						// The window-created handler is attached only for the first pending file
						// and detached when the last one is removed, so it is never attached
						// twice.
						if (pendingFiles.Count == 0)
							ServiceManager.Windows.WindowCreated += OnWindowCreated;
						pendingFiles.Add(item.Path);
						ServiceManager.UIShell.OpenEditor(item.Path, null, Guid.Empty, null, null, null, true);
					}
					finally
					{
						ServiceManager.Wait.Stop();
					}
				}
				else if (doc.Window != null)
				{
					// A window still being created for a file opened from this list is not
					// activated a second time.
					if (!this.pendingFiles.Contains(doc.Moniker) && doc.Window.ActiveView != null)
						doc.Window.Activate();
				}
			}
		}
		#endregion
		
		#region Private methods
		private void ApplySettings(ListBoxTheme theme)
		{
			// The brushes and pen of earlier settings are released before they are replaced.
			if (this.nameBrush != null)
			{
				this.nameBrush.Dispose();
				this.pathBrush.Dispose();
				this.focusPen.Dispose();
			}
			this.nameBrush = new SolidBrush(theme.TitleColor);
			this.pathBrush = new SolidBrush(theme.PathColor);
			this.focusPen = new Pen(this.GetSettings().FocusColor);
			this.focusPen.DashStyle = DashStyle.Dot;
			// Resetting both colours to BackColor means a later theme change overrides colours
			// taken from the frame.
			this.topBackColor = this.bottomBackColor = this.BackColor;
		}

		private void OnWindowCreated(IWindow window)
		{
			IDocumentWindow dw = window as IDocumentWindow;
			if (dw != null && this.pendingFiles.Contains(dw.Document.Moniker))
			{
				// A pending path is removed only when a document window for it appears, matched by
				// moniker.
				this.pendingFiles.Remove(dw.Document.Moniker);
				if (this.pendingFiles.Count == 0)
					ServiceManager.Windows.WindowCreated -= OnWindowCreated;
			}
		}

		/// <summary>
		/// Raises the MouseMove event.
		/// </summary>
		/// <param name="e">
		/// A MouseEventArgs that contains the event data.
		/// </param>
		protected override void OnMouseMove(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left && this.Items.Count > 0)
			{
				this.Invalidate();
			}
			base.OnMouseMove(e);
		}
		
		/// <summary>
		/// Raises the MouseDoubleClick event.
		/// </summary>
		/// <param name="e">
		/// A MouseEventArgs that contains the event data.
		/// </param>
		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// A double click that misses the name text still opens the selected item.
			int clickedIndex = this.IndexFromPointCustom(e.X, e.Y);
			if (clickedIndex == -1)
				OnItemClicked(SelectedIndex);
			base.OnMouseDoubleClick(e);
		}
		
		/// <summary>
		/// Raises the MouseDown event.
		/// </summary>
		/// <param name="e">
		/// A MouseEventArgs that contains the event data.
		/// </param>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			this.Invalidate();
			base.OnMouseDown(e);
		}

		private SizeF MeasureName(Graphics graphics, string name, int maxWidth)
		{
			return graphics.MeasureString(name, settings.TitleFont, maxWidth, nameFormat);
		}

		/// <summary>
		/// Releases the unmanaged resources used by the control and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing">
		/// Specify <b>true</b> to release both managed and unmanaged resources;
		/// <b>false</b> to releases only unmanaged resources.
		/// </param>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.nameFormat.Dispose();
				pathFormat.Dispose();
				if (nameBrush != null)
					nameBrush.Dispose();
				if (pathBrush != null)
					pathBrush.Dispose();
				if (focusPen != null)
					focusPen.Dispose();

				// The provider is looked up only if the document service is loaded, so disposing
				// before it started does not create it.
				IRecentFileProvider provider = ServiceManager.IsServiceLoaded(typeof(IDocumentService)) ? ServiceManager.Documents as IRecentFileProvider : null;
				if (provider != null)
					provider.ListChanged -= OnRecentFilesChanged;
				if (refreshTimer != null)
				{
					refreshTimer.Dispose();
					refreshTimer = null;
				}
				// Items own their resources and are disposed together with the control.
				foreach (RecentFileItem item in Items)
				{
					item.Dispose();
				}
			}
			base.Dispose (disposing);
		}
		
		private Size MeasureItemSize(int index, int width)
		{
			Size szItem = new Size();
			RecentFileItem item = (RecentFileItem)this.Items[index];
			using (Graphics gr = this.CreateGraphics())
			{
				SizeF szText = MeasureName(gr, item.Name, width - this.textIndent);
				SizeF szPath = gr.MeasureString(item.GetPathText(), this.settings.PathFont, width - this.textIndent, this.pathFormat);
				int maxTextHeight = (int)(szText.Height + szPath.Height);
				// Placeholders get 10 pixels of padding; real items take at least the icon height
				// and get 20, which leaves room for the separator line.
				if (item.IsPlaceholder())
				{
					szItem.Height = maxTextHeight + 10;
				}
				else
				{
					maxTextHeight = Math.Max(maxTextHeight, item.GetIcon().Height);
					szItem.Height = maxTextHeight + 10 + 10;
				}
				szItem.Width = (int)Math.Max(szText.Width, szPath.Width)+ 10;
			}
			return szItem;
		}

		private int CalculateMinimalWidth()
		{
			// Calling Fill rebuilds the items, so reading MinimalSize also refreshes the list.
			this.Fill();
			Graphics gr = Graphics.FromHwnd(this.Handle);
			int width = 0;
			foreach (RecentFileItem item in this.Items)
			{
				SizeF szf = gr.MeasureString(Devart.SytaTor.StudioSR.LastModified + "  " + item.GetLastModified(), this.settings.PathFont, this.Width);
				// Width is the longest last-modified text plus a scroll thumb, but never less than
				// three indents plus 10 and a thumb; with an indent of 56 and a 16-pixel thumb
				// that is 194.
				this.minimalSize = new Size(Math.Max((int)(szf.Width + SystemInformation.HorizontalScrollBarThumbWidth), this.textIndent * 2 + this.textIndent + 10 + SystemInformation.HorizontalScrollBarThumbWidth), this.MinimumSize.Height);
				if (width < this.minimalSize.Width)
					width = this.minimalSize.Width;
			}
			gr.Dispose();
			minimalSize = new System.Drawing.Size(width, this.MinimumSize.Height);
			return minimalSize.Width;
		}
		
		// Adds items in list box
		private void AddItems()
		{
			IRecentFileProvider provider = ServiceManager.Documents as IRecentFileProvider;
			foreach (string file in provider.RecentFiles)
			{
				// Files that no longer exist are skipped, and a null from the lookup adds nothing.
				if (!System.IO.File.Exists(file)) continue;

				RecentFileItem item = itemLookup(file);
				if (item != null)
				{
					this.Items.Add(item);
				}
			}
			if (Items.Count == 0) Items.Add(new RecentFileItem(Devart.SytaTor.StudioSR.RecentFilesControl_NoRecentFiles, Devart.SytaTor.StudioSR.RecentFilesControl_NoRecentFilesDescription));
		}

		private void RefreshItems()
		{
			// The dropped items own their icons, which are released here.
			foreach (RecentFileItem item in Items)
				item.Dispose();
			Items.Clear();
			AddItems();
		}
		
		// Subscribes to event sent when list of recent files is changed.
		private void SubscribeToRecentFiles()
		{
			// When the document service is not yet loaded, subscription waits for its creation
			// event and then runs again.
			if (ServiceManager.IsServiceLoaded(typeof(IDocumentService)))
			{
				IRecentFileProvider provider = ServiceManager.Documents as IRecentFileProvider;
				provider.ListChanged += OnRecentFilesChanged;
				refreshTimer = new Timer();
				// Changes that arrive while the control cannot take focus are only flagged; this
				// one-second timer applies them once it can.
				refreshTimer.Interval = 1000;
				refreshTimer.Tick += new System.EventHandler(OnRefreshTimerTick);
				refreshTimer.Start();
			}
			else
				ServiceManager.ServiceCreated += OnServiceCreated;
		}
		
		private void OnServiceCreated(Guid sid, object service)
		{
			if (sid == typeof(IDocumentService).GUID)
			{

				SubscribeToRecentFiles();
				ServiceManager.ServiceCreated -= OnServiceCreated;
			}
		}
		
		// This is where we call Fill() method to refresh tool window.
		private void OnRecentFilesChanged(object sender, EventArgs e)
		{
			// Refreshing while hidden is postponed to the timer.
			if (this.CanFocus)
				this.Fill();
			else
				refreshPending = true;
		}

		private void OnRefreshTimerTick(object sender, EventArgs e)
		{
			if (this.CanFocus && refreshPending)
				this.Fill();
		}
		#endregion
	}
}
