using MsgPackTable;

public class BadstatusresistTableAccessor : BadstatusresistTableAccessorBase
{
	/// <summary>
	/// Loads the "badstatusresist" table, not from Resources.
	/// </summary>
	public BadstatusresistTableAccessor()
		: base("badstatusresist", false)
	{
	}
}
