/*
 * Shows a standard message box and adds right-to-left reading and right alignment when the owning
 * control is set right to left or the current UI culture reads that way.
 */
using System.Globalization;
using System.Windows.Forms;

namespace Jalterex.Windows.Forms
{
	/// <summary>
	/// A message box that reads right to left when its owner or the UI culture does.
	/// </summary>
	public static class RtlAwareMessageBox
	{
		public static DialogResult Show(IWin32Window owner, string text, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
		{
			// Zero means no options, so left-to-right text keeps the default layout.
			MessageBoxOptions options = 0;
			if (IsRightToLeft(owner))
				options = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
			return MessageBox.Show(owner, text, caption, buttons, icon, MessageBoxDefaultButton.Button1, options);
		}

		public static DialogResult Show(string text)
		{
			return Show(null, text, string.Empty, MessageBoxButtons.OK, MessageBoxIcon.None);
		}

		private static bool IsRightToLeft(IWin32Window owner)
		{
			Control control = owner as Control;
			// Only a Control can report RightToLeft.Yes; a null owner, a non-control owner or
			// Inherit falls back to the culture.
			if (control != null && control.RightToLeft == RightToLeft.Yes)
				return true;
			return CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft;
		}
	}
}
