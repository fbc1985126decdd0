using MsgPackTable;

public class MusicTableAccessor : MusicTableAccessorBase
{
	/// <summary>
	/// Loads the "music" table, not from Resources.
	/// </summary>
	public MusicTableAccessor()
		: base("music", false)
	{
	}
}
