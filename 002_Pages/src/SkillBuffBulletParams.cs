/// <summary>
/// スキルが弾に掛けるバフ: 各性能の割合 (Pct, 0.5 で +50%) と加算 (Add).
/// 弾は撃った時の値を持ち, 子弾へ引き継ぐ.
/// </summary>
public class SkillBuffBulletParams
{
	/// <summary>
	/// All values start at zero, and reset brings every field back to these initial values,
	/// including ballisticsTypeId -1 and both flags false.
	/// </summary>
	public float speedPct;
	public float speedAdd;
	public float accelPct;
	public float accelAdd;
	public float accelStartPct;
	public float accelStartAdd;
	public float speedMaxPct;
	public float speedMaxAdd;
	public float lifeTimePct;
	public float lifeTimeAdd;
	public float rangeMaxPct;
	public float rangeMaxAdd;
	public float decayStartRatioPct;
	public float decayStartRatioAdd;
	public float decayMaxRatioPct;
	public float decayMaxRatioAdd;
	public float correctRatioPct;
	public float correctRatioAdd;
	public float correctAccelPct;
	public float correctAccelAdd;
	public float correctMaxPct;
	public float correctMaxAdd;
	public float correctStartPct;
	public float correctStartAdd;
	public float correctTimePct;
	public float correctTimeAdd;
	public float correctEndRangePct;
	public float correctEndRangeAdd;
	public float effectScalePct;
	public float effectScaleAdd;
	public float effectScaleZPct;
	public float effectScaleZAdd;
	public float muzzleEffectScalePct;
	public float muzzleEffectScaleAdd;
	public float damageRatioPct;
	public float damageRatioAdd;
	/// <summary>グループ 1 の弾だけに掛かる大きさの割合.</summary>
	public float bulletGroup1EffectScalePct;
	/// <summary>与えたダメージから体力に戻す割合.</summary>
	public float absorbGivenDamagePct;
	/// <summary>弾道の種類の差し替え. 負なら元のまま.</summary>
	public int ballisticsTypeId = -1;

	/// <summary>弾に掛かっているか (子弾へ引き継ぐか).</summary>
	public bool isApply;
	public bool isAltShot;

	/// <summary>
	/// For example, with ballisticsTypeId -1 the given type comes back unchanged, and with 2 the
	/// result is (BulletBase.Type)2 whatever type is passed.
	/// </summary>
	public BulletBase.Type getBallisticsTypeId(BulletBase.Type type)
	{
		return (this.ballisticsTypeId < 0) ? type : (BulletBase.Type)this.ballisticsTypeId;
	}

	/// <summary>
	/// Returns a new object. Every field is a value type, so the copy shares nothing with src.
	/// </summary>
	public static SkillBuffBulletParams clone(SkillBuffBulletParams src)
	{
		var dst = new SkillBuffBulletParams();
		dst.copy(src);
		return dst;
	}

	/// <summary>
	/// Overwrites every field from src one by one, so src must not be null. A field added to the
	/// class must also be added here, or copy, clone and reset will all leave it out.
	/// </summary>
	public void copy(SkillBuffBulletParams src)
	{
		this.speedPct = src.speedPct;
		this.speedAdd = src.speedAdd;
		this.accelPct = src.accelPct;
		this.accelAdd = src.accelAdd;
		this.accelStartPct = src.accelStartPct;
		this.accelStartAdd = src.accelStartAdd;
		this.speedMaxPct = src.speedMaxPct;
		this.speedMaxAdd = src.speedMaxAdd;
		this.lifeTimePct = src.lifeTimePct;
		this.lifeTimeAdd = src.lifeTimeAdd;
		this.rangeMaxPct = src.rangeMaxPct;
		this.rangeMaxAdd = src.rangeMaxAdd;
		this.decayStartRatioPct = src.decayStartRatioPct;
		this.decayStartRatioAdd = src.decayStartRatioAdd;
		this.decayMaxRatioPct = src.decayMaxRatioPct;
		this.decayMaxRatioAdd = src.decayMaxRatioAdd;
		this.correctRatioPct = src.correctRatioPct;
		this.correctRatioAdd = src.correctRatioAdd;
		this.correctAccelPct = src.correctAccelPct;
		this.correctAccelAdd = src.correctAccelAdd;
		this.correctMaxPct = src.correctMaxPct;
		this.correctMaxAdd = src.correctMaxAdd;
		this.correctStartPct = src.correctStartPct;
		this.correctStartAdd = src.correctStartAdd;
		this.correctTimePct = src.correctTimePct;
		this.correctTimeAdd = src.correctTimeAdd;
		this.correctEndRangePct = src.correctEndRangePct;
		this.correctEndRangeAdd = src.correctEndRangeAdd;
		this.effectScalePct = src.effectScalePct;
		this.effectScaleAdd = src.effectScaleAdd;
		this.effectScaleZPct = src.effectScaleZPct;
		this.effectScaleZAdd = src.effectScaleZAdd;
		this.muzzleEffectScalePct = src.muzzleEffectScalePct;
		this.muzzleEffectScaleAdd = src.muzzleEffectScaleAdd;
		this.damageRatioPct = src.damageRatioPct;
		this.damageRatioAdd = src.damageRatioAdd;
		this.bulletGroup1EffectScalePct = src.bulletGroup1EffectScalePct;
		this.absorbGivenDamagePct = src.absorbGivenDamagePct;
		this.ballisticsTypeId = src.ballisticsTypeId;
		this.isApply = src.isApply;
		this.isAltShot = src.isAltShot;
	}

	/// <summary>
	/// Copies from a fresh instance so the defaults are defined only by the field initialisers. The
	/// object itself is kept, so every holder of this reference sees the reset.
	/// </summary>
	public void reset()
	{
		this.copy(new SkillBuffBulletParams());
	}
}
