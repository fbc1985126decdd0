using MsgPackTable;

public class FrontierTableAccessor : FrontierTableAccessorBase
{
	/// <summary>
	/// Loads the "frontier" table, not from Resources.
	/// </summary>
	public FrontierTableAccessor()
		: base("frontier", false)
	{
	}
}
