/*
 * Writes a boolean as a JSON literal: .NET gives "True" or "False", ToJsonString lowercases that
 * to "true" or "false", and Save sends it to the writer.
 */
using System.IO;

namespace Jalterex.Json
{
    internal sealed class JsonBoolean : JsonValue
    {
        private bool _value;

        public JsonBoolean(bool value)
        {
            _value = value;
        }

        public override void Save(TextWriter writer)
        {
            writer.Write(ToJsonString(_value));
        }

        public static string ToJsonString(bool value)
        {
            return value.ToString().ToLowerInvariant();
        }
    }
}
