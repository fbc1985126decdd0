using MsgPackTable;

public class Accessory_BaseTableAccessor : Accessory_BaseTableAccessorBase
{
	/// <summary>
	/// Loads the "accessory_base" table, not from Resources.
	/// </summary>
	public Accessory_BaseTableAccessor()
		: base("accessory_base", false)
	{
	}
}
