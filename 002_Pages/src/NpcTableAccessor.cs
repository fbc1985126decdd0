using MsgPackTable;

public class NpcTableAccessor : NpcTableAccessorBase
{
	public static NpcTableAccessor Instance { get { return Singleton<NpcTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "npc" table, not from Resources.
	/// </summary>
	public NpcTableAccessor()
		: base("npc", false)
	{
	}
}
