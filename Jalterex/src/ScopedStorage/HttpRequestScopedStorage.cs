using System;
using System.Globalization;
using System.Threading;
using System.Web;

namespace Jalterex.ScopedStorage
{
	public sealed class HttpRequestScopedStorage : IScopedStorage
	{
		#region [ Constructors ]

		/// <summary>
		/// Default constructor
		/// </summary>
		public HttpRequestScopedStorage()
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
			get 
			{
				HttpContext httpContext = HttpContext.Current;
				// With no current HTTP context, reads return null.
				return (httpContext != null) ? httpContext.Items[GetUniqueKey(key)] : null;
			}
			set 
			{
				HttpContext httpContext = HttpContext.Current;
				// With no current HTTP context, writes are silently dropped.
				if (httpContext != null)
				{
					httpContext.Items[GetUniqueKey(key)] = value;
				}
			}
		}
		#endregion


		/// <summary>
		/// Gets unique string key for thread, context and http request sensitive storage.
		/// </summary>
		/// <param name="key">String key</param>
		/// <returns>Unique string key.</returns>
		private string GetUniqueKey(string key)
		{
			// The key holds the request's hash in hex and the context ID, so entries from
			// different requests or contexts that share a name do not overlap in Items.
			return String.Format(CultureInfo.InvariantCulture, "{0}_{1}_{2}", key,
								 HttpContext.Current.GetHashCode().ToString("x"), Thread.CurrentContext.ContextID);
		}
	}
}
