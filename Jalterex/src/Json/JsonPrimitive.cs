/*
 * Wraps one string, number or boolean in the matching JSON value type and forwards Save to it, so
 * the output matches that type's own writing.
 */
using System.IO;

namespace Jalterex.Json
{
	public sealed class JsonPrimitive : JsonValue
	{
		private JsonValue _wrappee;
		
		public JsonPrimitive(string value)
		{
			_wrappee = new JsonString(value);
		}

		public JsonPrimitive(int value)
		{
			_wrappee = new JsonNumber(value);
		}

		public JsonPrimitive(double value)
		{
			_wrappee = new JsonNumber(value);
		}

		public JsonPrimitive(bool value)
		{
			_wrappee = new JsonBoolean(value);
		}

		public override void Save(TextWriter writer)
		{
			_wrappee.Save(writer);
		}
	}
}
