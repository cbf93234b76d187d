/*
 * Works out once, at construction, which cultures an assembly can show. The neutral resources
 * culture comes first, then every culture whose folder beside the assembly holds that assembly's
 * satellite resource file. Contains answers only from this fixed list, so files added later are
 * not seen.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;

namespace Jalterex.Localization
{
	/// <summary>
	/// The cultures an assembly is localized for: the culture of its embedded (neutral) resources
	/// and each culture with a satellite assembly beside it.
	/// </summary>
	public class LocalizedCultureCollection
	{
		private readonly List<CultureInfo> _cultures = new List<CultureInfo>();
		private readonly CultureInfo _embeddedResourceCulture;

		public LocalizedCultureCollection(Assembly assembly)
		{
			if (assembly == null)
				throw new ArgumentNullException("assembly");
			NeutralResourcesLanguageAttribute neutral = (NeutralResourcesLanguageAttribute)Attribute.GetCustomAttribute(assembly, typeof(NeutralResourcesLanguageAttribute));
			// Without the attribute, the embedded resources count as the invariant culture.
			_embeddedResourceCulture = neutral != null ? new CultureInfo(neutral.CultureName) : CultureInfo.InvariantCulture;
			_cultures.Add(_embeddedResourceCulture);

			string directory = Path.GetDirectoryName(assembly.Location);
			string satelliteName = assembly.GetName().Name + ".resources.dll";
			foreach (CultureInfo culture in CultureInfo.GetCultures(CultureTypes.AllCultures))
			{
				// The invariant culture has an empty name and would point at the assembly's own
				// folder, so it is skipped. A culture equal to the neutral one can still be added
				// a second time, and that does not change what Contains returns.
				if (!string.IsNullOrEmpty(culture.Name) && File.Exists(Path.Combine(Path.Combine(directory, culture.Name), satelliteName)))
					_cultures.Add(culture);
			}
		}

		public CultureInfo EmbeddedResourceCulture
		{
			get { return _embeddedResourceCulture; }
		}

		public bool Contains(CultureInfo culture)
		{
			return _cultures.Contains(culture);
		}
	}
}
