using MsgPackTable;

public class Costume_BaseTableAccessor : Costume_BaseTableAccessorBase
{
	/// <summary>
	/// Loads the "costume_base" table, not from Resources.
	/// </summary>
	public Costume_BaseTableAccessor()
		: base("costume_base", false)
	{
	}
}
