/// <summary>
/// Accessor over the tutorial_flag table, also reachable as a shared Singleton instance.
/// </summary>
public class Tutorial_FlagTableAccessor : MsgPackTable.Tutorial_FlagTableAccessorBase
{
	public static Tutorial_FlagTableAccessor Instance { get { return Singleton<Tutorial_FlagTableAccessor>.Instance; } }
	public Tutorial_FlagTableAccessor()
		: base("tutorial_flag", false)
	{
	}
}
