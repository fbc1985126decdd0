using MsgPackTable;

public class NpcTableAccessor : NpcTableAccessorBase
{
	/// <summary>
	/// Loads the "npc" table, not from Resources.
	/// </summary>
	public NpcTableAccessor()
		: base("npc", false)
	{
	}
}
