/*
 * Accumulates one unit's skill buff totals. setup sizes every per-attribute table from the
 * attribute count, clears the endure counters and zeroes everything. reset zeroes the totals
 * before effects are reapplied. paramPostProcessing refreshes the endure flag and, for player
 * units only, clamps selected totals to the loaded ranges. The getters return 0 or null for
 * missing keys, null tables and out-of-range indices, so callers never need to check sizes.
 */
using System.Collections.Generic;

namespace UnitCtrl.Skill
{
	/// <summary>
	/// ユニットに掛かっているスキルバフの合計. 割合 (Pct, 0.5 で +50%) と加算 (Add).
	/// スキル効果詳細が変わると reset し, 全ての詳細を掛け直して paramPostProcessing で範囲に収める.
	/// </summary>
	public sealed class SkillBuffParams
	{
		/// <summary>根性 (致死ダメージを耐える) の回数と, 耐えた後の無敵時間.</summary>
		public sealed class EndureDeath
		{
			/// <summary>スキルが与えた回数の合計 (reset で 0).</summary>
			public int count;
			/// <summary>
			/// Cleared together with count by reset.
			/// </summary>
			public float invincibleTime;
			/// <summary>この戦闘で耐えた回数 (allClear でだけ 0).</summary>
			public int invokedCount;

			/// <summary>
			/// Recomputed only by update, invoke and allClear, so after count changes it is stale
			/// until paramPostProcessing runs.
			/// </summary>
			public bool IsEnableInvoke { get; private set; }

			public void update()
			{
				// With count 2 and invokedCount 1 this gives true; one more invoke makes it 2 < 2,
				// which is false.
				IsEnableInvoke = invokedCount < count;
			}

			public void invoke()
			{
				++invokedCount;
				update();
			}

			/// <summary>
			/// invokedCount is kept and update is not called, so uses already spent still count
			/// once buffs are reapplied.
			/// </summary>
			public void reset()
			{
				count = 0;
				invincibleTime = 0f;
			}

			public void allClear()
			{
				reset();
				invokedCount = 0;
				update();
			}
		}

		public float shortAttackPct;
		public float shortAttackAdd;
		public float updateShortAtcPct;
		public float longAttackPct;
		public float longAttackAdd;
		public float updateLongAtcPct;
		public float defencePct;
		public float defenceAdd;
		public float moveSpeedPct;
		public float moveSpeedAdd;
		public float finallyGivenDamagePct;
		public float finallyGivenDamageAdd;
		public float finallyReceiveDamagePct;
		public float finallyReceiveDamageAdd;
		/// <summary>属性ごとの与ダメージ割合 (添字は属性).</summary>
		public float[] finallyAttributeGivenDamagePct;
		/// <summary>属性ごとの被ダメージ割合 (添字は属性).</summary>
		public List<float> finallyAttributeReceiveDamagePct;
		public float chargeShotTimePct;
		public float multiLockDelayPct;
		public float staminaConsumptionPct;
		public float skillPointPct;
		public float defeatSkillPointPct;

		/// <summary>攻撃に足す状態異常蓄積値 (状態異常蓄積 ID ごと).</summary>
		public Dictionary<string, float> badStatusWreakList = new Dictionary<string, float>();
		/// <summary>攻撃に足す状態異常蓄積のダメージ比 (状態異常蓄積 ID ごと).</summary>
		public Dictionary<string, float> badStatusDamageRatioWreakList = new Dictionary<string, float>();
		/// <summary>状態異常の種類ごとの耐性.</summary>
		public Dictionary<int, float> badStatusResistList = new Dictionary<int, float>();

		/// <summary>ショットの種類 1..4 をビット 0..3 に持つ, 攻撃バリエーションを変えたい種類.</summary>
		public byte shotCommandVariationFlg;
		/// <summary>
		/// Read through getShotCommand, which gives 0 for a category with no entry.
		/// </summary>
		public Dictionary<ShotDefine.CommandCategory, int> shotCommand = new Dictionary<ShotDefine.CommandCategory, int>();

		public bool isExArmShot;
		public bool isExArmAttack;
		public bool isExLegShot;
		public bool isExcludePerfectCheck;
		public bool isSuperArmor;
		/// <summary>ビット 1: 無敵, ビット 2: 体の当たりは残す.</summary>
		public byte isInvincible;
		/// <summary>効果の掛け直しのたびに体力へ足す量.</summary>
		public int wrapAddingHitPoint;

		/// <summary>
		/// This instance is kept across reset, which clears only its fields.
		/// </summary>
		public EndureDeath endureDeath = new EndureDeath();
		/// <summary>
		/// reset replaces these two objects with new ones, so references taken earlier keep the old
		/// values.
		/// </summary>
		public SkillBuffStepParams stepParams = new SkillBuffStepParams();
		public SkillBuffWeightDivisionParams weightParams = new SkillBuffWeightDivisionParams();

		/// <summary>受けたダメージを変えるスキル. 無ければそのまま.</summary>
		public System.Func<float, UnitBase, float> damageOnDamage;

		/// <summary>属性ごと (添字は属性) の値.</summary>
		public float[] attackAttributeResist;
		public float[] attackAttributeAggressivityPct;
		public float[] attackAttributeAggressivityAdd;
		public float[] attributeUpdatePct;
		/// <summary>攻撃の分類ごとの属性の強化.</summary>
		public Dictionary<UnitBattleParam.AttackCategory, float[]> categoryAttributeUpdatePct = new Dictionary<UnitBattleParam.AttackCategory, float[]>();

		/// <summary>コマンド ID ごとの弾のバフ, 反動の割合, 近接モーション速度の割合.</summary>
		public Dictionary<int, SkillBuffBulletParams> shotBulletParams = new Dictionary<int, SkillBuffBulletParams>();
		public Dictionary<int, float> shotRecoilForcePct = new Dictionary<int, float>();
		public Dictionary<int, float> shortAttackMotionSpeedPct = new Dictionary<int, float>();

		/// <summary>
		/// Decides whether the range sheet is loaded and whether paramPostProcessing clamps.
		/// </summary>
		private bool isPlayer_;

		/// <summary>
		/// 属性の数で表を作って全てを 0 にする. プレイヤーは値の範囲を読む.
		/// </summary>
		public void setup(bool isPlayer)
		{
			isPlayer_ = isPlayer;
			if (isPlayer_) {
				// Only player units load the value ranges; other units are never clamped.
				SkillValueRange.setupSheetData();
			}
			// Every per-attribute table is created with this length; at guards any index beyond
			// it.
			int num = UnitBattleParam.getAttackAttributeNum();
			finallyAttributeGivenDamagePct = new float[num];
			// The list is built from a zeroed array so it has num entries that reset and clamping
			// can overwrite by index.
			finallyAttributeReceiveDamagePct = new List<float>(new float[num]);
			attackAttributeResist = new float[num];
			attackAttributeAggressivityPct = new float[num];
			attackAttributeAggressivityAdd = new float[num];
			attributeUpdatePct = new float[num];
			// The category tables are emptied only here; reset zeroes their arrays but keeps the
			// keys.
			categoryAttributeUpdatePct.Clear();
			// setup is the only place in this class that resets the endure use counts.
			endureDeath.allClear();
			reset();
		}

		/// <summary>
		/// バフの合計を 0 に戻す (根性の使用回数と攻撃バリエーションの旗は残す).
		/// </summary>
		public void reset()
		{
			shortAttackPct = shortAttackAdd = updateShortAtcPct = 0f;
			longAttackPct = longAttackAdd = updateLongAtcPct = 0f;
			defencePct = defenceAdd = 0f;
			moveSpeedPct = moveSpeedAdd = 0f;
			finallyGivenDamagePct = finallyGivenDamageAdd = 0f;
			finallyReceiveDamagePct = finallyReceiveDamageAdd = 0f;
			chargeShotTimePct = multiLockDelayPct = staminaConsumptionPct = 0f;
			skillPointPct = defeatSkillPointPct = 0f;
			// The clear helper skips null tables, so reset before setup does not throw.
			clear(finallyAttributeGivenDamagePct);
			if (null != finallyAttributeReceiveDamagePct) {
				for (int i = 0; i < finallyAttributeReceiveDamagePct.Count; ++i) { finallyAttributeReceiveDamagePct[i] = 0f; }
			}
			clear(attackAttributeResist);
			clear(attackAttributeAggressivityPct);
			clear(attackAttributeAggressivityAdd);
			clear(attributeUpdatePct);
			// Arrays are zeroed in place, so categories stay present and report 0.
			foreach (var values in categoryAttributeUpdatePct.Values) { clear(values); }

			badStatusWreakList.Clear();
			badStatusDamageRatioWreakList.Clear();
			badStatusResistList.Clear();
			shotCommand.Clear();
			shotBulletParams.Clear();
			shotRecoilForcePct.Clear();
			shortAttackMotionSpeedPct.Clear();

			isExArmShot = isExArmAttack = isExLegShot = false;
			isExcludePerfectCheck = false;
			isSuperArmor = false;
			isInvincible = 0;
			wrapAddingHitPoint = 0;
			// Without the delegate, damageOnDamage_ returns the damage unchanged.
			damageOnDamage = null;
			// update is not called here, so IsEnableInvoke keeps its old value until
			// paramPostProcessing.
			endureDeath.reset();
			stepParams = new SkillBuffStepParams();
			weightParams = new SkillBuffWeightDivisionParams();
		}

		/// <summary>
		/// 掛け終えた合計を値の範囲に収める (範囲を読んだプレイヤーだけ).
		/// </summary>
		public void paramPostProcessing()
		{
			// The endure flag is refreshed for every unit, before the player check.
			endureDeath.update();
			// DefencePct serves as the test that the ranges were loaded; when it is null, nothing
			// is clamped.
			if (!isPlayer_ || null == SkillValueRange.DefencePct) {
				return;
			}
			// Only the totals listed here are clamped; shortAttackPct, longAttackPct, the update
			// percentages, attackAttributeResist and attributeUpdatePct keep their raw sums.
			defencePct = SkillValueRange.DefencePct.clamp(defencePct);
			defenceAdd = SkillValueRange.DefenceAdd.clamp(defenceAdd);
			moveSpeedPct = SkillValueRange.MoveSpeedPct.clamp(moveSpeedPct);
			moveSpeedAdd = SkillValueRange.MoveSpeedAdd.clamp(moveSpeedAdd);
			shortAttackAdd = SkillValueRange.ShortAttackAdd.clamp(shortAttackAdd);
			longAttackAdd = SkillValueRange.LongAttackAdd.clamp(longAttackAdd);
			finallyGivenDamagePct = SkillValueRange.FinallyGivenDamagePct.clamp(finallyGivenDamagePct);
			finallyGivenDamageAdd = SkillValueRange.FinallyGivenDamageAdd.clamp(finallyGivenDamageAdd);
			finallyReceiveDamagePct = SkillValueRange.FinallyReceiveDamagePct.clamp(finallyReceiveDamagePct);
			finallyReceiveDamageAdd = SkillValueRange.FinallyReceiveDamageAdd.clamp(finallyReceiveDamageAdd);
			clamp(finallyAttributeGivenDamagePct, SkillValueRange.FinallyAttributeGivenDamagePct);
			if (null != finallyAttributeReceiveDamagePct) {
				for (int i = 0; i < finallyAttributeReceiveDamagePct.Count; ++i) {
					finallyAttributeReceiveDamagePct[i] = SkillValueRange.FinallyAttributeReceiveDamagePct.clamp(finallyAttributeReceiveDamagePct[i]);
				}
			}
			clamp(attackAttributeAggressivityPct, SkillValueRange.AttackAttributeAggressivityPct);
			clamp(attackAttributeAggressivityAdd, SkillValueRange.AttackAttributeAggressivityAdd);
		}

		/// <summary>
		/// With num attributes, any index below 0 or at num or above returns 0.
		/// </summary>
		public float getAttackAttributeResist(int attribute) { return at(attackAttributeResist, attribute); }
		public float getAttackAttributeAggressivityPct(int attribute) { return at(attackAttributeAggressivityPct, attribute); }
		public float getAttackAttributeAggressivityAdd(int attribute) { return at(attackAttributeAggressivityAdd, attribute); }
		public float getAttributeUpdatePct(int attribute) { return at(attributeUpdatePct, attribute); }

		public float getAttributeUpdatePct(UnitBattleParam.AttackCategory category, int attribute)
		{
			float[] values;
			// A category with no table returns 0 for every attribute.
			return categoryAttributeUpdatePct.TryGetValue(category, out values) ? at(values, attribute) : 0f;
		}

		public int getShotCommand(ShotDefine.CommandCategory category)
		{
			int value;
			return shotCommand.TryGetValue(category, out value) ? value : 0;
		}

		/// <summary>コマンドの弾のバフ. 無ければ null.</summary>
		public SkillBuffBulletParams getShotBulletParams(int commandId)
		{
			SkillBuffBulletParams value;
			return shotBulletParams.TryGetValue(commandId, out value) ? value : null;
		}

		public float getShotRecoilForcePct(int commandId)
		{
			float value;
			return shotRecoilForcePct.TryGetValue(commandId, out value) ? value : 0f;
		}

		/// <summary>コマンドの近接モーション速度の割合 (2 番目の引数は使わない).</summary>
		public float getShortAttackMotionSpeedPct(int commandId, int category)
		{
			float value;
			return shortAttackMotionSpeedPct.TryGetValue(commandId, out value) ? value : 0f;
		}

		/// <summary>受けたダメージにスキルの変更を掛ける.</summary>
		public float damageOnDamage_(float damage, UnitBase unit)
		{
			return (null == damageOnDamage) ? damage : damageOnDamage(damage, unit);
		}

		private static float at(float[] values, int index)
		{
			// Returns 0 for a null table or an index outside it.
			return (null != values && 0 <= index && index < values.Length) ? values[index] : 0f;
		}

		private static void clear(float[] values)
		{
			if (null != values) { System.Array.Clear(values, 0, values.Length); }
		}

		private static void clamp(float[] values, SkillValueRange.ValueRange range)
		{
			// A missing table or range leaves the values unchanged.
			if (null == values || null == range) { return; }
			for (int i = 0; i < values.Length; ++i) { values[i] = range.clamp(values[i]); }
		}
	}
}
