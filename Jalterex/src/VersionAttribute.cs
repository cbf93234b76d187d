using System;

namespace Jalterex
{
	/// <summary>
	/// Version attribute is used to specify Business Logic
	/// </summary>
	public sealed class VersionAttribute : System.Attribute
	{
		/// <summary>
		/// Without an AttributeUsage this attribute may be placed on any target, once per element.
		/// </summary>
		private Version _version;

		/// <summary>
		/// Sets Business Logic Version
		/// </summary>
		/// <param name="version">Business Logic Version</param>
		public VersionAttribute(string version)
		{
			// System.Version needs at least "major.minor". Null, a single number, non-numeric
			// parts or negative parts all throw.
			_version = new Version(version);
		}

		/// <summary>
		/// Sets Business Logic Version
		/// </summary>
		/// <param name="major">Major revision</param>
		/// <param name="minor">Minor revision</param>
		public VersionAttribute(int major, int minor)
		{
			// Negative components throw ArgumentOutOfRangeException.
			_version = new Version(major, minor);
		}

		/// <summary>
		/// Sets Business Logic Version
		/// </summary>
		/// <param name="major">Major revision</param>
		/// <param name="minor">Minor revision</param>
		/// <param name="build">Build revision</param>
		public VersionAttribute(int major, int minor, int build)
		{
			_version = new Version(major, minor, build);
		}

		/// <summary>
		/// Sets Business Logic Version
		/// </summary>
		/// <param name="major">Major revision</param>
		/// <param name="minor">Minor revision</param>
		/// <param name="build">Build revision</param>
		/// <param name="revision">Private revision</param>
		public VersionAttribute(int major, int minor, int build, int revision)
		{
			_version = new Version(major, minor, build, revision);
		}

		public Version Version
		{
			get { return _version; }
		}
	}
}
