using System;
using System.Globalization;
using System.Threading;

namespace Jalterex.ScopedStorage
{
	public sealed class ThreadScopedStorage : IScopedStorage
	{
		#region [ Constructors ]

		/// <summary>
		/// Default constructor
		/// </summary>
		public ThreadScopedStorage()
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
				// GetNamedDataSlot creates the slot on first use, so it returns a slot even for
				// keys never set, and an unset slot reads as null.
				LocalDataStoreSlot lds = Thread.GetNamedDataSlot(GetUniqueKey(key));
				return (lds != null) ? Thread.GetData(lds) : null; 
			}
			set 
			{
				LocalDataStoreSlot lds = Thread.GetNamedDataSlot(GetUniqueKey(key));
				Thread.SetData(lds, value);
			}
		}
		#endregion


		/// <summary>
		/// Gets unique string key for thread and context sensitive storage.
		/// </summary>
		/// <param name="key">String key</param>
		/// <returns>Unique string key.</returns>
		private string GetUniqueKey(string key)
		{
			// The context ID is added so the same key on one thread holds separate values in
			// different contexts.
			return String.Format(CultureInfo.InvariantCulture, "{0}_{1}", key, Thread.CurrentContext.ContextID);
		}
	}
}
