using System.Data;

namespace Jalterex.ModuleConfiguration.AT1000
{
	/// <summary>
	/// The AT1000 profile set: a "Parameters" table whose first row carries the set's "Version".
	/// </summary>
	[Version(1, 0)]
	public class ProfileSet : DataSet, IProfileSet
	{
		public ProfileSet()
			: base("ProfileSet")
		{
			Tables.Add("Parameters").Columns.Add("Version", typeof(string));
		}
	}
}
