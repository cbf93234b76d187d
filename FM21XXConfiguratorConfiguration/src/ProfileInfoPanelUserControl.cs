/*
 * Panel that shows the profile's source and offers the machine's serial ports. On load it lists
 * the ports and reselects the one saved in AppConfig. Any selection of a named port, by the user
 * or by that reselection, is saved to AppConfig and announced through COMPortSelected.
 * UpdateGUIOnClose relists the ports with nothing selected, which neither saves nor announces
 * anything.
 */
using System;
using System.Windows.Forms;
using FM21XXConfigurator.Common;
using Jalterex.Ports;

namespace FM21XXConfigurator.Configuration
{
    /// <summary>Where the profile came from.</summary>
    public enum ProfileSourceType
    {
        None,
        File,
        Device
    }

    /// <summary>
    /// Shows where the shown profile came from and lets the user choose the device's port; the port
    /// last chosen is kept in <see cref="AppConfig"/> and chosen again at the next start.
    /// </summary>
    public class ProfileInfoPanelUserControl : UserControl
    {
        private readonly Label _sourceLabel;
        private ProfileSourceType _source;

        public ProfileInfoPanelUserControl()
        {
            _sourceLabel = new Label { Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft, Name = "sourceLabel" };
            PortComboBox = new ComboBox { Dock = DockStyle.Right, Width = 200, DropDownStyle = ComboBoxStyle.DropDownList, Name = "portComboBox" };
            // Fires for programmatic changes too, which is how the reselection at load reaches
            // COMPortSelected.
            PortComboBox.SelectedIndexChanged += (s, e) => ChoosePort();
            Controls.Add(_sourceLabel);
            Controls.Add(new Label { Dock = DockStyle.Right, Text = "Port:", AutoSize = true, TextAlign = System.Drawing.ContentAlignment.MiddleRight });
            Controls.Add(PortComboBox);
            Source = ProfileSourceType.None;
        }

        public class COMPortSelectedEventArgs : EventArgs
        {
            public COMPortSelectedEventArgs(string portName) { PortName = portName; }
            public string PortName { get; private set; }
        }

        public event EventHandler<COMPortSelectedEventArgs> COMPortSelected;

        public ComboBox PortComboBox { get; private set; }

        public Profile Profile { get; set; }

        public ProfileSourceType Source
        {
            get { return _source; }
            set
            {
                _source = value;
                // The label shows the enum name, e.g. "Profile source: Device".
                _sourceLabel.Text = "Profile source: " + value;
            }
        }

        public bool ComPortSelectEnabled
        {
            get { return PortComboBox.Enabled; }
            set { PortComboBox.Enabled = value; }
        }

        /// <summary>After the port was closed on an error: lists the ports again, none chosen.</summary>
        public void UpdateGUIOnClose()
        {
            FillPorts();
            // Setting -1 fires SelectedIndexChanged, but ChoosePort returns early on the null
            // item, so the saved port name stays as it was.
            PortComboBox.SelectedIndex = -1;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            FillPorts();
            // A saved name missing from the list, e.g. an unplugged port, leaves IndexOf at -1 and
            // nothing selected.
            int saved = PortComboBox.Items.IndexOf(AppConfig.Instance.PortName ?? string.Empty);
            if (saved >= 0)
                PortComboBox.SelectedIndex = saved;
        }

        private void FillPorts()
        {
            PortComboBox.Items.Clear();
            // The combo box gets exactly what PortUtils.GetPortNames returns, in its order.
            PortComboBox.Items.AddRange(PortUtils.GetPortNames());
        }

        private void ChoosePort()
        {
            string portName = PortComboBox.SelectedItem as string;
            if (portName == null)
                return;
            // Saved before the event is raised, so handlers already see the new name in AppConfig.
            AppConfig.Instance.PortName = portName;
            EventHandler<COMPortSelectedEventArgs> handler = COMPortSelected;
            if (handler != null)
                handler(this, new COMPortSelectedEventArgs(portName));
        }
    }
}
