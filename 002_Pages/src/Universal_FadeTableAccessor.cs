/// <summary>
/// Accessor over the universal_fade table, also reachable as a shared Singleton instance.
/// </summary>
public class Universal_FadeTableAccessor : MsgPackTable.Universal_FadeTableAccessorBase
{
	public static Universal_FadeTableAccessor Instance { get { return Singleton<Universal_FadeTableAccessor>.Instance; } }
	public Universal_FadeTableAccessor()
		: base("universal_fade", false)
	{
	}
}
