using MsgPackTable;

public class AttackeventeffectsetTableAccessor : AttackeventeffectsetTableAccessorBase
{
	/// <summary>
	/// Loads the "attackeventeffectset" table, not from Resources.
	/// </summary>
	public AttackeventeffectsetTableAccessor()
		: base("attackeventeffectset", false)
	{
	}
}
