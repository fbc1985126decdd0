using MsgPackTable;

public class Frontier_Accum_Bonus_Pattern_DetailTableAccessor : Frontier_Accum_Bonus_Pattern_DetailTableAccessorBase
{
	/// <summary>
	/// Loads the "frontier_accum_bonus_pattern_detail" table, not from Resources.
	/// </summary>
	public Frontier_Accum_Bonus_Pattern_DetailTableAccessor()
		: base("frontier_accum_bonus_pattern_detail", false)
	{
	}
}
