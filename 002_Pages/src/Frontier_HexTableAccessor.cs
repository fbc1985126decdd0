using MsgPackTable;

public class Frontier_HexTableAccessor : Frontier_HexTableAccessorBase
{
	/// <summary>
	/// Loads the "frontier_hex" table, not from Resources.
	/// </summary>
	public Frontier_HexTableAccessor()
		: base("frontier_hex", false)
	{
	}
}
