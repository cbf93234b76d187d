using System;

namespace Jalterex.ScopedStorage
{
	/// <summary>
	/// Values kept by key for the length of a scope (application domain, thread, HTTP request).
	/// </summary>
	public interface IScopedStorage
	{
		Object this[String key] { get; set; }
	}
}
