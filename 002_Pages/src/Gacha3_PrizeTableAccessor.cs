using MsgPackTable;

public class Gacha3_PrizeTableAccessor : Gacha3_PrizeTableAccessorBase
{
	/// <summary>
	/// Table name comes from the caller (one table per gacha group).
	/// </summary>
	public Gacha3_PrizeTableAccessor(string name)
		: base(name, false)
	{
	}
}
