/// <summary>
/// Level-up costs of equipment for rarities 1 to 4.
/// </summary>
public sealed class Equipment_CostTableAccessor : RarityLevelTableAccessorBase
{
	/// <summary>
	/// Shared instance through Singleton; building it opens all four rarity tables.
	/// </summary>
	public static Equipment_CostTableAccessor Instance { get { return Singleton<Equipment_CostTableAccessor>.Instance; } }

	public Equipment_CostTableAccessor()
	{
		// The four tables are listed in the same order in both arrays, rarity 1 first.
		var tbl1 = new MsgPackTable.Equipment_Cost_Rarity_1TableAccessorBase("equipment_cost_rarity_1", false);
		var tbl2 = new MsgPackTable.Equipment_Cost_Rarity_2TableAccessorBase("equipment_cost_rarity_2", false);
		var tbl3 = new MsgPackTable.Equipment_Cost_Rarity_3TableAccessorBase("equipment_cost_rarity_3", false);
		var tbl4 = new MsgPackTable.Equipment_Cost_Rarity_4TableAccessorBase("equipment_cost_rarity_4", false);
		// The IDisposable array hands the tables to the base; this class never disposes them
		// itself.
		setup(new System.Func<string, int>[] { tbl1.getCost, tbl2.getCost, tbl3.getCost, tbl4.getCost },
			new System.IDisposable[] { tbl1, tbl2, tbl3, tbl4 });
	}

	/// <summary>
	/// Forwards straight to the base get with rarity and level unchanged.
	/// </summary>
	public int getCost(int rarity, int level)
	{
		return get(rarity, level);
	}
}
