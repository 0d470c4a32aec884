/*
 * Builds an owner-drawn list of recent comparison documents and opens them on click. Each recent
 * path comes from the document service's recent-file provider, is filtered by extension and
 * existence, and is parsed by RecentFileItem.Load into source and target names, schemas, kinds and
 * categories. PaintItem and MeasureItemSize lay out each item as a name, a directory and then a
 * source icon, an arrow and a target icon with label and value columns. When nothing loads, a
 * placeholder item whose kinds are both Empty is added and painted as two lines of plain text. A
 * list change refills at once while the control can take focus; otherwise refreshPending is set
 * and a one-second timer refills later. openingFiles holds editor opens still awaiting their
 * window, and the WindowCreated subscription stays active only while it is non-empty.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Devart.SytaTor;
using Devart.SytaTor.Snapshot;
using Devart.Shell;
using Devart.Shell.Common.Utils;
using Rendering;
using Timer = System.Windows.Forms.Timer;

namespace RecentFilesUi
{
	internal partial class RecentFilesList : Controls.ListBoxBase, Views.IRecentFilesView
	{
		/// <summary>
		/// Display data for one recent document. Every side-specific value comes in a source and
		/// target pair, and Load's helpers pick the field to set through their source flag.
		/// </summary>
		internal sealed class RecentFileItem
		{
			private string filePath;
			private string directory;
			private string fileName;
			private string sourceName;
			private string targetName;
			private Guid sourceCategoryId;
			private Guid targetCategoryId;
			private string sourceSchema;
			private string targetSchema;
			private string sourceDescription;
			private string targetDescription;
			private string lastModifiedText;
			private DateTime lastModifiedDate;
			private ISnapshotInfo sourceSnapshot;
			private ISnapshotInfo targetSnapshot;
			private StorageKind sourceKind;
			private StorageKind targetKind;

			/// <summary>
			/// Both kinds start as Unknown, so IsValid stays false until Load has read a type for
			/// each side.
			/// </summary>
			public RecentFileItem()
			{
				SetSourceKind(StorageKind.Unknown);
				SetTargetKind(StorageKind.Unknown);
			}

			/// <summary>
			/// Used for the placeholder entry, where both kinds are Empty and the file name and
			/// directory fields carry the two message texts.
			/// </summary>
			public RecentFileItem(StorageKind sourceKind, StorageKind targetKind, string fileName,
				string directory)
			{
				SetSourceKind(sourceKind);
				SetTargetKind(targetKind);
				SetFileName(fileName);
				SetDirectory(directory);
			}

			/// <summary>
			/// Passes when both kinds are known, the file name and directory are set, and at least
			/// one name or schema is present. For example, a database comparison whose connection
			/// strings give no server and whose mapping gives no single schema pair fails here, and
			/// Load returns null for it.
			/// </summary>
			internal bool IsValid()
			{
				return GetSourceKind() != StorageKind.Unknown &&
				       GetTargetKind() != StorageKind.Unknown &&
				       !string.IsNullOrEmpty(GetFileName()) &&
				       !string.IsNullOrEmpty(GetDirectory()) &&
				       (!string.IsNullOrEmpty(GetSourceName()) ||
				        !string.IsNullOrEmpty(GetTargetName()) ||
				        !string.IsNullOrEmpty(GetSourceSchema()) ||
				        !string.IsNullOrEmpty(GetTargetSchema()));
			}

			public string GetFilePath() { return filePath; }
			public void SetFilePath(string value) { filePath = value; }
			public string GetDirectory() { return directory; }
			public void SetDirectory(string value) { directory = value; }
			public string GetFileName() { return fileName; }
			public void SetFileName(string value) { fileName = value; }
			public string GetSourceName() { return sourceName; }
			public void SetSourceName(string value) { sourceName = value; }
			public string GetTargetName() { return targetName; }
			public void SetTargetName(string value) { targetName = value; }
			public Guid GetSourceCategoryId() { return sourceCategoryId; }
			public void SetSourceCategoryId(Guid value) { sourceCategoryId = value; }
			public Guid GetTargetCategoryId() { return targetCategoryId; }
			public void SetTargetCategoryId(Guid value) { targetCategoryId = value; }
			public string GetSourceSchema() { return sourceSchema; }
			public void SetSourceSchema(string value) { sourceSchema = value; }
			public string GetTargetSchema() { return targetSchema; }
			public void SetTargetSchema(string value) { targetSchema = value; }
			public string GetSourceDescription() { return sourceDescription; }
			public void SetSourceDescription(string value) { sourceDescription = value; }
			public string GetTargetDescription() { return targetDescription; }
			public void SetTargetDescription(string value) { targetDescription = value; }
			public string GetLastModifiedText() { return lastModifiedText; }
			public void SetLastModifiedText(string value) { lastModifiedText = value; }
			public DateTime GetLastModifiedDate() { return lastModifiedDate; }
			public void SetLastModifiedDate(DateTime value) { lastModifiedDate = value; }
			public ISnapshotInfo GetSourceSnapshot() { return sourceSnapshot; }
			public void SetSourceSnapshot(ISnapshotInfo value) { sourceSnapshot = value; }
			public ISnapshotInfo GetTargetSnapshot() { return targetSnapshot; }
			public void SetTargetSnapshot(ISnapshotInfo value) { targetSnapshot = value; }
			public StorageKind GetSourceKind() { return sourceKind; }
			public void SetSourceKind(StorageKind value) { sourceKind = value; }
			public StorageKind GetTargetKind() { return targetKind; }
			public void SetTargetKind(StorageKind value) { targetKind = value; }

			/// <summary>
			/// Reads the document strictly in order: root CompareDocument, then Properties, Source
			/// and Target as consecutive elements, then an optional Mapping. It returns null when
			/// the file is missing, an element is out of place, no provider resolves, the source or
			/// target side is Empty, the XML is malformed, or the item is not valid.
			/// </summary>
			internal static RecentFileItem Load(ISnapshotInfoReader snReader, string path)
			{
				if (!File.Exists(path))
					return null;

				RecentFileItem value = new RecentFileItem();
				value.SetFilePath(path);
				value.SetFileName(Path.GetFileName(path));
				value.SetDirectory(Path.GetDirectoryName(path));
				// The last-write time is turned into text with the current culture's default
				// format, and this text is what PaintItem shows.
				value.SetLastModifiedText(File.GetLastWriteTime(path).ToString());

				XmlReader xr = null;
				XmlTextReader reader = null;

				try
				{
					reader = new XmlTextReader(new StreamReader(path));
					// With no resolver, external DTDs and entities referenced by the document are
					// not fetched.
					reader.XmlResolver = null;
					// Whitespace nodes are skipped, so each single Read lands on the next element.
					// Without this, the name checks after each Read would see whitespace and
					// reject well-formed documents.
					reader.WhitespaceHandling = WhitespaceHandling.None;
					reader.MoveToContent();
					if (string.Compare(reader.Name, "CompareDocument", StringComparison.OrdinalIgnoreCase) != 0)
						return null;

					// comparison document properties - provider
					reader.Read();
					if (string.Compare(reader.Name, "Properties", StringComparison.OrdinalIgnoreCase) != 0)
						return null;

					IDatabaseProvider provider = null;
					if (!reader.IsEmptyElement)
					{
						// Closing the subtree reader leaves the outer reader on the end tag of
						// Properties. That lets the next Read move to the sibling Source element.
						if ((xr = reader.ReadSubtree()) != null)
						{
							provider = GetProvider(reader);
							xr.Close();
							xr = null;
						}
					}

					// The provider is needed later to build a connection string parser for
					// database sides, so without it the document cannot be described.
					if (provider == null)
						return null;

					// document source - file / project / snapshot / version control
					reader.Read();
					if (string.Compare(reader.Name, "Source", StringComparison.OrdinalIgnoreCase) != 0)
						return null;

					// An empty Source element leaves the source kind Unknown, which makes IsValid
					// fail at the end.
					if (!reader.IsEmptyElement)
					{
						if ((xr = reader.ReadSubtree()) != null)
						{
							xr.MoveToContent();
							// The Type attribute is read on the subtree's root element, so
							// MoveToContent must run first to position the reader there.
							value.SetSourceKind(GetSourceType(xr));
							if (value.GetSourceKind() == StorageKind.Empty)
								return null;

							ReadSource(snReader, xr, value, true, provider);
							xr.Close();
							xr = null;
						}
					}

					// document target - file / project / snapshot / version control
					reader.Read();
					if (string.Compare(reader.Name, "Target", StringComparison.OrdinalIgnoreCase) != 0)
						return null;

					if (!reader.IsEmptyElement)
					{
						if ((xr = reader.ReadSubtree()) != null)
						{
							xr.MoveToContent();
							value.SetTargetKind(GetSourceType(xr));
							// The target side is read before its kind is checked, but the check
							// has the same effect as on the source side: an Empty kind makes the
							// whole document rejected.
							ReadSource(snReader, xr, value, false, provider);
							if (value.GetTargetKind() == StorageKind.Empty)
								return null;
							xr.Close();
							xr = null;
						}
					}

					// may be there is schemas to be compared
					if (string.IsNullOrEmpty(value.GetSourceSchema()) && string.IsNullOrEmpty(value.GetTargetSchema()))
					{
						List<KeyValuePair<string, string>> schemas = new List<KeyValuePair<string, string>>();
						// Scanning goes on from the outer reader's position after Target and stops
						// at the first Mapping element. Any later Mapping elements are not read.
						while (reader.Read())
						{
							// mapping
							if (reader.Name == "Mapping" && reader.NodeType == XmlNodeType.Element)
							{
								int mapDepth = reader.Depth;
								// The depth bound keeps the loop inside Mapping. The break that
								// follows stops it after the first Schemas element.
								while (reader.Read() && reader.Depth > mapDepth)
								{
									// schemas
									if (reader.Name == "Schemas" && reader.NodeType == XmlNodeType.Element)
									{
										int schemasDepth = reader.Depth;
										while (reader.Read() && reader.Depth > schemasDepth)
										{
											// Object
											if (reader.Name == "Object" && reader.NodeType == XmlNodeType.Element)
											{
												// SourceName
												string sourceName = null;
												if (reader.MoveToAttribute("SourceName"))
													sourceName = reader.Value;

												// TargetName
												string targetName = null;
												if (reader.MoveToAttribute("TargetName"))
													targetName = reader.Value;

												// Included
												bool included = true;
												// bool.TryParse sets included to false when it
												// fails, so an unparsable value such as "yes"
												// excludes the object just as "false" does.
												if (reader.MoveToAttribute("Included"))
													bool.TryParse(reader.Value, out included);

												// Example: three Object entries, one with
												// Included="false" and two included with both names,
												// give two pairs. That count leads to the
												// multiple-schemas description.
												if (included && !string.IsNullOrEmpty(sourceName) && !string.IsNullOrEmpty(targetName))
													schemas.Add(new KeyValuePair<string, string>(sourceName, targetName));
											}
										}

										break;
									}
								}

								break;
							}
						}

						if (schemas.Count == 1)
						{
							value.SetSourceSchema(schemas[0].Key);
							value.SetTargetSchema(schemas[0].Value);
							value.SetSourceDescription(GlossaryRes.Schema + ":");
							value.SetTargetDescription(GlossaryRes.Schema + ":");
						}
						else
						{
							value.SetSourceDescription(Devart.SytaTor.SR.MultipleSchemas);
							value.SetTargetDescription(Devart.SytaTor.SR.MultipleSchemas);
						}
					}

					if (value.IsValid())
						return value;
				}
				catch (Exception exc)
				{
					// Only malformed XML and invalid reader operations count as an unreadable
					// document and yield null. Every other exception is rethrown to the caller.
					if (!(exc is XmlException || exc is InvalidOperationException))
						throw;
				}
				finally
				{
					// An early return from inside a side's block leaves its subtree reader open,
					// and it is closed here before the outer reader.
					if (xr != null)
						xr.Close();

					if (reader != null)
						reader.Close();
				}

				return null;
			}

			/// <summary>
			/// Reads forward to the first DatabaseProvider element and looks its text up in the
			/// provider service by name. A MessageException from the lookup, or reaching the end
			/// without the element, yields null.
			/// </summary>
			private static IDatabaseProvider GetProvider(XmlReader reader)
			{
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element && string.Compare(reader.Name, "DatabaseProvider", StringComparison.OrdinalIgnoreCase) == 0)
					{
						try
						{
							return ServiceManager.GetService<IDatabaseProviderService>()[reader.ReadString()];
						}
						catch (MessageException)
						{
							break;
						}
					}
				}

				return null;
			}

			/// <summary>
			/// Matches the Type attribute case-sensitively. A missing attribute or any other value
			/// gives Database, so Type="snapshot" in lower case is treated as a database side. The
			/// reader is moved back to the element so the caller's next Read descends into its
			/// children.
			/// </summary>
			private static StorageKind GetSourceType(XmlReader reader)
			{
				string typeString = string.Empty;

				if (reader.HasAttributes && reader.MoveToAttribute("Type"))
				{
					typeString = reader.Value;
					reader.MoveToElement();
				}

				switch (typeString)
				{
					case "Project":
						return StorageKind.Project;
					case "Snapshot":
						return StorageKind.Snapshot;
					case "VersionControl":
						return StorageKind.VersionControl;
					default:
						return StorageKind.Database;
				}
			}

			/// <summary>
			/// Walks every element of one side's subtree and fills the source or target fields
			/// according to the flag. Order matters: a Connection element must come before File for
			/// the file to be resolved under the working folder it returns. When a Connection was
			/// seen, the revision suffix is appended to the schema at the end. For example, schema
			/// "Sales" with a Revision element becomes "Sales" followed by the formatted
			/// specified-revision text in parentheses.
			/// </summary>
			private static void ReadSource(ISnapshotInfoReader snReader, XmlReader reader, RecentFileItem item, bool source, IDatabaseProvider provider)
			{
				string connection = null;
				bool isVersionControl = false;

				// The suffix defaults to the latest-revision text. Later IsLocal or Revision
				// elements replace it, and whichever comes last wins.
				string revisionSuffix = string.Format(" ({0})", StudioSR.LatestRevision);

				while (reader.Read())
				{
					if (reader.NodeType != XmlNodeType.Element)
						continue;

					switch (reader.Name)
					{
						case "ConnectionString":
							InitFromConnectionString(reader, item, source, provider);
							break;

						case "Schema":
							if (source)
								item.SetSourceSchema(reader.ReadString());
							else
								item.SetTargetSchema(reader.ReadString());
							break;

						case "Path":
							// The Path text is also kept in connection. A later File element on a
							// version-control side would then be combined with whatever value
							// connection holds at that point.
							connection = reader.ReadString();
							InitFromFile(snReader, connection, item, source);
							break;

						case "Category":
							// An id that is not a valid identifier leaves the category unset.
							Guid categoryId;
							if (!Guid.TryParse(reader.ReadString(), out categoryId))
								break;
							if (source)
								item.SetSourceCategoryId(categoryId);
							else
								item.SetTargetCategoryId(categoryId);

							break;

						case "File":
							// On a version-control side the file name is relative to the working
							// folder returned by InitTfsInfo. Otherwise the text is taken as a
							// path on its own.
							InitFromFile(snReader, isVersionControl ? Path.Combine(connection, reader.ReadString()) :
							                                   reader.ReadString(),
							             item, source);

							break;

						case "Connection":
							// this is tfs connection:
							connection = InitTfsInfo(reader, item, source);
							isVersionControl = true;
							break;

						case "IsLocal":
							revisionSuffix = string.Format(" ({0})", StudioSR.LocalCopy);
							break;

						case "Revision":
							revisionSuffix = string.Format(" ({0})", string.Format(StudioSR.SpecifiedRevision, reader.ReadString()));
							break;

						// Unrecognized elements are passed over, but Read still descends into
						// their children, so known names nested inside them are handled as well.
						default:
							continue;
					}
				}

				if (isVersionControl)
				{
					// Concatenating with a null schema yields the suffix alone, so a
					// version-control side still shows its revision when no schema was read.
					if (source)
						item.SetSourceSchema(item.GetSourceSchema() + revisionSuffix);
					else
						item.SetTargetSchema(item.GetTargetSchema() + revisionSuffix);
				}
			}

			/// <summary>
			/// Reads until the node named Connection, its end tag, or the end of the subtree. It
			/// returns the text of the last WorkingFolder element met, or null when there is none.
			/// </summary>
			private static string InitTfsInfo(XmlReader reader, RecentFileItem item, bool source)
			{
				string result = null;
				while (reader.Read() && reader.Name != "Connection")
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if (reader.Name == "TfsConnection")
						{
							reader.MoveToContent();
						}
						else if (reader.Name == "WorkingFolder")
						{
							result = reader.ReadString();
						}
					}
				}

				return result;
			}

			/// <summary>
			/// Sets the side's display name from the file name without extension, so "Sales.snap"
			/// shows as "Sales". When a snapshot is read, its database name becomes the side's
			/// schema and overrides any earlier Schema element. A null snapshot leaves the schema
			/// as it was.
			/// </summary>
			private static void InitFromFile(ISnapshotInfoReader snReader, string path, RecentFileItem item, bool source)
			{
				// The name is set from the path even when the file no longer exists, so a missing
				// snapshot still shows its name; without a snapshot reader the file is not read.
				if (source)
					item.SetSourceName(Path.GetFileNameWithoutExtension(path));
				else
					item.SetTargetName(Path.GetFileNameWithoutExtension(path));

				if (!File.Exists(path) || snReader == null)
					return;

				if (source)
				{
					item.SetSourceSnapshot(snReader.ReadSnapshotInfo(path));
					if (item.GetSourceSnapshot() == null) return;
					item.SetSourceSchema(item.GetSourceSnapshot().DatabaseName);
				}
				else
				{
					item.SetTargetSnapshot(snReader.ReadSnapshotInfo(path));
					if (item.GetTargetSnapshot() == null) return;
					item.SetTargetSchema(item.GetTargetSnapshot().DatabaseName);
				}
			}

			/// <summary>
			/// The provider supplies its own connection string builder, and assigning the text
			/// parses it. A malformed string throws ArgumentException, which is traced and leaves
			/// the side's name unset.
			/// </summary>
			private static void InitFromConnectionString(XmlReader reader, RecentFileItem item, bool source, IDatabaseProvider provider)
			{
				DbConnectionStringBuilder connectionStringBuilder = (DbConnectionStringBuilder)provider.CreateObject("ConnectionString");
				try
				{
					connectionStringBuilder.ConnectionString = reader.ReadString();

					object server;
					// The server key differs between providers, so Data Source, Server and Host
					// are tried in that order; without any of them the side has no server name.
					if (!connectionStringBuilder.TryGetValue("Data Source", out server))
					{
						if (!connectionStringBuilder.TryGetValue("Server", out server) &&
						    !connectionStringBuilder.TryGetValue("Host", out server))
							return;
					}

					// fetch port too
					object port;
					string serverName = server.ToString();
					// A port, when present, is appended with a colon: server "db1" with Port 5432
					// gives "db1:5432".
					if (connectionStringBuilder.TryGetValue("Port", out port))
						serverName += string.Format(":{0}", port);

					if (source)
						item.SetSourceName(serverName);
					else
						item.SetTargetName(serverName);
				}
				catch (ArgumentException exc)
				{
					Devart.Shell.Common.Tracer.WriteException(exc);
				}
				catch (NotSupportedException exc)
				{
					Devart.Shell.Common.Tracer.WriteException(exc);
				}
			}
		}

		/// <summary>
		/// Pairs a category's image with its name in parentheses, built once per id and kept in
		/// categoryIcons.
		/// </summary>
		private class CategoryIcon
		{
			private Guid categoryId;
			private Image icon;
			private string label;

			public CategoryIcon(Guid categoryId, Image image, string categoryName)
			{
				CategoryId = categoryId;
				SetIcon(image);
				SetLabel(categoryName);
			}

			public Guid CategoryId
			{
				get { return categoryId; }
				private set { categoryId = value; }
			}

			public Image GetIcon() { return icon; }
			private void SetIcon(Image value) { icon = value; }
			public string GetLabel() { return label; }
			private void SetLabel(string value) { label = value; }
		}

		#region fields

		/// <summary>
		/// The brushes and the pen below are rebuilt from this theme by CreateBrushes on every
		/// SetTheme call.
		/// </summary>
		private ListTheme theme;
		private IFrameStyle frameStyle;
		private SolidBrush titleBrush, pathBrush, labelBrush, valueBrush;
		private Pen focusPen;
		private SolidBrush selectionTopBrush;
		/// <summary>
		/// Both separator colors are reset to BackColor by CreateBrushes. The separator line
		/// therefore fades in from the background to the theme's separator color at its center.
		/// </summary>
		private Color separatorStartColor = Color.White, separatorEndColor = Color.White;
		private Image databaseImage, snapshotImage, versionControlImage, arrowImage;
		private StringFormat ellipsisFormat, pathFormat;
		/// <summary>
		/// iconHeight and iconWidth are the larger of the database and snapshot image sizes. All
		/// icon-row geometry is computed from them.
		/// </summary>
		private int iconHeight = 0;
		private int iconWidth = 0;
		private int iconSpacing = 10;
		/// <summary>
		/// Paths whose editor was requested but whose window has not yet been created. Clicks on
		/// these documents do not activate a window.
		/// </summary>
		private IList<string> openingFiles;
		/// <summary>
		/// Stays null when the container has no snapshot reader registered. Snapshot files then
		/// contribute only their names.
		/// </summary>
		private Devart.SytaTor.Snapshot.ISnapshotInfoReader snapshotInfoReader;
		/// <summary>
		/// Only the height of this default is reported by MinimalSize. The width is recomputed from
		/// the items.
		/// </summary>
		private Size minimalSize = new Size(1000, 300);
		private Devart.Shell.ICategoryService categoryService;
		private Dictionary<Guid, CategoryIcon> categoryIcons;
		private Timer refreshTimer;
		private bool refreshPending;
		/// <summary>
		/// Zero means no limit: LoadRecentFiles stops when the count equals this value after an
		/// add, and that never happens at zero. With 5, loading stops after the fifth readable
		/// document.
		/// </summary>
		private int maxItemCount = 0;

		#endregion
		#region .ctor

		/// <summary>
		/// Builds the brushes before anything paints, loads the icon images from the entry
		/// assembly, and then hooks the recent-file source. The IoC container is consulted only for
		/// the optional snapshot reader.
		/// </summary>
		public RecentFilesList(IIocContainer container, ListTheme colorScheme)
			: base()
		{
			if (colorScheme == null)
				colorScheme = new ListTheme();

			if (container.IsRegistered<ISnapshotInfoReader>())
				snapshotInfoReader = container.Resolve<ISnapshotInfoReader>();

			SetTheme(colorScheme);
			openingFiles = new List<string>();
			BorderStyle = BorderStyles.NoBorder;
			// Owner draw with variable item height routes layout through OnMeasureItem and
			// painting through PaintItem.
			SetOwnerDraw(true);
			Size = new Size(250, 300);
			SetVariableItemHeight(true);

			pathFormat = new StringFormat {Trimming = StringTrimming.EllipsisPath, FormatFlags = StringFormatFlags.NoWrap};
			ellipsisFormat = new StringFormat {Trimming = StringTrimming.EllipsisCharacter, FormatFlags = StringFormatFlags.NoWrap};

			// load icons
			System.Reflection.Assembly asm = System.Reflection.Assembly.GetEntryAssembly();

			iconHeight = 0;

			databaseImage = MiscUtils.GetBitmap(asm, "database.png");
			versionControlImage = MiscUtils.GetBitmap(asm, "version_control.png");
			arrowImage = MiscUtils.GetBitmap(asm, "arrow.png");

			iconHeight = databaseImage.Height;

			snapshotImage = MiscUtils.GetBitmap(asm, "snapshot.png");
			if (snapshotImage.Height > iconHeight)
				iconHeight = snapshotImage.Height;

			iconWidth = databaseImage.Width;
			if (snapshotImage.Width > iconWidth)
				iconWidth = snapshotImage.Width;

			categoryIcons = new Dictionary<Guid, CategoryIcon>();

			// Subscribes now if the document service exists. Otherwise it waits for the service to
			// be created.
			SubscribeToRecentFiles();

			ReadMaxItemCount();
			ServiceManager.Options.OptionsChanged += OnOptionsChanged;
		}

		#endregion
		#region overriden methods

		/// <summary>
		/// Releases the text formats and brushes and detaches from the options and recent-list
		/// events. The recent-list handler is removed only when the document service is loaded,
		/// matching the condition under which it was added.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				ellipsisFormat.Dispose();
				pathFormat.Dispose();

				DisposeBrushes();

				ServiceManager.Options.OptionsChanged -= OnOptionsChanged;

				IRecentFileProvider recentProvider = ServiceManager.IsServiceLoaded(typeof (IDocumentService))
				                                     	? ServiceManager.Documents as IRecentFileProvider
				                                     	: null;

				if (recentProvider != null)
					recentProvider.ListChanged -= OnRecentListChanged;

				if (refreshTimer != null)
				{
					refreshTimer.Dispose();
					refreshTimer = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// The item width leaves out the vertical scrollbar when it is shown, so text measured
		/// against it is not hidden under the bar.
		/// </summary>
		protected override void OnMeasureItem(MeasureItemEventArgs e)
		{
			if (e.Graphics != null && e.Index >= 0 && e.Index < Items.Count)
			{
				int width = Width - (ScrollInfo.VScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0);
				Size size = MeasureItemSize(e.Index, width);

				e.ItemHeight = size.Height;
				e.ItemWidth = width;
			}
		}

		/// <summary>
		/// Lays out the file name top-left, the last-modified text top-right, and the directory
		/// under the name. Below comes a row with the source icon and its texts left of a centered
		/// arrow and the target icon and its texts to its right.
		/// </summary>
		protected override void PaintItem(ListBoxDrawItemEventArgs e) {
			Graphics g = e.Graphics;
			Rectangle item = e.Bounds;
			// The last item is stretched to the bottom of the control, so the frame background
			// also covers the empty space below the list.
			if (e.Index == Items.Count - 1)
				item.Height = Height - item.Top;

			if (frameStyle != null)
				frameStyle.DrawBackground(this, g, item, Point.Empty);

			RecentFileItem file = (RecentFileItem)Items[e.Index];

			string caption = file.GetDirectory();
			string fileName = file.GetFileName();
			string targetName = file.GetTargetName();
			string sourceName = file.GetSourceName();
			string targetSchema = file.GetTargetSchema();
			string sourceSchema = file.GetSourceSchema();

			// Example: a 400-pixel item with no scrollbar gives a label width of 390.
			int labelWidth = item.Width - (ScrollInfo.VScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0) -
							 10;
			SizeF strSize = g.MeasureString(StudioSR.LastModified + " " + file.GetLastModifiedText(), theme.PathFont, labelWidth);

			// The file name gets only the width left beside the last-modified text, so long names
			// are cut with an ellipsis before they reach it.
			SizeF nameSize = MeasureFileName(g, fileName, labelWidth - (int)strSize.Width);

			SizeF capSize = g.MeasureString(caption, theme.PathFont, labelWidth, pathFormat);

			RectangleF locationRect = new RectangleF();
			locationRect.X = item.Left + 5;
			locationRect.Y = item.Top + 5;
			locationRect.Width = nameSize.Width;
			locationRect.Height = nameSize.Height;

			RectangleF captionRect = new RectangleF();
			captionRect.X = item.Left + 5;
			captionRect.Y = item.Top + nameSize.Height + 5;
			captionRect.Width = item.Width;
			captionRect.Height = capSize.Height;

			//if no information about source & target -> there is no compare. simple label is displayed
			if (file.GetSourceKind() == StorageKind.Empty &&
				file.GetTargetKind() == StorageKind.Empty)
			{
				g.DrawString(fileName, theme.TitleFont, titleBrush, locationRect, ellipsisFormat);
				g.DrawString(caption, theme.PathFont, pathBrush, captionRect, ellipsisFormat);
				return;
			}

			bool renderBorder = true;

			// background
			if (e.Index == SelectedIndex)
			{
				// The selection covers the text lines, the icon row and 20 extra pixels. Its top
				// two thirds are filled solid and the rest with a gradient: a 90-pixel region gets
				// a 60-pixel solid top and a 30-pixel gradient bottom.
				Rectangle region =
					new Rectangle(item.Location, new Size(item.Width - 1, (int)captionRect.Bottom - item.Top + iconHeight + 5 + 15));

				int topHalfHeight = region.Height * 2 / 3;

				Rectangle bottomRegion =
					new Rectangle(region.X + 1, region.Y + topHalfHeight, region.Width - 1, region.Height - topHalfHeight);
				Rectangle topRegion =
					new Rectangle(region.X + 1, region.Y + 1, region.Width - 1, topHalfHeight);

				using (LinearGradientBrush bgBrush = new LinearGradientBrush(
					new Point(0, bottomRegion.Top), new Point(0, bottomRegion.Top + topHalfHeight), theme.SelectionColor,
					theme.SelectionGradientColor))
				{
					g.FillRectangle(bgBrush, bottomRegion);
					g.FillRectangle(selectionTopBrush, topRegion);

					if (Focused)
					{
						// When the control has focus, the dotted focus rectangle replaces the
						// separator line.
						g.DrawRectangle(focusPen, region);
						renderBorder = false;
					}
				}
			}

			//draw lines
			if (renderBorder)
			{
				int y = (int)captionRect.Y + 10;
				using (LinearGradientBrush brushLeft =
					new LinearGradientBrush(new Point((int)captionRect.X, y), new Point((int)((captionRect.X + captionRect.Width) * .5) + 1, y), separatorStartColor,
					   theme.SeparatorColor))
				using (LinearGradientBrush brushRight = new LinearGradientBrush(new Point((int)((captionRect.X + captionRect.Width) * .5) - 1, y), new Point((int)captionRect.Right, y), theme.SeparatorColor, separatorEndColor))
				using (Pen penLeft = new Pen(brushLeft))
				using (Pen penRight = new Pen(brushRight))
				{
					// The separator sits below the icon row, halfway through the 15 pixels of
					// spacing that MeasureItemSize adds.
					int yh = (int)(item.Y + nameSize.Height + capSize.Height + iconHeight + 10f + 15f);
					int center = (int)((captionRect.X + captionRect.Width) * .5);

					g.DrawLine(penLeft, captionRect.X + 1, yh, center, yh);
					g.DrawLine(penRight, center, yh, ((int)captionRect.X) + captionRect.Width, yh);
				}
			}

			//draw strings
			g.DrawString(fileName, theme.TitleFont, titleBrush, locationRect, ellipsisFormat);
			g.DrawString(caption, theme.PathFont, pathBrush, captionRect, pathFormat);

			//draw icons & arrow

			string sourceTitle = GetTitle(file.GetSourceKind());
			string targetTitle = GetTitle(file.GetTargetKind());

			int maxIconTextWidth = 0;
			// A Project target has an empty title, so no label column is reserved and the values
			// start right at the label position.
			if (!string.IsNullOrEmpty(targetTitle))
				maxIconTextWidth = GetLabelWidth(labelWidth, g);

			int valueWidth = GetValueWidth((int)captionRect.Width, maxIconTextWidth);
			int topStrHeight = (int)capSize.Height;
			// The top text row ends and the bottom row begins at the middle of the icons. Example:
			// item top 0, directory height 15, name height 20 and icon height 32 put the icons at
			// 40, the top row at 41 and the bottom row at 56.
			int iconOffsetY = (int)(item.Y + capSize.Height + nameSize.Height + iconHeight / 2 - topStrHeight + 5f);
			int bottomStrY = (int)(item.Y + capSize.Height + nameSize.Height + iconHeight / 2 + 5f);
			int imageOffsetY = (int)nameSize.Height;

			//arrow
			g.DrawImage(arrowImage, labelWidth / 2 - arrowImage.Width / 2,
						item.Y + (int)capSize.Height + (int)nameSize.Height + 5 + (iconHeight - arrowImage.Height) / 2,
						arrowImage.Width, arrowImage.Height);

			Image image1 = GetImage(file.GetSourceKind());
			Image image2 = GetImage(file.GetTargetKind());

			//icons 
			int imageY = item.Y + (int)capSize.Height + (int)nameSize.Height + 5;
			// Example: label width 390, arrow width 24, spacing 10 and icon width 32 put the
			// source icon at 141 and the target icon at 217.
			int image1X = (labelWidth / 2) - arrowImage.Width / 2 - iconSpacing - iconWidth;
			int image2X = (labelWidth / 2) + arrowImage.Width / 2 + iconSpacing;

			g.DrawImage(image1, image1X, imageY, image1.Width, image1.Height);
			g.DrawImage(image2, image2X, imageY, image2.Width, image2.Height);

			// captions
			int arrowRightMargin = (labelWidth / 2) + arrowImage.Width / 2 + iconSpacing + iconWidth + iconSpacing;
			//top:
			if (!string.IsNullOrEmpty(targetName))
				g.DrawString(targetTitle, theme.LabelFont, labelBrush, arrowRightMargin, iconOffsetY);

			// The bottom label is the side's description when one was set. Otherwise it is the
			// revision or database text according to the kind.
			if (!string.IsNullOrEmpty(targetSchema) || file.GetTargetDescription() != null)
				g.DrawString(file.GetTargetDescription() ?? (file.GetTargetKind() == StorageKind.VersionControl ? StudioSR.StartPageRevision : StudioSR.Database),
					theme.LabelFont, labelBrush, arrowRightMargin, bottomStrY);

			int textOffset = arrowRightMargin + maxIconTextWidth;
			RectangleF topStrRectangle = new RectangleF(textOffset, iconOffsetY, valueWidth, imageOffsetY);
			RectangleF bottomStrRectangle = new RectangleF(textOffset, bottomStrY, valueWidth, imageOffsetY);

			if (!string.IsNullOrEmpty(targetName))
				g.DrawString(targetName, theme.ValueFont, valueBrush, topStrRectangle, ellipsisFormat);

			if (!string.IsNullOrEmpty(targetSchema))
				g.DrawString(targetSchema, theme.ValueFont, valueBrush, bottomStrRectangle, ellipsisFormat);

			//icons bottom
			int leftSectionMaxStringWidth = GetLeftTextWidth(g, labelWidth, (int)captionRect.Width);
			int leftStringX = labelWidth / 2 - leftSectionMaxStringWidth - maxIconTextWidth - iconSpacing - iconWidth - iconSpacing - arrowImage.Width / 2;

			if (!string.IsNullOrEmpty(sourceName))
				g.DrawString(sourceTitle, theme.LabelFont, labelBrush, leftStringX, iconOffsetY);

			if (!string.IsNullOrEmpty(sourceSchema) || file.GetSourceDescription() != null)
				g.DrawString(file.GetSourceDescription() ?? (file.GetSourceKind() == StorageKind.VersionControl ? StudioSR.StartPageRevision : StudioSR.Database),
				        theme.LabelFont, labelBrush, leftStringX, bottomStrY);

			int sourceTextOffset = leftStringX + maxIconTextWidth;
			RectangleF sourceTopRect = new RectangleF(sourceTextOffset, iconOffsetY, valueWidth, imageOffsetY);
			RectangleF sourceBottomRect = new RectangleF(sourceTextOffset, bottomStrY, valueWidth, imageOffsetY);

			if (!string.IsNullOrEmpty(sourceName))
				g.DrawString(sourceName, theme.ValueFont, valueBrush, sourceTopRect, ellipsisFormat);

			if (!string.IsNullOrEmpty(sourceSchema))
				g.DrawString(sourceSchema, theme.ValueFont, valueBrush, sourceBottomRect, ellipsisFormat);

			//category icons
			if (file.GetSourceCategoryId() != Guid.Empty)
				DrawCategory(g, file.GetSourceCategoryId(),
					new PointF(image1X + image1.Width / 2 - 8, imageY + image1.Height - 8),
					new PointF(leftStringX,
						   bottomStrY + (string.IsNullOrEmpty(sourceSchema) && string.IsNullOrEmpty(file.GetSourceDescription()) ? 0 : nameSize.Height)));

			if (file.GetTargetCategoryId() != Guid.Empty)
				DrawCategory(g, file.GetTargetCategoryId(),
					new PointF(image2X + image2.Width / 2 - 8, imageY + image2.Height - 8),
					new PointF(arrowRightMargin,
						   bottomStrY + (string.IsNullOrEmpty(targetSchema) && string.IsNullOrEmpty(file.GetTargetDescription()) ? 0 : nameSize.Height)));

			//right timestamp
			if (!string.IsNullOrEmpty(file.GetLastModifiedText()))
				g.DrawString(StudioSR.LastModified + " " + file.GetLastModifiedText(), theme.PathFont, pathBrush,
					item.Width - strSize.Width - 5, locationRect.Y);
		}

		/// <summary>
		/// Hit-tests only the file name text: x must lie within the name's measured width, and y
		/// within the name's height from the item's top. The placeholder never hits. The item's top
		/// is found by adding the measured heights of the items from TopIndex down to it.
		/// </summary>
		protected override int IndexFromPointCustom(int x, int y)
		{
			//get item under mouse
			int index = base.IndexFromPoint(new Point(x, y));
			if (index >= Items.Count) index = -1;

			if (index >= 0)
			{
				if (((RecentFileItem)Items[index]).GetTargetKind() == StorageKind.Empty &&
				    ((RecentFileItem)Items[index]).GetSourceKind() == StorageKind.Empty)
				{
					index = -1;
					return index;
				}

				using (Graphics g = CreateGraphics())
				{
					// ushort.MaxValue is used as the width limit, so the name is measured at full
					// length.
					SizeF nameSize = MeasureFileName(g, ((RecentFileItem)Items[index]).GetFileName(), ushort.MaxValue);

					if ((int)nameSize.Width < x)
					{
						index = -1;
					}
					else
					{
						int curYoffset = 0;

						//find offset from the topmost item
						for (int i = TopIndex; i < index; ++i)
							curYoffset += MeasureItemSize(i, Width - (ScrollInfo.VScrollVisible ? SystemInformation.VerticalScrollBarWidth : 0)).Height;

						if (y < curYoffset || y > curYoffset + (int)nameSize.Height)
							index = -1;
					}
				}
			}

			return index;
		}

		/// <summary>
		/// Opens the clicked document when it is not open or is modified. For an open, unmodified
		/// document it activates the window, unless that open is still in progress. A missing file
		/// is reported and its item removed, and removing the last item brings back the
		/// placeholder.
		/// </summary>
		protected override void OnItemClicked(int clickedItemIndex)
		{
			if (clickedItemIndex >= 0 && Items.Count > 0)
			{
				RecentFileItem file =
					(RecentFileItem)Items[clickedItemIndex];

				if (string.IsNullOrEmpty(file.GetFilePath()))
					return;

				IDocument document = ServiceManager.Documents.FindDocument(file.GetFilePath());

				if (document == null || document.Modified)
				{
					if (!File.Exists(file.GetFilePath()))
					{
						ServiceManager.Messages.ShowError(null, Devart.SytaTor.SR.InvalidRecentFile, file.GetFilePath());
						Items.RemoveAt(clickedItemIndex);
						if (Items.Count == 0)
							Items.Add(new RecentFileItem(StorageKind.Empty, StorageKind.Empty, StudioSR.RecentFilesControl_NoRecentProjects, StudioSR.RecentFilesControl_NoRecentProjectsDescription));

						return;
					}

					ServiceManager.Wait.Start();
					try
					{
						// The first pending open attaches the WindowCreated handler.
						// OnWindowCreated detaches it again when the list empties.
						if (openingFiles.Count == 0)
							ServiceManager.Windows.WindowCreated += OnWindowCreated;

						openingFiles.Add(file.GetFilePath());
						ServiceManager.UIShell.OpenEditor(file.GetFilePath(), null, Guid.Empty, null, null, null, true);
					}
					finally
					{
						// The wait indicator is stopped even when opening the editor throws.
						ServiceManager.Wait.Stop();
					}
				}
				else
				{
					if (document.Window != null && !openingFiles.Contains(document.Moniker))
						document.Window.Activate();
				}
			}
		}

		/// <summary>
		/// Removes the entry equal to the new window's document moniker, using exact string
		/// comparison. When the last entry goes, it stops listening for new windows.
		/// </summary>
		private void OnWindowCreated(IWindow window)
		{
			IDocumentWindow docWnd = window as IDocumentWindow;

			if (docWnd != null && openingFiles.Contains(docWnd.Document.Moniker))
			{
				openingFiles.Remove(docWnd.Document.Moniker);
				if (openingFiles.Count == 0)
					ServiceManager.Windows.WindowCreated -= OnWindowCreated;
			}
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Repainting while the left button is held lets the selection painting follow a drag
			// across items.
			if (e.Button == MouseButtons.Left && Items.Count > 0)
				Invalidate();

			base.OnMouseMove(e);
		}

		protected override void OnMouseDoubleClick(MouseEventArgs e)
		{
			// A double-click that misses a file name opens the selected item. On a hit, this
			// override only passes the event to the base class.
			int index = IndexFromPointCustom(e.X, e.Y);
			if (index == -1)
				OnItemClicked(SelectedIndex);

			base.OnMouseDoubleClick(e);
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			Invalidate();
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Overridable hook for reading one recent file. By default it uses the snapshot reader
		/// resolved in the constructor, which may be null.
		/// </summary>
		protected virtual RecentFileItem LoadFileInfo(string filePath)
		{
			return RecentFileItem.Load(snapshotInfoReader, filePath);
		}

		/// <summary>
		/// Snapshot and version-control sides share the snapshot title, and a database side is
		/// titled as a server.
		/// </summary>
		protected virtual string GetTitle(StorageKind kind)
		{
			string title = null;
			switch (kind)
			{
				case StorageKind.Snapshot:
				case StorageKind.VersionControl:
					title = StudioSR.StartPageSnapshot;
					break;
				case StorageKind.Database:
					title = StudioSR.Server;
					break;
				case StorageKind.Project:
					// A project side has no title, so its label takes no room.
					title = string.Empty;
					break;
				default:
					// Other kinds have no title (the Empty placeholder is painted without one);
					// painting a non-placeholder item with them throws.
					throw new NotSupportedException(string.Format("{0} storage type is not supported yet", kind));
			}

			return title;
		}

		protected virtual Image GetImage(StorageKind kind)
		{
			Image image = null;
			switch (kind)
			{
				case StorageKind.Database:
					image = databaseImage;
					break;
				case StorageKind.Snapshot:
				case StorageKind.Project:
					// A project is named by its file path as a snapshot is, and shows the same icon.
					image = snapshotImage;
					break;
				case StorageKind.VersionControl:
					image = versionControlImage;
					break;
				default:
					throw new NotSupportedException(string.Format("{0} storage type is not supported yet", kind));
			}

			return image;
		}

		#endregion
		#region properties

		public event EventHandler ContentResized;

		/// <summary>
		/// Reading this property reloads the whole list, because CalculateMinimalWidth calls Fill.
		/// </summary>
		public Size MinimalSize
		{
			get
			{
				return new Size(CalculateMinimalWidth(), minimalSize.Height);
			}
		}

		public ListTheme GetTheme() { return theme; }
		/// <summary>
		/// Replacing the theme releases the old brushes, builds new ones and repaints.
		/// </summary>
		public void SetTheme(ListTheme value) { theme = value; CreateBrushes(theme); Invalidate(); }

		/// <summary>
		/// PaintItem draws a background only when a frame style has been set.
		/// </summary>
		public IFrameStyle Frame
		{
			get { return frameStyle; }
			set { frameStyle = value; }
		}

		/// <summary>
		/// Compared case-insensitively with Path.GetExtension, so the value must include the
		/// leading dot. While it is null, no recent file passes the filter.
		/// </summary>
		private string fileExtension;
		public string GetFileExtension() { return fileExtension; }
		public void SetFileExtension(string value) { fileExtension = value; }

		#endregion
		#region public methods

		/// <summary>
		/// Clears refreshPending after reloading, so a pending timer refresh is not repeated.
		/// </summary>
		public void Fill()
		{
			Reload();
			refreshPending = false;
		}

		#endregion
		#region private methods

		private void CreateBrushes(ListTheme colorScheme)
		{
			// The brushes and pen of an earlier theme are released before they are replaced.
			if (titleBrush != null)
				DisposeBrushes();

			titleBrush = new SolidBrush(colorScheme.TitleColor);
			pathBrush = new SolidBrush(colorScheme.PathColor);
			labelBrush = new SolidBrush(colorScheme.LabelColor);
			valueBrush = new SolidBrush(colorScheme.ValueColor);
			focusPen = new Pen(colorScheme.FocusColor);
			focusPen.DashCap = DashCap.Round;
			focusPen.DashStyle = DashStyle.Dot;

			selectionTopBrush = new SolidBrush(colorScheme.SelectionColor);
			// The separator colors follow the control's BackColor at the time the theme is set,
			// not at paint time.
			separatorStartColor = separatorEndColor = this.BackColor;
		}

		/// <summary>
		/// Assumes every brush and the pen exist. CreateBrushes guards the call by checking
		/// titleBrush.
		/// </summary>
		private void DisposeBrushes()
		{
			titleBrush.Dispose();
			pathBrush.Dispose();
			labelBrush.Dispose();
			valueBrush.Dispose();
			focusPen.Dispose();
			selectionTopBrush.Dispose();
		}

		/// <summary>
		/// Draws nothing when the category cannot be resolved. A value brush is created for each
		/// call and disposed right after the label is drawn.
		/// </summary>
		private void DrawCategory(Graphics graphics, Guid categoryId, PointF imagePoint, PointF labelPoint)
		{
			CategoryIcon item = GetCategoryIcon(categoryId);
			if (item == null) return;

			graphics.DrawImage(item.GetIcon(), imagePoint);
			using (SolidBrush brush = new SolidBrush(theme.ValueColor))
				graphics.DrawString(item.GetLabel(), theme.ValueFont,
					brush, labelPoint);
		}

		/// <summary>
		/// Only resolved categories are cached. An unknown id, or one that makes GetCategory throw
		/// ArgumentException, is looked up again on every paint. The category service is fetched on
		/// first need and kept.
		/// </summary>
		private CategoryIcon GetCategoryIcon(Guid categoryId)
		{
			if (categoryIcons.ContainsKey(categoryId))
				return categoryIcons[categoryId];

			if (categoryService == null)
			{
				categoryService = ServiceManager.GetService<ICategoryService>();

				if (categoryService == null)
					return null;
			}

			ICategory category = null;
			try
			{
				category = categoryId == Guid.Empty
				           	? null
				           	: categoryService.GetCategory(categoryId);
			}
			catch (ArgumentException) { }

			CategoryIcon item = null;
			if(category != null)
			{
				ICategoryImageProvider imageProvider = categoryService.GetCategoryImageProviderByCategory(categoryId);
				item = new CategoryIcon(categoryId, imageProvider.GetImage(categoryId), "(" + category.Name + ")");

				categoryIcons.Add(categoryId, item);
			}

			return item;
		}

		private SizeF MeasureFileName(Graphics graphics, string str, int maxWidth)
		{
			return graphics.MeasureString(str, theme.TitleFont, maxWidth, ellipsisFormat);
		}

		/// <summary>
		/// A compare item is the name, the directory and the icon row plus 35 pixels of spacing.
		/// Example: heights 20 and 15 with icons 32 give 102. The placeholder has no icon row and
		/// 25 pixels of spacing, so the same texts give 60. The width is the wider text plus 10.
		/// </summary>
		private Size MeasureItemSize(int index, int width)
		{
			Size size = new Size();

			RecentFileItem file =
				(RecentFileItem)Items[index];

			using (Graphics g = CreateGraphics())
			{
				SizeF nameSize = MeasureFileName(g, file.GetFileName(), width);
				SizeF captionSize = g.MeasureString(file.GetDirectory(), theme.PathFont, width, pathFormat);

				if (file.GetSourceKind() == StorageKind.Empty && file.GetTargetKind() == StorageKind.Empty)
				{
					//if empty file
					size.Height = (int)(nameSize.Height + captionSize.Height + 10 + 15);
				}
				else
				{
					size.Height = (int)(nameSize.Height + captionSize.Height) + iconHeight + 10 + 10 + 15;
				}

				size.Width = (int)Math.Max(nameSize.Width, captionSize.Width) + 10;
			}

			return size;
		}

		/// <summary>
		/// Returns the largest, over all items, of two widths: the last-modified text plus a
		/// scrollbar thumb, or the fixed icon-row width. Example for the icon row: labels 60, icons
		/// 32, arrow 24, spacing 10 and thumb 17 give 275. Fill always leaves at least the
		/// placeholder, so the loop runs at least once.
		/// </summary>
		private int CalculateMinimalWidth()
		{
			Fill();

			Graphics g = Graphics.FromHwnd(Handle);
			int maxwidth = 0;
			foreach (RecentFileItem file in Items)
			{
				SizeF strSize = g.MeasureString(StudioSR.LastModified + "  " +
				                                file.GetLastModifiedDate(), theme.PathFont, Width);

				minimalSize = new Size(
					Math.Max((int)(strSize.Width + SystemInformation.HorizontalScrollBarThumbWidth),
					         GetLabelWidth(Width, g) * 2 + iconWidth * 2 + arrowImage.Width + iconSpacing * 4 + 10 +
					         SystemInformation.HorizontalScrollBarThumbWidth),
					MinimumSize.Height);

				if (maxwidth < minimalSize.Width) maxwidth = minimalSize.Width;
			}
			g.Dispose();

			minimalSize = new Size(maxwidth, MinimumSize.Height);
			return minimalSize.Width;
		}

		/// <summary>
		/// Detects truncation by measuring each source name and schema once at the value-column
		/// width and once at full width. Any difference returns the column width at once. Otherwise
		/// the result is the widest untruncated text over all items.
		/// </summary>
		private int GetLeftTextWidth(Graphics graphics, int width, int originalSize)
		{
			//determine if we need to scale elements down because they do not fit in width
			int maxStringLength = GetValueWidth(width, GetLabelWidth(width, graphics));

			int resultLength = 0;

			foreach (RecentFileItem file in Items)
			{
				float nameWidth = graphics.MeasureString(file.GetSourceName(), theme.ValueFont, maxStringLength, ellipsisFormat).Width;
				float fullNameWidth = graphics.MeasureString(file.GetSourceName(), theme.ValueFont, width, ellipsisFormat).Width;
				if (nameWidth != fullNameWidth)
				{
					resultLength = maxStringLength;
					break;
				}

				float schemaWidth = graphics.MeasureString(file.GetSourceSchema(), theme.ValueFont, maxStringLength, ellipsisFormat).Width;
				float fullSchemaWidth = graphics.MeasureString(file.GetSourceSchema(), theme.ValueFont, width, ellipsisFormat).Width;
				if (schemaWidth != fullSchemaWidth)
				{
					resultLength = maxStringLength;
					break;
				}

				float widest = Math.Max(nameWidth, schemaWidth);
				if (resultLength < widest)
					resultLength = (int)widest;
			}

			return resultLength;
		}

		/// <summary>
		/// Keeps the provider's order and skips paths that are missing, have another extension or
		/// fail to load. Only loaded items count toward maxItemCount.
		/// </summary>
		private void LoadRecentFiles()
		{
			IRecentFileProvider recentProvider = ServiceManager.Documents as IRecentFileProvider;

			foreach (string filePath in recentProvider.RecentFiles)
			{
				if (File.Exists(filePath) && HasFileExtension(filePath))
				{
					RecentFileItem value = LoadFileInfo(filePath);

					if (value != null)
					{
						Items.Add(value);
						if (Items.Count == maxItemCount)
							break;
					}
				}
			}

			if (Items.Count == 0)
				Items.Add(new RecentFileItem(StorageKind.Empty, StorageKind.Empty, StudioSR.RecentFilesControl_NoRecentProjects, StudioSR.RecentFilesControl_NoRecentProjectsDescription));
		}

		private bool HasFileExtension(string filePath)
		{
			string extension = Path.GetExtension(filePath);
			return extension.Equals(GetFileExtension(), StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// The label column fits the widest of the server, snapshot and database words plus one
		/// space. Descriptions and revision texts are not measured here.
		/// </summary>
		private int GetLabelWidth(int width, Graphics graphics)
		{
			float serverWidth = graphics.MeasureString(StudioSR.Server, theme.LabelFont, width).Width;
			float snapshotWidth = graphics.MeasureString(StudioSR.StartPageSnapshot, theme.LabelFont, width).Width;
			float databaseWidth = graphics.MeasureString(StudioSR.Database, theme.LabelFont, width).Width;

			float maxWidth = serverWidth;
			if (snapshotWidth > maxWidth)
				maxWidth = snapshotWidth;
			if (databaseWidth > maxWidth)
				maxWidth = databaseWidth;

			float spaceWidth = graphics.MeasureString(" ", theme.LabelFont, width).Width;
			return (int)maxWidth + (int)spaceWidth;
		}

		/// <summary>
		/// Splits what remains of the width after two icons, the arrow, two label columns, four
		/// spacings and a 10-pixel margin equally between the sides. Example: 390 wide with icons
		/// 32, arrow 24, labels 70 and spacing 10 gives 56 per side.
		/// </summary>
		private int GetValueWidth(int width, int labelWidth)
		{
			return (width - iconWidth * 2 - arrowImage.Width - labelWidth * 2 - iconSpacing * 4 - 10) / 2;
		}

		private void Reload()
		{
			Items.Clear();
			LoadRecentFiles();
		}

		/// <summary>
		/// With the document service present, it listens for recent-list changes and starts the
		/// polling timer. Otherwise it waits for ServiceCreated, which calls back here once the
		/// service exists.
		/// </summary>
		private void SubscribeToRecentFiles()
		{
			if (ServiceManager.IsServiceLoaded(typeof(IDocumentService)))
			{
				IRecentFileProvider recentProvider = ServiceManager.Documents as IRecentFileProvider;
				recentProvider.ListChanged += OnRecentListChanged;

				refreshTimer = new Timer();
				// Each one-second tick checks refreshPending, so a change missed while hidden
				// shows up within about a second of the control becoming focusable.
				refreshTimer.Interval = 1000;
				refreshTimer.Tick += OnRefreshTimerTick;
				refreshTimer.Start();
				return;
			}

			ServiceManager.ServiceCreated += OnServiceCreated;
		}

		/// <summary>
		/// Only Shell options in the standalone IDE apply. The new item limit is read before the
		/// list reloads, so the reload uses it.
		/// </summary>
		private void OnOptionsChanged(object sender, OptionsChangedEventArgs e)
		{
			if (e.OptionGroupId == "Shell" && ServiceManager.Shell.IdeType == IdeType.Standalone)
			{
				ReadMaxItemCount();
				Reload();
			}
		}

		private void ReadMaxItemCount()
		{
			// The stored option is unboxed directly, so it must be an int.
			maxItemCount = (int)ServiceManager.Options.GetValue("Shell", "MruItemsCount");
		}

		/// <summary>
		/// Matches the created service by the GUID of the document service interface type and
		/// unsubscribes after the first match.
		/// </summary>
		private void OnServiceCreated(Guid serviceId, object service)
		{
			if (serviceId == typeof(IDocumentService).GUID)
			{
				SubscribeToRecentFiles();
				ServiceManager.ServiceCreated -= OnServiceCreated;
			}
		}

		/// <summary>
		/// CanFocus is false while the control is hidden or disabled. In that case the refill is
		/// deferred to the timer through refreshPending.
		/// </summary>
		private void OnRecentListChanged(object sender, EventArgs e)
		{
			if (CanFocus)
			{
				Fill();
				return;
			}

			refreshPending = true;
		}

		private void OnRefreshTimerTick(object sender, EventArgs e)
		{
			if (CanFocus && refreshPending)
				Fill();
		}

		#endregion
	}
}
