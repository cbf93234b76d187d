/*
 * An ordered JSON array of JsonValue items. The Add overloads wrap strings, numbers and booleans
 * in their JsonValue types, and Save writes the items in insertion order by calling each item's
 * own Save.
 */
using System.Collections.Generic;
using System.IO;

namespace Jalterex.Json
{
    public sealed class JsonArray : JsonValue // http://www.json.org/
    {
        private List<JsonValue> _list = new List<JsonValue>();

        public void Add(JsonValue value)
        {
            _list.Add(value);
        }

        public void Add(string value)
        {
            Add(new JsonString(value));
        }

        public void Add(int value)
        {
            Add(new JsonNumber(value));
        }

        public void Add(double value)
        {
            Add(new JsonNumber(value));
        }

        public void Add(bool value)
        {
            Add(new JsonBoolean(value));
        }

        #region Override

        public override void Save(TextWriter writer)
        {
            writer.Write("[");
            for (int i = 0; i < _list.Count; ++i)
            {
                // A comma goes before every item but the first, so three items give [a,b,c] and an
                // empty array gives [].
                if (i > 0) writer.Write(",");
                _list[i].Save(writer);
            }
            writer.Write("]");
        }

        #endregion
    }
}
