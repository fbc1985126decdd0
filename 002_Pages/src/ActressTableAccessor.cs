using MsgPackTable;

public class ActressTableAccessor : ActressTableAccessorBase
{
	public static ActressTableAccessor Instance { get { return Singleton<ActressTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "actress" table, not from Resources.
	/// </summary>
	public ActressTableAccessor()
		: base("actress", false)
	{
	}
}
