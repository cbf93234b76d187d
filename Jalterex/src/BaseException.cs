/*
 * Gives the library a common exception base with the standard constructors, including the
 * serialization constructor that [Serializable] uses to rebuild an instance.
 */
using System;
using System.Runtime.Serialization;

namespace Jalterex
{
	/// <summary>
	/// Base of the library's own exceptions.
	/// </summary>
	[Serializable]
	public class BaseException : Exception
	{
		public BaseException() : base() {}

		public BaseException(string message) : base(message) {}

		public BaseException(string message, Exception innerException) : base(message, innerException) {}

		protected BaseException(SerializationInfo info, StreamingContext context) : base(info, context) {}
	}
}
