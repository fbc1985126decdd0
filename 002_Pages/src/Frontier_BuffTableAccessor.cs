using MsgPackTable;

public class Frontier_BuffTableAccessor : Frontier_BuffTableAccessorBase
{
	/// <summary>
	/// Loads the "frontier_buff" table, not from Resources.
	/// </summary>
	public Frontier_BuffTableAccessor()
		: base("frontier_buff", false)
	{
	}
}
