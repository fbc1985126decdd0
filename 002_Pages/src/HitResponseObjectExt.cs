/*
 * Reads enemy link type and hit priority from the enemy parameters behind a hit object; an object
 * that is not a UnitBase, or has no EnemyBase, gives None or 0.
 */
using RTC;
using UnityEngine;

public static class HitResponseObjectExt
{
	public static EnemyLinkType getLinkType(this CollisionManager.HitResponseObject self)
	{
		var u = self as UnitBase;
		if(u == null)
		{
			return EnemyLinkType.None;
		}
		var ebase = u.EnemyBase;
		if(ebase == null)
		{
			return EnemyLinkType.None;
		}
		return ebase.enemyParams.link;
	}

	public static byte getHitPriority(this CollisionManager.HitResponseObject self)
	{
		var u = self as UnitBase;
		if (u == null)
		{
			return 0;
		}
		var ebase = u.EnemyBase;
		if (ebase == null)
		{
			return 0;
		}
		return ebase.enemyParams.hitPriority;
	}

	/// <summary>
	/// True for every object except a BulletRadar.
	/// </summary>
	public static bool isFeedbackBullet(this CollisionManager.HitResponseObject self)
	{
		return !(self is BulletRadar);
	}
}
