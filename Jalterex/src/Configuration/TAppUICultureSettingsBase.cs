/*
 * Adds a user-scoped UICulture setting that fills itself on first read. When nothing is stored, it
 * chooses a culture from the localized cultures in the executing assembly and saves that choice.
 */
using System;
using System.Reflection;
using System.Configuration;
using System.ComponentModel;
using System.Threading;
using Jalterex.Localization;

namespace Jalterex.Configuration
{
	public class TAppUICultureSettingsBase : TAppSettingsBase
	{
		public TAppUICultureSettingsBase()
			: base()
		{
		}

		public TAppUICultureSettingsBase(IComponent owner)
			:base(owner)
		{		
		}

		public TAppUICultureSettingsBase(string settingsKey)
			: base(settingsKey)
		{
		}

		public TAppUICultureSettingsBase(IComponent owner, string settingsKey)
			: base(owner, settingsKey)
		{		
		}

		[UserScopedSetting()]
		public string UICulture
		{
			get
			{
				// The fallback order is the current UI culture, then its parent, then the embedded
				// resource culture. For example, with a current culture of "de-AT" and only "de"
				// available, "de" is stored. Later reads then find a value and skip the lookup.
				if (String.IsNullOrEmpty((string)this["UICulture"]))
				{
					LocalizedCultureCollection cultures = new LocalizedCultureCollection(Assembly.GetExecutingAssembly());
									
					if (cultures.Contains(Thread.CurrentThread.CurrentUICulture))
					{
						this["UICulture"] = Thread.CurrentThread.CurrentUICulture.Name;
					}
					else
					{
						if (Thread.CurrentThread.CurrentUICulture.Parent != null
							&& cultures.Contains(Thread.CurrentThread.CurrentUICulture.Parent))
							this["UICulture"] = Thread.CurrentThread.CurrentUICulture.Parent.Name;
						else
							this["UICulture"] = cultures.EmbeddedResourceCulture.Name;
					}
				}

				return ((string)(this["UICulture"]));
			}
			set
			{
				this["UICulture"] = value;
			}
		}
	}
}
