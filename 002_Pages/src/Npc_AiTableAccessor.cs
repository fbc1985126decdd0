using MsgPackTable;

public class Npc_AiTableAccessor : Npc_AiTableAccessorBase
{
	/// <summary>
	/// Loads the "npc_ai" table, not from Resources.
	/// </summary>
	public Npc_AiTableAccessor()
		: base("npc_ai", false)
	{
	}
}
