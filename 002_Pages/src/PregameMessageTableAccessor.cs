/// <summary>
/// Texts of the title and login screens, read before any download: "pregame_message" from
/// Resources.
/// </summary>
public class PregameMessageTableAccessor : MsgPackTable.AccessorBase
{
	public static PregameMessageTableAccessor Instance { get { return Singleton<PregameMessageTableAccessor>.Instance; } }

	public PregameMessageTableAccessor()
		: base("pregame_message", true)
	{
	}

	public string getMessage(string id)
	{
		return getJp(id);
	}
}
