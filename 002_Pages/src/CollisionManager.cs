using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Collects the hits bullets report during a frame and resolves them once a frame (Battle calls
/// update): higher hit priority first, each pair once, through the bullet's hit log.
/// </summary>
public sealed class CollisionManager : MonoBehaviour
{
	/// <summary>Something a bullet can hit: a unit, a radar, a setoff zone.</summary>
	public interface HitResponseObject
	{
		/// <summary>Takes the hit; true when the bullet counts it as striking.</summary>
		bool hit(BulletBase bullet, AdditionalInfo additionalInfo);
		/// <summary>Objects of one group share a hit log for linked damage.</summary>
		int getHitGroupId();
	}

	/// <summary>Where and how hard a hit lands, filled in on the way to the damage.</summary>
	public sealed class AdditionalInfo
	{
		public HitResponseObject hrObj;
		public Vector3 hitPosition;
		/// <summary>Damage factor of the n-th member of a linked group hit by one bullet.</summary>
		public float linkDamageRatio = 1.0f;
		/// <summary>Damage dealt against the most the bullet could deal, for the hit sound.</summary>
		public float expectedDamageRatio;

		public AdditionalInfo(HitResponseObject hrObj, Vector3 hitPosition)
		{
			this.hrObj = hrObj;
			this.hitPosition = hitPosition;
		}
	}

	private struct HitCheck
	{
		public BulletBase bullet;
		public HitResponseObject hrObj;
		public AdditionalInfo info;
		public int order;
	}

	public static CollisionManager Instance { get; private set; }

	private readonly List<HitCheck> hitChecks_ = new List<HitCheck>();

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this) {
			Instance = null;
		}
	}

	/// <summary>Queues a bullet touching an object, once a pair a frame.</summary>
	public void addHitCheckTargetIfNeeded(BulletBase bullet, HitResponseObject hrObj, AdditionalInfo info)
	{
		if (null == bullet || null == hrObj) {
			return;
		}
		for (int i = 0; i < hitChecks_.Count; ++i) {
			if (hitChecks_[i].bullet == bullet && hitChecks_[i].hrObj == hrObj) {
				return;
			}
		}
		hitChecks_.Add(new HitCheck { bullet = bullet, hrObj = hrObj, info = info, order = hitChecks_.Count });
	}

	public void update()
	{
		if (0 == hitChecks_.Count) {
			return;
		}
		var checks = hitChecks_.ToArray();
		hitChecks_.Clear();
		// Higher priority first; equal priorities keep the order they came in.
		System.Array.Sort(checks, (a, b) => {
			int p = b.hrObj.getHitPriority().CompareTo(a.hrObj.getHitPriority());
			return 0 != p ? p : a.order.CompareTo(b.order);
		});
		float time = Time.time;
		foreach (var check in checks) {
			if (null == check.bullet || !check.bullet.isActiveAndEnabled) {
				continue;
			}
			BulletBase.HitLog hitLog;
			if (!check.bullet.checkHitLog(check.hrObj, time, out hitLog)) {
				continue;
			}
			check.info.linkDamageRatio = hitLog.linkDamageRatio;
			if (check.hrObj.hit(check.bullet, check.info) && check.hrObj.isFeedbackBullet()) {
				check.bullet.onHitCallbackFromCollisionManager();
			}
		}
	}
}
