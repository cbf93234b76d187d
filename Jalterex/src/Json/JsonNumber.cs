using System.Globalization;
using System.IO;

namespace Jalterex.Json
{
	/// <summary>
	/// A number, written in the invariant culture so the decimal separator is always a point.
	/// </summary>
	internal sealed class JsonNumber : JsonValue
	{
		private string _text;

		public JsonNumber(int value)
		{
			_text = value.ToString(CultureInfo.InvariantCulture);
		}

		public JsonNumber(double value)
		{
			_text = value.ToString("R", CultureInfo.InvariantCulture);
		}

		public override void Save(TextWriter writer)
		{
			writer.Write(_text);
		}
	}
}
