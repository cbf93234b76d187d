namespace Jalterex.ModuleConfiguration.AT1000
{
	/// <summary>
	/// Marks a DataSet that holds an AT1000 profile set; <see cref="ProfileSetLoader"/> finds the
	/// one carrying a <see cref="VersionAttribute"/>.
	/// </summary>
	public interface IProfileSet
	{
	}
}
