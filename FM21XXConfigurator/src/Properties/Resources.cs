/*
 * Gives the rest of the program its user-facing strings and the default profile bytes, all taken
 * from resources embedded in this assembly. Each string property looks its key up through one
 * shared ResourceManager in the culture held by Culture, so a string is read afresh on every
 * access and a change of Culture takes effect at the next read. The default profile is not a
 * string resource but a manifest resource stream, copied out whole on each access.
 */
namespace FM21XXConfigurator.Properties
{
	using System.Globalization;
	using System.IO;
	using System.Resources;

	/// <summary>
	/// The program's strings, read from Resources.resx, and the default profile file.
	/// </summary>
	internal static class Resources
	{
		/// <summary>
		/// Created on first use by the ResourceManager getter and reused from then on.
		/// </summary>
		private static ResourceManager resourceManager;

		/// <summary>
		/// Built on the first read; the null check is not locked, so two first reads on different
		/// threads may each build one, and the later one is kept.
		/// </summary>
		internal static ResourceManager ResourceManager
		{
			get
			{
				if (resourceManager == null)
					resourceManager = new ResourceManager("FM21XXConfigurator.Properties.Resources", typeof(Resources).Assembly);
				return resourceManager;
			}
		}

		/// <summary>
		/// Null by default, in which case each lookup uses the thread's current UI culture; setting
		/// it switches every string below at its next read.
		/// </summary>
		internal static CultureInfo Culture { get; set; }

		/// <summary>The default profile, written to <see cref="Protocol.Constants.DefaultProfilePath"/> when that file is missing.</summary>
		internal static byte[] default_config
		{
			get
			{
				// Every read opens the embedded resource again and returns a new array, so a
				// caller may change the bytes without affecting later reads.
				using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("FM21XXConfigurator.default.xml"))
				using (MemoryStream copy = new MemoryStream())
				{
					// A freshly opened stream starts at position 0, so the whole resource is
					// copied.
					stream.CopyTo(copy);
					return copy.ToArray();
				}
			}
		}

		/// <summary>
		/// FileTransmissionForm uses this as a format string with the port name as its first
		/// argument, so the text must keep its {0} placeholder.
		/// </summary>
		internal static string DeviceNotFoundMsg { get { return ResourceManager.GetString("DeviceNotFoundMsg", Culture); } }
		internal static string DeviceNotFoundTitle { get { return ResourceManager.GetString("DeviceNotFoundTitle", Culture); } }
		/// <summary>
		/// Like every getter here, this returns null rather than throwing when the key is absent in
		/// all cultures searched.
		/// </summary>
		internal static string Error { get { return ResourceManager.GetString("Error", Culture); } }
		internal static string FileNotFound { get { return ResourceManager.GetString("FileNotFound", Culture); } }
		internal static string FileNotRecognized { get { return ResourceManager.GetString("FileNotRecognized", Culture); } }
		internal static string FileValidButNoData { get { return ResourceManager.GetString("FileValidButNoData", Culture); } }
		internal static string FlashFilesFilterFormat { get { return ResourceManager.GetString("FlashFilesFilterFormat", Culture); } }
		internal static string GettingActualProfile { get { return ResourceManager.GetString("GettingActualProfile", Culture); } }
		internal static string GettingCodeVersion { get { return ResourceManager.GetString("GettingCodeVersion", Culture); } }
		internal static string LoadProfileFromFileTitle { get { return ResourceManager.GetString("LoadProfileFromFileTitle", Culture); } }
		internal static string NoData { get { return ResourceManager.GetString("NoData", Culture); } }
		internal static string PortNotOpened { get { return ResourceManager.GetString("PortNotOpened", Culture); } }
		internal static string ProfileFileFilter { get { return ResourceManager.GetString("ProfileFileFilter", Culture); } }
		internal static string ProfileLoaded { get { return ResourceManager.GetString("ProfileLoaded", Culture); } }
		internal static string ProfileNotLoaded { get { return ResourceManager.GetString("ProfileNotLoaded", Culture); } }
		internal static string ProfileNotReceived { get { return ResourceManager.GetString("ProfileNotReceived", Culture); } }
		internal static string ProfileReadErrorDetails { get { return ResourceManager.GetString("ProfileReadErrorDetails", Culture); } }
		internal static string ProfileReadErrorTitle { get { return ResourceManager.GetString("ProfileReadErrorTitle", Culture); } }
		internal static string ProfileReceived { get { return ResourceManager.GetString("ProfileReceived", Culture); } }
		internal static string ProfileReceivedFailed { get { return ResourceManager.GetString("ProfileReceivedFailed", Culture); } }
		internal static string ProfileSaved { get { return ResourceManager.GetString("ProfileSaved", Culture); } }
		internal static string ProfileNotSavedToFlash { get { return ResourceManager.GetString("ProfileNotSavedToFlash", Culture); } }
		internal static string ProfileSavedToFlashStatusMsg { get { return ResourceManager.GetString("ProfileSavedToFlashStatusMsg", Culture); } }
		internal static string ReadingParameters { get { return ResourceManager.GetString("ReadingParameters", Culture); } }
		internal static string ReadingProfileStatusMsg { get { return ResourceManager.GetString("ReadingProfileStatusMsg", Culture); } }
		internal static string ResetingDevice { get { return ResourceManager.GetString("ResetingDevice", Culture); } }
		internal static string SaveProfileToFileTitle { get { return ResourceManager.GetString("SaveProfileToFileTitle", Culture); } }
		internal static string SavingProfileToFlashStatusMsg { get { return ResourceManager.GetString("SavingProfileToFlashStatusMsg", Culture); } }
		internal static string Timeout { get { return ResourceManager.GetString("Timeout", Culture); } }
		internal static string VerificationData { get { return ResourceManager.GetString("VerificationData", Culture); } }
		internal static string VersionMismatch { get { return ResourceManager.GetString("VersionMismatch", Culture); } }
		internal static string Warning { get { return ResourceManager.GetString("Warning", Culture); } }
		/// <summary>
		/// Disable and Enable fill IOConfigControl's combo box in that order, so their positions 0
		/// and 1 become the IO row's Enable byte.
		/// </summary>
		internal static string Disable { get { return ResourceManager.GetString("Disable", Culture); } }
		internal static string Enable { get { return ResourceManager.GetString("Enable", Culture); } }
		internal static string MD_Din1 { get { return ResourceManager.GetString("MD_Din1", Culture); } }
		internal static string MD_MoveSensor { get { return ResourceManager.GetString("MD_MoveSensor", Culture); } }
		internal static string MicrophoneLvlStatus { get { return ResourceManager.GetString("MicrophoneLvlStatus", Culture); } }
		internal static string ModemSetUp { get { return ResourceManager.GetString("ModemSetUp", Culture); } }
		internal static string ModemSettingUp { get { return ResourceManager.GetString("ModemSettingUp", Culture); } }
		internal static string NotAvailable { get { return ResourceManager.GetString("NotAvailable", Culture); } }
		internal static string ParametersLoaded { get { return ResourceManager.GetString("ParametersLoaded", Culture); } }
		internal static string ParametersLoadedDefault { get { return ResourceManager.GetString("ParametersLoadedDefault", Culture); } }
		internal static string ParametersNotLoaded { get { return ResourceManager.GetString("ParametersNotLoaded", Culture); } }
		internal static string ParametersSaved { get { return ResourceManager.GetString("ParametersSaved", Culture); } }
		internal static string ParametersWriting { get { return ResourceManager.GetString("ParametersWriting", Culture); } }
		internal static string ParametersWritten { get { return ResourceManager.GetString("ParametersWritten", Culture); } }
		internal static string RS_StartFromNewest { get { return ResourceManager.GetString("RS_StartFromNewest", Culture); } }
		internal static string RS_StartFromOldest { get { return ResourceManager.GetString("RS_StartFromOldest", Culture); } }
		internal static string SpeakerLvlStatus { get { return ResourceManager.GetString("SpeakerLvlStatus", Culture); } }
		internal static string NotEnoughSpace { get { return ResourceManager.GetString("NotEnoughSpace", Culture); } }
	}
}
