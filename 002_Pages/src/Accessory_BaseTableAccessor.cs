using MsgPackTable;

public class Accessory_BaseTableAccessor : Accessory_BaseTableAccessorBase
{
	public static Accessory_BaseTableAccessor Instance { get { return Singleton<Accessory_BaseTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "accessory_base" table, not from Resources.
	/// </summary>
	public Accessory_BaseTableAccessor()
		: base("accessory_base", false)
	{
	}
}
