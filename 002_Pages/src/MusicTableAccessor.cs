using MsgPackTable;

public class MusicTableAccessor : MusicTableAccessorBase
{
	public static MusicTableAccessor Instance { get { return Singleton<MusicTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "music" table, not from Resources.
	/// </summary>
	public MusicTableAccessor()
		: base("music", false)
	{
	}
}
