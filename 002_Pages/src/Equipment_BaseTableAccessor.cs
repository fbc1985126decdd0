using MsgPackTable;

public class Equipment_BaseTableAccessor : Equipment_BaseTableAccessorBase
{
	/// <summary>
	/// Loads the "equipment_base" table, not from Resources.
	/// </summary>
	public Equipment_BaseTableAccessor()
		: base("equipment_base", false)
	{
	}
}
