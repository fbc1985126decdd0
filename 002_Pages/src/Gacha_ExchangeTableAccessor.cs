using MsgPackTable;

public class Gacha_ExchangeTableAccessor : Gacha_ExchangeTableAccessorBase
{
	/// <summary>
	/// Loads the "gacha_exchange" table, not from Resources.
	/// </summary>
	public Gacha_ExchangeTableAccessor()
		: base("gacha_exchange", false)
	{
	}
}
