using MsgPackTable;

public class ActressTableAccessor : ActressTableAccessorBase
{
	/// <summary>
	/// Loads the "actress" table, not from Resources.
	/// </summary>
	public ActressTableAccessor()
		: base("actress", false)
	{
	}
}
