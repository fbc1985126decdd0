/*
 * Value struct holding a lock-on owner's unit type, position, limit, second attribute, interest
 * and targetable setting.
 */
using UnityEngine;

public struct BattleLockonOwnerInfo
{
	public UnitManager.Type unitType;

	public Vector3 position;

	public float limit;

	public Common.Attribute.Second attribute2nd;

	public BattleLockonInterest interest;

	public UnitManager.Targetable targetable;
}
