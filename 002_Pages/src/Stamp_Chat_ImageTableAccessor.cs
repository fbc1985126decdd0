/// <summary>
/// Accessor opening the stamp_chat_image table through its MsgPackTable base.
/// </summary>
public class Stamp_Chat_ImageTableAccessor : MsgPackTable.Stamp_Chat_ImageTableAccessorBase
{
	public Stamp_Chat_ImageTableAccessor()
		: base("stamp_chat_image", false)
	{
	}
}
