namespace Pos.Settings
{
	/// <summary>
	/// A setting that has a name: its IIdName.Name.
	/// </summary>
	public interface INamedSetting : IIdName
	{
	}
}
