using System;

/// <summary>
/// A value a level for rarities 1 to 4, one table a rarity with the level numbers as row keys, held
/// [rarity-1][level-1] as Weapon_CostTableAccessor holds its costs. The max level itself gives 0.
/// </summary>
public abstract class RarityLevelTableAccessorBase
{
	private int[][] cache_;

	/// <summary>
	/// Reads levels 1 to max-1 of each rarity's table; the tables are disposed afterwards.
	/// </summary>
	protected void setup(Func<string, int>[] getValueByID, IDisposable[] tables)
	{
		cache_ = new int[getValueByID.Length][];
		for (var i = 0; i < cache_.Length; i++)
		{
			cache_[i] = new int[Singleton<DefinesTableAccessor>.Instance.charaArmaMaxLevel - 1];
			for (var j = 0; j < cache_[i].Length; j++)
			{
				cache_[i][j] = getValueByID[i]((j + 1).ToString());
			}
		}
		foreach (var t in tables)
		{
			t.Dispose();
		}
	}

	protected int get(int rarity, int level)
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
