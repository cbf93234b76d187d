using System.Collections.Generic;
using System.IO;

namespace Jalterex.Json
{
	internal sealed class JsonString : JsonValue
	{
		private string _value;

		public JsonString(string value)
		{
			_value = value;
		}

		public override void Save(TextWriter writer)
		{
			writer.Write(ToJsonString(_value));
		}

		public static string ToJsonString(string value)
		{
			// A null value throws here.
			char[] chars = value.ToCharArray();
			List<string> escaped = new List<string>();
			foreach (char c in chars)
			{
				// Backslash, quote and slash get a backslash before them, the listed control
				// characters get their short escapes, and the other control characters \u escapes.
				if (c == '\b') escaped.Add(@"\b");
				else if (c == '\t') escaped.Add(@"\t");
				else if (c == '\n') escaped.Add(@"\n");
				else if (c == '\f') escaped.Add(@"\f");
				else if (c == '\r') escaped.Add(@"\r");
				else if (c == '\"') escaped.Add(@"\" + c);
				else if (c == '/') escaped.Add(@"\" + c);
				else if (c == '\\') escaped.Add(@"\" + c);
				else if (c > 0x1F) escaped.Add(c.ToString());
				else escaped.Add(@"\u" + ((int)c).ToString("x4"));
			}

			return "\"" + string.Join("", escaped.ToArray()) + "\"";
		}
	}
}
