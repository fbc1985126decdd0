using MsgPackTable;

public class Dynamic_AccessoryTableAccessor : Dynamic_AccessoryTableAccessorBase
{
	/// <summary>
	/// Loads the "dynamic_accessory" table, not from Resources.
	/// </summary>
	public Dynamic_AccessoryTableAccessor()
		: base("dynamic_accessory", false)
	{
	}
}
