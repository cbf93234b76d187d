using System.Collections.Generic;
using System.IO;

namespace Jalterex.Json
{
	/// <summary>
	/// Pairs are written in the dictionary's enumeration order, with no ordering by name.
	/// </summary>
	public sealed class JsonObject : JsonValue
	{
		private Dictionary<JsonString, JsonValue> _paireDict = new Dictionary<JsonString, JsonValue>();

		public void Add(string name, JsonValue value)
		{
			_paireDict.Add(new JsonString(name), value);
		}

		public void Add(string name, string value)
		{
			Add(name, new JsonString(value));
		}

		public void Add(string name, int value)
		{
			Add(name, new JsonNumber(value));
		}

		public void Add(string name, double value)
		{
			Add(name, new JsonNumber(value));
		}

		public void Add(string name, bool value)
		{
			Add(name, new JsonBoolean(value));
		}

		public override void Save(TextWriter writer)
		{
			bool isFirst = true;
			// A comma goes before every pair except the first, so an empty object writes "{}".
			writer.Write("{");
			foreach( KeyValuePair<JsonString, JsonValue> pair in _paireDict )
			{
				if ( !isFirst )
					writer.Write(",");
				pair.Key.Save(writer);
				writer.Write(":");
				pair.Value.Save(writer);
				isFirst = false;
			}
			writer.Write("}");
		}
	}
}
