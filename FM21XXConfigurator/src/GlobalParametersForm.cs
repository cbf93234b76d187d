/*
 * Edits the device's global parameters in a form whose controls are data-bound to the "Parameters"
 * table of a GlobalParameters object, and moves that data between XML files, built-in defaults and
 * the device over the shared GpsSerialPort. Combo boxes use key/text pair arrays as data sources,
 * so their selected keys flow through the BindingSource into the parameter columns. Writing to
 * flash disables the action buttons and starts a marquee. The port event that ends the operation
 * posts a status message and re-enables them, moving the work onto the UI thread when needed.
 * Alt+F4 is swallowed and the form has no control box, which leaves the Close button, and it
 * detaches the port handlers before closing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using FM21XXConfigurator.Common;
using FM21XXConfigurator.Properties;
using FM21XXConfigurator.Protocol;

namespace FM21XXConfigurator
{
    public partial class GlobalParametersForm : Form
    {
        internal enum ButtonAction
        {
            CloseFormOnPress = 1,
            CancelOperationOnPress = 2
        }

        private const int WS_EX_APPWINDOW = 0x00040000;
        private const int WS_EX_TOOLWINDOW = 0x00000080;

        private static readonly KeyValuePair<bool, string>[] booleanValues = new[]
                                                                                 {
                                                                                     new KeyValuePair<bool, string>(false, Resources.Disable),
                                                                                     new KeyValuePair<bool, string>(true, Resources.Enable)
                                                                                 };

        /// <summary>
        /// Each key equals its list position (0 and 1). LoadParametersFromFile relies on this when
        /// it compares the stored RecordSearch value with SelectedIndex.
        /// </summary>
        private static readonly KeyValuePair<byte, string>[] searches = new[]
                                                                            {
                                                                                new KeyValuePair<byte, string>(0, Resources.RS_StartFromNewest),
                                                                                new KeyValuePair<byte, string>(1, Resources.RS_StartFromOldest)
                                                                            };

        private static readonly KeyValuePair<uint, string>[] callTriggers = new[]
                                                                                {
                                                                                    new KeyValuePair<uint, string>(0, "Off"),
                                                                                    new KeyValuePair<uint, string>(1, "DI1"),
                                                                                    new KeyValuePair<uint, string>(2, "DI2"),
                                                                                    new KeyValuePair<uint, string>(3, "DI3"),
                                                                                    new KeyValuePair<uint, string>(4, "DI4")
                                                                                };

        /// <summary>
        /// Same layout as searches: the key equals the position, so SelectedValue yields the byte
        /// written into MOVE_DETECT.
        /// </summary>
        private static readonly KeyValuePair<byte, string>[] move_detections = new[]
                                                                                {
                                                                                    new KeyValuePair<byte, string>(0, Resources.MD_Din1),
                                                                                    new KeyValuePair<byte, string>(1, Resources.MD_MoveSensor)
                                                                                };
        

        /// <summary>
        /// Every bound control goes through this source. Loading a file or the defaults swaps its
        /// DataSource instead of rebinding each control one by one.
        /// </summary>
        private readonly BindingSource paramsBindingSrc;

        //// Reference to communication port
        private readonly GpsSerialPort port;

        /// <summary>
        /// Static, so a single manipulator reads and writes files for every instance of this form.
        /// </summary>
        private static GlobalParametersManipulator manipulator = new GlobalParametersManipulator();

        /// <summary>
        /// Only these characters survive CleanupContent. '+' is handled separately and is kept only
        /// in first position.
        /// </summary>
        private static char[] PHONE_NUMBER_SYMBOLS = new[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' };
         
        public GlobalParametersForm(GlobalParameters parameters)
        {
            InitializeComponent();

            #region Clean up unused tabs.

            // The controls in these four groups are hidden and covered by a "not available" label.
            // The record, refresh, sleep and movement groups stay editable.
            foreach (Control control in profileSettingsGroupBox.Controls)
            {
                control.Visible = false;
            }

            foreach (Control control in voiceSettingsGroupBox.Controls)
            {
                control.Visible = false;
            }

            foreach (Control control in callSettingsGroupBox.Controls)
            {
                control.Visible = false;
            }

            foreach (Control control in simSettingsGroupBox.Controls)
            {
                control.Visible = false;
            }

            // Each read of UnavailableLabel builds a new Label. This is needed because a control
            // has only one parent, and adding one shared instance four times would just move it
            // from box to box.
            profileSettingsGroupBox.Controls.Add(UnavailableLabel);
            voiceSettingsGroupBox.Controls.Add(UnavailableLabel);
            callSettingsGroupBox.Controls.Add(UnavailableLabel);
            simSettingsGroupBox.Controls.Add(UnavailableLabel);
            #endregion

            // Handlers attached here are removed in closeButton_Click. Any port event subscribed
            // here needs a matching removal there.
            port = GpsSerialPort.Instance;

            //// Attach event hadlers
            port.ParametersWritten += port_ParametersWritten;
            port.ModemSetup += port_ModemSetup;
            port.Timeout += port_Timeout;
            port.DeviceFound += port_DeviceFound;
            port.Error += port_Error;

            // Value (the text) is what the list shows. Key is what SelectedValue returns, and the
            // binding below writes it into RecordSearch.
            recordSearchComboBox.DisplayMember = "Value";
            recordSearchComboBox.ValueMember = "Key";
            recordSearchComboBox.DataSource = searches;
            
            movementDetectionComboBox.DisplayMember = "Value";
            movementDetectionComboBox.ValueMember = "Key";
            movementDetectionComboBox.DataSource = move_detections;

            //// Set data binding
            paramsBindingSrc = new BindingSource(parameters, "Parameters");

            //// record settings
            recordSearchComboBox.DataBindings.Add("SelectedValue", paramsBindingSrc, "RecordSearch");

            // sim settings
            pinTextBox.DataBindings.Add("Text", paramsBindingSrc, "SIM_PIN");
            

            // rec ref tmo  
            RecRefreshTmoNumericUpDown.DataBindings.Add("Value", paramsBindingSrc, "REC_REFR_TMO");

            // sleep tmo
            SleepTMONumericUpDown.DataBindings.Add("Text", paramsBindingSrc, "SLEEP_TMO");

            // move detection

            movementDetectionComboBox.DataBindings.Add("SelectedValue", paramsBindingSrc, "MOVE_DETECT");

            // Starts white. The port handlers later recolour it: red background on error, light
            // green otherwise.
            infoToolStripStatusLabel.BackColor = Color.White;
        }

        /// <summary>
        /// Dock Fill makes the label cover its whole group box. Because it is added after the
        /// existing controls are hidden, it is the only visible content there.
        /// </summary>
        private Label UnavailableLabel
        {
            get
            {
                return new Label
                           {
                               Text = Resources.NotAvailable,
                               Dock = DockStyle.Fill,
                               TextAlign = ContentAlignment.MiddleCenter,
                               ForeColor = SystemColors.GrayText
                           };
            }
        }

        #region Communication port event handlers

        /// <summary>
        /// An error event without an exception object still ends the operation: the buttons are
        /// re-enabled even though no message is shown.
        /// </summary>
        private void port_Error(object sender, GpsSerialPortErrorEventArgs e)
        {
            if (e.Error != null)
            {
                InvokeToolStripTextSet(e.Error.Message, Color.Red, Color.White);
            }

            InvokeAfterSerialPortAction();
        }

        /// <summary>
        /// Only a failed search produces a message, which names the port. A found device simply
        /// ends the wait.
        /// </summary>
        private void port_DeviceFound(object sender, DeviceFoundEventArgs e)
        {
            if (!e.Found)
            {
                InvokeToolStripTextSet(string.Format(Resources.DeviceNotFoundMsg, port.PortName), Color.LightGreen, Color.Black);
            }

            InvokeAfterSerialPortAction();
        }

        /// <summary>
        /// Timeout, modem setup and write completion all end the pending operation the same way: a
        /// status message, then AfterSerialPortAction.
        /// </summary>
        private void port_Timeout(object sender, EventArgs e)
        {
            InvokeToolStripTextSet(Resources.Timeout, Color.LightGreen, Color.Black);
            InvokeAfterSerialPortAction();
        }

        private void port_ModemSetup(object sender, EventArgs e)
        {
            InvokeToolStripTextSet(Resources.ModemSetUp, Color.LightGreen, Color.Black);
            InvokeAfterSerialPortAction();
        }

        private void port_ParametersWritten(object sender, EventArgs e)
        {
            InvokeToolStripTextSet(Resources.ParametersWritten, Color.LightGreen, Color.Black);
            InvokeAfterSerialPortAction();
        }

        /// <summary>
        /// Port events may arrive on a thread other than the UI thread. Invoke runs the re-enable
        /// on the UI thread and blocks the caller until it finishes; a direct call is used when
        /// already on that thread.
        /// </summary>
        private void InvokeAfterSerialPortAction()
        {
            MethodInvoker action = () => AfterSerialPortAction();

            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                AfterSerialPortAction();
            }
        }

        /// <summary>
        /// Same marshalling for the status label. Text and both colours are set inside one
        /// delegate, so they change together.
        /// </summary>
        private void InvokeToolStripTextSet(string text, Color bgColor, Color foreColor)
        {
            MethodInvoker action = () => { 
                infoToolStripStatusLabel.Text = text;
                infoToolStripStatusLabel.BackColor = bgColor;
                infoToolStripStatusLabel.ForeColor = foreColor;
            };

            if (InvokeRequired)
            {
                Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// Disabling Close as well keeps the form, and its port handlers, in place until a port
        /// event reports the end of the operation.
        /// </summary>
        private void BeforeSerialPortAction()
        {
            writetoFlashButton.Enabled = false;
            loadFromFileButton.Enabled = false;
            saveToFileButton.Enabled = false;
            loadDefaultsButton.Enabled = false;
            toolStripProgressBar.Style = ProgressBarStyle.Marquee;
            closeButton.Enabled = false;
        }

        /// <summary>
        /// Undoes every change BeforeSerialPortAction makes. A control disabled there must be
        /// re-enabled here, or it stays disabled after the first operation.
        /// </summary>
        private void AfterSerialPortAction()
        {
            writetoFlashButton.Enabled = true;
            loadFromFileButton.Enabled = true;
            saveToFileButton.Enabled = true;
            loadDefaultsButton.Enabled = true;
            toolStripProgressBar.Style = ProgressBarStyle.Continuous;
            closeButton.Enabled = true;
        }

        #endregion

        #region Overriding methods

        /// <summary>
        /// Extended window styles are read when the window handle is created. XOR flips the
        /// app-window bit taken from the base style, and OR adds the tool-window bit, giving a
        /// tool-style window that Windows keeps off the taskbar.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                cp.ExStyle ^= WS_EX_APPWINDOW;
                cp.ExStyle |= WS_EX_TOOLWINDOW;
                return cp;
            }
        }

        /// <summary>
        /// The designer sets KeyPreview, so the form sees Alt+F4 before any focused control can
        /// handle it.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Disable closing window by Alt+F4 keyboard shortcut.
            if (e.Alt && e.KeyCode == Keys.F4)
            {
                e.Handled = true;
                return;
            }

            base.OnKeyDown(e);
        }

        #endregion

        #region File load/save dialogs

        /// <summary>
        /// Reads an XML file through the shared manipulator. If it parses, the numeric fields are
        /// checked against the controls' ranges before the binding source is switched to the new
        /// data; otherwise the current data stays bound.
        /// </summary>
        private void LoadParametersFromFile()
        {
            using (FileDialog dialog = new OpenFileDialog())
            {
                dialog.CheckFileExists = true;
                dialog.Title = "Load parameters from file ...";
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                dialog.Filter = "Parameters file (*.xml)|*.xml";

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // A null result means the file could not be read. The status shows "not
                    // loaded" and nothing is rebound.
                    GlobalParameters newData = manipulator.ReadFile(dialog.FileName);
                    if (newData != null)
                    {
                        // check all number values in range and show message box / set default value, if value out of range
                        // (before rebinding: the controls refuse a value out of their range)

                        string value = "1";
                        string paramValue = "2";

                        // rec ref tmo
                        value = newData.Tables[0].Rows[0]["REC_REFR_TMO"].ToString();
                        // The comparison is textual. If the file value matches the control's
                        // current value as text (e.g. "5" and "5"), the range check is skipped.
                        paramValue = RecRefreshTmoNumericUpDown.Value.ToString();

                        if (value != paramValue)
                        {
                            // No Minimum is set for this control, so it accepts 0 to 259200. For
                            // example, 300000 fails: a message appears and both the control and
                            // the new row get 6000. Text that is not a number makes
                            // Convert.ToDecimal throw, and nothing here catches it.
                            if (Convert.ToDecimal(value) < RecRefreshTmoNumericUpDown.Minimum ||
                                Convert.ToDecimal(value) > RecRefreshTmoNumericUpDown.Maximum)
                            {
                                decimal min = RecRefreshTmoNumericUpDown.Minimum;
                                decimal max = RecRefreshTmoNumericUpDown.Maximum;
                                decimal dval = 6000;

                                string param = "Record Refresh timeout";

                                string errorMsg = string.Format("[{0}] = {1} is out of range [{2} - {3}].\r\nValue will be set to default [{4}].",
                                    param, value, min, max, dval);

                                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                RecRefreshTmoNumericUpDown.Value = dval;
                                // The row must change too. The rebinding below reloads every
                                // control from the row, so a value changed only in the control
                                // would be overwritten.
                                newData.Tables[0].Rows[0]["REC_REFR_TMO"] = dval;
                            }
                        }

                        // sleep tmo
                        value = newData.Tables[0].Rows[0]["SLEEP_TMO"].ToString();
                        paramValue = SleepTMONumericUpDown.Value.ToString();

                        if (value != paramValue)
                        {
                            if (Convert.ToDecimal(value) < SleepTMONumericUpDown.Minimum ||
                                Convert.ToDecimal(value) > SleepTMONumericUpDown.Maximum)
                            {
                                decimal min = SleepTMONumericUpDown.Minimum;
                                decimal max = SleepTMONumericUpDown.Maximum;
                                // This control's range is 1 to 260000, so the default is 1 +
                                // 259199 = 260000, its own Maximum.
                                decimal dval = SleepTMONumericUpDown.Minimum + 259199;

                                string param = "Sleep timeout";

                                string errorMsg = string.Format("[{0}] = {1} is out of range [{2} - {3}].\r\nValue will be set to default [{4}].",
                                    param, value, min, max, dval);

                                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);

                                SleepTMONumericUpDown.Value = dval;
                                newData.Tables[0].Rows[0]["SLEEP_TMO"] = dval;
                            }
                        }

                        // record search
                        value = newData.Tables[0].Rows[0]["RecordSearch"].ToString();
                        // SelectedIndex stands in for the stored key because search keys equal
                        // positions. With two items, valid values are 0 and 1.
                        paramValue = recordSearchComboBox.SelectedIndex.ToString();

                        if (value != paramValue)
                        {
                            // An out-of-range selection only warns. Unlike the timeouts, the row
                            // value is left as loaded and still gets bound.
                            if (Convert.ToDecimal(value) < 0 ||
                                Convert.ToDecimal(value) > (recordSearchComboBox.Items.Count - 1))
                            {
                                string param = "Record search";
                                string errorMsg = string.Format("[{0}] is invalid! Please check the selection.",
                                    param);

                                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }
                        
                        // movement detection
                        value = newData.Tables[0].Rows[0]["MOVE_DETECT"].ToString();
                        // Same check as record search, against the two movement options.
                        paramValue = movementDetectionComboBox.SelectedIndex.ToString();

                        if (value != paramValue)
                        {
                            if (Convert.ToDecimal(value) < 0 ||
                                Convert.ToDecimal(value) > (movementDetectionComboBox.Items.Count - 1))
                            {
                                string param = "Movement detection";
                                string errorMsg = string.Format("[{0}] is invalid! Please check the selection.",
                                    param);

                                MessageBox.Show(errorMsg, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            }
                        }

                        // ResetBindings(false) makes the bound controls re-read their values from
                        // the new data without treating the change as a schema change.
                        paramsBindingSrc.DataSource = newData;
                        paramsBindingSrc.ResetBindings(false);

                        infoToolStripStatusLabel.Text = Resources.ParametersLoaded;
                    }
                    else
                    {
                        infoToolStripStatusLabel.Text = Resources.ParametersNotLoaded;
                    }
                }
            }
        }

        private void SaveParametersToFile()
        {
            using (FileDialog dialog = new SaveFileDialog())
            {
                dialog.Title = "Save configuration to file ...";
                dialog.InitialDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Desktop);
                dialog.Filter = "Configuration file (*.xml)|*.xml";

                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // Commits any edit still held in a bound control, so the file receives what
                    // the form shows.
                    paramsBindingSrc.EndEdit();
                    manipulator.WriteFile(paramsBindingSrc.DataSource as GlobalParameters, dialog.FileName);
                    infoToolStripStatusLabel.Text = Resources.ParametersSaved;
                }
            }
        }


        private void LoadDefaults()
        {
            // Defaults replace the data source as a whole. Unlike loading from a file, no range
            // checks run here.
            paramsBindingSrc.DataSource = GlobalParameters.Default;
            paramsBindingSrc.ResetBindings(false);
            infoToolStripStatusLabel.Text = Resources.ParametersLoadedDefault;
        }

        #endregion

        #region Control events handling

        /// <summary>
        /// Detaching stops later port events from calling into this closed form's controls. These
        /// lines must mirror the subscriptions in the constructor.
        /// </summary>
        private void closeButton_Click(object sender, EventArgs e)
        {
            port.ParametersWritten -= port_ParametersWritten;
            port.ModemSetup -= port_ModemSetup;
            port.Timeout -= port_Timeout;
            port.DeviceFound -= port_DeviceFound;
            port.Error -= port_Error;

            Close();
        }

        #endregion

        #region Unused

        /// <summary>
        /// The resource format receives the value, minimum and maximum; for the microphone at 7
        /// that is 7, 0 and 14. The designer wires both handlers, though the constructor hides
        /// these controls.
        /// </summary>
        private void microphoneTrackBar_ValueChanged(object sender, EventArgs e)
        {
            microphoneLabel.Text = string.Format( Resources.MicrophoneLvlStatus,
                        microphoneTrackBar.Value, microphoneTrackBar.Minimum, microphoneTrackBar.Maximum);
        }

        private void speakerTrackBar_ValueChanged(object sender, EventArgs e)
        {
            speakerLabel.Text = string.Format(Resources.SpeakerLvlStatus,
                        speakerTrackBar.Value, speakerTrackBar.Minimum, speakerTrackBar.Maximum);
        }

        #endregion

        #region Buttons for writing parameters to flash ROM etc

        /// <summary>
        /// EndEdit runs first, so the written data includes pending edits. The buttons are disabled
        /// before the write starts, so a port event raised during WriteParameters re-enables them
        /// afterwards rather than before. Completion is reported only through the port events.
        /// </summary>
        private void writetoFlashButton_Click(object sender, EventArgs e)
        {
            paramsBindingSrc.EndEdit();
            BeforeSerialPortAction();
            infoToolStripStatusLabel.Text = Resources.ParametersWriting;
            port.WriteParameters(paramsBindingSrc.DataSource as GlobalParameters);
        }

        private void setupModemButton_Click(object sender, EventArgs e)
        {
            paramsBindingSrc.EndEdit();
            BeforeSerialPortAction();
            infoToolStripStatusLabel.Text = Resources.ModemSettingUp;
        }

        private void loadFromFileButton_Click(object sender, EventArgs e)
        {
            LoadParametersFromFile();
        }

        private void saveToFileButton_Click(object sender, EventArgs e)
        {
            
            SaveParametersToFile();
        }

        private void loadDefaultsButton_Click(object sender, EventArgs e)
        {
            LoadDefaults();
        }

        #endregion
        
        #region Remove unneccessary characters

        /// <summary>
        /// Occurs on text change, cleans up text box
        /// </summary>
        private void callNumberTextBox_TextChanged(object sender, EventArgs e)
        {
            // Every edit, whether typed or pasted, passes through CleanupContent. The designer's
            // MaxLength of 17 limits how much can be typed.
            CleanupContent((TextBox)sender);
        }

        /// <summary>
        /// Builds a copy holding an optional leading '+' followed by every digit; e.g. "+1 (555)
        /// 12+3" becomes "+1555123". Assigning Text raises TextChanged again, but the second pass
        /// sees only allowed characters and produces the same text.
        /// </summary>
        private void CleanupContent(TextBox tbox)
        {
            string source = tbox.Text;
            StringBuilder sb = new StringBuilder();

            // Finding first '+' character, if exists
            if (source.Length > 0 && source[0] == '+')
                sb.Append('+');

            // Processing rest of characters
            for (int i = 0; i < source.Length; i++)
                if (Array.IndexOf(PHONE_NUMBER_SYMBOLS, source[i]) != -1)
                    sb.Append(source[i]);

            // setting cleaned text
            tbox.Text = sb.ToString();
        }

        #endregion

        private void recordRefreshSettingsGroupBox_Enter(object sender, EventArgs e)
        {

        }
    }
}
