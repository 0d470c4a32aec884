// Stand-in for the studio's destination control (outside code, Devart.SytaTor.Controls): picks one
// of the user's connections (DataConnectionRegistry) and, with ShowConnectionButtons, adds or edits
// one; with ShowServerVersion it shows the picked server's version.
using System;
using System.Data.Common;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Devart.Shell;
using Devart.Shell.Controls;
using Devart.SytaTor.Utils;

namespace Devart.SytaTor.Controls
{
    public enum DestinationProperty
    {
        /// <summary>The picked connection (an IDataConnection).</summary>
        Provider
    }

    public class DestinationControl : ScalableControl
    {
        private readonly TableLayoutPanel panel = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 4, RowCount = 2 };
        private readonly ComboBox connections = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button newButton = new Button { Text = "&New...", AutoSize = true };
        private readonly Button editButton = new Button { Text = "&Edit...", AutoSize = true };
        private readonly Label version = new Label { AutoSize = true, ForeColor = SystemColors.GrayText };
        private bool autoHeight;
        private bool quiet;

        public DestinationControl()
        {
            panel.ColumnStyles.Add(new ColumnStyle());
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            panel.ColumnStyles.Add(new ColumnStyle());
            panel.ColumnStyles.Add(new ColumnStyle());
            panel.Controls.Add(new Label { Text = "&Connection:", AutoSize = true, Anchor = AnchorStyles.Left }, 0, 0);
            panel.Controls.Add(connections, 1, 0);
            panel.Controls.Add(newButton, 2, 0);
            panel.Controls.Add(editButton, 3, 0);
            panel.Controls.Add(version, 1, 1);
            panel.SetColumnSpan(version, 3);
            Controls.Add(panel);
            connections.SelectedIndexChanged += (sender, e) => OnConnectionPicked();
            newButton.Click += (sender, e) => EditConnection(null);
            editButton.Click += (sender, e) => EditConnection(GetProperty(DestinationProperty.Provider) as DataConnection);
            editButton.Enabled = false;
        }

        /// <summary>Raised when the picked connection changes.</summary>
        public event EventHandler<PropertyChangedEventArgs<DestinationProperty>> PropertyChanged;

        /// <summary>True to keep the height to the contents.</summary>
        public bool AutoHeight
        {
            get { return autoHeight; }
            set
            {
                autoHeight = value;
                PerformLayout();
            }
        }

        public bool ShowConnectionButtons
        {
            get { return newButton.Visible; }
            set { newButton.Visible = editButton.Visible = value; }
        }

        public bool ShowServerVersion
        {
            get { return version.Visible; }
            set { version.Visible = value; }
        }

        /// <summary>True when a connection is picked.</summary>
        public bool IsValid
        {
            get { return connections.SelectedItem is IDataConnection; }
        }

        /// <summary>Reads the user's connections anew, keeping the picked one.</summary>
        public void InitializeConnections()
        {
            var picked = connections.SelectedItem as IDataConnection;
            connections.BeginUpdate();
            connections.Items.Clear();
            connections.Items.AddRange(DataConnectionRegistry.GetConnections().ToArray<object>());
            connections.EndUpdate();
            if (picked != null)
                Pick(picked, false);
        }

        public object GetProperty(DestinationProperty property)
        {
            return connections.SelectedItem as IDataConnection;
        }

        /// <summary>Picks the connection (an IDataConnection; null picks none).</summary>
        public void SetProperty(DestinationProperty property, object value)
        {
            Pick(value as IDataConnection, true);
        }

        protected override void OnLayout(LayoutEventArgs e)
        {
            base.OnLayout(e);
            if (autoHeight)
                Height = panel.Height + Padding.Vertical;
        }

        /// <summary>Picks the listed connection of the same name; one not listed is listed first.</summary>
        private void Pick(IDataConnection connection, bool notify)
        {
            int index = connection == null ? -1 : connections.Items.Cast<IDataConnection>().ToList().FindIndex(c => c.Name == connection.Name);
            if (connection != null && index < 0)
                index = connections.Items.Add(connection);
            quiet = !notify;
            try
            {
                if (connections.SelectedIndex == index) OnConnectionPicked();
                else connections.SelectedIndex = index;
            }
            finally
            {
                quiet = false;
            }
        }

        private void OnConnectionPicked()
        {
            var connection = connections.SelectedItem as IDataConnection;
            editButton.Enabled = connection is DataConnection;
            version.Text = string.Empty;
            if (connection != null)
            {
                try
                {
                    using (DbConnection server = connection.ConnectionSupport.CreateConnection())
                        version.Text = "Server version: " + server.ServerVersion;
                }
                catch (Exception e) when (!(e is OutOfMemoryException))
                {
                    // A version the provider can't give without opening the connection is not shown.
                }
            }
            if (!quiet)
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs<DestinationProperty>(DestinationProperty.Provider));
        }

        /// <summary>Adds a connection (or edits the given one) in a dialog and picks it.</summary>
        private void EditConnection(DataConnection connection)
        {
            using (var dialog = new Form())
            {
                var name = new TextBox { Dock = DockStyle.Fill, Text = connection?.Name ?? string.Empty, ReadOnly = connection != null };
                var connectionString = new TextBox { Dock = DockStyle.Fill, Text = connection?.ConnectionString ?? string.Empty };
                TwoFieldDialog.LayOut(dialog, connection == null ? "New Connection" : "Edit Connection", new Size(420, 110), "&Name:", name, "Connection &string:", connectionString);
                if (dialog.ShowDialog(FindForm()) != DialogResult.OK || name.Text.Trim().Length == 0)
                    return;
                DataConnection saved = DataConnectionRegistry.Add(name.Text.Trim(), connectionString.Text.Trim());
                InitializeConnections();
                Pick(saved, true);
            }
        }
    }
}
