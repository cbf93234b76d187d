/*
 * Builds a JSON object from name/value pairs and writes it as text. Each Add overload wraps its
 * primitive in the matching JsonValue before storing it.
 */
using System.Collections.Generic;
using System.IO;

namespace Jalterex.Json
{
	public sealed class JsonObject : JsonValue
	{
		/// <summary>
		/// Keyed by name, so a name added twice throws.
		/// </summary>
		private Dictionary<string, JsonValue> _paireDict = new Dictionary<string, JsonValue>();

		public void Add(string name, JsonValue value)
		{
			_paireDict.Add(name, value);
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
			writer.Write("{");
			// Pairs are written in the dictionary's enumeration order, which Dictionary does not
			// promise. A comma goes before every pair but the first, giving text such as
			// {"a":1,"b":true}.
			foreach( KeyValuePair<string, JsonValue> pair in _paireDict )
			{
				if ( !isFirst )
					writer.Write(",");
				// Keys are escaped the same way as string values.
				new JsonString(pair.Key).Save(writer);
				writer.Write(":");
				pair.Value.Save(writer);
				isFirst = false;
			}
			writer.Write("}");
		}
	}
}
