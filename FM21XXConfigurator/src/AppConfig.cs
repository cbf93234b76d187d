namespace FM21XXConfigurator
{
	using System;
	using System.IO;
	using System.Xml.Serialization;

	/// <summary>
	/// The program's own choices kept between starts: the device's port. Stored as XML in the user's
	/// application data folder.
	/// </summary>
	public class AppConfig
	{
		private static AppConfig instance;

		public static AppConfig Instance
		{
			get
			{
				if (instance == null)
					instance = Load();
				return instance;
			}
		}

		/// <summary>The port last chosen for the device.</summary>
		public string PortName { get; set; }

		private static string FilePath
		{
			get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FM21XXConfigurator"), "AppConfig.xml"); }
		}

		public void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
			using (StreamWriter writer = new StreamWriter(FilePath))
				new XmlSerializer(typeof(AppConfig)).Serialize(writer, this);
		}

		private static AppConfig Load()
		{
			try
			{
				using (StreamReader reader = new StreamReader(FilePath))
					return (AppConfig)new XmlSerializer(typeof(AppConfig)).Deserialize(reader);
			}
			catch (Exception ex)
			{
				if (ex is IOException || ex is UnauthorizedAccessException || ex is InvalidOperationException)
					return new AppConfig();
				throw;
			}
		}
	}
}
