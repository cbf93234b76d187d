namespace FM21XXConfigurator
{
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>A status strip label for messages: it takes the strip's free width, text on the left.</summary>
	public class InfoToolStripStatusLabel : ToolStripStatusLabel
	{
		public InfoToolStripStatusLabel()
		{
			Spring = true;
			TextAlign = ContentAlignment.MiddleLeft;
		}
	}
}
