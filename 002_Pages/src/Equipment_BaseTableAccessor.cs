using MsgPackTable;

public class Equipment_BaseTableAccessor : Equipment_BaseTableAccessorBase
{
	/// <summary> Equipment slot, as the category column holds it. </summary>
	public enum Category
	{
		Arm = 0,
		Leg = 1,
	}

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
