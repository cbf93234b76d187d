/*
 * Gives the library's settings classes a shared abstract base that passes each
 * ApplicationSettingsBase constructor, taking an owner component, a settings key or both, straight
 * through.
 */
using System.ComponentModel;
using System.Configuration;

namespace Jalterex.Configuration
{
	/// <summary>
	/// Base of the library's application settings classes.
	/// </summary>
	public abstract class TAppSettingsBase : ApplicationSettingsBase
	{
		protected TAppSettingsBase() : base() {}

		protected TAppSettingsBase(IComponent owner) : base(owner) {}

		protected TAppSettingsBase(string settingsKey) : base(settingsKey) {}

		protected TAppSettingsBase(IComponent owner, string settingsKey) : base(owner, settingsKey) {}
	}
}
