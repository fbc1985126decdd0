/// <summary>
/// Accessor over the tutorial_tips table, also reachable as a shared Singleton instance.
/// </summary>
public class Tutorial_TipsTableAccessor : MsgPackTable.Tutorial_TipsTableAccessorBase
{
	public static Tutorial_TipsTableAccessor Instance { get { return Singleton<Tutorial_TipsTableAccessor>.Instance; } }
	public Tutorial_TipsTableAccessor()
		: base("tutorial_tips", false)
	{
	}
}
