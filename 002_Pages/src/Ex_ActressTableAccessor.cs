using MsgPackTable;

public class Ex_ActressTableAccessor : Ex_ActressTableAccessorBase
{
	/// <summary>
	/// Loads the "ex_actress" table, not from Resources.
	/// </summary>
	public Ex_ActressTableAccessor()
		: base("ex_actress", false)
	{
	}
}
