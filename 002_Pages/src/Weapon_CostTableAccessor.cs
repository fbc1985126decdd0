/// <summary>
/// Caches weapon costs for rarities 1 to 4 and answers getCost(rarity, level). The constructor
/// opens the four rarity tables and reads the cost for string keys "1" up to charaArmaMaxLevel - 1,
/// taking the maximum from the DefinesTableAccessor singleton. It stores each cost in cache_[rarity
/// - 1][level - 1] and then disposes the tables. getCost returns 0 at exactly charaArmaMaxLevel.
/// For a level outside 1 to that maximum, or a rarity outside 1 to 4, it calls Error.stop and then
/// returns 1. Example: with a maximum of 50, each row holds 49 costs and getCost(2, 50) returns 0.
/// </summary>
public sealed class Weapon_CostTableAccessor
{
	public static Weapon_CostTableAccessor Instance { get { return Singleton<Weapon_CostTableAccessor>.Instance; } }
	private int[][] cache_;

	public Weapon_CostTableAccessor()
	{
		cache_ = new int[4][];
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

		for (var i = 0; i < cache_.Length; i++)
		{
			cache_[i] = new int[Singleton<DefinesTableAccessor>.Instance.charaArmaMaxLevel - 1];
			for (var j = 0; j < cache_[i].Length; j++)
			{
				cache_[i][j] = getCostByID[i]((j + 1).ToString());
			}
		}

		tbl1.Dispose();
		tbl2.Dispose();
		tbl3.Dispose();
		tbl4.Dispose();
	}

	public int getCost(int rarity, int level)
	{
		if (level <= 0 || Singleton<DefinesTableAccessor>.Instance.charaArmaMaxLevel < level)
		{
			global::Diagnostics.Error.stop("invalid level:" + level);
			return 1;
		}

		if (rarity <= 0 || cache_.Length < rarity)
		{
			global::Diagnostics.Error.stop("invalid rarity:" + rarity);
			return 1;
		}

		if (level == Singleton<DefinesTableAccessor>.Instance.charaArmaMaxLevel)
		{
			return 0;
		}

		return cache_[rarity - 1][level - 1];
	}
}
