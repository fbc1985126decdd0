/// <summary>
/// Accessor opening the universal_tips table through its MsgPackTable base.
/// </summary>
public class Universal_TipsTableAccessor : MsgPackTable.Universal_TipsTableAccessorBase
{
	public Universal_TipsTableAccessor()
		: base("universal_tips", false)
	{
	}
}
