/*
 * Loads a saved profile file into a new Profile and classifies the outcome, keeping the profile
 * only when it parsed and has data.
 */
namespace FM21XXConfigurator.Common
{
    using System;
    using System.Data;
    using System.IO;
    using System.Xml;

    public enum ProfileReaderResult
    {
        Success,
        InvalidFile,
        ValidWithoutData
    }

    /// <summary>Reads a profile file, as the program saves it.</summary>
    public sealed class ProfileReader : IDisposable
    {
        /// <summary>The profile read by the last successful <see cref="ReadFile"/>.</summary>
        public Profile Profile { get; private set; }

        /// <exception cref="ArgumentException">The file does not exist.</exception>
        public ProfileReaderResult ReadFile(string fileName)
        {
            if (!File.Exists(fileName))
                throw new ArgumentException("Profile file not found: " + fileName, "fileName");
            Profile profile = new Profile();
            try
            {
                using (XmlReader reader = XmlReader.Create(fileName))
                {
                    reader.MoveToContent();
                    // The root element must be named "Profile", the DataSet's name, or the file is
                    // refused without reading further.
                    if (reader.LocalName != profile.DataSetName)
                        return ProfileReaderResult.InvalidFile;
                    // IgnoreSchema fills the tables the constructor built and drops any data that
                    // fits none of them.
                    profile.ReadXml(reader, XmlReadMode.IgnoreSchema);
                }
            }
            catch (Exception ex)
            {
                // These mean a malformed file; anything else, such as an I/O error, reaches the
                // caller.
                if (ex is XmlException || ex is FormatException || ex is ArgumentException || ex is ConstraintException)
                    return ProfileReaderResult.InvalidFile;
                throw;
            }
            // On InvalidFile or ValidWithoutData, the Profile property keeps whatever the previous
            // successful read left.
            if (!profile.HasData)
                return ProfileReaderResult.ValidWithoutData;
            profile.AcceptChanges();
            Profile = profile;
            return ProfileReaderResult.Success;
        }

        public void Dispose()
        {
            if (Profile != null)
                Profile.Dispose();
        }
    }
}
