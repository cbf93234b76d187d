/*
 * A DbException subtype for this library's data-access errors; each constructor only forwards its
 * arguments to the matching DbException constructor, including the serialization one that the
 * Serializable mark needs.
 */
using System;
using System.Runtime.Serialization;
using System.Data.Common;

namespace Jalterex.CoreDbObject
{
	[Serializable]
	public class DbaLayerException : DbException
	{
		public DbaLayerException()
			: base()
		{
		}
		public DbaLayerException(string message)
			: base(message)
		{
		}
		public DbaLayerException(string message, Exception innerException)
			: base(message, innerException)
		{
		}
		public DbaLayerException(string message, int errorCode)
			: base(message, errorCode)
		{
		}
		protected DbaLayerException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
