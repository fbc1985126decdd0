public partial class Weapon_BaseTableAccessor
{
	/// <summary>
	/// Weapon type column of the table, numbered 1 up within each category; 0 is no type.
	/// </summary>
	public enum Type : byte
	{
		NONE = 0,
	}
}
