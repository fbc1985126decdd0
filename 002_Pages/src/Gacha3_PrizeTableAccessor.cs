using MsgPackTable;

public class Gacha3_PrizeTableAccessor : Gacha3_PrizeTableAccessorBase
{
	/// <summary>
	/// Loads the "gacha3_prize" table, not from Resources.
	/// </summary>
	public Gacha3_PrizeTableAccessor()
		: base("gacha3_prize", false)
	{
	}
}
