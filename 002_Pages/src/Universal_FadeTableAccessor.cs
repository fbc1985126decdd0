/// <summary>
/// Loads the universal_fade table through the base class.
/// </summary>
public class Universal_FadeTableAccessor : MsgPackTable.Universal_FadeTableAccessorBase
{
	public Universal_FadeTableAccessor()
		: base("universal_fade", false)
	{
	}
}
