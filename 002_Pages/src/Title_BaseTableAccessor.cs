/// <summary>
/// Accessor opening the title_base table through its MsgPackTable base.
/// </summary>
public class Title_BaseTableAccessor : MsgPackTable.Title_BaseTableAccessorBase
{
	public Title_BaseTableAccessor()
		: base("title_base", false)
	{
	}
}
