/// <summary>
/// Accessor opening the tips table through its MsgPackTable base.
/// </summary>
public class TipsTableAccessor : MsgPackTable.TipsTableAccessorBase
{
	public TipsTableAccessor()
		: base("tips", false)
	{
	}
}
