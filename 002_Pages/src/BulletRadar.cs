/*
 * Records the bullets that the collision system reports inside a trigger sphere belonging to a
 * unit. BulletRadarManager creates, positions and pools these radars. hit appends each reported
 * bullet, and the manager empties the list in its LateUpdate, so InsideBullets holds only what was
 * reported since the last clear.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// バレットレーダ
/// レーダーの範囲内にバレットが侵入したかどうかを判定する
/// </summary>
public sealed class BulletRadar : MonoBehaviourEx, CollisionManager.HitResponseObject
{
	// 判定するバレットにセットされたownerUnitForDamageが必ず同一のものである前提

	public BulletRadarKey key; // レーダのキー(マネージャで生成時にセットされる)
	public UnitBase unitBase; // レーダを持つユニット
	/// <summary>
	/// Filled by hit and emptied every LateUpdate by the manager; the same bullet can appear more
	/// than once.
	/// </summary>
	private List<BulletBase> insideBullets_;

	public List<BulletBase> InsideBullets { get { return insideBullets_; } }

	//=========================================================================
	void Awake()
	{
		insideBullets_ = new List<BulletBase>();
	}


	//=========================================================================
	void OnDestroy()
	{
		clear();
		insideBullets_ = null;
	}


	//=========================================================================
	public void clear()
	{
		insideBullets_.Clear();

		unitBase = null;
	}


	//=========================================================================
	#region CollisionManager.HitResponseObject
	public bool hit( BulletBase bullet, CollisionManager.AdditionalInfo additionalInfo )
	{
		// 当たり判定
		insideBullets_.Add( bullet );

		return false; // 当てた奴にあたるかどうかは強制しない
	}


	//=========================================================================
	public UnitBase getOwnerUnit()
	{
		return unitBase;
	}


	//=========================================================================
	public int getHitGroupId()
	{
		// The component's own instance id puts every radar in a hit group of its own.
		return GetInstanceID();
	}


	//=========================================================================
	public bool isOwner()
	{
		// Neither an owner nor a link unit, whatever unit it follows.
		return false;
	}


	//=========================================================================
	public bool isLinkUnit()
	{
		return false;
	}
	#endregion
}
