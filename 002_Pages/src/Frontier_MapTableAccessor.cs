using MsgPackTable;

public class Frontier_MapTableAccessor : Frontier_MapTableAccessorBase
{
	/// <summary>
	/// Loads the "frontier_map" table, not from Resources.
	/// </summary>
	public Frontier_MapTableAccessor()
		: base("frontier_map", false)
	{
	}
}
