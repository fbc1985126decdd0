using MsgPackTable;

public class Gacha_Exchange_PrizeTableAccessor : Gacha_Exchange_PrizeTableAccessorBase
{
	/// <summary>
	/// Loads the "gacha_exchange_prize" table, not from Resources.
	/// </summary>
	public Gacha_Exchange_PrizeTableAccessor()
		: base("gacha_exchange_prize", false)
	{
	}
}
