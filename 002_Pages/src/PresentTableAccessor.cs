using MsgPackTable;

public class PresentTableAccessor : PresentTableAccessorBase
{
	/// <summary>
	/// Loads the "present" table, not from Resources.
	/// </summary>
	public PresentTableAccessor()
		: base("present", false)
	{
	}
}
