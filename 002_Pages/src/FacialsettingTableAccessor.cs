using MsgPackTable;

public class FacialsettingTableAccessor : FacialsettingTableAccessorBase
{
	/// <summary>
	/// Loads the "facialsetting" table, not from Resources.
	/// </summary>
	public FacialsettingTableAccessor()
		: base("facialsetting", false)
	{
	}
}
