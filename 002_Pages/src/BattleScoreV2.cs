/*
 * Keeps a running per-area, per-unit battle score for online play and turns it into a final
 * BattleScoreInfo. A single static instance is created by initialize, whose setup builds one
 * AreaScoreData per area and marks the starting area. Hits and self-cast all-range recovery skills
 * then add attack and support points to the current unit's entry in the current area. Moving to a
 * new area carries the running total into that area's PreviousPoint. calcTotalScore sums every
 * area and adds time and HP bonuses, and setMultiSyncDataResultAndLog then fills in per-player
 * server results, so it needs calcTotalScore to have run first. When offline, or when
 * isDebugScore_g is false, almost every method returns at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

using System.Diagnostics;

using PMath.Secure;

//*----------------------------------------------------------------------------*/
/// <summary>
/// バトルスコアv2
/// </summary>
public sealed class BattleScoreV2
{
#region static
	/// <summary>
	/// When false, IsUseOfflineBattleScore turns true for every instance and nearly all scoring
	/// stops; the constructor clears it when the score_RecommendedLvLimit define is 99999 or more,
	/// and nothing here sets it back to true.
	/// </summary>
	public static bool isDebugScore_g = true;
	/// <summary>
	/// Gates the drawing in showDebugBattleScoreGui; nothing here changes it.
	/// </summary>
	public static bool isDebugGuiShow_g = false;
	
	/// <summary>
	/// Created lazily by initialize and dropped by terminate; every static entry point returns
	/// early or 0 while it is null.
	/// </summary>
	static BattleScoreV2 instance_g = null;
	/// <summary>
	/// Worked out once from Screen.width at static initialization, giving a 150x60 box 200 px in
	/// from the right edge; later screen size changes do not move it.
	/// </summary>
	static readonly Rect sizeRect = new Rect(Screen.width - 200, 100, 150, 60);
#endregion // static
//-----------------------------------------------------------------------------
#region UnitScoreData
	/// <summary>
	/// スコア情報クラス
	/// </summary>
	public sealed class UnitScoreData
	{
		/// <summary>
		/// clear() zeroes both point totals, so a fresh entry always starts at 0.
		/// </summary>
		public UnitScoreData()
		{
			clear();
		}
		
#region Get/Set
		/// <summary> 攻撃ポイント </summary>
		public int AttackPoint
		{
			// Reads and writes pass through the Value of the PMath.Secure.Int field rather than a
			// plain int, so += on AttackPoint performs a get followed by a set.
			get { return attackPoint_.Value; }
			set { attackPoint_.Value = value; }
		}
		/// <summary> サポートポイント </summary>
		public int SupportPoint { get; set; }
#endregion //Get/Set

		/// <summary>
		/// Field initializers run before the constructor body, so this object already exists when
		/// the constructor's clear() writes AttackPoint.
		/// </summary>
		private Int attackPoint_ = new PMath.Secure.Int(0);
		
//-----------------------------------------------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		public void clear()
		{
			AttackPoint = 0;
			SupportPoint = 0;
		}

		/// <summary>
		/// リアルタイムでのトータルスコア
		/// </summary>
		/// <returns>スコア</returns>
		public int RealTimeTotalPoint
		{
			// Live sum of both totals, e.g. 1200 attack + 300 support = 1500.
			get { return AttackPoint + SupportPoint; }
		}
	}
#endregion // UnitScoreData

#region AreaScoreData
	/// <summary>
	/// エリアスコア情報
	/// </summary>
	public sealed class AreaScoreData
	{
		/// <summary>
		/// clear() runs before UnitScores is assigned; the null check inside clear is what lets
		/// this constructor succeed.
		/// </summary>
		public AreaScoreData()
		{
			clear();
			UnitScores = new Dictionary<uint, UnitScoreData>();
		}
		
#region Get/Set
		/// <summary> エリア消化時間[秒] </summary>
		public float QuestTime { get; set; }
		/// <summary> エネミー総HP </summary>
		public float CalculateEnemyHitPoint { get; set; }
		/// <summary> 総与ダメ </summary>
		public float TotalEnemyHitPoint { get; set; }
		
		/// <summary> 攻撃スコア最大値 </summary>
		public int OccupancyAttackPoint { get; set; }
		/// <summary> ダメージポイントレート </summary>
		public float AttackPointRate { get; set; }
		/// <summary> コンティニュー数 </summary>
		public int ContinueCount { get; set; }
		/// <summary> エリア終了時スコア </summary>
		public int PreviousPoint { get; set; }
		
		/// <summary> ユニットのスコア情報セット </summary>
		public Dictionary<uint, UnitScoreData> UnitScores { get; private set; }
#endregion //Get/Set
		
//-----------------------------------------------------------------------------
		/// <summary>
		/// 初期化
		/// </summary>
		public void clear()
		{
			QuestTime = 0f;
			CalculateEnemyHitPoint = 0;
			TotalEnemyHitPoint = 0;
			OccupancyAttackPoint = 0;
			AttackPointRate = 0;
			ContinueCount = 0;
			PreviousPoint = 0;
			
			// UnitScores is still null when the constructor calls clear, so this guard is needed
			// there.
			if (UnitScores != null)
				UnitScores.Clear();
		}
		
		/// <summary>
		/// ユニットのスコアデータ取得
		/// </summary>
		/// <param name='idHash'> uint型ID </param>
		/// <param name='isCreateData'> データ作成フラグ </param>
		/// <returns> ユニットのスコアデータ。nullは取得失敗 </returns>
		public UnitScoreData getUnitScoreData(uint idHash, bool isCreateData = true)
		{
			// Returns the existing entry if there is one; otherwise creates, stores and returns a
			// zeroed entry, or returns null without storing anything when isCreateData is false.
			// Read-only callers pass false so they add no empty entries.
			UnitScoreData data = null;
			
			if (UnitScores.TryGetValue(idHash, out data))
			{
				return data;
			}
			
			if (!isCreateData)
				return null;
			
			data = new UnitScoreData();
			UnitScores.Add(idHash, data);
			
			return data;
		}
		
		/// <summary>
		/// リアルタイムでのトータルスコア
		/// </summary>
		/// <returns>スコア</returns>
		public int getRealTimeTotalScore(uint currentUnitIdHash)
		{
			// Uses the creating overload, so asking for a unit's score inserts an entry for it.
			// Example: 1500 unit points + 2 continues + PreviousPoint 4000 = 5502.
			UnitScoreData data = getUnitScoreData(currentUnitIdHash);
			int score = data.RealTimeTotalPoint;
			return score + ContinueCount + PreviousPoint;
		}
		
		/// <summary>
		/// エリアスコアを取得
		/// </summary>
		/// <param name='currentUnitIdHash'> 操作キャラのユニットIDハッシュ </param>
		/// <returns> エリアスコア </returns>
		public int getAreaScore(uint currentUnitIdHash)
		{
			// Same as getRealTimeTotalScore but without PreviousPoint, so only this area's own
			// points and continues are counted.
			UnitScoreData data = getUnitScoreData(currentUnitIdHash);
			return data.RealTimeTotalPoint + ContinueCount;
		}
		
		/// <summary>
		/// 攻撃ポイントレートをセット
		/// </summary>
		/// <param name='maxPoint'> 最大値 </param>
		/// <param name='areaNum'> エリア数 </param>
		/// <param name='areaEnemyTotalHp'> エリア敵のトータルHP </param>
		/// <param name='attackRate'> レート </param>
		public void setupAttackScoreRate(int maxPoint, int areaNum, float areaEnemyTotalHp, float attackRate)
		{
			// A zero HP total would divide by zero below; returning leaves the earlier
			// OccupancyAttackPoint and AttackPointRate unchanged (0 on fresh data).
			if (areaEnemyTotalHp == 0f)
				return;

			// maxPoint / areaNum is integer division done first, so areaNum must not be 0.
			// Example: 100000 / 3 = 33333, times rate 1.0, floored to 33333.
			OccupancyAttackPoint = Mathf.FloorToInt(((maxPoint / areaNum) * attackRate));

			// Points per HP of damage: 33333 / 50000 HP gives about 0.6667, so dealing the whole
			// area's HP earns about OccupancyAttackPoint.
			float rate = OccupancyAttackPoint / areaEnemyTotalHp;
			AttackPointRate = Mathf.Max(0, rate);
		}
	}
#endregion // AreaScoreData
	
#region Areaごとのデータ生成・解放/Get/Set
	/// <summary> インスタンス </summary>
	public static BattleScoreV2 Instance { get { return instance_g; } }
	
	/// <summary> クエストスコア情報 </summary>
	public BattleScoreInfo ScoreInfo { get { return scoreInfo_; } }
		
	/// <summary>
	/// 生成
	/// </summary>
	public static BattleScoreV2 initialize(int areaNum, int currentAreaNumber)
	{
		// A second call reuses the instance and only re-runs setup, so the define values read in
		// the constructor are not read again until after terminate.
		if (instance_g == null)
		{
			instance_g = new BattleScoreV2();
		}
		
		// セットアップ
		instance_g.setup(areaNum, currentAreaNumber);
		return instance_g;
	}
	
	/// <summary>
	/// エリアスコアデータ解放
	/// </summary>
	public static void terminate()
	{
		// release wipes the per-battle state before the reference is dropped; the next initialize
		// then builds a new instance and re-reads the defines.
		if (instance_g != null)
		{
			instance_g.release();
		}
		
		instance_g = null;
	}
	
	/// <summary>
	/// リスタート時の処理呼び出し
	/// </summary>
	/// <param name='currentAreaNumber'> 現在のエリア番号 </param>
	public static void restart(int currentAreaNumber)
	{
		// No-op before initialize or after terminate.
		if (instance_g == null)
			return;
		
		// reset keeps the area count from the last setup.
		instance_g.reset(currentAreaNumber);
	}
	
	/// <summary>
	/// エリアスコアデータリセット（再生成はしない)
	/// </summary>
	/// <param name='targetAreaNumber'> 対象のエリア番号 </param>
	public static void resetAreaData(int targetAreaNumber)
	{
		if (instance_g == null)
			return;
		
		// Resets one area's scores while keeping its timing and rate setup; see
		// resetAreaScoreData.
		instance_g.resetAreaScoreData(targetAreaNumber);
	}

	/// <summary>
	/// GUIでBattleScoreでめたデータを表示します
	/// </summary>
	[Conditional("DEBUG_BUILD")]
	public static void showDebugBattleScore()
	{
		// Calls to this method are left out of builds that do not define DEBUG_BUILD. It draws
		// with GUILayout, which only works during Unity's OnGUI pass.
		if (instance_g == null)
			return;
		
		instance_g.showDebugBattleScoreGui();
	}
	
	/// <summary>
	/// 現在のエリアスコアを取得
	/// </summary>
	/// <returns> エリアスコア </returns>
	public static int getAreaScore()
	{
		if (instance_g == null)
			return 0;
		
		// Offline play reports 0 here instead of a score.
		if (instance_g.IsUseOfflineBattleScore)
			return 0;
		
		return instance_g.getCurrentAreaScore();
	}
#endregion // Areaごとのデータ生成・解放/Get/Set

	/// <summary> データ生成 </summary>
	/// <param name='areaNum'> エリア数量 </param>
	/// <param name='currentAreaNumber'> 現在のエリア番号 </param>
	public void setup(int areaNum, int currentAreaNumber)
	{
		// release runs first so nothing from an earlier battle is left over. When offline it
		// returns with areaScoreData_ null, which is why every scoring method checks
		// IsUseOfflineBattleScore before touching area data.
		release();
		
		Battle battle = Battle.Instance;
		isOnline_ = battle.IsOnlineMode;
		if (!isOnline_)
			return;
		
		areaMng_ = battle.AreaMan;
		areaNum_ = areaNum;
		// release just set sync_ to null, so Synchronizer2.Instance is fetched on every online
		// setup.
		if (null == sync_)
			sync_ = Synchronizer2.Instance;
		
		// Index i holds area number i + 1; getAreaScoreData maps area numbers onto this list.
		areaScoreData_ = new List<AreaScoreData>(areaNum_);
		for (int i = 0; i < areaNum_; i++)
		{
			AreaScoreData areaScore = new AreaScoreData();
			areaScoreData_.Add(areaScore);
		}
		
		// On fresh data currentAreaNum_ is 0, so the PreviousPoint carried in is read from area
		// index 0's zeroed entry and is 0.
		setCurrentAreaNumber(currentAreaNumber);
	}
	
	/// <summary> リスタート時の処理 </summary>
	/// <param name='currentAreaNumber'> 現在のエリア番号 </param>
	public void reset(int currentAreaNumber)
	{
		// areaNum_ is read as the argument before setup's release() zeroes it, so the old area
		// count survives.
		setup(areaNum_, currentAreaNumber);
	}
	
#region Score格納用
	/// <summary>
	/// targetAreaNumber is 1-based. It clears the area's unit scores, ContinueCount and
	/// TotalEnemyHitPoint, and keeps the carried-in score, time and attack-rate setup. The
	/// battle-wide continueCount_ and deadCount_ are not touched.
	/// </summary>
	public void resetAreaScoreData(int targetAreaNumber)
	{
		if (IsUseOfflineBattleScore)
			return;
		
		// 0origin
		targetAreaNumber -= 1;
		// Area number 0 or below is ignored; numbers above areaNum_ land on the last area through
		// getAreaScoreData.
		if (0 > targetAreaNumber)
			return;
		
		// 値格納
		AreaScoreData currentAreaScoreData = getAreaScoreData(targetAreaNumber);
		// 一度セーブしておく
		int previousPoint = currentAreaScoreData.PreviousPoint;
		// These fields are copied out because clear() zeroes them, and they are written back just
		// below.
		float questTime = currentAreaScoreData.QuestTime;
		float calcEnemyHitPoint = currentAreaScoreData.CalculateEnemyHitPoint;
		int occupancyAttackPoint = currentAreaScoreData.OccupancyAttackPoint;
		float attackPointRate = currentAreaScoreData.AttackPointRate;
		// クリア
		currentAreaScoreData.clear();
		// セーブしたものをぶち込む
		currentAreaScoreData.PreviousPoint = previousPoint;
		currentAreaScoreData.QuestTime = questTime;
		currentAreaScoreData.CalculateEnemyHitPoint = calcEnemyHitPoint;
		currentAreaScoreData.OccupancyAttackPoint = occupancyAttackPoint;
		currentAreaScoreData.AttackPointRate = attackPointRate;
	}
	
	
	/// <summary>
	/// 現在のエリア番号を設定 ※inBattleのエリア番号を渡します
	/// </summary>
	/// <param name='areaNumber'> 戦闘中におけるエリア数 </param>
	public void setCurrentAreaNumber(int areaNumber)
	{
		// Numbers above areaNum_ are ignored, but 0 and negatives are accepted, and those then
		// resolve to the first area.
		if (IsUseOfflineBattleScore)
			return;
		
		if (areaNumber > areaNum_)
			return;
		
		// Reads the running total before currentAreaNum_ changes, so it is the old area's final
		// score. Example: leaving area 1 at 5502 sets area 2's PreviousPoint to 5502, and area 2's
		// live score starts there.
		int pt = getRealTimeScore(-1);
		currentAreaNum_ = areaNumber;
		AreaScoreData currentAreaScoreData = getCurrentAreaScoreData();
		currentAreaScoreData.PreviousPoint = pt;
		
		// Pushes the new running total to the on-screen score.
		refreshScoreGui();
	}
	
	/// <summary>
	/// 合計ダメージをセット
	/// </summary>
	/// <param name='total'> 合計ダメージ </param>
	/// <param name='recommendedLv'> 推奨レベル </param>
	public void setTotalEnemyHitPoint(float total, int recommendedLv)
	{
		// Must run for an area before its hits score: until it does, AttackPointRate is 0 and
		// addAttackPoint adds 0 points.
		if (IsUseOfflineBattleScore)
			return;
		
		// A negative total becomes 0, which makes setupAttackScoreRate return without changing the
		// rate.
		total = Mathf.Max(0, total);
		AreaScoreData currentAreaScoreData = getCurrentAreaScoreData();
		currentAreaScoreData.CalculateEnemyHitPoint = total;
		
		// The recommended level is stored once while it is still 0 and capped at
		// recommendedLvLimit_, e.g. 45 with a limit of 30 gives 30. release does not reset it.
		if (recommendedLevel_ == 0)
		{
			recommendedLevel_ = recommendedLv;
			if (recommendedLvLimit_ < recommendedLevel_)
			{
				recommendedLevel_ = recommendedLvLimit_;
			}
		}
		
		// Splits TotalPointBase_ evenly across areaNum_ areas and scales by attackOccupancyRate_
		// to get this area's cap and points-per-HP.
		currentAreaScoreData.setupAttackScoreRate(TotalPointBase_, areaNum_, total, attackOccupancyRate_);
	}
	
	/// <summary>
	/// エリアの消化時間をセット
	/// </summary>
	/// <param name='totalSecond'> 消化時間[秒] </param>
	/// <param name='isClearSecond'> trueならクリアエリアの秒数となる </param>
	public void setAreaMaxTime(float totalSecond, bool isClearSecond)
	{
		if (IsUseOfflineBattleScore)
			return;
		
		AreaScoreData currentAreaScoreData = getCurrentAreaScoreData();
		// The sign carries the clear flag: cleared areas store a negative time, which
		// calcTotalScore reads back through Abs and the sign test.
		currentAreaScoreData.QuestTime = (!isClearSecond) ? totalSecond : -totalSecond;
	}
	
	/// <summary>
	/// 加算時間を格納
	/// </summary>
	/// <param name='val'> 時間 </param>
	public void addAdditionalTime(float val)
	{
		if (IsUseOfflineBattleScore)
			return;
		
		// Summed across the battle, cleared by release, and taken off elapsed time when the time
		// bonus is computed.
		additionalTime_ += val;
	}
	
	/// <summary>
	/// 合計スコア算出
	/// </summary>
	/// <param name='isClear'> クリアしたか否か </param>
	public void calcTotalScore(bool isClear)
	{
		// Sums the current unit's attack and support points over all areas, adds the time and HP
		// bonuses on a clear plus one point per continue, and replaces scoreInfo_.
		if (IsUseOfflineBattleScore)
			return;
		
		// 算出に使用されるデータ取得
		UnitManager unitMng = UnitManager.Instance;
		PlayerLog playerLog = Battle.Instance.LogMan.PlayerLog;
		UnitBase currentUnit = unitMng.getCurrentPlayer();
		List<UnitBase> units = unitMng.getPlayerList();
		
		// 各項目スコア
		int MaxPointScore = TotalPointBase_;
		
		int totalScore = 0;
		int attackScore = 0;
		int supportScore = 0;
		int timeBonusScore = 0;
		int hpBonusScore = 0;
		
		// 時間参照
		float questTotalTime = 0f;
		float battleTotalTime = 0f;
		float elapsedTime = 0f;
		
		// ボーナスファクター
		float remainingTimePer = 0f;
		float hpBonus = 0f;
		
		// Starts from the log's total clear time; each cleared area's negative QuestTime added
		// below lowers it by that area's seconds.
		battleTotalTime = playerLog.getTotalAreaClearTime();
		elapsedTime = battleTotalTime;
		
		// 時間、攻撃、サポート
		foreach (AreaScoreData areaSCore in areaScoreData_)
		{
			// Read-only lookup. An area where the current unit has no entry is skipped completely,
			// including its quest time.
			UnitScoreData unitScore = areaSCore.getUnitScoreData(currentUnit.objId.IdHash, false);
			
			if (unitScore == null)
				continue;
			
			// 攻撃
			attackScore += unitScore.AttackPoint;
			supportScore += unitScore.SupportPoint;
			
			// 時間
			questTotalTime += Mathf.Abs(areaSCore.QuestTime);
			// Example: QuestTime 120 (not cleared) and -180 (cleared) with battleTotalTime 250
			// gives questTotalTime 300 and elapsedTime 250 - 180 = 70.
			if (0 > areaSCore.QuestTime)
				elapsedTime += areaSCore.QuestTime;
		}
		
		// クリアしたら残り時間ボーナス
		if (isClear)
		{
			// Continuing the example with additionalTime_ 10: elapsed becomes 60, the ratio is 1 -
			// 60/300 = 0.8, and a questTimeBonus_ of 5000 gives 4000.
			elapsedTime = Mathf.Max(0f, elapsedTime - additionalTime_);
			// A total of 10 seconds or less gets the full ratio of 1, which also avoids dividing
			// by zero or a tiny total.
			if (10f < questTotalTime)
			{
				remainingTimePer = 1f - (elapsedTime / questTotalTime);
			}
			else
			{
				remainingTimePer = 1f;
			}
			
			timeBonusScore = calcFirstDigitZero(questTimeBonus_ * remainingTimePer);
		}
		
		// クリアしたらHPボーナス
		if (isClear)
		{
			hpBonus = currentUnit.getHitPointRatio();
			int resultHpPoint = unitHPBonus_;
			
			// Blends the HP ratio with the penalty, e.g. penalty 0.5 and 60% HP gives 0.5 * 0.6 +
			// 0.5 = 0.8; a penalty of 0 always gives 1.
			hpBonus = unitHPBonusPenalty_ * hpBonus + (1f - unitHPBonusPenalty_);
			resultHpPoint = calcOnlineModeHPBonus(deadCount_, unitHPBonus_, unitHPBonusPenalty_);
			
			// Example: no deaths and unitHPBonus_ 3000 gives 3000 * 0.8 = 2400, then the ones
			// digit is zeroed.
			hpBonusScore = calcFirstDigitZero(resultHpPoint * hpBonus);
		}
		
		totalScore = attackScore + supportScore + timeBonusScore + hpBonusScore;
		// Adds the battle-wide continue count, capped at 9 by onContinue, as raw points.
		totalScore += continueCount_;
		
		// The previous result is cleared before a new one replaces it; each value passed on is
		// clamped at 0 on its own.
		if (scoreInfo_ != null)
			scoreInfo_.clear();
		
		scoreInfo_ = createScoreInfo(
				Mathf.Floor(questTotalTime),
				Mathf.Floor(battleTotalTime),
				additionalTime_,
				Mathf.Max(0, MaxPointScore),
				Mathf.Max(0, totalScore),
				Mathf.Max(0, attackScore),
				Mathf.Max(0, supportScore),
				Mathf.Max(0, timeBonusScore),
				Mathf.Max(0, hpBonusScore)
			);
	}
		
	/// <summary> マルチプレイ時の結果取得 リザルトシーン直前で呼んでください </summary>
	/// <param name='isClear'> クリア結果 </param>
	public void setMultiSyncDataResultAndLog(bool isClear)
	{
		// Needs calcTotalScore to have run first, since it writes into scoreInfo_.
		if (IsUseOfflineBattleScore)
			return;
		
		if (null == sync_)
			return;
		
		// scoreInfo ユニットの結果シート作成
		Dictionary<int, int> syncHitCount = new Dictionary<int, int>();
		PlayerLog playerLog = Battle.Instance.LogMan.PlayerLog;
		List<UnitBase> playerList = UnitManager.Instance.getPlayerList();
		for (int i = 0; i < playerList.Count; i++)
		{
			int playerNo = playerList[i].objId.PlayerSlot;
			// The server numbers players from 1, while PlayerSlot is 0-based.
			int serverPlayerNo = playerNo + 1;// playerNoは0origin
			Common.Network.BattleResultPacketClient result = sync_.getResult(serverPlayerNo);
			// Set to 0 first so players with no server result still appear with 0 points.
			syncHitCount[playerNo] = 0;
			
			if (result == null)
				continue;
			
			// スコア格納
			syncHitCount[playerNo] = result.totalScore;
			
			// 取得したスコアの格納
			playerLog.setAttackCount(playerNo, false, result.attackCount);
			playerLog.setAttackHitCount(playerNo, false, result.hitCount);
			playerLog.setDefeatCount(playerNo, false, result.defeatCount);
		}
		
		// Replaces any per-unit points already on the result with the server totals.
		scoreInfo_.UnitsPoint = syncHitCount;
		
		// スコアログ格納
		unitScorePickLog(scoreInfo_.UnitsPoint);
	}
	
	/// <summary>
	/// 攻撃ポイントを追加
	/// </summary>
	/// <param name='targetUnit'> 攻撃先ユニット </param>
	/// <param name='bulletOwnerUnit'> 攻撃元ユニット </param>
	/// <param name='damage'> ダメージ </param>
	public void addAttackPoint(UnitBase targetUnit, UnitBase bulletOwnerUnit, float damage, float prevEnemyHp)
	{
		// Only damage to a non-summoned enemy that accepts bullet damage, dealt by a valid scoring
		// unit (not an enemy, and the current player when online), counts.
		if (IsUseOfflineBattleScore)
			return;
		
		if (false == targetUnit.EnableBulletDamage)
			return;
		
		if (null == targetUnit.EnemyBase || EnemyBase.GenerateType.Summon == targetUnit.EnemyBase.generateType)
			return;

		if (!isValidScoreUnit(bulletOwnerUnit))
			return;
		
		AreaScoreData currentAreaScoreData = getCurrentAreaScoreData();
		UnitScoreData unitScoreData = currentAreaScoreData.getUnitScoreData(bulletOwnerUnit.objId.IdHash);
		
		// 与ダメ取得
		// ダメ超過分削りたいので、prevHpから削る
		float attackPoint = damage > prevEnemyHp ? prevEnemyHp : damage;
		
		// Floored and ones-zeroed on every hit, so fractions are lost per hit. With rate 0.6667,
		// 300 gives 199 → 190, and a 15-damage hit gives 9 → 0.
		unitScoreData.AttackPoint += calcFirstDigitZero(attackPoint * currentAreaScoreData.AttackPointRate);
		// Raw capped damage is summed for the score-detail text, without the rate.
		currentAreaScoreData.TotalEnemyHitPoint += attackPoint;
		
		refreshScoreGui();
	}
	
	/// <summary>
	/// サポートポイント
	/// </summary>
	/// <param name='ownerUnit'> 有効化キャラ </param>
	/// <param name='pskill'> パッシブスキル </param>
	public void addSupportPoint(UnitBase ownerUnit, UnitCtrl.Skill.PassiveSkill pskill)
	{
		// Scores only a passive skill that does not exclude its owner and covers all range, used
		// by a valid scoring unit.
		if (IsUseOfflineBattleScore)
			return;
		
		if (!isValidScoreUnit(ownerUnit))
			return;
		
		if (pskill == null)
			return;
		
		// 自身を対象としたもの以外はカット
		if (pskill.isNotActivateMySelf)
			return;
		
		// 全体効果でないならカット
		if (!pskill.IsAllRange)
			return;
		
		AreaScoreData currentAreaScoreData = getCurrentAreaScoreData();
		UnitScoreData unitScoreData = currentAreaScoreData.getUnitScoreData(ownerUnit.objId.IdHash, true);
		
		// スコア取得
		int supportPoint = calcFirstDigitZero(calcSupportDetail(ownerUnit.objId.IdHash, pskill.ActiveTime, pskill.DetailList) * supportFactor_);
		
		unitScoreData.SupportPoint += supportPoint;
		
		refreshScoreGui();
	}
	
	/// <summary>
	/// リザルト時の継続回数カウンタ
	/// </summary>
	public void onContinue()
	{
		// Once continueCount_ reaches 9, further continues change neither this counter nor the
		// area's ContinueCount.
		if (IsUseOfflineBattleScore)
			return;
		
		// 9回超えたらカウント上げる必要はない
		if (9 == continueCount_)
		{
			return;
		}
		
		continueCount_++;
		
		AreaScoreData currentAreaScoreData = getCurrentAreaScoreData();
		// Each counted continue adds 1 to the current area's live score through ContinueCount.
		currentAreaScoreData.ContinueCount += 1;
		
		refreshScoreGui();
	}
	
	/// <summary>
	/// 対象ユニットが破壊された時の破壊カウンタ
	/// </summary>
	public void onDeadPlayerUnit(UnitBase unit)
	{
		if (IsUseOfflineBattleScore)
			return;
		
		// Only deaths of the current player count; the count lowers the HP bonus in
		// calcOnlineModeHPBonus.
		if (!UnitManager.Instance.isCurrentPlayer(unit))
			return;
		
		deadCount_++;
	}
#endregion // Score格納用
	
#region Get/Set
	/// <summary> 現在のエリアインデックス </summary>
	private int CurrentAreaIndex { get { return currentAreaNum_ - 1; } }
	/// <summary> 現在の操作ユニットのIDハッシュ </summary>
	private uint CurrentUnitIdHash {
		// 0 means not yet cached. If there is no current player it returns 0 without caching, so
		// the next read tries again. release does not clear the cached value.
		get
		{
			if (0 == currentUnitIdHash_)
			{
				UnitBase unit = UnitManager.Instance.getCurrentPlayer();
				if (null == unit)
					return 0;
				
				currentUnitIdHash_ = unit.objId.IdHash;
			}
			
			return currentUnitIdHash_;
		}
	}
	/// <summary>
	/// オフラインスコアを使うか否か
	/// </summary>
	/// <value>
	/// trueならオフラインスコア使用
	/// </value>
	private bool IsUseOfflineBattleScore { get { return !isOnline_ || !isDebugScore_g; } }
#endregion // Get/Set
	
	/// <summary>
	/// Private, so instances come only from initialize. Needs DefinesTableAccessor and
	/// Battle.Instance.Defines to be ready at the first initialize. The HP penalty is clamped to
	/// 0..1, and the int casts truncate the define values.
	/// </summary>
	BattleScoreV2()
	{
		DefinesTableAccessor accessor = Singleton<DefinesTableAccessor>.Instance;
		
		unitHPBonus_ = accessor.battleScoreUnitHPBonus;
		questTimeBonus_ = accessor.battleScoreQuestTimeBonus;
		unitHPBonusPenalty_ = Mathf.Clamp01(accessor.battleScoreHPBonusPenalty);
		
		BattleDefines defines = Battle.Instance.Defines;
		// 基準スコア
		TotalPointBase_ = (int)defines.getValue("score_TotalPoint");
		// レベルファクター
		recommendedLvFactor_ = defines.getValue("score_RecommendedLvFactor");
		// Reaching 99999 here switches off the static isDebugScore_g for every later instance as
		// well.
		recommendedLvLimit_ = (int)defines.getValue("score_RecommendedLvLimit");
		attackOccupancyRate_ = defines.getValue("score_attackOccupancyRate");
		supportFactor_ = defines.getValue("score_supportFactor");
		
		// ※デバッグ値、外部ファイルは未実装
		if (99999 <= recommendedLvLimit_)
			isDebugScore_g = false;
	}
	
	/// <summary> インスタンス削除 </summary>
	void release()
	{
		// Resets the per-battle counters and area data. scoreInfo_, recommendedLevel_,
		// currentUnitIdHash_ and the define-based fields are kept.
		isOnline_ = false;
		areaMng_ = null;
		sync_ = null;
		
		areaNum_ = 0;
		currentAreaNum_ = 0;
		additionalTime_ = 0;
		
		continueCount_ = 0;
		deadCount_ = 0;
		
		totalEnemyHP_ = 0;
		
		badstatusValueCache_.Clear();
		hitEnemyIds_.Clear();
		
		if (areaScoreData_ != null)
			areaScoreData_.Clear();
		areaScoreData_ = null;
	}
	
	/// <summary> スコア表示を更新 </summary>
	void refreshScoreGui()
	{
		if (IsUseOfflineBattleScore)
			return;
		
		// Nothing happens if the battle UI or its score widget is missing.
		BattleUI.BattleUICtrl uiCtrl = BattleUI.BattleUICtrl.Instance;
		if (null == uiCtrl || null == uiCtrl.Score)
			return;
		
		// Shows the live total, including the score carried in from earlier areas.
		uiCtrl.Score.setScore(getRealTimeScore(-1));
	}
	
	/// <summary> スコア情報マネージャに情報を格納 </summary>
	/// <param name='unitsScore'></param>
	void unitScorePickLog(Dictionary<int, int> unitsScore)
	{
		List<UnitBase> playerList = UnitManager.Instance.getPlayerList();
		for (int i = 0; i < playerList.Count; i++)
		{
			int playerNo = playerList[i].objId.PlayerSlot;
			int point = 0;
			// Players missing from the dictionary are logged with 0, since TryGetValue leaves
			// point at its default.
			unitsScore.TryGetValue(playerNo, out point);
			
			Battle.Instance.LogMan.PlayerLog.setScore(playerNo, false, point);
		}
	}
	
	/// <summary> 自信のみのスコアデータを算出 </summary>
	Dictionary<int, int> calcUnitsScore(int totalScore)
	{
		// Every player slot gets 0, then slot 0 gets the whole total; key 0 is written even if no
		// player uses slot 0.
		Dictionary<int, int> unitsScore = new Dictionary<int, int>();
		List<UnitBase> players = UnitManager.Instance.getPlayerList();
		for (int i = 0; i < players.Count; i++)
		{
			int playerNo = players[i].objId.PlayerSlot;
			unitsScore[playerNo] = 0;
		}
		
		unitsScore[0] = totalScore;
		
		return unitsScore;
	}
	
	/// <summary>
	/// エリア番号からデータ取得
	/// </summary>
	/// <param name='areaNumber'> エリア番号 </param>
	/// <returns> エリア番号に対応したデータ クエストごとに１つは存在する </returns>
	AreaScoreData getAreaScoreData(int areaNumber)
	{
		// Out-of-range indexes are clamped rather than rejected: with 3 areas, -1 maps to [0] and
		// 5 maps to [2].
		if (0 > areaNumber)
			return areaScoreData_[0];
		
		if (areaNum_ <= areaNumber)
			return areaScoreData_[areaNum_ - 1];
		
		return areaScoreData_[areaNumber];
	}
	
	/// <summary>
	/// 現在のエリアスコアデータを取得
	/// </summary>
	/// <returns> 現在のエリアスコアデータ </returns>
	AreaScoreData getCurrentAreaScoreData()
	{
		return getAreaScoreData(CurrentAreaIndex);
	}
	
	/// <summary>
	/// 有効なスコア対象かどうか
	/// </summary>
	/// <returns> 無効ならfalse </returns>
	bool isValidScoreUnit(UnitBase unit)
	{
		if (null == unit)
		{
			return false;
		}
		
		if (null != unit.EnemyBase)
		{
			return false;
		}
		
		if (isOnline_ && !UnitManager.Instance.isCurrentPlayer(unit))
		{
			return false;
		}
		
		return true;
	}
	
	/// <summary>
	/// リアルタイムスコアの取得
	/// </summary>
	/// <param name='areaNum'>
	/// スコアを取得するエリアの番号 ※負値を渡すと、インバトル中のリアルタイムスコアになります
	/// </param>
	/// <returns> スコア </returns>
	int getRealTimeScore(int areaNum = -1)
	{
		// Only -1 means the current area; other negative values reach the clamp in
		// getAreaScoreData and resolve to the first area.
		if (-1 == areaNum)
			areaNum = CurrentAreaIndex;
		
		AreaScoreData areaSCore = getAreaScoreData(areaNum);
		return areaSCore.getRealTimeTotalScore(CurrentUnitIdHash);
	}
	
	/// <summary>
	/// エリアクリア時のスコアを算出
	/// </summary>
	/// <returns> スコア </returns>
	int getCurrentAreaScore()
	{
		if (IsUseOfflineBattleScore)
			return 0;
		
		// Excludes PreviousPoint, so this is the current area's own score, not the running total.
		AreaScoreData areaSCore = getAreaScoreData(CurrentAreaIndex);
		return areaSCore.getAreaScore(CurrentUnitIdHash);
	}
	
	/// <summary>
	/// スコア情報を生成
	/// </summary>
	BattleScoreInfo createScoreInfo(
			float questTime,
			float battleTime,
			float additional,
			int maxPt,
			int pt,
			int attackPt,
			int supportPt,
			int timeBonusPt,
			int hpBonusPt
		)
	{
		// The summed attack points are stored as DefeatPoint.
		BattleScoreInfo info = new BattleScoreInfo()
		{
			BattleTime = battleTime,
			AdditionalTime = additional,
			MaxPoint = maxPt,
			Point = pt,
			DefeatPoint = attackPt,
			SupportPoint = supportPt,
			TimeBonusPoint = timeBonusPt,
			HPBonusPoint = hpBonusPt,
		};
		
		return info;
	}
	
	//スコアデバッグGUI書き込み
		private void showDebugBattleScoreGui()
		{
			// Drawing needs isDebugGuiShow_g and a known current unit.
			if (!isDebugGuiShow_g)
				return;
			
			uint unitId = CurrentUnitIdHash;
			if (unitId == 0)
			{
				return;
			}
			
			AreaScoreData areaScoreData = getCurrentAreaScoreData();
			UnitScoreData unitData = areaScoreData.getUnitScoreData(unitId, false);
			
			int score = 0;
			int unitScore = 0;
			int unitSupportScore = 0;
			if (unitData != null)
			{
				unitScore = unitData.AttackPoint;
				unitSupportScore = unitData.SupportPoint;
			}
			
			// Unlike the read-only lookup above, this call creates an entry for the unit if it has
			// none.
			score = areaScoreData.getRealTimeTotalScore(unitId);
			
			// 表示〜
			GUILayout.BeginArea(sizeRect);
			
			GUILayout.Box(string.Format("新スコア：{0}.\n攻撃　　：{1}.\nサポート：{2}.",
						score, unitScore, unitSupportScore));
			
			GUILayout.EndArea();
		}
		
		// デバッグ用スコア詳細（残り時間はデバッグ時は０）
		private string debugShowTotalScore()
		{
			// Builds a Unity rich-text dump of each area and the last result; returns an empty
			// string before calcTotalScore. It reads areaScoreData_, so it needs an online setup.
			if (ScoreInfo == null) 
				return string.Empty;
			
			BattleScoreInfo si = ScoreInfo;
			
			StringBuilder strb = new StringBuilder();
			
			strb.Append("<color=cyan>Score Detail.</color>\n");
			
			UnitManager unitMng = UnitManager.Instance;
			
			for (int i = 0; i < areaScoreData_.Count; i++)
			{
				AreaScoreData data = getAreaScoreData(i);
				
				strb.AppendFormat("area[{0}].\n", i + 1);
				
				strb.AppendFormat("  エネミー総HP : [{0}]. 総与ダメ : [{3}]. 攻撃スコア最大値 : [{1}]. ダメージポイントレート : [{2}]. \n"
						, data.CalculateEnemyHitPoint
						, data.OccupancyAttackPoint
						, data.AttackPointRate
						, data.TotalEnemyHitPoint
					);
				
				// Player slots 0 to 3 are tried; empty slots and units with no entry in the area
				// are skipped.
				for (int j = 0; j < 4; j++)
				{
					UnitBase unit = unitMng.getPlayer(j);
					if (null == unit)
						continue;
					
					UnitScoreData unitData = data.getUnitScoreData(unit.objId.IdHash, false);
					
					if (unitData == null)
						continue;
					
					strb.AppendFormat("\tunit{0} : AttackPt:[{1}]. SupportPt:[{2}].\n", j, unitData.AttackPoint, unitData.SupportPoint);
				}
				
				strb.Append("\n");
			}
			
			strb.Append("\n");
			strb.Append("  クエストスコア情報\n");
			
			strb.AppendFormat("  総戦闘時間 : [{0}] / [{1}]. (加算時間 : [{2}]).\n", si.BattleTime, 0, si.AdditionalTime);
			strb.AppendFormat("  最大スコア : [{0}]. 獲得スコア : [{1}].\n", si.MaxPoint, si.Point, recommendedLevel_);
			strb.AppendFormat("  攻撃Pt : [{0}]. サポートPt : [{1}]. 残り時間ボーナスPt : [{2}]. 残りHPボーナスPt : [{3}]\n"
					, si.DefeatPoint
					, si.SupportPoint
					, si.TimeBonusPoint
					, si.HPBonusPoint
				);
			
			if (si.UnitsPoint != null)
			{
				strb.Append("  Unit Score : { ");
				for (int i = 0; i < 4; i++)
				{
					// The loop stops when i reaches the dictionary's Count, and slots missing from
					// the dictionary are not printed.
					if (i >= si.UnitsPoint.Count)
						break;
					
					int score = 0;
					if (si.UnitsPoint.TryGetValue(i, out score))
						strb.AppendFormat(" {0} : {1}, ", i, score);
				}
				strb.Append("}\n");
			}
			
			return strb.ToString();
		}
		
		// 10の桁を０にする
		private static int calcFirstDigitZero(float value)
		{
			// Floors, then removes the ones digit: 1234.9 gives 1234, then 1230. For negatives
			// C#'s remainder keeps the sign, so -15.5 gives -16, then -10.
			int ret = Mathf.FloorToInt(value);
			return ret - (ret % 10);
		}
		
		private static int calcFirstDigitZero(int value)
		{
			// Same rounding for ints: 57 gives 50, -57 gives -50.
			return value - (value % 10);
		}
		
#region スコア場所クラス
		/// <summary>
		/// サポートスコア場所
		/// </summary>
		/// <returns>スコア</returns>
		/// <param name="selfObjId"> 有効化キャラのユニットオブジェクトID　回復スキルの特別対応</param>
		/// <param name='effectTime'> 有効化終了3+</param>
		/// <param name='detailList'> 詳細リスト </param>
		float calcSupportDetail(uint selfObjId, float effectTime, List<UnitCtrl.Skill.SkillDetail> detailList)
		{
			// Adds recovery scores from details that target the synced range, have a recovery
			// effect type and have a positive effect value; a null list scores 0.
			if (detailList == null)
				return 0f;
			
			UnitManager manager = UnitManager.Instance;
			List<UnitBase> players = manager.getPlayerList();
			
			float scoreValue = 0;
			foreach (UnitCtrl.Skill.SkillDetail item in detailList)
			{
				// player相手にのみ対応
				if (!UnitCtrl.Skill.SkillDetail.isSyncRangeTarget(item.TargetFlag))
					continue;
				
				// 回復関連でなければ無視
				if (!isRecoveryEffect((int)item.Effect.type))
					continue;
				
				// 負のかかったのは無視
				if (0 >= item.Effect.value)
					continue;
				
				scoreValue += calcRecoveryData(selfObjId, players, item, effectTime);
			}
			
			return scoreValue;
		}
		
		/// <summary>
		/// 回復系の効果かどうか
		/// </summary>
		/// <returns>スコア</returns>
		/// <param name='detailType'> 詳細タイプ </param>
		bool isRecoveryEffect(int detailType)
		{
			// True only for effect type values 501 through 506 inclusive.
			if (501 <= detailType && 506 >= detailType)
				return true;
			
			return false;
		}
		
		/// <summary>
		/// 回復系計算
		/// </summary>
		/// <returns>スコア</returns>
		/// <param name='players'> プレイヤー情報 </param>
		/// <param name='dtl'> 詳細 </param>
		float calcRecoveryData(uint selfObjId, List<UnitBase> players, UnitCtrl.Skill.SkillDetail dtl, float effectTime)
		{
			// 回復量
			float pct = 0f;
			float val = 0f;
			
			// 算出結果
			float totalVal = 0f;
			
			// For each recovery type, sums calcRecoveryPercentValue over living players whose
			// MainCtrl is not a Supporter. Percent types scale maximum or current HP, and flat
			// types pass the raw value with isAdding set.
			UnitCtrl.Skill.SkillDetail.ParamEffect.Type recoveryType = dtl.Effect.type;
			switch (recoveryType)
			{
			case UnitCtrl.Skill.SkillDetail.ParamEffect.Type.WrapAddingMaxHPPct:		// 最大HPの○○％回復
				
				pct = UnitCtrl.Skill.SkillDetail.percentRatio(dtl.Effect.value);
				
				foreach (UnitBase unit in players)
				{
					if (!unit.isAlive)
						continue;
					
					if (null != unit.MainCtrl && unit.MainCtrl.Supporter)
						continue;
					
					totalVal += calcRecoveryPercentValue(pct,
						unit.getMaxHitPoint(), unit.getHitPoint(), unit.getMaxHitPoint(), false);
					
				}
				
				break;
			case UnitCtrl.Skill.SkillDetail.ParamEffect.Type.WrapAddingCurrentHPPct:	// 現在HPの○○％回復
				
				pct = UnitCtrl.Skill.SkillDetail.percentRatio(dtl.Effect.value);
				
				foreach (UnitBase unit in players)
				{
					if (!unit.isAlive)
						continue;
					
					if (null != unit.MainCtrl && unit.MainCtrl.Supporter)
						continue;
					
					totalVal += calcRecoveryPercentValue(pct,
						unit.getMaxHitPoint(), unit.getHitPoint(), unit.getHitPoint(), false);
				}
				
				break;
			case UnitCtrl.Skill.SkillDetail.ParamEffect.Type.WrapAddingHPAdd:		// 定数値回復（マルチ用）
				
				val = dtl.Effect.value;
				
				foreach (UnitBase unit in players)
				{
					if (!unit.isAlive)
						continue;
					
					if (null != unit.MainCtrl && unit.MainCtrl.Supporter)
						continue;
					
					totalVal += calcRecoveryPercentValue(0,
						unit.getMaxHitPoint(), unit.getHitPoint(), val, true);
				}
				
				break;
			case UnitCtrl.Skill.SkillDetail.ParamEffect.Type.RecoveryTimeIntervalMaxHPPct:	//	間隔時間の○○％回復（最大HP）
				
				// 本来ならば秒ごとに回復が当たるのだが、
				// 当たり判定を簡素化する為、実行時間分、掛けて調整するだけにとどめます
				pct = UnitCtrl.Skill.SkillDetail.percentRatio(dtl.Effect.value) * Mathf.Round(effectTime);
				
				foreach (UnitBase unit in players)
				{
					if (!unit.isAlive)
						continue;
					
					if (null != unit.MainCtrl && unit.MainCtrl.Supporter)
						continue;

					totalVal += calcRecoveryPercentValue(pct,
						unit.getMaxHitPoint(), unit.getHitPoint(), unit.getMaxHitPoint(), false);
				}
				
				break;
			case UnitCtrl.Skill.SkillDetail.ParamEffect.Type.RecoveryTimeIntervalCurrentHPPct:// 間隔時間の○○％回復（現在HP）
				
				// 本来ならば秒ごとに回復が当たるのだが、
				// 当たり判定を簡素化する為、実行時間分、掛けて調整するだけにとどめます
				pct = UnitCtrl.Skill.SkillDetail.percentRatio(dtl.Effect.value) * Mathf.Round(effectTime);
				
				// 実際は秒に換算して計算する必要がある.３秒ごと....行の調整はしない。
				
				foreach (UnitBase unit in players)
				{
					if (!unit.isAlive)
						continue;
					
					if (null != unit.MainCtrl && unit.MainCtrl.Supporter)
						continue;
					
					totalVal += calcRecoveryPercentValue(pct,
						unit.getMaxHitPoint(), unit.getHitPoint(), unit.getHitPoint(), false);
				}
				
				break;
			case UnitCtrl.Skill.SkillDetail.ParamEffect.Type.RecoveryTimeIntervalHPAdd:	// 間隔時間の定数値回復（マルチ用）
				
				// 本来ならば秒ごとに回復が当たるのだが、
				// 当たり判定を簡素化する為、実行時間分、掛けて調整するだけにとどめます
				val = dtl.Effect.value * Mathf.Round(effectTime);
				
				foreach (UnitBase unit in players)
				{
					if (!unit.isAlive)
						continue;
					
					if (null != unit.MainCtrl && unit.MainCtrl.Supporter)
						continue;
					
					totalVal += calcRecoveryPercentValue(0,
						unit.getMaxHitPoint(), unit.getHitPoint(), val, true);
				}
				break;
			}
			
			return totalVal;
		}

		/// <summary>
		/// 回復DATA計算（仮）
		/// </summary>
		/// <returns>結果</returns>
		/// <param name="pct"> パーセンテージの算出に使用する数値 </param>
		/// <param name="max"> 最大値 </param>
		/// <param name="current"> 現在値 </param>
		/// <param name="value"> 計算に使用する値 ※pctが0なら必ず足し算を行う </param>
		/// <param name="isAdding"> 計算に使用する値に乗算を行うか ※ trueなら乗算済み </param>
		float calcRecoveryPercentValue(float pct, float max, float current, float value, bool isAdding = false)
		{
			// 残りHP
			float remainHp = max - current;
			
			// With isAdding false the amount is value times pct; otherwise value is used as it is
			// and pct is ignored.
			float recovery = (!isAdding) ? value * pct : value;
			
			// 残りと回復値を比較し、回復値が大きければ残りに合わせた値を格納
			// 格納回復値 = 回復値 + 残りHP(回復値が大きいと適用分の値を再加算)
			float totalAdd = recovery + Mathf.Min(recovery, remainHp);
			
			return totalAdd;
		}
		
		/// <summary>
		/// エリア毎のスコアクリアの最大値を取得 10の桁は0にする。
		/// </summary>
		int calcTotalMaxScore(int pNum, int recommendLv)
		{
			// With a zero level factor it is base times player count (100000 * 4 = 400000).
			// Otherwise it also multiplies by level and factor, e.g. 100000 * 1 * 30 * 0.02 =
			// 60000, ones digit zeroed.
			int maxScore = 0;
			
			// フラットは単純に数を掛けて終わり
			if (recommendedLvFactor_ == 0)
			{
				maxScore = calcFirstDigitZero(TotalPointBase_ * pNum);
			}
			else
			{
				maxScore = calcFirstDigitZero(TotalPointBase_ * pNum * recommendLv * recommendedLvFactor_);
			}
			
			return maxScore;
		}
		
		int roundOccupancyScore(int maxPoint, float occupancyRage, int point)
		{
			// Caps point at maxPoint times the rate, then zeroes the ones digit: cap 10000 * 0.3 =
			// 3000, so 4567 gives 3000.
			return calcFirstDigitZero(Mathf.Min((maxPoint * occupancyRage), point));
		}
		
		// ※ サーバとの値の持ち合いが出来ないので、PHPと同等の計算式をここに記載しなければならないのか？？
		int calcOnlineModeHPBonus(int deadCount, int baseHPBonusPoint, float penaltyFactor)
		{
			// No deaths keeps the full base. A base of 10 or less drops to 0 on any death.
			// Otherwise each death multiplies by (1 - penalty), with a floor of 10: 3000 at 0.5
			// with two deaths gives 750.
			if (deadCount == 0)
			{
				return baseHPBonusPoint;
			}
			
			// アレ・・・死んだら0点でいいんじゃない？
			if (10 >= baseHPBonusPoint)
			{
				return 0;
			}
			
			float currentPoint = (float)baseHPBonusPoint;
			
			// 下回るまでループ
			for (int i = deadCount; 0 < i; i--)
			{
				currentPoint *= (1 - penaltyFactor);
				if (10 >= currentPoint)
				{
					currentPoint = 10;
					break;
				}
			}
			
			return Mathf.RoundToInt(currentPoint);
		}
		
#endregion // スコア場所クラス
		
		// キャッシュ系
	private Dictionary<string, float> badstatusValueCache_ = new Dictionary<string, float>();
	
	/// <summary>
	/// Cleared by release together with badstatusValueCache_.
	/// </summary>
	HashSet<string> hitEnemyIds_ = new HashSet<string>();
	
			
#region スコア情報（このバトル影響）
	/// <summary> 使用するエリア数 </summary>
	private int areaNum_;
	/// <summary> 現在のエリア番号 </summary>
	private int currentAreaNum_;
	
	
	/// <summary> 推奨レベル </summary>
	private int recommendedLevel_;
	
	// スコア情報
	private List<AreaScoreData> areaScoreData_;
	/// <summary>
	/// Null until calcTotalScore runs; release does not clear it.
	/// </summary>
	private BattleScoreInfo scoreInfo_;
	
	// --- 後から追加するもの ---
	
	/// <summary> コンティニュー数 </summary>
	private int continueCount_ = 0;
	/// <summary> 総敵HP </summary>
	private float totalEnemyHP_ = 0;
	
#endregion// スコア情報（このバトル影響）
	
#region オフライン追加要素
	/// <summary> 加算時間 </summary>
	private float additionalTime_;
	
	
	/// <summary> 推奨レベルファクター </summary>
	private float recommendedLvFactor_;
	
	
	/// <summary>
	/// Time and HP bonus maxima from DefinesTableAccessor, set in the constructor; the penalty is
	/// kept within 0..1.
	/// </summary>
	private int questTimeBonus_;
	private int unitHPBonus_;
	private float unitHPBonusPenalty_;
#endregion // オフライン追加要素
	
#region オンライン追加要素
	/// <summary>
	/// Copied from Battle.IsOnlineMode at setup; false makes IsUseOfflineBattleScore true.
	/// </summary>
	private bool isOnline_;
	/// <summary>
	/// Cached IdHash of the current player; 0 means not looked up yet.
	/// </summary>
	private uint currentUnitIdHash_;
	
	private AreaManager areaMng_;
	/// <summary>
	/// Source of per-player server results; null makes setMultiSyncDataResultAndLog do nothing.
	/// </summary>
	private Synchronizer2 sync_;
	
	/// <summary> 死亡カウント </summary>
	private int deadCount_;
#endregion //オンライン追加要素
	
#region オンライン追加要素
	/// <summary> 推奨レベル上限 </summary>
	private int recommendedLvLimit_ = 30;
	
	/// <summary> 敵撃破による基礎加算: 攻撃の割合(負荷分散にもなるかもしれない) </summary>
	private float attackOccupancyRate_ = 1f;
	
	/// <summary> 自己サポートスキルのスコア化保数。ユニットごと。もしくは他ユニットも。 </summary>
	private float supportOccupancyRate_ = 0.3f;
	
	/// <summary> 自己サポートスキルのファクター </summary>
	private float supportFactor_ = 1f;

#endregion //オンライン追加要素
	
	
	
	//-----------------------------------------------------------------------------
	// デバッグ用変数
	/// <summary> 合計スコアベース </summary>
	private int TotalPointBase_ = 100000;
	
	
}
