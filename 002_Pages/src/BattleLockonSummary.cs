/*
 * Pairs a lock-on owner's info with a target info list, plus fields for the HP-ratio and
 * squared-distance bounds.
 */
using System.Collections.Generic;

public struct BattleLockonSummary
{
	public BattleLockonOwnerInfo ownerInfo;

	/// <summary>
	/// The list is a reference, so a copy of this struct shares the same list instead of getting
	/// its own.
	/// </summary>
	public List<BattleLockonTargetInfo> targetInfoList;

	public float hpRatioMax;

	public float hpRatioMin;

	public float sqrDistanceMin;

	public float sqrDistanceMax;
}
