namespace FM21XXConfigurator
{
	/// <summary>The product's name, shown in the main window's title.</summary>
	internal static class BrandResources
	{
		internal static string MainTitle
		{
			get { return "FM21XX Configurator"; }
		}
	}
}
