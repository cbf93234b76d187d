/*
 * Serves the library's unit abbreviations and true/false words from the embedded Resources table
 * through one ResourceManager created on first use. Each property asks for its key in Culture, and
 * while Culture is null the manager uses the current UI culture.
 */
using System.Globalization;
using System.Resources;

namespace Jalterex.Properties
{
	/// <summary>
	/// The library's strings, read from Resources.resx.
	/// </summary>
	internal static class Resources
	{
		private static ResourceManager resourceManager;

		internal static ResourceManager ResourceManager
		{
			get
			{
				// The base name must match the embedded resource's full name; otherwise every
				// lookup throws MissingManifestResourceException.
				if (resourceManager == null)
					resourceManager = new ResourceManager("Jalterex.Properties.Resources", typeof(Resources).Assembly);
				return resourceManager;
			}
		}

		/// <summary>
		/// Setting this overrides the UI culture for every string below, and null restores the
		/// default.
		/// </summary>
		internal static CultureInfo Culture { get; set; }

		/// <summary>
		/// The keys repeat the property names, and a key that no fallback culture has yields null
		/// rather than an exception.
		/// </summary>
		internal static string mi { get { return ResourceManager.GetString("mi", Culture); } }
		internal static string Km { get { return ResourceManager.GetString("Km", Culture); } }
		internal static string miph { get { return ResourceManager.GetString("miph", Culture); } }
		internal static string kmph { get { return ResourceManager.GetString("kmph", Culture); } }
		internal static string GallonAbbreviation { get { return ResourceManager.GetString("GallonAbbreviation", Culture); } }
		internal static string LiterAbbreviation { get { return ResourceManager.GetString("LiterAbbreviation", Culture); } }
		internal static string MilesPerGallonAbbreviation { get { return ResourceManager.GetString("MilesPerGallonAbbreviation", Culture); } }
		internal static string KilometersPerGallonAbbreviation { get { return ResourceManager.GetString("KilometersPerGallonAbbreviation", Culture); } }
		internal static string LitersPer100KmAbbreviation { get { return ResourceManager.GetString("LitersPer100KmAbbreviation", Culture); } }
		internal static string Boolean_True { get { return ResourceManager.GetString("Boolean_True", Culture); } }
		internal static string Boolean_False { get { return ResourceManager.GetString("Boolean_False", Culture); } }
	}
}
