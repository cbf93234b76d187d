namespace FM21XXConfigurator
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>A small dialog that shows a text the user can select and copy, with an OK button.</summary>
	public class TextForm : Form
	{
		protected TextForm(string title, string text)
		{
			Text = title;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(360, 140);
			TextBox = new TextBox { Text = text, ReadOnly = true, Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill, Name = "textBox" };
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(TextBox);
			Controls.Add(ok);
			AcceptButton = ok;
		}

		public TextBox TextBox { get; private set; }
	}

	public class ImeiForm : TextForm
	{
		public ImeiForm(string imei) : base("IMEI", imei) { }
	}

	public class FirmwareForm : TextForm
	{
		public FirmwareForm(string firmwareVersion) : base("Firmware version", firmwareVersion) { }
	}

	/// <summary>What the device said about the values it rejected.</summary>
	public class DataValidationForm : TextForm
	{
		public DataValidationForm(string details) : base("Data validation", details) { }
	}
}
