/// <summary>
/// Experience a character needs at each level, for rarities 1 to 4.
/// </summary>
public sealed class Chara_ExpTableAccessor : RarityLevelTableAccessorBase
{
	/// <summary>
	/// Shared instance taken from Singleton.
	/// </summary>
	public static Chara_ExpTableAccessor Instance { get { return Singleton<Chara_ExpTableAccessor>.Instance; } }

	/// <summary>
	/// Opens the four per-rarity tables and passes their getExp delegates to setup in rarity order
	/// 1 to 4. The same tables go in as disposables, in the same order.
	/// </summary>
	public Chara_ExpTableAccessor()
	{
		var tbl1 = new MsgPackTable.Chara_Exp_Rarity_1TableAccessorBase("chara_exp_rarity_1", false);
		var tbl2 = new MsgPackTable.Chara_Exp_Rarity_2TableAccessorBase("chara_exp_rarity_2", false);
		var tbl3 = new MsgPackTable.Chara_Exp_Rarity_3TableAccessorBase("chara_exp_rarity_3", false);
		var tbl4 = new MsgPackTable.Chara_Exp_Rarity_4TableAccessorBase("chara_exp_rarity_4", false);
		setup(new System.Func<string, int>[] { tbl1.getExp, tbl2.getExp, tbl3.getExp, tbl4.getExp },
			new System.IDisposable[] { tbl1, tbl2, tbl3, tbl4 });
	}

	/// <summary>
	/// Forwards rarity and level to the base class's get unchanged.
	/// </summary>
	public int getExp(int rarity, int level)
	{
		return get(rarity, level);
	}
}
