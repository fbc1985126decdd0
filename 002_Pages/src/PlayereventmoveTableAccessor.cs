using MsgPackTable;

public class PlayereventmoveTableAccessor : PlayereventmoveTableAccessorBase
{
	public static PlayereventmoveTableAccessor Instance { get { return Singleton<PlayereventmoveTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "playereventmove" table, not from Resources.
	/// </summary>
	public PlayereventmoveTableAccessor()
		: base("playereventmove", false)
	{
	}
}
