using MsgPackTable;

public class PlayereventmoveTableAccessor : PlayereventmoveTableAccessorBase
{
	/// <summary>
	/// Loads the "playereventmove" table, not from Resources.
	/// </summary>
	public PlayereventmoveTableAccessor()
		: base("playereventmove", false)
	{
	}
}
