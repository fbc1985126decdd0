using MsgPackTable;

public class Frontier_HexTableAccessor : Frontier_HexTableAccessorBase
{
	/// <summary>
	/// Table name comes from the caller (one table per map, "<mapId>_hex").
	/// </summary>
	public Frontier_HexTableAccessor(string name)
		: base(name, false)
	{
	}

	public enum HexType
	{
		Normal,
		Enemy,
		Boss,
		Rare,
		Scenario,
		Bonus,
		Heal,
		MiniGame,
		Endless,
		PowUpEne,
		PowUpAct,
		PowUpRwd,
		PowDwnEne,
		PowDwnAct,
		PowDwnRwd,
	}

	public enum TermType
	{
		None,
		Start,
		End,
	}
}
