using System;
using System.Collections.Generic;

namespace Jalterex.ScopedStorage
{
	/// <summary>
	/// The storage is static, so every instance reads and writes one dictionary that lives as long
	/// as the AppDomain.
	/// </summary>
	public sealed class AppDomainScopedStorage : IScopedStorage
	{
		#region [ Constructors ]

		/// <summary>
		/// Default constructor
		/// </summary>
		public AppDomainScopedStorage()
		{
		}
		#endregion


		#region IScopedStorage Members
		/// <summary>
		/// Data storage indexer
		/// </summary>
		/// <param name="key">Value identifier</param>
		/// <returns>Value</returns>
		public Object this[String key]
		{
			// A missing key reads as null, so an absent key and a stored null look the same.
			// Instances on several threads share the dictionary, so each access takes its lock.
			get { lock (storage) { return storage.ContainsKey(key) ? storage[key] : null; } }
			set { lock (storage) { storage[key] = value; } }
		}
		#endregion

		private static Dictionary<string, object> storage = new Dictionary<string, object>();
	}
}
