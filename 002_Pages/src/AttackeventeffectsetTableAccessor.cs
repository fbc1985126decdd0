using MsgPackTable;

public class AttackeventeffectsetTableAccessor : AttackeventeffectsetTableAccessorBase
{
	public static AttackeventeffectsetTableAccessor Instance { get { return Singleton<AttackeventeffectsetTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "attackeventeffectset" table, not from Resources.
	/// </summary>
	public AttackeventeffectsetTableAccessor()
		: base("attackeventeffectset", false)
	{
	}
}
