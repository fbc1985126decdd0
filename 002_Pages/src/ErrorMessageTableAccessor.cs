using MsgPackTable;

/// <summary>
/// Error texts shown to the player, by error id, from "error_message".
/// </summary>
public class ErrorMessageTableAccessor : Error_MessageTableAccessorBase
{
	public ErrorMessageTableAccessor()
		: base("error_message", false)
	{
	}

	public string getMessage(string id)
	{
		return getJp(id);
	}
}
