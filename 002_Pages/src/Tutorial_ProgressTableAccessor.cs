/// <summary>
/// Accessor over the tutorial_progress table, with a shared instance available through Singleton.
/// </summary>
public class Tutorial_ProgressTableAccessor : MsgPackTable.Tutorial_ProgressTableAccessorBase
{
	public static Tutorial_ProgressTableAccessor Instance { get { return Singleton<Tutorial_ProgressTableAccessor>.Instance; } }
	public Tutorial_ProgressTableAccessor()
		: base("tutorial_progress", false)
	{
	}
}
