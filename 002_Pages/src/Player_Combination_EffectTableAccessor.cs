using MsgPackTable;

public class Player_Combination_EffectTableAccessor : Player_Combination_EffectTableAccessorBase
{
	/// <summary>Who gets a combination's passive (the table's target range; numbers after None as callers list them).</summary>
	public enum TargetRange : byte
	{
		None = 0,
		ExcludeSupporter,
		Target,
	}

	/// <summary>
	/// The combination whose actresses are all in actressList (the one of most actresses; on a tie the
	/// first in the table); false and 0 when there is none.
	/// </summary>
	public bool getCombinationId(System.Collections.Generic.List<uint> actressList, out uint combinationId)
	{
		combinationId = 0;
		int most = 0;
		if (null == actressList) { return false; }
		foreach (string key in Keys) {
			uint hash = getHashFromKey(key);
			var ids = getActressIds(hash);
			if (null == ids || ids.Count <= most) { continue; }
			bool isAll = true;
			for (int i = 0; i < ids.Count && isAll; ++i) { isAll = actressList.Contains(ids[i]); }
			if (!isAll) { continue; }
			most = ids.Count;
			combinationId = hash;
		}
		return 0 != combinationId;
	}

	/// <summary>
	/// Loads the "player_combination_effect" table, not from Resources.
	/// </summary>
	public Player_Combination_EffectTableAccessor()
		: base("player_combination_effect", false)
	{
	}
}
