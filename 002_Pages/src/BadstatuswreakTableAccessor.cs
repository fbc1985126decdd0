using MsgPackTable;

public class BadstatuswreakTableAccessor : BadstatuswreakTableAccessorBase
{
	/// <summary>
	/// Loads the "badstatuswreak" table, not from Resources.
	/// </summary>
	public BadstatuswreakTableAccessor()
		: base("badstatuswreak", false)
	{
	}
}
