/*
 * Holds one unit's combat numbers and turns attacks into damage figures and attack-effectiveness
 * scores. Enemy stats come from setup, which adds per-level growth to level-1 values. Player
 * attack values sit in UnitAttackParams and in a per-part WeaponAttackParamSet. A
 * BulletAttackParams is filled from those values plus a SkillBuffParams. The target's
 * UnitBattleParam then runs calcDamage, calcDamageDetail or calcExpectedDamage on that bullet,
 * using its own fixedDefence, attribute resistances, weapon-type resistance and buffs.
 * calcFixedParams must run after buffs change, because the damage methods read fixedDefence rather
 * than baseDefence, and the attribute count is read from the attack-attribute table once and then
 * cached.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnitCtrl.Skill;

/// <summary>
/// ユニットバトルパラメタクラス
/// </summary>
public sealed class UnitBattleParam
{
	/// <summary>
	/// ユニットパラメタクラス(敵)
	/// </summary>
	public sealed class BattleParamEn
	{
		/// <summary>
		/// Stat sheet read by setup: each stat has a level-1 value here and a matching rising*
		/// value added once for every level above 1.
		/// </summary>
		public bool isValidationError =  false;
		public float maxHitPoint = 100;
		public float maxChargeHitPoint = 100;
		
		public float baseAttack;
		public float attrAttack;
		public float baseDefence;
		
		/// <summary>
		/// Each weapon-type resistance is a type and value pair. setup turns each pair into a
		/// WeaponTypeResist, or into null when the type is NONE or the value is 0.
		/// </summary>
		public byte shortWepResistType;
		public float shortWepResist;
		public byte longWepResistType;
		public float longWepResist;
		
		/// <summary>
		/// Keys 0 to 11 match getResistAttributeKeyList. setup assigns this same dictionary
		/// instance to the target rather than a copy.
		/// </summary>
		public Dictionary<byte, float> attrResistList = new Dictionary<byte, float>() {
			{0, 0}, {1, 0}, {2, 0}, {3, 0},
			{4, 0}, {5, 0}, {6, 0}, {7, 0},
			{8, 0}, {9, 0}, {10, 0}, {11, 0},
		};
		
		public float risingHitPoint;
		public float risingChargeHitPoint;
		
		public float risingAttack;
		public float risingAttrAttack;
		public float risingDefence;
	}
	
	/// <summary>
	/// One weapon-type resistance. A hit whose weapon type equals WepType has its damage changed by
	/// minus Resist times the damage so far, so 0.25 removes a quarter and -0.25 adds a quarter.
	/// </summary>
	public sealed class WeaponTypeResist
	{
		public WeaponTypeResist(bool isShortAttack, byte wt, float resist)
		{
			// Category 0 stands for short attacks and 1 for long ones. calcDamageDetail builds its
			// key from this as category * 100 + type.
			WepCategory	= isShortAttack ? (Weapon_BaseTableAccessor.Category)0 : (Weapon_BaseTableAccessor.Category)1;
			WepType	= wt;
			Resist = resist;
		}
		
		public Weapon_BaseTableAccessor.Category WepCategory{
			get;
			protected set;
		}
		public byte WepType{
			get;
			protected set;
		}
		public float Resist{
			get;
			protected set;
		}
		
		/// <summary>
		/// Returns null when there is nothing to resist, and every caller in this class treats null
		/// as "no weapon-type effect".
		/// </summary>
		public static WeaponTypeResist createWeaponTypeResist(bool isShortAttack, byte wepType, float resistValue)
		{
			if(wepType == (byte)Weapon_BaseTableAccessor.Type.NONE || resistValue == 0.0f){ return null; }
			
			return new WeaponTypeResist(isShortAttack, wepType, resistValue);
		}
		
	
	}
	

	
	public float				maxHitPoint			= 100.0f;			//!< 最大HP
	public float				maxChargeHitPoint	= 100.0f;			//!< マックスチャージHP
	public UnitAttackParams		attackParams		= new UnitAttackParams();	//!< 攻撃パラメータ (味方)
	public EnemyAttackParams	attackParamsEn		= new EnemyAttackParams();	//!< 攻撃パラメータ (敵)
	public WeaponAttackParamSet	weaponParams		= new WeaponAttackParamSet();	//!< 武器による攻撃パラメータ
	public float				baseDefence;					//!< 防御力 (ベース、スキルの防御加算要素が反映されていない状態)
	public float				fixedDefence;					//!< 防御力 (バフ防御加算要素が反映された状態)
	public Dictionary<byte, float> attrResistList = new Dictionary<byte, float>(){	//!< 属性への耐性、属性ごとに辞書登録される
		{0,0}, {1,0}, {2,0}, {3,0},
		{4,0}, {5,0}, {6,0}, {7,0},
		{8,0}, {9,0}, {10,0}, {11,0},
	};
	/// <summary>
	/// ShortWepResist is used for attacks whose first attribute Common.Attribute.isShortAttribute
	/// reports as short, and LongWepResist for every other attack. Null means no weapon-type
	/// effect.
	/// </summary>
	public WeaponTypeResist ShortWepResist{get;set;} = null;
	public WeaponTypeResist LongWepResist{get;set;} = null;
	/// <summary>
	/// Only getFirstAttackValue reads this, where it scales the special-skill first attack.
	/// </summary>
	public float				spDamageRatio		= 1.0f;			// SP時の攻撃倍率
	public float				baseMoveSpeed;					//!< 移動スピード (ベース、スキルのスピード加算要素が反映されていない状態)
	public float				fixedMoveSpeed;					//!< 移動スピード (バフ加算要素が反映された状態)
	/// <summary>
	/// Keys are int flags. Nothing in this class fills the dictionary, and getBadStatusResistList
	/// hands out this instance itself.
	/// </summary>
	public Dictionary<int, float> badStatusResistList = new Dictionary<int, float>();	//!< badstatusフラグへの自身耐性値
		
	public SkillBuffParams		buffParams			= new SkillBuffParams();		//!< 各能力のバフ結果
	/// <summary>
	/// calcFixedParams recomputes only while this is true and then clears it. Anyone who changes
	/// baseDefence, baseMoveSpeed or buffParams must set it back to true, or the fixed values stay
	/// stale.
	/// </summary>
	public bool					dirty = true;											//!< 算出済み能力が期限切れの場合true
	
	/// <summary>
	/// バフ結果を反映した防御力と移動スピードを算出する。
	/// </summary>
	public void calcFixedParams()
	{
		// The percent applies to the base only, and the flat add is not scaled. Example:
		// baseDefence 100, defencePct 0.2 and defenceAdd 5 give 100 + 20 + 5 = 125.
		if( this.dirty ) {
			// 防御
			this.fixedDefence = this.baseDefence + this.baseDefence * this.buffParams.defencePct + this.buffParams.defenceAdd;
			// 機動力
			this.fixedMoveSpeed = this.baseMoveSpeed + this.baseMoveSpeed * this.buffParams.moveSpeedPct + this.buffParams.moveSpeedAdd;
		}
		this.dirty = false;
	}
	
	/// <summary>
	/// 指定された属性への耐性値を返す
	/// </summary>
	public float getResistValue (byte attribute)
	{
		// An attribute with no key gives 0, meaning neither resistance nor weakness. Buff
		// resistances are not included here, unlike in calcDamage.
		float resist = 0.0f;
		if(this.attrResistList.ContainsKey(attribute)){
			resist = this.attrResistList[attribute];
		}
		
		return resist;
	}

	/// <summary>
	/// 敵のBADSTATE耐性値リストを返す
	/// </summary>
	public Dictionary<int, float> getBadStatusResistList()
	{
		// Returns the live dictionary, so changes made through it change this unit.
		return this.badStatusResistList;
	}
		
	/// <summary>
	/// 敵を初期化する
	/// </summary>
	public void setup (BattleParamEn param, int level)
	{
		// Level 1 and below get no growth. Example: maxHitPoint 100, risingHitPoint 12 and level 5
		// give 4 growth steps, so 100 + 48 = 148. Level 0 or a negative level gives the level-1
		// values.
		float risingLevel = level - 1;
		if(risingLevel < 0.0f){ risingLevel = 0.0f;}

		this.maxHitPoint			= calcEnemyHitPoint(param.maxHitPoint, param.risingHitPoint, risingLevel);
		this.maxChargeHitPoint		= param.maxChargeHitPoint + param.risingChargeHitPoint * risingLevel;
		this.attackParamsEn.atk		= param.baseAttack + param.risingAttack * risingLevel;
		this.attackParamsEn.attrAtk = param.attrAttack + param.risingAttrAttack * risingLevel;;
		this.baseDefence			 = param.baseDefence + param.risingDefence * risingLevel;
		// Both objects now hold the same dictionary, so a later edit on either side shows on both.
		this.attrResistList			= param.attrResistList;
		this.ShortWepResist			= WeaponTypeResist.createWeaponTypeResist(true,  param.shortWepResistType, param.shortWepResist);
		this.LongWepResist			= WeaponTypeResist.createWeaponTypeResist(false, param.longWepResistType, param.longWepResist);
	}
	
	/// <summary>
	/// Static, so HP at a given level can be computed without a unit. risingLevel is the already
	/// clamped level minus 1.
	/// </summary>
	public static float calcEnemyHitPoint(float oneLevelHitPoint, float risingHitPoint, float risingLevel)
	{
		return oneLevelHitPoint + risingHitPoint * risingLevel;
	}

	/// <summary>
	/// 単体へのダメージを算出する。
	/// </summary>
	public float calcDamage (BulletAttackParams bulletAttackParams, float bulletRatio, CollisionManager.AdditionalInfo additionalInfo)
	{
		float damage = 0.0f;

		// One random ratio is drawn per hit and shared by the primary part and every secondary
		// attribute, so all parts swing together.
		float randomRatio = this.getRandomRatio();
		float fixResistValue = 0.4f; //固定倍率で攻撃力で防御力を軽減する係数
		
		// 攻撃計算
		byte	attribute	= bulletAttackParams.attr1st;
		float	baseAttack  = bulletAttackParams.atk;
		float	defenseCorrection = this.fixedDefence * fixResistValue;
		// Defence cancels 40% of its value from the attack, never below zero, and then 1 is added
		// so no hit is 0 before multipliers. Example: atk 100 and fixedDefence 50 give 100 - 20 +
		// 1 = 81. Atk 10 against defence 50 gives 0 + 1 = 1.
		float	preDamage	= (baseAttack >= defenseCorrection ? baseAttack - defenseCorrection : 0.0f) + 1.0f;	
		float	resistValue	= 0.0f;	// 0%
		if(this.attrResistList.ContainsKey(attribute)){
			resistValue = this.attrResistList[attribute];
		}
		// Buff resistance adds to the table value. A total above 1 makes (1 - resist) negative in
		// the static calcDamage, and only the final floor keeps the hit at zero or above.
		resistValue += this.buffParams.getAttackAttributeResist(bulletAttackParams.attr1st);
		
		
		// Example: preDamage 81, resist 0.2, random 0.05, ratio 1 and bulletRatio 1.5 give 81 *
		// 1.5 * 0.8 = 97.2, plus 5%, which is 102.06.
		damage += calcDamage(preDamage, resistValue, randomRatio, bulletAttackParams.ratio * bulletRatio);
		
		// 相性による攻撃力補正計算
		float acPower = 0.0f;
		// Each secondary value is used as preDamage directly, so defence does not reduce secondary
		// damage. Only resistances, ratios and attribute-specific final bonuses change it.
		foreach(KeyValuePair<byte, float> element in bulletAttackParams.attr2nd)
		{
			acPower			= 0;																// リセット
			attribute		= element.Key;														// 属性
			resistValue		= 0.0f;																// 0%
			if(this.attrResistList.ContainsKey(attribute)){
				resistValue = this.attrResistList[attribute];
			}
			resistValue += this.buffParams.getAttackAttributeResist(element.Key);
			
			acPower			= calcDamage(element.Value, resistValue, randomRatio, bulletAttackParams.ratio * bulletRatio);
						
			//属性ダメージ特化乗算値を加算
			acPower		   += calcSkillFinallyAttributeDamage(acPower, attribute, bulletAttackParams.finallyAttributeDamagePct, buffParams.finallyAttributeReceiveDamagePct);
			
			damage += acPower;
		}
		
		// 武器種別相性
		bool isShortAttack = Common.Attribute.isShortAttribute(bulletAttackParams.attr1st);
		WeaponTypeResist wepResist = (!isShortAttack) ? this.LongWepResist : this.ShortWepResist;
		// Works on the running total including secondaries. Example: 200 with a matching
		// resistance of 0.25 adds -50, leaving 150.
		damage += calcWeaponTypeResistDamage(damage, bulletAttackParams.weaponType, wepResist);
		
		// 連携時ダメージ倍率
		damage *= additionalInfo.linkDamageRatio;
		
		// Both final modifiers are computed from the same pre-modifier value, so they add together
		// rather than compound.
		float baseDamage = damage;
		damage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			baseDamage,
			bulletAttackParams.finallyDamagePct,
			bulletAttackParams.finallyDamageAdd);
			
		damage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			baseDamage,
			this.buffParams.finallyReceiveDamagePct,
			this.buffParams.finallyReceiveDamageAdd);
		
		// Floors results that resistances above 100% or negative modifiers drove below zero.
		damage = Mathf.Max( 0f, damage );
		
		return damage;
	}
	
	/// <summary>
	/// Sums the resistances that apply to the bullet's attributes. The primary gets its table value
	/// plus its buff value, while each secondary with a positive value and a table key adds only
	/// its table value. Example: primary 0.2, buff 0.1 and one secondary at 0.3 give 0.6.
	/// </summary>
	public float getRegistTotalValue(BulletAttackParams bulletAttackParams)
	{
		float resistValue = 0.0f;	// 0%
		if(this.attrResistList.ContainsKey(bulletAttackParams.attr1st)){
			resistValue = this.attrResistList[bulletAttackParams.attr1st];
		}
		resistValue += this.buffParams.getAttackAttributeResist(bulletAttackParams.attr1st);
		
		foreach(KeyValuePair<byte, float> element in bulletAttackParams.attr2nd)
		{
			if(0f >= element.Value){continue;}
			if(!this.attrResistList.ContainsKey(element.Key)){continue;}
			resistValue += this.attrResistList[element.Key];
		}
		
		return resistValue;
	}
	
	/// <summary>
	/// 単体へのダメージをDAMAGEDETAIL型で算出する。
	/// </summary>
	public DamageDetail calcDamageDetail (BulletAttackParams bulletAttackParams)
	{
		// Follows the steps of calcDamage but keeps each part as its own entry, so
		// DamageDetail.Damage is their sum.
		DamageDetail damage = new DamageDetail();

		float randomRatio = this.getRandomRatio();
		float fixResistValue = 0.4f; //固定倍率で攻撃力で防御力を軽減する係数
		
		// 攻撃計算
		byte	attribute	= bulletAttackParams.attr1st;
		float	baseAttack  = bulletAttackParams.atk;
		float	defenseCorrection = this.fixedDefence * fixResistValue;
		float	preDamage	= (baseAttack >= defenseCorrection ? baseAttack - defenseCorrection : 0.0f) + 1.0f;	
		float	resistValue	= 0.0f;	// 0%
		if(this.attrResistList.ContainsKey(attribute)){
			resistValue = this.attrResistList[attribute];
		}
		resistValue += this.buffParams.getAttackAttributeResist(bulletAttackParams.attr1st);
				
		// Unlike calcDamage, bulletRatio and the link ratio are not applied here.
		float attack = calcDamage(preDamage, resistValue, randomRatio, bulletAttackParams.ratio);
		float baseDamage = attack;
		
		
		//最終攻撃要素
		attack += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			baseDamage,
			bulletAttackParams.finallyDamagePct,
			bulletAttackParams.finallyDamageAdd);
		attack += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			baseDamage,
			this.buffParams.finallyReceiveDamagePct,
			this.buffParams.finallyReceiveDamageAdd);
		
		// The primary entry stores baseDamage, the value before final modifiers. DamageDetail.Add
		// throws on a repeated key, so attr2nd must not hold attr1st, and the weapon key and 9999
		// must differ from every attribute key.
		damage.Add(bulletAttackParams.attr1st, baseDamage);
		
		// 相性による攻撃力補正計算
		float acPower = 0.0f;
		foreach(KeyValuePair<byte, float> element in bulletAttackParams.attr2nd)
		{
			acPower			= 0;																// リセット
			attribute		= element.Key;														// 属性
			resistValue		= 0.0f;																// 0%
			if(this.attrResistList.ContainsKey(attribute)){
				resistValue = this.attrResistList[attribute];
			}
			resistValue += this.buffParams.getAttackAttributeResist(element.Key);
			
			// As in calcDamage, secondary values skip defence and use the same random ratio.
			acPower			= calcDamage(element.Value, resistValue, randomRatio, bulletAttackParams.ratio);
						
			//属性ダメージ特化乗算値を加算
			acPower		   += calcSkillFinallyAttributeDamage(acPower, attribute, bulletAttackParams.finallyAttributeDamagePct, buffParams.finallyAttributeReceiveDamagePct);
			
			damage.Add(element.Key, acPower);
		}
		
		// 武器種別相性
		bool isShortAttack = Common.Attribute.isShortAttribute(bulletAttackParams.attr1st);
		WeaponTypeResist wepResist = (!isShortAttack) ? this.LongWepResist : this.ShortWepResist;
		// Adds an entry only when a resistance exists, computed from damage.Damage, the sum of
		// primary and secondaries so far. Example key: long category 1 with type 3 gives 103.
		if(null != wepResist){
			damage.Add( (int)wepResist.WepCategory * 100 + wepResist.WepType, calcWeaponTypeResistDamage(damage.Damage, bulletAttackParams.weaponType, wepResist));
		}
		
		// The final modifiers are computed from the total of every entry so far, and are stored
		// under key 9999.
		float BaseDamage = damage.Damage;
		float additionalDamage = 0.0f;
		additionalDamage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			BaseDamage,
			bulletAttackParams.finallyDamagePct,
			bulletAttackParams.finallyDamageAdd);
			
		additionalDamage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			BaseDamage,
			this.buffParams.finallyReceiveDamagePct,
			this.buffParams.finallyReceiveDamageAdd);
		
		// Entry 9999 holds the sum of both final bonuses, so Damage includes them.
		damage.Add(9999, additionalDamage);
		
		return damage;
	}
	
	/// <summary>
	/// 単体への期待値ダメージを算出する。防御力Clampを除く
	/// </summary>
	public float calcExpectedDamage (BulletAttackParams bulletAttackParams, CollisionManager.AdditionalInfo additionalInfo)
	{
		// Deterministic estimate with random ratio 0 and resistance 0 for the primary and every
		// secondary, so only defence, ratios, the link ratio and final modifiers count.
		// Weapon-type and attribute-specific modifiers are not applied, there is no bulletRatio,
		// and the result is not floored at 0.
		float damage = 0.0f;

		float randomRatio			= 0.0f;	//乱数展開は0を想定
		const float fixResistValue	= 0.4f; //固定倍率で攻撃力で防御力を軽減する係数
		
		// 攻撃計算
		float	baseAttack		  = bulletAttackParams.atk;
		float	defenseCorrection = this.fixedDefence * fixResistValue;
		float	preDamage		  = (baseAttack >= defenseCorrection ? baseAttack - defenseCorrection : 0.0f) + 1.0f;	
		float	resistValue		  = 0.0f;	// 0%

		damage += calcDamage(preDamage, resistValue, randomRatio, bulletAttackParams.ratio);
		
		// 相性による攻撃力補正計算
		float acPower = 0.0f;
		foreach(KeyValuePair<byte, float> element in bulletAttackParams.attr2nd)
		{
			acPower	= 0;									// リセット
			resistValue = 0.0f;									// 0%
			acPower	= calcDamage(element.Value, resistValue, randomRatio, bulletAttackParams.ratio);
			damage += acPower;
		}
		
		// 連携時ダメージ倍率
		damage *= additionalInfo.linkDamageRatio;
		
		float baseDamage = damage;
		damage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			baseDamage,
			bulletAttackParams.finallyDamagePct,
			bulletAttackParams.finallyDamageAdd);
			
		damage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(
			baseDamage,
			this.buffParams.finallyReceiveDamagePct,
			this.buffParams.finallyReceiveDamageAdd);
		
		
		return damage;
	}
	
	protected float calcWeaponTypeResistDamage(float baseDamage, byte attackWeaponType, WeaponTypeResist wtr)
	{
		// Each check returns a zero adjustment: nothing to scale, an attack with no weapon type, a
		// target with no resistance, or weapon types that differ.
		if(baseDamage == 0.0f){ return 0.0f; }
		if(attackWeaponType == (byte)Weapon_BaseTableAccessor.Type.NONE){ return 0.0f; }
		if(null == wtr){ return 0.0f; }
		if(attackWeaponType != wtr.WepType) { return 0.0f; }
		
		// Example: base 200 with resist 0.25 gives -50. Resist -0.5 gives +100.
		float addDamage = baseDamage * -wtr.Resist;
		return addDamage;
	}
	
	protected static float calcSkillFinallyAttributeDamage(
		float baseDamage
		,byte attributeIndex
		,System.Collections.Generic.List<float>  givenDamagePctArray
		,System.Collections.Generic.IList<float> receiveDamagePctList
	){
		// Non-positive damage gets no attribute bonus.
		if(0.0f >= baseDamage)											{ return 0.0f;}
		if(0 > attributeIndex && getAttackAttributeNum() <= attributeIndex)	{ return 0.0f; }
		
		float addDamage = 0f;
		// Both lists are indexed by attribute number, so a non-empty list needs an entry for every
		// attribute that can reach here. A null or empty list contributes nothing.
		if(null != givenDamagePctArray && 0 < givenDamagePctArray.Count){
			addDamage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(baseDamage, givenDamagePctArray[(int)attributeIndex], 0f);
		}
		if(null != receiveDamagePctList && 0 < receiveDamagePctList.Count){
			addDamage += UnitCtrl.Skill.SkillDetail.calcPercentAdding(baseDamage, receiveDamagePctList[(int)attributeIndex], 0f);
		}
		
		// Floor at minus baseDamage so this attribute's damage plus its bonus stays at or above
		// zero. Example: base 50 with a combined bonus of -80 returns -50.
		addDamage = Mathf.Max(-baseDamage, addDamage);
		return addDamage;
	}
	
	/// <summary>
	/// 引数値を元にダメージを算出する。
	/// </summary>
	public static float 
	calcDamage (float preDamage, float resistRatio, float randomRatio, float damageRatio)
	{
		// Example: preDamage 81, damageRatio 1.5, resist 0.2 and random -0.1 give base 97.2 and
		// random part -9.72, so 87.48. A negative resistance raises damage, and a resistance of 1
		// gives 0.
		float baseDamage    = preDamage * damageRatio * (1 - resistRatio);
		float randomDamage  = baseDamage * randomRatio;
		float damage        = baseDamage + randomDamage;
		return damage;

	}

	/// <summary>
	/// 自機攻撃パラメータを返す
	/// </summary>
	public UnitAttackParams getAttackParams()
	{
		return this.attackParams;
	}

	/// <summary>
	/// 敵攻撃パラメータを返す
	/// </summary>
	public EnemyAttackParams getAttackParamsEn()
	{
		return this.attackParamsEn;
	}
	
	/// <summary>
	/// 自機武器攻撃パラメータを指定して返す
	/// </summary>
	public WeaponAttackParams getWeaponParams(WeaponAttackParamSet.Part part)
	{
		// Returns null for a part never set up. getFirstAttackValue, getSecondAttackValue and
		// calcAttackAvailability read fields from the result directly, so the part must be
		// registered before they run.
		if(this.weaponParams.paramSet.ContainsKey(part)){
			return this.weaponParams.paramSet[part];
		}
		return null;
	}
	
	/// <summary>
	/// 攻撃力に加えたい乱数値を返す。 BattleDefinesの値を読み込みそこから上限値を決定して二方向での乱数を返す（ -x <= ret <= x ）
	/// </summary>
	private float getRandomRatio()
	{
		// BattleDefinesを探して無ければ固定で0を返す
		if(null != Battle.Instance && null != Battle.Instance.Defines)
		{
			BattleDefines bd = Battle.Instance.Defines;
			// The limit is looked up by key in BattleDefines. With 0.1 the result lies between
			// -0.1 and 0.1, because the float overload of UnityEngine.Random.Range includes both
			// ends, and damage then lands between 90% and 110%.
			float limitRate = bd.getValue ("randomDamageRatio");		//!< 取得した値をダメージ倍率の上下限値とする
			return UnityEngine.Random.Range(-1 * limitRate, limitRate);	//!< ダメージ倍率計算結果に乗算する補正値
		}
		else
		{
			// Without a battle or its defines, damage has no random spread.
			return 0;
		}
	}

	/// <summary>
	/// 攻撃力アベイラビリティ(余剰ダメージがどれだけ出るか)を返す、最初の攻撃力を0として、返り値は相対値
	/// </summary>
	/// <param name="unit">攻撃するユニット</param>
	/// <param name="part">どのパーツの攻撃か</param>
	/// <param name="isSpecial">Specialスキルか</param>
	/// <param name="enemyResistList">耐性リスト</param>
	/// <param name="wepResist">武器種別耐性</param>
	public float calcAttackAvailability(UnitBase unit, WeaponAttackParamSet.Part part, bool isSpecial, Dictionary<byte, float> enemyResistList, WeaponTypeResist wepResist = null)
	{
		float baseDmg	= 0f;
		float resistDmg	= 0f;
		// Convenience overload that drops the two out values.
		return this.calcAttackAvailability(unit, part, isSpecial, enemyResistList, wepResist, out baseDmg, out resistDmg);
	}

	/// <summary>
	/// Returns (effective attack - raw attack) / raw attack. Effective attack applies enemy
	/// attribute resistances and the passed wepResist, not this unit's own. 0 means neutral,
	/// negative means resisted and positive means weakness.
	/// </summary>
	public float calcAttackAvailability(UnitBase unit, WeaponAttackParamSet.Part part, bool isSpecial, Dictionary<byte, float> enemyResistList, WeaponTypeResist wepResist, out float baseDmg, out float resistDmg)
	{
		// A null unit yields zero for the result and for both out values.
		if(null == unit)
		{
			baseDmg = 0f;
			resistDmg = 0f;
			return 0f;
		}
		
		int attribute					= 0;		//!< 武器の属性
		float firstAttack				= getFirstAttackValue(unit, part, isSpecial, out attribute);	// 最初の攻撃力 + 増加率
		float attackAvailability		= firstAttack;
		float resistValue				= 0.0f;		//!< 具体的な値
		
		if (enemyResistList != null)
		{
			// TryGetValue leaves 0 for a missing attribute, which skips the reduction below.
			enemyResistList.TryGetValue((byte)attribute, out resistValue);
		}
		if(resistValue != 0.0f) { attackAvailability = calcAvailabilityResistAttack(attackAvailability, resistValue); }	// 敵のattributeが入った辞書の値が耐性
		
		float secondsAttack			= 0.0f;			// 第二属性の攻撃力 + 増加率
		float resistAttackDiscount	= 0.0f;			// 第二属性の耐性考慮後の攻撃力
		// The first call has no resistances and gives the raw secondary total for the denominator.
		// The second gives the total after resistances.
		secondsAttack				= this.getSecondAttackValue(unit, part, isSpecial, (byte)attribute, null);
		resistAttackDiscount		= this.getSecondAttackValue(unit, part, isSpecial, (byte)attribute, enemyResistList);
		
		// The part must be registered. Its weapon type is read even for special attacks.
		byte playerWepType			= getWeaponParams(part).weaponType;
		float attackAvailability2	= attackAvailability + resistAttackDiscount;
		// Weapon-type resistance applies to the resisted primary plus resisted secondaries
		// together.
		attackAvailability2			+= getWeaponTypeResistValue(attackAvailability2, playerWepType, wepResist);
		float totalAtk				= firstAttack + secondsAttack;

		float retVal				= 0f;
		// A raw total of 0 returns 0 instead of dividing by zero.
		if( 0f != totalAtk )
		{
			// Example: first 100 with resist 0.2 becomes 80, and secondary 50 with resist 0.2
			// becomes 40. With no weapon resistance, (120 - 150) / 150 = -0.2.
			retVal = (attackAvailability2 - totalAtk) / totalAtk;
		}
		
		baseDmg = totalAtk;
		resistDmg = attackAvailability2;
		return retVal;

	}
	
	/// <summary>
	/// Static variant for a built bullet. Its atk and attr2nd already carry buffs from
	/// addingBuffParam, so no buffs are read here. The short or long resistance is picked from the
	/// first attribute.
	/// </summary>
	public static float calcAttackAvailability(UnitBattleParam.BulletAttackParams balletAtkParams, Dictionary<byte, float> enemyResistList, 
		WeaponTypeResist shortWepResist, WeaponTypeResist longWepResist)
	{
		// A null bullet counts as neutral.
		if(null == balletAtkParams){ return 0.0f; }

		byte attribute = 0;
		float firstAttackValue = 0.0f;
		float resistValue = 0.0f;
		float resistAttack = 0.0f;
		
		
		attribute		  = balletAtkParams.attr1st;
		firstAttackValue  = balletAtkParams.atk;
		resistAttack = firstAttackValue;

		if (enemyResistList != null)
		{
			enemyResistList.TryGetValue(attribute, out resistValue);
		}
		
		if(0.0f != resistValue)
		{
			resistAttack = calcAvailabilityResistAttack(resistAttack, resistValue);
		}
		
		float secondsAttack		= 0f;
		float resistAttackDiscount = 0f;
		secondsAttack			= getSecondAttackValue(balletAtkParams, null);
		resistAttackDiscount	= getSecondAttackValue(balletAtkParams, enemyResistList);
		
		// 武器種別による威力補正
		bool isShortAttack = Common.Attribute.isShortAttribute(attribute);
		WeaponTypeResist wepResist = (!isShortAttack) ? longWepResist : shortWepResist;
		float efAtk = resistAttack + resistAttackDiscount;
		efAtk += getWeaponTypeResistValue(efAtk, balletAtkParams.weaponType, wepResist);
		
		
		float result = 0.0f;
		float totalAtk = firstAttackValue + secondsAttack;
		// Same relative formula as the instance overload, with 0 when the raw total is 0.
		if(0.0f != totalAtk) { result = (efAtk - totalAtk) / (totalAtk); }
		
		return result;
		
	}
	
	/// <summary>
	/// 最初の攻撃値を返す
	/// </summary>
	protected float getFirstAttackValue(UnitBase unit, WeaponAttackParamSet.Part part, bool isSpecial, out int firstAttribute)
	{
		// Base attack values come from this object, while buffs come from the unit argument's
		// battle param.
		UnitAttackParams unitAtk = this.getAttackParams();
		float unitLongAttack			= unitAtk.longAtk;
		float unitShortAttack			= unitAtk.shortAtk;
		
		SkillBuffParams buff = unit.getBattleParam().buffParams;
		
		float firstAttack = 0.0f;
		int attribute = 255;
		// Special path: the special skill's first attribute picks short or long base attack, which
		// is scaled by spDamageRatio. No weapon value or buff is added.
		if(isSpecial)
		{
			attribute = unit.SkillCtrl.getActiveSkill(BattleUI.UISkillButton.SkillType.Special).Attribute1st;
			firstAttack = Common.Attribute.isShortAttribute((byte)attribute) ? unitShortAttack : unitLongAttack;
			firstAttack *= this.spDamageRatio;
		}
		else
		{
			// The attribute source depends on the part. Arm and Leg use the first or second
			// skill's first attribute. Long and Short convert the weapon attribute with
			// BulletParams.convAttribute1st.
			switch(part)
			{
			case WeaponAttackParamSet.Part.Arm:
				attribute = unit.SkillCtrl.getActiveSkill(BattleUI.UISkillButton.SkillType.First).Attribute1st;
				break;
			
			case WeaponAttackParamSet.Part.Leg:
				attribute = unit.SkillCtrl.getActiveSkill(BattleUI.UISkillButton.SkillType.Second).Attribute1st;
				break;
			
			case WeaponAttackParamSet.Part.Long:
				attribute = BulletParams.convAttribute1st(unit.LongWepAttribute);
				break;
				
			case WeaponAttackParamSet.Part.Short:
				attribute = BulletParams.convAttribute1st(unit.ShortWepAttribute);
				break;
			
			}
			
			float wepAttackAddVal		= 0;
			WeaponAttackParams result = getWeaponParams(part);
			// The attribute decides short or long here, not the part.
			if(Common.Attribute.isShortAttribute((byte)attribute))
			{
				firstAttack	= unitShortAttack + result.shortAtk;								// 自機が提供する基本値 + 武器が提供する基本値
				// Two buff sources are summed and then clamped by SkillValueRange before the
				// percent is applied.
				wepAttackAddVal = UnitCtrl.Skill.SkillDetail.calcPercentAdding(
					firstAttack,
					UnitCtrl.Skill.SkillValueRange.ShortAttackPct.clamp(buff.shortAttackPct + buff.updateShortAtcPct),
					buff.shortAttackAdd);
			}
			else
			{
				firstAttack	= unitLongAttack + result.longAtk;									// 自機が提供する基本値 + 武器が提供する基本値
				wepAttackAddVal = UnitCtrl.Skill.SkillDetail.calcPercentAdding(
					firstAttack,
					UnitCtrl.Skill.SkillValueRange.LongAttackPct.clamp(buff.longAttackPct + buff.updateLongAtcPct),
					buff.longAttackAdd);
			}
			
			//武器の属性に対する攻撃強化の割合を加算する
			float wepAttackAddRitio		= buff.getAttackAttributeAggressivityPct(attribute)
										+ buff.getAttributeUpdatePct(getAttackCategory(part, isSpecial), attribute)
										+ buff.getAttributeUpdatePct(attribute);
			// The attribute percent sums three buff sources: attribute aggressivity, the
			// per-category attribute update and the general attribute update.
			float wepAttrPowUp = UnitCtrl.Skill.SkillDetail.calcPercentAdding(
				firstAttack, 
				wepAttackAddRitio, 
				buff.getAttackAttributeAggressivityAdd(attribute));
			
			// Both bonuses were computed from the same unbuffed value, so they add together
			// without compounding.
			firstAttack = firstAttack + (wepAttackAddVal) + (wepAttrPowUp);

		}
		
		firstAttribute	= attribute;
		
		// Buffs can be negative, so the result is floored at 0.
		return Mathf.Max( 0f, firstAttack ); 
	}
	
	/// <summary>
	/// 攻撃属性（2nd）値を返す
	/// </summary>
	protected float getSecondAttackValue (UnitBase unit, WeaponAttackParamSet.Part part, bool isSpecial, byte firstAttribute, Dictionary<byte, float> enemyResistList)
	{
		// Buffs come from the unit argument, while attribute tables come from this object.
		SkillBuffParams buff = unit.getBattleParam().buffParams;
		
		UnitAttackParams unitAtk = this.getAttackParams();

		Dictionary<byte, float> attrList = null;
		// Special attacks use the unit's own attribute tables and other attacks use the part's
		// weapon tables. The first attribute picks the long or short table.
		if(isSpecial)
		{
			attrList = !Common.Attribute.isShortAttribute(firstAttribute) ? unitAtk.longAttr : unitAtk.shortAttr;
		}
		else
		{
			WeaponAttackParams getWep = getWeaponParams(part);
			attrList = !Common.Attribute.isShortAttribute(firstAttribute) ? getWep.longAttr : getWep.shortAttr;
		}

		
		float retVal = 0.0f;
		float baseValue = 0.0f;
		float attackValue = 0.0f;
		float resistValue = 0.0f;
		float conditionParam = 0.0f;
		float conditionParamRate = 0.0f;
		// Visits every attribute index from 0 up to the table count, and a missing key reads as 0
		// through TryGetValue.
		for (int i=0,size=getAttackAttributeNum(); i<size; i++)
		{
			if(null != attrList)
			{
				attrList.TryGetValue((byte)i, out baseValue);
			}
			if(null != enemyResistList)
			{
				enemyResistList.TryGetValue((byte)i, out resistValue);
			}
			
			attackValue = baseValue;
			
			conditionParam = buff.getAttackAttributeAggressivityAdd(i);
			conditionParamRate = buff.getAttackAttributeAggressivityPct(i)
								+ buff.getAttributeUpdatePct(getAttackCategory(part, isSpecial), i)
								+ buff.getAttributeUpdatePct(i);
			
			attackValue = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(
				attackValue,
				conditionParamRate, 
				conditionParam);

			// Resistance applies only to positive values. Zero or negative values pass through
			// unchanged.
			if( 0f < attackValue && 0f != resistValue)
			{
				attackValue = calcAvailabilityResistAttack(attackValue, resistValue);
			}
			
			retVal += attackValue;
		}
		
		// Floors the total at 0 because buffs can make single values negative.
		return Mathf.Max( 0f, retVal ); 
	}
	
	protected static float getSecondAttackValue(UnitBattleParam.BulletAttackParams bulletAtkParams, Dictionary<byte, float> enemyResistList)
	{
		// A bullet with no secondaries contributes nothing. Keys outside the attribute count are
		// never visited.
		if(null == bulletAtkParams.attr2nd || 0 == bulletAtkParams.attr2nd.Count){ return 0.0f; }
		
		float retVal = 0.0f;
		float attackValue = 0.0f;
		float resistValue = 0.0f;
		
		for (int i=0,size=getAttackAttributeNum(); i<size; ++i)
		{
			bulletAtkParams.attr2nd.TryGetValue((byte)i, out attackValue);
			if (enemyResistList != null)
			{
				enemyResistList.TryGetValue((byte)i, out resistValue);
			}
			
			if( 0f < attackValue && 0f != resistValue)
			{
				attackValue = calcAvailabilityResistAttack(attackValue, resistValue);
			}
			
			retVal += attackValue;
		}
		
		return Mathf.Max( 0f, retVal ); 
	}
	
	/// <summary>
	/// Mirrors calcWeaponTypeResistDamage for availability scores, and returns only the change, not
	/// the new value.
	/// </summary>
	protected static float getWeaponTypeResistValue(float resistAttack, byte playerWepType, WeaponTypeResist wepResist)
	{
		if(playerWepType == (byte)Weapon_BaseTableAccessor.Type.NONE){ return 0.0f; }
		if(null == wepResist){ return 0.0f; }
		if(0f == resistAttack) { return 0f; }
		if(playerWepType != wepResist.WepType) { return 0.0f; }
		
		
		return resistAttack * -wepResist.Resist;
	}
	

	
	/// <summary>
	/// Example: 100 with resist 0.2 gives 80, resist -0.5 gives 150, and resist 1 gives 0.
	/// </summary>
	protected static float calcAvailabilityResistAttack(float baseValue, float resistValue)
	{
		return baseValue - baseValue * resistValue;
	}
	
	public enum AttackCategory
	{
		None	= 0,
		Short,
		Long,
		Top,
		Bottom,
		SP
	}
	
	/// <summary>
	/// Special overrides the part. Arm maps to Top, Leg to Bottom, and Short and Long to
	/// themselves.
	/// </summary>
	protected static AttackCategory getAttackCategory(WeaponAttackParamSet.Part part, bool isSpecial)
	{
		if(isSpecial) return AttackCategory.SP;
		if(part == WeaponAttackParamSet.Part.Arm) return AttackCategory.Top;
		if(part == WeaponAttackParamSet.Part.Leg) return AttackCategory.Bottom;
		if(part == WeaponAttackParamSet.Part.Short) return AttackCategory.Short;
		if(part == WeaponAttackParamSet.Part.Long) return AttackCategory.Long;
		return AttackCategory.None;
	}
	
	/// <summary>
	/// DICONARY変換
	/// </summary>
	public static Dictionary<byte, float> convertAttributeList (short[] attribute2ndArray)
	{
		// Array index i becomes key 4 + i and non-positive values are skipped, so keys 0 to 3 are
		// never produced. Example: {0, 30, -5, 12} becomes {5:30, 7:12}.
		Dictionary<byte, float> retVal = new Dictionary<byte, float>();
		for(int i = 0; i < attribute2ndArray.Length; ++i) {
			short value = attribute2ndArray[i];
			if(0 >= value){ continue; }
			retVal.Add((byte)(4 + i), (float)value);
			
		}
		return retVal;
	}

	public static List<byte> getResistAttributeKeyList()
	{
		// Builds a fresh list on each call, matching the keys in the attrResistList initializers.
		return new List<byte>{0,1,2,3,4,5,6,7,8,9,10,11};
	}
	
	/// <summary>
	/// 攻撃属性の耐性数値が入ったlist生成
	/// </summary>
	public static List<float> createAttackAttributeResistList ()
	{
		// The size is the largest array index + 1 over all table keys, ignoring results of 255 or
		// more. Example: indices 0 to 11 give 12. The list is zero-filled so it can be indexed by
		// attribute, and an empty table gives an empty list.
		Attack_AttributeTableAccessor accessor = Singleton<Attack_AttributeTableAccessor>.Instance;
		uint[] keys = accessor.HashKeys;
		int langesSize = 0;
		for(int i = 0; i < keys.Length; ++i) {
			int index = accessor.getArrayIndex(keys[i]) +1;
			if(index < langesSize){ continue; }
			if(index >= 255){ continue; }
			langesSize = index;
		}
		List<float> retVal = new List<float>(langesSize);
		for(int i = 0; i < langesSize; ++i) {
			retVal.Add(0.0f);
		}
		return retVal;
	}
	/// <summary>
	/// Same size rule as createAttackAttributeResistList, returned as a zero-filled array.
	/// </summary>
	public static float[] createAttackAttributeResistListFixing ()
	{
		Attack_AttributeTableAccessor accessor = Singleton<Attack_AttributeTableAccessor>.Instance;
		uint[] keys = accessor.HashKeys;
		int langesSize = 0;
		for(int i = 0; i < keys.Length; ++i) {
			int index = accessor.getArrayIndex(keys[i]) +1;
			if(index < langesSize){ continue; }
			if(index >= 255){ continue; }
			langesSize = index;
		}
		float[] retVal = new float[langesSize];
		for(int i = 0; i < langesSize; ++i) {
			retVal[i] = 0.0f;
		}
		return retVal;
	}

	/// <summary>
	/// 攻撃属性の最大値を返す
	/// </summary>
	protected static int attackAttributeNum_g = -1;
	/// <summary>
	/// Counted once and cached in the static field, with -1 meaning not yet counted, so later table
	/// changes are not seen. Rows with array index 255 are not counted.
	/// </summary>
	public static int getAttackAttributeNum ()
	{
		if(-1 != attackAttributeNum_g){ return attackAttributeNum_g; }
		Attack_AttributeTableAccessor accessor = Singleton<Attack_AttributeTableAccessor>.Instance;
		uint[] keys = accessor.HashKeys;
		attackAttributeNum_g = 0;
		for(int i = 0; i < keys.Count(); ++i) {
			if(accessor.getArrayIndex(keys[i]) == 255){ continue; }//SP用属性は除外
			attackAttributeNum_g++;
		}
		return attackAttributeNum_g;
	}

	public sealed class UnitAttackParams
	{
		public float longAtk;
		public float shortAtk;
		
		public AttackParamType attackParamType;
		
		public Dictionary<byte, float> longAttr = new Dictionary<byte, float>();
		public Dictionary<byte, float> shortAttr = new Dictionary<byte, float>();

		public UnitAttackParams()
		{
		}

		/// <summary>
		/// Replaces both attribute dictionaries with new ones built by convertAttributeList.
		/// </summary>
		public void setup(UserData.LvData userData)
		{
			this.longAtk = userData.LAtk;
			this.shortAtk = userData.SAtk;
			this.attackParamType = AttackParamType.Default;
			
			this.longAttr = convertAttributeList(userData.LAttr);
			this.shortAttr = convertAttributeList(userData.SAttr);
		}
	}
	
	public sealed class EnemyAttackParams
	{
		public float atk;
		public float attrAtk;
	}
	
	public sealed class WeaponAttackParams
	{
		public WeaponAttackParamSet.Part place;
		public float longAtk;
		public float shortAtk;
		public float skillPoint;
		public byte weaponType;
		
		
		public AttackParamType attackParamType;
		
		public Dictionary<byte, float> longAttr = new Dictionary<byte, float>();
		public Dictionary<byte, float> shortAttr = new Dictionary<byte, float>();
		
		public WeaponAttackParams()
		{}
		
		public void setup(WeaponAttackParamSet.Part part, UserData.LvData userData)
		{
			this.place = part;
			this.longAtk = userData.LAtk;
			this.shortAtk = userData.SAtk;
			this.skillPoint = 0.0f;
			this.attackParamType = getPartAttackParamType(part);
			this.longAttr = convertAttributeList(userData.LAttr);
			this.shortAttr = convertAttributeList(userData.SAttr);
		}
		
		/// <summary>
		/// Arm and Leg return Default, which keeps the caller's short or long choice. Short forces
		/// short values and Long forces long values.
		/// </summary>
		AttackParamType getPartAttackParamType(WeaponAttackParamSet.Part part)
		{
			if(part == WeaponAttackParamSet.Part.Arm ||
			   part == WeaponAttackParamSet.Part.Leg) { return AttackParamType.Default;}
			return part == WeaponAttackParamSet.Part.Short ? AttackParamType.Short : AttackParamType.Long;
		}
	}

	public sealed class WeaponAttackParamSet
	{
		/// <summary>
		/// The aliases share values with Arm and Leg, so PartsFirst, FirstSkill and Arm are the
		/// same dictionary key, as are PartsSecond, SecondSkill and Leg.
		/// </summary>
		public enum Part
		{
			Long,
			Short,
			Arm,
			Leg,
			PartsFirst = Arm,
			PartsSecond = Leg,
			FirstSkill = Arm,
			SecondSkill = Leg,
		}
		
		public Dictionary<Part, WeaponAttackParams> paramSet = new Dictionary<Part, WeaponAttackParams> ();
		
		public WeaponAttackParamSet()
		{}
		
		public void setup(Part part, WeaponAttackParams param)
		{
			// A null param is ignored. Dictionary.Add throws if the part is already present.
			if(null == param) {return;}
			this.paramSet.Add(part, param);
		}

		public void setup(Part part, UserData.Wep wepData)
		{
			// Creates the entry only if it is missing, but always overwrites skillPoint and
			// weaponType, including on an entry registered earlier.
			this.setup(part, wepData.LvData);
			this.paramSet[part].skillPoint = wepData.SkillPoint;
			this.paramSet[part].weaponType = Singleton<Weapon_BaseTableAccessor>.Instance.getType(wepData.Id);
		}

		public void setup(Part part, UserData.Equip equipData)
		{
			this.setup(part, equipData.LvData);
		}
		
		public void setup(Part part, UserData.LvData userData)
		{
			// The first registration for a part wins. Later calls do not update its stats.
			if(!this.paramSet.ContainsKey(part))
			{
				WeaponAttackParams WeaponAttackParams = new WeaponAttackParams();
				WeaponAttackParams.setup(part, userData);
				this.paramSet.Add(part, WeaponAttackParams);
			}
		}
	}
	
	public sealed class BulletAttackParams
	{
		// 基本攻撃力と倍率 ====
		
		public float						atk = 0.0f;											//!< 攻撃力
		public byte							attr1st = 0;										//!< 第一攻撃属性
		public Dictionary<byte, float>		attr2nd = new Dictionary<byte, float>();			//!< 第二攻撃属性リスト (キー：属性 値：火力)
		public float						ratio = 1.0f;										//!< 倍率
		
		public byte						weaponType	= (byte)Weapon_BaseTableAccessor.Type.NONE;
		public AttackCategory			attackCategory;
		public float					skillPoint			= 0f;
		
		// 以下完了時差し込み要素 ====
		public float					finallyDamagePct			= 0.0f;
		public List<float>				finallyAttributeDamagePct	= null;	//!<リストがNULLでないなら計算要素に加える項目がある
		public float					finallyDamageAdd			= 0.0f;

		public BulletAttackParams()
		{}

		/// <summary>
		/// attr2nd and finallyAttributeDamagePct are assigned by reference, so both objects share
		/// those collections and buff processing on one changes the other.
		/// </summary>
		public void copyParam(BulletAttackParams abp)
		{
			if(null == abp){ return; }
			this.atk							= abp.atk;
			this.attr1st						= abp.attr1st;
			this.attr2nd						= abp.attr2nd;
			this.ratio							= abp.ratio;
			this.weaponType						= abp.weaponType;
			this.attackCategory					= abp.attackCategory;
			this.skillPoint						= abp.skillPoint;
			this.finallyDamagePct				= abp.finallyDamagePct;
			this.finallyAttributeDamagePct		= abp.finallyAttributeDamagePct;
			this.finallyDamageAdd				= abp.finallyDamageAdd;
		}

		//特殊攻撃用セットアップ
		public void setupBulletAttackParams(
			bool isShot, 
			UnitBattleParam.UnitAttackParams unitAttackParams,
			int attributeFirst, 
			float damageRatio, 
			SkillBuffParams buff,
			float unitParamScale)
		{
			// After the switch, true selects long values and false selects short values.
			isShot	= attackParamSwitch(unitAttackParams.attackParamType, isShot);
			
			this.atk			= (!isShot ? unitAttackParams.shortAtk : unitAttackParams.longAtk);
			// The scale applies before buffs, so percent buffs work on the scaled value.
			this.atk			*= unitParamScale;//特殊スケール
			this.attr1st		= (byte)attributeFirst;
			// Copied into a new dictionary so that addingBuffParam does not change the unit's own
			// table.
			this.attr2nd		= new Dictionary<byte, float>(!isShot ? unitAttackParams.shortAttr : unitAttackParams.longAttr);
			this.ratio			= damageRatio;
			this.weaponType		= (byte)Weapon_BaseTableAccessor.Type.NONE;
			this.attackCategory	= AttackCategory.SP;
			this.skillPoint		= 0f;
			
			// Must run after atk, attr1st, attr2nd and attackCategory are set, because it reads
			// all of them.
			addingBuffParam(buff, isShot);
		}
		//武器攻撃用セットアップ
		public void setupBulletAttackParams(
			bool isShot, 
			UnitBattleParam.UnitAttackParams unitAttackParams, 
			UnitBattleParam.WeaponAttackParams weaponAttackParams, 
			int attributeFirst, 
			float damageRatio,
			SkillBuffParams buff)
		{
			isShot	= attackParamSwitch(weaponAttackParams.attackParamType, isShot);
			
			// Unit base plus weapon base for the chosen range.
			this.atk			= (!isShot ? unitAttackParams.shortAtk : unitAttackParams.longAtk)
								+ (!isShot ? weaponAttackParams.shortAtk : weaponAttackParams.longAtk);
			this.attr1st		= (byte)attributeFirst;
									
			this.attr2nd		=  new Dictionary<byte, float>(!isShot ? weaponAttackParams.shortAttr : weaponAttackParams.longAttr);
			this.ratio			= damageRatio;
			this.weaponType		= weaponAttackParams.weaponType;
			this.attackCategory	= getAttackCategory(weaponAttackParams.place, false);
			// The value is 1.0 for boosted Arm or Leg attacks and the weapon's own skillPoint
			// otherwise.
			this.skillPoint		= getBaseSPpoint(weaponAttackParams.place, buff, weaponAttackParams.skillPoint);
			addingBuffParam(buff, isShot);
		}
		
		//EnemyBulletセットアップ(固定)
		public void setupBulletAttackParams(
			bool isShot,
			UnitBattleParam.EnemyAttackParams enemyAttackParams,
			int attributeFirst,
			int attributeSecond,
			float damageRatio,
			SkillBuffParams buff)
		{
			this.atk = enemyAttackParams.atk;
			this.attr1st = (byte)attributeFirst;
			this.attr2nd = new Dictionary<byte, float>() ;
			// After the byte cast, 0xff means "no secondary attribute", so an int of 255 or -1
			// adds nothing.
			if((byte)attributeSecond != 0xff){
				this.attr2nd.Add((byte)attributeSecond, enemyAttackParams.attrAtk);
			}
			
			this.ratio = damageRatio;
			this.weaponType		= (byte)Weapon_BaseTableAccessor.Type.NONE;
			this.attackCategory	= AttackCategory.None;
			addingBuffParam(buff, isShot);
		}
		
		protected void addingBuffParam(SkillBuffParams buff, bool isShot)
		{
			if(null == buff) { return; }
			
			// Short-range values are the default, and isShot switches to the long-range ones.
			float atkPct	= UnitCtrl.Skill.SkillValueRange.ShortAttackPct.clamp(buff.shortAttackPct + buff.updateShortAtcPct);
			float atkAdd	= buff.shortAttackAdd;
			if(isShot) {
				atkPct		= UnitCtrl.Skill.SkillValueRange.LongAttackPct.clamp(buff.longAttackPct + buff.updateLongAtcPct);
				atkAdd		= buff.longAttackAdd;
			}
			
			// 武器種別による攻撃強化適応
			float calcAdd	= UnitCtrl.Skill.SkillDetail.calcPercentAdding(atk, atkPct, atkAdd);
			
			// 属性による攻撃強化適応
			float addVal	= buff.getAttackAttributeAggressivityAdd(attr1st);
			float addVal2	= buff.getAttackAttributeAggressivityPct(attr1st)
							+ buff.getAttributeUpdatePct(attackCategory, (int)attr1st)
							+ buff.getAttributeUpdatePct((int)attr1st);
			float calcAdd2	= UnitCtrl.Skill.SkillDetail.calcPercentAdding(atk, addVal2, addVal);
			// Both bonuses are computed from atk before either is added, so they do not compound.
			atk			= atk + calcAdd + calcAdd2;
			
			// 属性強化(副属性)
			int num = UnitBattleParam.getAttackAttributeNum();
			float refVal	= 0f;
			float refVal2	= 0f;
			float attrVal	= 0f;
			for(byte i = 0; i < num; i++)
			{
				refVal		= buff.getAttackAttributeAggressivityAdd(i);
				refVal2		= buff.getAttackAttributeAggressivityPct(i)
							+ buff.getAttributeUpdatePct(attackCategory, i)
							+ buff.getAttributeUpdatePct(i);
				// Skips attributes that have no buff at all.
				if(0f == refVal && 0f == refVal2) { continue; }
				
				if(attr2nd.TryGetValue(i, out attrVal))
				{
					// Existing secondaries are scaled by the percent and increased by the flat
					// value.
					attr2nd[i] = UnitCtrl.Skill.SkillDetail.calcTotalPercentAdding(attrVal, refVal2, refVal);
				}else
				{
					// A missing attribute gets an entry only from a positive flat add, since a
					// percent has nothing to scale.
					if(0f < refVal){ attr2nd.Add(i, refVal); }
				}
			}
			
			// ダメージ特化最終補正
			this.finallyDamagePct		= buff.finallyGivenDamagePct;
			this.finallyDamageAdd		= buff.finallyGivenDamageAdd;
			// Builds a table-sized list when needed and copies the buff values index by index. The
			// buff array must not be longer than that list, because writing past its end throws.
			if(null != buff.finallyAttributeGivenDamagePct && 0 < buff.finallyAttributeGivenDamagePct.Length)
			{
				if(null == this.finallyAttributeDamagePct)
				{
					this.finallyAttributeDamagePct = UnitBattleParam.createAttackAttributeResistList();
				}
				for (int i = 0; i < buff.finallyAttributeGivenDamagePct.Length; i++) {
					finallyAttributeDamagePct[i] = buff.finallyAttributeGivenDamagePct[i];
				}
			}
		}
		/// <summary>
		/// Arm with isExArmShot or isExArmAttack, or Leg with isExLegShot, gives 1.0 whatever the
		/// weapon's value. Any other case keeps defaultPt.
		/// </summary>
		private float getBaseSPpoint(WeaponAttackParamSet.Part part, SkillBuffParams buff, float defaultPt)
		{
			float retVal = defaultPt;
			switch (part) {
			case WeaponAttackParamSet.Part.Arm:
				if(buff.isExArmShot || buff.isExArmAttack)
				{
					retVal = 1.0f;
				}
				break;
			case WeaponAttackParamSet.Part.Leg:
				if(buff.isExLegShot)
				{
					retVal = 1.0f;
				}
				break;
			default:
				break;
			}
			return retVal;
		}
		
		/// <summary>
		/// Default returns the caller's choice. Short returns false and Long returns true.
		/// </summary>
		private bool attackParamSwitch(AttackParamType attackType, bool defaultType)
		{
			if(AttackParamType.Default == attackType) return defaultType;
			if(AttackParamType.Short == attackType) return false;
			if(AttackParamType.Long == attackType) return true;
			
			return defaultType;
			
		}
	}
	public enum AttackParamType
	{
		Default,
		Short,
		Long
	}
	
	/// <summary>
	/// Damage split into keyed entries. Keys are attributes, weapon keys or 9999, and Add throws on
	/// a repeated key.
	/// </summary>
	public sealed class DamageDetail {
		private Dictionary<int, float> details = new Dictionary<int, float>();
		public DamageDetail()
		{
		}
		
		public Dictionary<int, float> Detail{
			get{return this.details;}
		}
		
		public void Add(int key, float value) {
			this.details.Add(key, value);
		}
		
		public float Damage {
			get{
				// Recomputed on every read, so a read after each Add gives the running total that
				// calcDamageDetail relies on.
				return this.details.Sum(pair => pair.Value);
			}
		}
	}
}
