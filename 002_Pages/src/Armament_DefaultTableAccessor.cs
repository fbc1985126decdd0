using MsgPackTable;

public class Armament_DefaultTableAccessor : Armament_DefaultTableAccessorBase
{
	/// <summary>
	/// Loads the "armament_default" table, not from Resources.
	/// </summary>
	public Armament_DefaultTableAccessor()
		: base("armament_default", false)
	{
	}
}
