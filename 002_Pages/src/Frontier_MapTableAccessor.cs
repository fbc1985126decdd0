using MsgPackTable;

public class Frontier_MapTableAccessor : Frontier_MapTableAccessorBase
{
	public static Frontier_MapTableAccessor Instance { get { return Singleton<Frontier_MapTableAccessor>.Instance; } }
	/// <summary>
	/// Loads the "frontier_map" table, not from Resources.
	/// </summary>
	public Frontier_MapTableAccessor()
		: base("frontier_map", false)
	{
	}
}
