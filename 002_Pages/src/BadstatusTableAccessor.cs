using MsgPackTable;

public class BadstatusTableAccessor : BadstatusTableAccessorBase
{
	/// <summary>
	/// Loads the "badstatus" table, not from Resources.
	/// </summary>
	public BadstatusTableAccessor()
		: base("badstatus", false)
	{
	}
}
