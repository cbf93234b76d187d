/*
 * Shows a dialog that uploads a firmware file through the shared port object as soon as it
 * appears, then only reacts to the port's events. Progress events move the bar and label and, on
 * Finished or Failed, set _ended and enable Close; device-not-found, timeout and error events only
 * change the label. _ended is the one state the handlers share with OnFormClosing, which refuses
 * every close until it is set.
 */
namespace FM21XXConfigurator
{
	using System;
	using System.Drawing;
	using System.IO;
	using System.Windows.Forms;
	using FM21XXConfigurator.Protocol;

	/// <summary>
	/// Sends a firmware file to the device when shown, with the transfer's progress and state; it can
	/// be closed once the transfer has ended.
	/// </summary>
	public class FileTransmissionForm : Form
	{
		private readonly string _fileName;
		/// <summary>
		/// The program's one port object; the form never opens or closes it, it only listens to its
		/// events.
		/// </summary>
		private readonly GpsSerialPort _port = GpsSerialPort.Instance;
		private bool _ended;

		public FileTransmissionForm(string fileName)
		{
			_fileName = fileName;
			Text = "Sending " + Path.GetFileName(fileName);
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 100);
			StateLabel = new Label { Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleLeft, Name = "stateLabel" };
			ProgressBar = new ProgressBar { Dock = DockStyle.Top, Height = 24, Name = "progressBar" };
			CloseButton = new Button { Text = "Close", Dock = DockStyle.Bottom, Enabled = false, Name = "closeButton" };
			CloseButton.Click += (s, e) => Close();
			Controls.Add(ProgressBar);
			Controls.Add(StateLabel);
			Controls.Add(CloseButton);
			// Subscribed here, before OnShown starts the transfer, so no event is missed;
			// OnFormClosed removes all four, since the singleton outlives the form.
			_port.FileTransmissionProgress += port_FileTransmissionProgress;
			_port.DeviceFound += port_DeviceFound;
			_port.Timeout += port_Ended;
			_port.Error += port_Ended;
		}

		public Label StateLabel { get; private set; }
		public ProgressBar ProgressBar { get; private set; }
		public Button CloseButton { get; private set; }

		protected override void OnShown(EventArgs e)
		{
			base.OnShown(e);
			// Called on the UI thread, so SendFile captures this form's context and every handler
			// below runs on the UI thread.
			if (!_port.SendFile(_fileName))
			{
				// The port is busy with another request: nothing is sent, and the window can close.
				StateLabel.Text = "The port is busy.";
				_ended = true;
				CloseButton.Enabled = true;
			}
		}

		protected override void OnFormClosing(FormClosingEventArgs e)
		{
			// Closing waits for the transfer to end.
			e.Cancel = !_ended;
			base.OnFormClosing(e);
		}

		protected override void OnFormClosed(FormClosedEventArgs e)
		{
			_port.FileTransmissionProgress -= port_FileTransmissionProgress;
			_port.DeviceFound -= port_DeviceFound;
			_port.Timeout -= port_Ended;
			_port.Error -= port_Ended;
			base.OnFormClosed(e);
		}

		private void port_FileTransmissionProgress(object sender, FileTransmissionEventArgs e)
		{
			ProgressBar.Value = e.ProgressPercentage;
			StateLabel.Text = string.Format("{0}: {1}%", e.UserState, e.ProgressPercentage);
			if (e.UserState == TransmissionState.Finished || e.UserState == TransmissionState.Failed)
			{
				_ended = true;
				CloseButton.Enabled = true;
			}
		}

		private void port_DeviceFound(object sender, DeviceFoundEventArgs e)
		{
			// When Connect fails, this comes after the Failed progress report, so its message
			// replaces the percentage text.
			if (!e.Found)
				StateLabel.Text = string.Format(Properties.Resources.DeviceNotFoundMsg, e.PortName);
		}

		private void port_Ended(object sender, EventArgs e)
		{
			// Timeout arrives with EventArgs.Empty and leaves the label as it was; an error
			// arrives after the Failed progress, so its message replaces the percentage text.
			GpsSerialPortErrorEventArgs error = e as GpsSerialPortErrorEventArgs;
			if (error != null)
				StateLabel.Text = error.Error.Message;
		}
	}
}
