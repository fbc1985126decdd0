/// <summary>
/// Accessor opening the unlock_item table through its MsgPackTable base.
/// </summary>
public class Unlock_ItemTableAccessor : MsgPackTable.Unlock_ItemTableAccessorBase
{
	public Unlock_ItemTableAccessor()
		: base("unlock_item", false)
	{
	}
}
