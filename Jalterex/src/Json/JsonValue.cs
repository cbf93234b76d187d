using System.IO;

namespace Jalterex.Json
{
	/// <summary>
	/// A JSON value that writes itself as compact JSON text.
	/// </summary>
	public abstract class JsonValue
	{
		public abstract void Save(TextWriter writer);
	}
}
