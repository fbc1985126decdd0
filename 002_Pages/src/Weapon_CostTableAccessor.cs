/// <summary>
/// Holds costs for rarities 1 to 4, indexed [rarity-1][level-1].
/// </summary>
public sealed class Weapon_CostTableAccessor : RarityLevelTableAccessorBase
{
	public static Weapon_CostTableAccessor Instance { get { return Singleton<Weapon_CostTableAccessor>.Instance; } }

	public Weapon_CostTableAccessor()
	{
		var tbl1 = new MsgPackTable.Weapon_Cost_Rarity_1TableAccessorBase("weapon_cost_rarity_1", false);
		var tbl2 = new MsgPackTable.Weapon_Cost_Rarity_2TableAccessorBase("weapon_cost_rarity_2", false);
		var tbl3 = new MsgPackTable.Weapon_Cost_Rarity_3TableAccessorBase("weapon_cost_rarity_3", false);
		var tbl4 = new MsgPackTable.Weapon_Cost_Rarity_4TableAccessorBase("weapon_cost_rarity_4", false);

		var getCostByID = new System.Func<string,int>[]
		{
			(a) => tbl1.getCost(a),
			(a) => tbl2.getCost(a),
			(a) => tbl3.getCost(a),
			(a) => tbl4.getCost(a)
		};

		// Holds one entry per level from 1 to max-1, keyed by the level numbers as decimal strings
		// from "1"; reaching the maximum level costs nothing, and invalid input returns 1 after the stop.
		setup(getCostByID, new System.IDisposable[] { tbl1, tbl2, tbl3, tbl4 });
	}

	public int getCost(int rarity, int level)
	{
		return get(rarity, level);
	}
}
