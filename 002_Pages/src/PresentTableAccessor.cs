using MsgPackTable;

public class PresentTableAccessor : PresentTableAccessorBase
{
	public static PresentTableAccessor Instance { get { return Singleton<PresentTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "present" table, not from Resources.
	/// </summary>
	public PresentTableAccessor()
		: base("present", false)
	{
	}
}
