/*
 * Stores the main window's width, height, location and window state per user through the .NET
 * settings framework, with the declared defaults used until a value has been saved.
 */
namespace FM21XXConfigurator.Properties
{
	using System.Configuration;
	using System.Drawing;
	using System.Windows.Forms;

	/// <summary>
	/// The main window's size, place and state, kept per user between starts.
	/// </summary>
	internal sealed class Settings : ApplicationSettingsBase
	{
		/// <summary>
		/// Synchronized wraps the one shared instance so that reads and writes of its values are
		/// locked.
		/// </summary>
		private static readonly Settings defaultInstance = (Settings)Synchronized(new Settings());

		public static Settings Default
		{
			get { return defaultInstance; }
		}

		/// <summary>
		/// The framework converts each default string to the property's type when no user value is
		/// stored.
		/// </summary>
		[UserScopedSetting, DefaultSettingValue("884")]
		public int MainFormWidth
		{
			get { return (int)this["MainFormWidth"]; }
			set { this["MainFormWidth"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("491")]
		public int MainFormHeight
		{
			get { return (int)this["MainFormHeight"]; }
			set { this["MainFormHeight"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("50, 50")]
		public Point MainFormLocation
		{
			get { return (Point)this["MainFormLocation"]; }
			set { this["MainFormLocation"] = value; }
		}

		[UserScopedSetting, DefaultSettingValue("Normal")]
		public FormWindowState MainFormWindowState
		{
			get { return (FormWindowState)this["MainFormWindowState"]; }
			set { this["MainFormWindowState"] = value; }
		}
	}
}
