using MsgPackTable;

public class Equipment_BaseTableAccessor : Equipment_BaseTableAccessorBase
{
	public static Equipment_BaseTableAccessor Instance { get { return Singleton<Equipment_BaseTableAccessor>.Instance; } }
	public static Equipment_BaseTableAccessor InstanceOrNull { get { return Singleton<Equipment_BaseTableAccessor>.InstanceOrNull; } }
	public static void create() { Singleton<Equipment_BaseTableAccessor>.create(); }
	/// <summary>
	/// Loads the "equipment_base" table, not from Resources.
	/// </summary>
	public Equipment_BaseTableAccessor()
		: base("equipment_base", false)
	{
	}
}
