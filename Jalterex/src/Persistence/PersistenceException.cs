/*
 * The exception type for persistence errors. Its constructors only pass their arguments to
 * BaseException.
 */
using System;
using System.Runtime.Serialization;


namespace Jalterex.Persistence
{
	[Serializable]
	public class PersistenceException : BaseException
	{
		#region Constructors

		public PersistenceException() : base() {}

		public PersistenceException(string message) : base(message) {}

		public PersistenceException(string message, Exception innerException) : base(message, innerException) {}

		/// <summary>
		/// Needed so that the [Serializable] exception can be rebuilt when it is deserialized.
		/// </summary>
		protected PersistenceException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		#endregion
	}
}
