/*
 * Builds an immutable-looking bag of bullet settings by reading one Bulletparameter row, then the
 * Ballisticsparameter row that row names, then optionally a Bulleteffectset row chosen by the
 * shooter's secondary attribute. getBulletParams is the only entry point, and the order of its
 * steps matters: the effect set runs last, so its ids and sounds replace those from the bullet
 * row. Missing rows leave the field defaults declared here in place.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 弾のパラメータ: Bulletparameter の行と, その ballisticsId が指す Ballisticsparameter の行,
/// 属性で差し替わる Bulleteffectset の行をまとめたもの.
/// </summary>
public sealed class BulletParams
{
	/// <summary>薬莢の種類 (shellEffectType).</summary>
	public enum CartridgeType : sbyte
	{
		NONE = 0,
	}

	/// <summary>イベント弾を出す方向 (eventDirType).</summary>
	public enum EventDirType : sbyte
	{
		Extend,
		Target90,
		Auto,
	}

	// Bulletparameter.
	public string bulletId = string.Empty;
	public uint hashBulletId;
	public sbyte usage;
	public sbyte groupId;
	public bool contactAttack;
	public string effectId = string.Empty;
	public string muzzleEffectId = string.Empty;
	public string endLifeTimeEffectId = string.Empty;
	public Vector3 effectScale = Vector3.one;
	public Vector3 muzzleEffectScale = Vector3.one;
	public Vector3 endLifeTimeEffectScale = Vector3.one;
	public float collisionRadius2;
	public float angle;
	public float damageRatio;
	public byte knockBackType;
	public float knockBackForce;
	public float blowOutTime;
	public float blowOutForce;
	public bool hitDelete;
	public float hitDelay;
	public int hitCountMax;
	public int hitLife;
	public string hitEffectId = string.Empty;
	public Vector3 hitEffectScale = Vector3.one;
	public List<uint> hitSeIds = new List<uint>();
	public List<float> hitStop = new List<float>();
	/// <summary>
	/// Unlike the other lists, this stays null unless a Bulleteffectset row is applied.
	/// </summary>
	public List<uint> muzzleSeIds;
	public int eventType;
	public EventDirType eventDirType;
	public string eventBulletId = string.Empty;
	public uint eventBulletSeId;
	public sbyte skillEventType;
	public List<uint> skillEventIds = new List<uint>();
	public float scaleEaseTime;
	public MathUtil.EaseType scaleEaseType;
	public Vector3 scaleEaseValue = Vector3.one;
	public Vector3 scaleEaseStartValue = Vector3.one;
	public Vector3 scaleEaseEndValue = Vector3.one;
	public float[] shakeParams = new float[0];
	public byte attribute1st;
	public byte attribute2nd;
	public string badStatusWreak = string.Empty;
	public ShotDefine.SetoffType setoffType_;
	/// <summary>
	/// Takes the first two entries of the table array; any entry that is missing becomes 0.
	/// </summary>
	public Vector2 setoffValues_ = Vector2.zero;
	public ShotDefine.SetoffDeleteType setoffDeleteType_;
	public CartridgeType cartridgeType = CartridgeType.NONE;
	public List<float> cartridgeParams = new List<float>();
	/// <summary>ダメージが 0 でも状態異常を蓄積する (テーブルに列が無く, 既定は偽).</summary>
	public bool hitForceBadStatusWreak;
	/// <summary>ヒットの反応 (揺れ, 表示) を出さない (テーブルに列が無く, 既定は偽).</summary>
	public bool hitSilent;

	// Ballisticsparameter.
	public BulletBase.Type typeId = BulletBase.Type.Simple;
	public float speed;
	public float accel;
	public float accelStart;
	public float speedMax;
	public float lifeTime;
	public float rangeMax;
	public float rangeMin;
	public float decayStartRatio;
	public float decayMaxRatio;
	public float decayBSTStartRatio;
	public float decayBSTEndRatio;
	public float decayBSTMaxRatio;
	public float correctRatio;
	public float correctAdd;
	public float correctMax;
	public float correctStart;
	public float correctTime;
	public float correctEndRange;
	/// <summary>テーブルに列が無いので 0 (弾は戦闘の既定値を使う).</summary>
	public float correctEndRangeStartTime;
	public float correctEndRangeStartDist;
	public float correctAngleMax;
	public float correctDistMax;
	public float correctDistDecay;
	public bool satelliteAttach;
	public string satelliteNode = string.Empty;
	public Vector3 satelliteOffset = Vector3.zero;
	public Vector3 satelliteAxis = Vector3.forward;
	public float satelliteRadius;
	public float satelliteAngleStart;

	/// <summary>主属性と副属性を 1 つの値にする (主 * 1000 + 副).</summary>
	public static int convAttribute(int attribute1st, int attribute2nd)
	{
		// Example: primary 2 and secondary 5 give 2005. The secondary attribute must stay below
		// 1000 or it spills into the primary.
		return attribute1st * 1000 + attribute2nd;
	}

	/// <summary>convAttribute の値から主属性を取り出す.</summary>
	public static int convAttribute1st(int attribute)
	{
		// Integer division, so 2005 gives 2.
		return attribute / 1000;
	}

	/// <summary>convAttribute の値から副属性を取り出す.</summary>
	public static int convAttribute2nd(int attribute)
	{
		// 2005 gives 5.
		return attribute % 1000;
	}

	/// <summary>
	/// 弾 ID と属性 (convAttribute) からパラメータを作る. 行が無ければ null.
	/// 撃ち手の属性が設定されていればそれを使い, 副属性があれば overrideEffectSet + 副属性の拡張子の Bulleteffectset 行で見た目を差し替える.
	/// </summary>
	public static BulletParams getBulletParams(string bulletId, int attribute)
	{
		// A null or empty id, or an id with no row, yields null rather than defaults.
		if (string.IsNullOrEmpty(bulletId)) { return null; }
		var table = Singleton<BulletparameterTableAccessor>.Instance;
		if (!table.containsKey(bulletId)) { return null; }

		var p = new BulletParams();
		p.bulletId = bulletId;
		// The hash is read first because angle and eventDirType below are looked up by hash, not
		// by key.
		p.hashBulletId = table.getHashFromKey(bulletId);
		p.usage = table.getUsage(bulletId);
		p.groupId = table.getGroupId(bulletId);
		// Table flags are numbers, and any non-zero value counts as true.
		p.contactAttack = 0 != table.getContactAttack(bulletId);
		p.effectId = table.getEffectId(bulletId);
		p.muzzleEffectId = table.getMuzzleEffectId(bulletId);
		p.endLifeTimeEffectId = table.getEndLifeTimeEffectId(bulletId);
		// toVector3 falls back to Vector3.one when the table gives fewer than three values.
		p.effectScale = toVector3(table.getEffectScale(bulletId), Vector3.one);
		p.muzzleEffectScale = toVector3(table.getMuzzleEffectScale(bulletId), Vector3.one);
		p.endLifeTimeEffectScale = toVector3(table.getEndLifeTimeEffectScale(bulletId), Vector3.one);
		p.collisionRadius2 = table.getCollisionRadius2(bulletId);
		p.angle = table.getAngle(p.hashBulletId);
		p.damageRatio = table.getDamageRatio(bulletId);
		p.knockBackType = table.getKnockBackType(bulletId);
		p.knockBackForce = table.getKnockBackForce(bulletId);
		p.blowOutTime = table.getBlowOutTime(bulletId);
		p.blowOutForce = table.getBlowOutForce(bulletId);
		p.hitDelete = 0 != table.getHitDelete(bulletId);
		p.hitDelay = table.getHitDelay(bulletId);
		// The table value is cast to int here.
		p.hitCountMax = (int)table.getHitCountMax(bulletId);
		p.hitLife = table.getHitLife(bulletId);
		p.hitEffectId = table.getHitEffectId(bulletId);
		p.hitEffectScale = toVector3(table.getHitEffectScale(bulletId), Vector3.one);
		p.hitSeIds = toList(table.getHitSeIds(bulletId));
		p.hitStop = toList(table.getHitStop(bulletId));
		p.eventType = table.getEventType(bulletId);
		p.eventDirType = (EventDirType)table.getEventDirType(p.hashBulletId);
		// A null event bullet id is stored as empty, so callers can test it with IsNullOrEmpty
		// without a null check.
		p.eventBulletId = table.getEventBulletId(bulletId) ?? string.Empty;
		p.eventBulletSeId = table.getEventBulletSeId(bulletId);
		p.skillEventType = table.getSkillEventType(bulletId);
		p.skillEventIds = toList(table.getSkillEventIds(bulletId));
		p.scaleEaseTime = table.getScaleEaseTime(bulletId);
		p.scaleEaseType = (MathUtil.EaseType)table.getScaleEaseType(bulletId);
		p.scaleEaseValue = toVector3(table.getScaleEaseValue(bulletId), Vector3.one);
		p.scaleEaseStartValue = toVector3(table.getScaleEaseStartValue(bulletId), Vector3.one);
		p.scaleEaseEndValue = toVector3(table.getScaleEaseEndValue(bulletId), Vector3.one);
		// Copied through a list to get an array; it is empty when the table has no values.
		p.shakeParams = toList(table.getShakeParams(bulletId)).ToArray();
		p.attribute1st = table.getAttribute1st(bulletId);
		p.attribute2nd = table.getAttribute2nd(bulletId);
		p.badStatusWreak = table.getBadStatusWreak(bulletId);
		p.setoffType_ = (ShotDefine.SetoffType)table.getSetoffType(bulletId);
		var setoff = table.getSetoffValues(bulletId);
		p.setoffValues_ = new Vector2(at(setoff, 0), at(setoff, 1));
		p.setoffDeleteType_ = (ShotDefine.SetoffDeleteType)table.getSetoffDeleteType(bulletId);
		p.cartridgeType = (CartridgeType)table.getShellEffectType(bulletId);
		p.cartridgeParams = toList(table.getShellEffectParams(bulletId));

		// Ballistics first and the effect set last: the effect set may replace effectId, hitSeIds,
		// badStatusWreak and the other visual or sound fields read above.
		p.setupBallistics(table.getBallisticsId(bulletId));
		p.setupEffectSet(table.getOverrideEffectSet(bulletId), attribute);
		return p;
	}

	private void setupBallistics(uint ballisticsId)
	{
		var table = Singleton<BallisticsparameterTableAccessor>.Instance;
		if (!table.containsKeyHash(ballisticsId)) { return; }
		// A missing ballistics row returns early, keeping typeId Simple, every number at 0,
		// satelliteOffset at zero and satelliteAxis forward.
		typeId = (BulletBase.Type)(int)table.getTypeId(ballisticsId);
		speed = table.getSpeed(ballisticsId);
		accel = table.getAccel(ballisticsId);
		accelStart = table.getAccelStart(ballisticsId);
		speedMax = table.getSpeedMax(ballisticsId);
		lifeTime = table.getLifeTime(ballisticsId);
		rangeMax = table.getRangeMax(ballisticsId);
		rangeMin = table.getRangeMin(ballisticsId);
		decayStartRatio = table.getDecayStartRatio(ballisticsId);
		decayMaxRatio = table.getDecayMaxRatio(ballisticsId);
		decayBSTStartRatio = table.getDecayBSTStartRatio(ballisticsId);
		decayBSTEndRatio = table.getDecayBSTEndRatio(ballisticsId);
		decayBSTMaxRatio = table.getDecayBSTMaxRatio(ballisticsId);
		correctRatio = table.getCorrectRatio(ballisticsId);
		correctAdd = table.getCorrectAdd(ballisticsId);
		correctMax = table.getCorrectMax(ballisticsId);
		correctStart = table.getCorrectStart(ballisticsId);
		correctTime = table.getCorrectTime(ballisticsId);
		correctEndRange = table.getCorrectEndRange(ballisticsId);
		correctEndRangeStartDist = table.getCorrectEndRangeStartDist(ballisticsId);
		correctAngleMax = table.getCorrectAngleMax(ballisticsId);
		correctDistMax = table.getCorrectDistMax(ballisticsId);
		correctDistDecay = table.getCorrectDistDecay(ballisticsId);
		satelliteAttach = table.getSatelliteAttach(ballisticsId);
		satelliteNode = table.getSatelliteNode(ballisticsId);
		// The offset falls back to zero and the axis to forward when fewer than three values are
		// given.
		satelliteOffset = toVector3(table.getSatelliteOffset(ballisticsId), Vector3.zero);
		satelliteAxis = toVector3(table.getSatelliteAxis(ballisticsId), Vector3.forward);
		satelliteRadius = table.getSatelliteRadius(ballisticsId);
		satelliteAngleStart = table.getSatelliteAngleStart(ballisticsId);
	}

	/// <summary>
	/// Example with attribute 2005: primary 2 replaces attribute1st only if isFirstAttribute
	/// accepts it. Secondary 5 must pass isSecondAttribute, or the method stops and the table's
	/// attribute2nd and visuals are kept. Next, the key is overrideEffectSet plus
	/// get2ndExtensions(5); if overrideEffectSet is empty or that row is missing, only attribute2nd
	/// changes. Scales are never replaced.
	/// </summary>
	private void setupEffectSet(string overrideEffectSet, int attribute)
	{
		int first = convAttribute1st(attribute);
		if (Common.Attribute.isFirstAttribute((byte)first)) { attribute1st = (byte)first; }
		int second = convAttribute2nd(attribute);
		if (!Common.Attribute.isSecondAttribute((byte)second)) { return; }
		attribute2nd = (byte)second;
		if (string.IsNullOrEmpty(overrideEffectSet)) { return; }

		string key = overrideEffectSet + Common.Attribute.get2ndExtensions(second);
		var table = Singleton<BulleteffectsetTableAccessor>.Instance;
		if (!table.containsKey(key)) { return; }
		effectId = table.getEffectId(key);
		muzzleEffectId = table.getMuzzleEffectId(key);
		endLifeTimeEffectId = table.getEndLifeTimeEffectId(key);
		// The only place muzzleSeIds is set.
		muzzleSeIds = toList(table.getMuzzleSeIds(key));
		hitEffectId = table.getHitEffectId(key);
		hitSeIds = toList(table.getHitSeIds(key));
		eventBulletSeId = table.getEventBulletSeId(key);
		badStatusWreak = table.getBadStatusWreak(key);
	}

	private static float at(ParameterTable.IArray<float> values, int index)
	{
		// Returns 0 both for a null array and for an index past its end.
		return (null != values && index < values.Count) ? values[index] : 0f;
	}

	private static Vector3 toVector3(ParameterTable.IArray<float> values, Vector3 defaultValue)
	{
		// Values after the third are ignored.
		if (null == values || values.Count < 3) { return defaultValue; }
		return new Vector3(values[0], values[1], values[2]);
	}

	private static List<T> toList<T>(ParameterTable.IArray<T> values)
	{
		// A new list holds copies of the items, so later edits do not reach the table's array.
		return (null == values) ? new List<T>() : new List<T>(values);
	}
}
