using System;
using System.Data;
using System.IO;
using System.Reflection;
using Jalterex.Utils;

namespace Jalterex.ModuleConfiguration.AT1000
{
	/// <summary>
	/// Loader for at1000 profiles
	/// </summary>
	public sealed class ProfileSetLoader
	{
		/// <summary>
		/// Only static members are used, so instances cannot be created.
		/// </summary>
		private ProfileSetLoader() { }

		/// <summary>
		/// load as a file
		/// </summary>
		/// <param name="fileName">name of file forcomparation</param>
		/// <param name="expectingVersion">version of profile set</param>
		/// <returns>loaded and typed profileset</returns>
		public static IProfileSet LoadFromFile(string fileName, Version expectingVersion)
		{
			// The instance starts as an empty typed DataSet that gives the schema, and ReadXml
			// below fills it. A type that is not a DataSet gives null and the "not found" error.
			DataSet ds = GetProfileSet(expectingVersion) as DataSet;

			if (ds == null)
				throw new InvalidOperationException("ProfileSet for version " + expectingVersion.ToString() + " not found");

			// ReadXml throws if the file is missing or is not well-formed XML.
			ds.ReadXml(fileName);
			
			return Load(ds, expectingVersion);
		}

		/// <summary>
		/// load profile set as file stream
		/// </summary>
		/// <param name="fileName">name of file for comparation</param>
		/// <param name="expectingVersion">version of profile set</param>
		/// <returns>loaded and typed profile Set</returns>
		public static IProfileSet LoadFromStream(Stream fileName, Version expectingVersion)
		{
			DataSet ds = GetProfileSet(expectingVersion) as DataSet;
			
			if (ds == null)
				throw new InvalidOperationException("ProfileSet for version " + expectingVersion.ToString() + " not found");

			ds.ReadXml(fileName);
			return Load(ds, expectingVersion);
		}

		/// <summary>
		/// load prfile set
		/// </summary>
		/// <param name="profileSet">profile set to be typed</param>
		/// <param name="expectingVersion">version to be loaded</param>
		/// <returns>loaded and typed profile set</returns>
		public static IProfileSet Load(DataSet profileSet, Version expectingVersion)
		{
			// is version exists
			if (! profileSet.Tables.Contains("Parameters") || profileSet.Tables["Parameters"].Rows.Count == 0 || ! profileSet.Tables["Parameters"].Columns.Contains("Version"))
				throw new InvalidOperationException("Parameters table not found, is empty or version fied not found");

			// The Parameters table must have at least one row. Only row 0 is read, and its Version
			// value must be a string in a form Version accepts, or the constructor or the cast
			// throws.
			Version version = new Version((string)profileSet.Tables["Parameters"].Rows[0]["Version"]);
			if (version != expectingVersion)
				throw new InvalidOperationException("Profile set version " + version.ToString() + " is not the expected " + expectingVersion.ToString());
			// Returns null if the DataSet does not implement IProfileSet.
			return profileSet as IProfileSet;
		}

		/// <summary>
		/// Get Profileset base on version
		/// </summary>
		/// <param name="version">need version</param>
		/// <returns>ProfileSet instance of specified version</returns>
		private static IProfileSet GetProfileSet(Version version)
		{
			// find type
			Type[] types = Assembly.GetExecutingAssembly().GetTypes();

			// Interfaces are matched by the simple name "IProfileSet", so any interface with that
			// name counts, whatever its namespace.
			foreach( Type type in types )
			{
				// find all interfaces which have name that have name equal to IProfileSet
				Type[] interfaces = type.FindInterfaces(System.Reflection.Module.FilterTypeName, typeof(IProfileSet).Name);

				// if type doesnot contains an IProfileSet, then goto next type
				if ( interfaces.Length == 0 )
					continue;

				// if type have IProfileSet, try to get custom attribute from it, if lenght is 0, then go to next type
				object[] customAttributes = AttributeUtils.GetCustomAttributes<VersionAttribute>(type, true);

				// Types without VersionAttribute are skipped, including inherited attributes.
				if ( customAttributes.Length == 0 )
					continue;

				// get first attribute from type
				VersionAttribute vc = (VersionAttribute)customAttributes[0];

				// A set of another version is skipped.
				if ( vc.Version != version )
					continue;

				// The first qualifying type in GetTypes order is used, and it needs a public
				// parameterless constructor for CreateInstance.
				return Activator.CreateInstance(type) as IProfileSet;
			}

			// Null here makes both Load methods throw InvalidOperationException.
			return null;
		}
	}
}
