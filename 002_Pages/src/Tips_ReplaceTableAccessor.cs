/// <summary>
/// Accessor opening the tips_replace table through its MsgPackTable base.
/// </summary>
public class Tips_ReplaceTableAccessor : MsgPackTable.Tips_ReplaceTableAccessorBase
{
	public Tips_ReplaceTableAccessor()
		: base("tips_replace", false)
	{
	}
}
