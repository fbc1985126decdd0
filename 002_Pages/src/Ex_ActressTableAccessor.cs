using MsgPackTable;

public class Ex_ActressTableAccessor : Ex_ActressTableAccessorBase
{
	public static Ex_ActressTableAccessor Instance { get { return Singleton<Ex_ActressTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "ex_actress" table, not from Resources.
	/// </summary>
	public Ex_ActressTableAccessor()
		: base("ex_actress", false)
	{
	}
}
