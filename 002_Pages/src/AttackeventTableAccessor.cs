using MsgPackTable;

public class AttackeventTableAccessor : AttackeventTableAccessorBase
{
	/// <summary>
	/// Loads the "attackevent" table, not from Resources.
	/// </summary>
	public AttackeventTableAccessor()
		: base("attackevent", false)
	{
	}
}
