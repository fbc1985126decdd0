/*
 * Loads the "frontier_buff_category" table by that fixed name, not from Resources.
 */
using MsgPackTable;

public class Frontier_Buff_CategoryTableAccessor : Frontier_Buff_CategoryTableAccessorBase
{
	public Frontier_Buff_CategoryTableAccessor()
		: base("frontier_buff_category", false)
	{
	}
}
