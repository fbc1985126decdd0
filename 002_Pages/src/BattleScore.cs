/*
 * Tracks battle score per area and per player unit. Each area keeps a ScoreData for each unit,
 * holding points and a clamped magnification, plus a MaxScore for the best possible result. Game
 * events (defeats, hits, bullet cancels, damage, deaths, continues) raise or lower the scoring
 * unit's magnification and add points with the ones digit dropped. Area changes carry the
 * magnification and the running total into the next area. At the end calcTotalScore sums every
 * area, adds the time and leftover-HP bonuses when the battle is cleared with no continue, and
 * builds the BattleScoreInfo that ScoreInfo returns. A single static instance is created by
 * initialize, rebuilt by restart and dropped by terminate; while IsUseOnlineBattleScore is true
 * most entry points return early and the totals come from BattleScoreV2.
 */
using System.Collections.Generic;
using UniRx;
using UnityEngine;

using BattleUI;
using BattleUI.Combo;

public sealed class BattleScore
{
	/// <summary>
	/// Points and magnification for one unit in one area, or for an area's maximum. clear zeroes
	/// the magnification too, so callers that need the floor value call clearMagnification
	/// afterwards.
	/// </summary>
	public sealed class ScoreData
	{
		public ScoreData()
		{
			clear();
		}
	
		public int Point { get { return this.point_.Value; } set {				this.point_.Value = value; } }
		public float Magnification { get { return this.magnification_.Value; } set { this.magnification_.Value = value; } }
		public float LastTime { get; set; }
		public  void clear()
		{
			this.Point = 0;
			this.Magnification = 0.0f;
			this.LastTime = 0.0f;
		}
		public void clearMagnification(float minMagnification)
		{
			this.Magnification = minMagnification;
		}
		public void addPoint(int pt, ScoreAddInfo info)
		{
			this.Point += pt;
		}
		public void addMagnification(float addMag, float min, float max)
		{
			// The clamp keeps the magnification in [min, max]. With max 9.9, 9.5 + 0.8 gives 9.9;
			// with min 1.0, 1.2 - 2.0 gives 1.0.
			this.Magnification = Mathf.Clamp(this.Magnification + addMag, min, max);
		}
		private PMath.Secure.Int point_ = new PMath.Secure.Int(0);
		private PMath.Secure.Float magnification_ = new PMath.Secure.Float(0.0f);
	}

	/// <summary>
	/// Scores for one area. MaxScore holds the highest reachable result, and AcquiredScore holds
	/// one entry per unit id hash. AcquiredScoreList is a snapshot of the dictionary values used
	/// for summing, and it is rebuilt whenever a new unit is added.
	/// </summary>
	public sealed class AreaScoreData
	{
		public AreaScoreData( float magMin)
		{
			magnificationMin_		= magMin;
			MaxScore				= new BattleScore.ScoreData();
			this.MaxScore.clearMagnification(this.magnificationMin_);
			this.AcquiredScore		= new Dictionary<uint, BattleScore.ScoreData>();
		}
	
		public BattleScore.ScoreData MaxScore {	get; private set; }
		public Dictionary<uint, BattleScore.ScoreData> AcquiredScore { get; private set; }
		public List<BattleScore.ScoreData> AcquiredScoreList { get; private set; }
		public float ElapsedTime { get; set; }	// エリア掃討経過時間

		// エリア開始時の合計点数
		public int PreviosAreaTotalPoint
		{
			// Running total carried in from earlier areas by setCurrentAreaNumber. It is added to
			// this area's points for the on-screen score and for the continue check in onContinue.
			get { return this.previousAreaTotalPoint_.Value; }
			set { previousAreaTotalPoint_ = (PMath.Secure.Int)value; }
		}

		/// <summary>
		/// Leaves MaxScore's magnification at 0 and drops the list, so getAcquiredTotalScore
		/// reports 0 until a unit is registered again.
		/// </summary>
		public void clear()
		{
			this.MaxScore.clear();
			this.AcquiredScore.Clear();
			this.AcquiredScoreList = null;

			this.PreviosAreaTotalPoint = 0;
		}
		
		public int getAcquiredTotalScore()
		{
			int ret = 0;
			if(this.AcquiredScoreList == null) return ret;
			for(int i = 0; i < this.AcquiredScoreList.Count; i++)
			{
				ret += this.AcquiredScoreList[i].Point;
			}
			return ret;
		}
		
		/// <summary>
		/// Returns the unit's entry, creating one at the minimum magnification on first request.
		/// Any lookup, even a read, therefore registers the unit. Each new unit rebuilds the list
		/// from the dictionary values so that summing sees it.
		/// </summary>
		public BattleScore.ScoreData getUnitAcquiredScore(uint idHash)
		{
			BattleScore.ScoreData ret = null;
			if(this.AcquiredScore.TryGetValue(idHash, out ret) == true) return ret;
			ret = new BattleScore.ScoreData();
			ret.clearMagnification( this.magnificationMin_ );
			this.AcquiredScore.Add(idHash, ret);
			if(this.AcquiredScoreList != null)
				this.AcquiredScoreList.Clear();
			this.AcquiredScoreList = new List<BattleScore.ScoreData>( this.AcquiredScore.Values );
			return ret;
		}

		private float magnificationMin_;
		private PMath.Secure.Int previousAreaTotalPoint_ = new PMath.Secure.Int(0);
	}

	/// <summary>
	/// Read-only view of one area for one unit. Online, TotalPoint is that unit's own points;
	/// offline, it is the sum over every registered entry. Because it goes through
	/// getUnitAcquiredScore, reading TotalPoint online can register the unit in that area.
	/// </summary>
	public sealed class OutputAreaScoreData
	{
		public OutputAreaScoreData(uint idHash, bool isOnline, AreaScoreData data)
		{
			this.isOnline_			= isOnline;
			this.currentUnitIdHash_	= idHash;
			this.asd_ = data;
		}
	
		public int MaxPoint { get { return this.asd_.MaxScore.Point; } }
		public float MaxTime { get { return this.asd_.MaxScore.LastTime; } }
		public int TotalPoint
		{
			get
			{
				if(this.isOnline_)
				{
					return getScoreData(this.currentUnitIdHash_).Point;
				}
				return this.asd_.getAcquiredTotalScore();
			}
		}
		
		public ScoreData getScoreData(uint idHash)
		{
			return this.asd_.getUnitAcquiredScore( idHash );
		}
		
		private bool isOnline_;
		private uint currentUnitIdHash_;
		private AreaScoreData asd_;
	}
	
	public enum ScoreAddInfoType
	{
		Hit,
		Defeat,
		Continue,
	}
	
	public struct ScoreAddInfo
	{
		public int pt;
		public float playTime;			// 加算時刻
		public ScoreAddInfoType scoreAddType;
		public float basePt;
		public float magnification;
		public string enemyId;
		public int afterPt;
	}
	
	public const int CONTINUE_POINT = 1;										// コンティニュー時に加算する点数

	public static BattleScore Instance			{ get { return instance_g; } }
	/// <summary>
	/// Needs both online mode and BattleScoreV2's flag. When true, the scoring methods below return
	/// early, and ScoreInfo and TotalScore read from BattleScoreV2 instead.
	/// </summary>
	public bool IsUseOnlineBattleScore			{ get { return this.isOnline_ && BattleScoreV2.isDebugScore_g; } }
	/// <summary>
	/// The instance is created only on the first call, so the define table is read once. setup then
	/// rebuilds the area list on every call.
	/// </summary>
	public static BattleScore initialize(int areaNum, int currentAreaNumber, int timeBonusScore)
	{
		if(instance_g == null) instance_g = new BattleScore();
		instance_g.setup(areaNum, currentAreaNumber, timeBonusScore);
		return instance_g;
	}
	public static void terminate()
	{
		if(instance_g == null) return;
		BattleScore.instance_g.release();
		BattleScore.instance_g = null;
	}
	/// <summary>
	/// Keeps the area count and time bonus from the last setup and changes only the starting area.
	/// Does nothing before initialize.
	/// </summary>
	public static void restart(int currentAreaNumber)
	{
		if(instance_g == null) return;
		instance_g.reset(currentAreaNumber);
	}
	public static void resetAreaData(int targetAreaNumber)
	{
		if(BattleScore.instance_g == null) return;
		BattleScore.instance_g.resetAreaScoreData(targetAreaNumber);
	}

	public BattleScoreInfo ScoreInfo
	{
		get
		{
			if ( this.IsUseOnlineBattleScore && BattleScoreV2.Instance != null )
			{
				return BattleScoreV2.Instance.ScoreInfo;
			}

			return this.scoreInfo_;
		}
	}

	public int TotalScore
	{
		get
		{
			if ( this.IsUseOnlineBattleScore && BattleScoreV2.Instance != null )
			{
				return (BattleScoreV2.Instance.ScoreInfo == null) ? 0 : BattleScoreV2.Instance.ScoreInfo.Point;
			}

			var scoreInfo = this.ScoreInfo;
			// scoreInfo_ stays null until calcTotalScore runs, so the total reads 0 before that.
			return (scoreInfo == null) ? 0 : scoreInfo.Point;
		}
	}

	public	void setup(int areaNum, int currentAreaNumber, int timeBonusScore)
	{
		// release comes first so that a repeated setup drops the previous areas and the previous
		// final ScoreInfo.
		this.release();
		this.areaScores_ = new List<AreaScoreData>();
		this.isOnline_ = Battle.Instance.IsOnlineMode;
		this.areaNum_ = areaNum;
		// A negative timeBonusScore keeps the current questTimeBonus_, which on a fresh instance
		// is the define-table value. reset passes the stored value back in.
		this.questTimeBonus_ = (-1 < timeBonusScore) ? timeBonusScore : this.questTimeBonus_;
		this.additionalTime_ = 0.0f;
		if(null == this.sync_) this.sync_ = Synchronizer2.Instance;
		
		// One entry per area: area number n is stored at index n - 1.
		for(int i = 0; i < areaNum; i++)
		{
			AreaScoreData scoreData = new AreaScoreData(this.magnificationMin_);
			scoreData.clear();
			this.areaScores_.Add(scoreData);
		}
		
		// Runs last because it needs the area list and isOnline_. currentAreaNumber_ survives
		// release, so the old index points into the freshly cleared list. When that index is in
		// range, the starting area gets the minimum magnification and a carried total of 0.
		this.setCurrentAreaNumber(currentAreaNumber);
	}
	public	void release()
	{
		this.isOnline_ = false;
		this.areaMng_ = null;
		this.sync_ = null;
		if(this.areaScores_ != null)
		{
			for(int i = 0; i < this.areaScores_.Count; i++)
			{
				this.areaScores_[i].clear();
			}
			this.areaScores_.Clear();
			this.areaScores_ = null;
		}
		this.scoreInfo_ = null;
	}
	public void reset(int currentAreaNumber)
	{
		this.setup(this.areaNum_, currentAreaNumber, this.questTimeBonus_);
	}

	/// <summary>
	/// targetAreaNumber is 1-based. The area is cleared but keeps its carried total. The player's
	/// magnification is then seeded from the same player's entry in the area before it (creating
	/// that entry if missing), or set to 0.0 for the first area. Offline this uses player 0, online
	/// the current player.
	/// </summary>
	public void resetAreaScoreData(int targetAreaNumber)
	{
		if ( this.IsUseOnlineBattleScore )
		{
			return;
		}

		UnitBase player = (!this.isOnline_) ? UnitManager.Instance?.getPlayer(0)
											: UnitManager.Instance?.getCurrentPlayer();
		if (player == null)
		{
			return;
		}

		--targetAreaNumber;

		if (targetAreaNumber < 0)
		{
			return;
		}
		AreaScoreData areaData = this.getAreaScoreData(targetAreaNumber);
		if (areaData == null)
		{
			return;
		}

		int previousTotalPoint = areaData.PreviosAreaTotalPoint;

		float previousAreaMagnification = 0.0f;
		AreaScoreData previusAreaData = (targetAreaNumber - 1) >= 0 ? this.getAreaScoreData(targetAreaNumber - 1) : null;
		if (previusAreaData != null)
		{
			ScoreData previusAreaScoreData = previusAreaData.getUnitAcquiredScore(player.objId.IdHash);
			previousAreaMagnification = previusAreaScoreData.Magnification;
		}

		areaData.clear();
		areaData.PreviosAreaTotalPoint = previousTotalPoint;
		ScoreData score = areaData.getUnitAcquiredScore(player.objId.IdHash);
		score.Magnification = previousAreaMagnification;
	}

	public	void update()
	{

	}

	// 時間経過によるスコアの増減値。ポーズ中の対応など
	public void addAdditionalTime(float val)
	{
		// The accumulated value is subtracted from battle time when the time bonus is computed,
		// and it is passed through to ScoreInfo as AdditionalTime.
		this.additionalTime_ += val;
	}

	// 個人の現在エリア管理を進める
	public void setCurrentAreaNumber(int areaNumber)
	{
		// areaNumber is 1-based. Numbers above the area count are ignored. 0 is accepted but maps
		// to index -1, where every lookup returns null. With no UnitManager or current player,
		// currentAreaNumber_ stays unchanged.
		if ( this.IsUseOnlineBattleScore )
		{
			return;
		}

		if(areaNumber > this.areaNum_) return;
		
		UnitManager unitMan = UnitManager.Instance;
		if(null == unitMan) return;
		
		UnitBase player = unitMan.getCurrentPlayer();
		if(null == player) return;
	
		// 前に検索していたエリアに倍率を保存しておく
		ScoreData prevAreaCurrentUnitScoreData = null;
		float prevAreaMagnificationBackUp = 1.0f;
		uint currentPlayerIdHash = player.objId.IdHash;
		int prevAreaTotalScore = 0;
		// This reads the area that is still current, so it must run before currentAreaNumber_
		// changes. If there is no entry, the backup stays 1.0 and the carried total stays 0.
		prevAreaCurrentUnitScoreData = this.getConnectionModeCurrentAreaUnitScoreData(currentPlayerIdHash);
		if(prevAreaCurrentUnitScoreData != null)
		{
			prevAreaMagnificationBackUp = prevAreaCurrentUnitScoreData.Magnification;
			AreaScoreData prevAreaData = this.getAreaScoreData(this.CurrentAreaIndex);
			if(prevAreaData != null)
			{
				// Example: leaving area 1 with 300 points and a carried 0 gives 300; leaving area
				// 2 with 450 more points gives area 3 a carried total of 750.
				prevAreaTotalScore = prevAreaCurrentUnitScoreData.Point + prevAreaData.PreviosAreaTotalPoint;
			}
		}

		this.currentAreaNumber_ = areaNumber;

		// 今のエリアに倍率の適応
		ScoreData scoreData = this.getConnectionModeCurrentAreaUnitScoreData(currentPlayerIdHash);
		if(scoreData != null)
		{
			// エリアが変わっても倍率は引き継がれる
			scoreData.Magnification = prevAreaMagnificationBackUp;
			// Shows the combo UI with nothing added and reason None, so only the carried value
			// appears.
			this.setGuiMagnificationNum( scoreData.Magnification, 0.0f, BattleScoreReason.None);
			AreaScoreData newAreaData = this.getAreaScoreData(this.CurrentAreaIndex);
			if(newAreaData != null)
			{
				newAreaData.PreviosAreaTotalPoint = prevAreaTotalScore;
			}
		}

		this.refreshSmashScoreGui();
	}

	// 現在エリアの経過時間を集計する
	public void aggregateAreaScore()
	{
		if ( this.IsUseOnlineBattleScore )
		{
			return;
		}

		AreaScoreData areaScoreData = this.getCurrentAreaScoreData();
		if(areaScoreData == null) return;
		// calcTotalScore calls this only for a battle that was not cleared.
		areaScoreData.ElapsedTime = this.AreaInActionTime;
	}

	
	// 全体のスコアを算出する
	public void calcTotalScore(bool isClear)
	{
		// maxPoint sums every area's MaxScore and both bonus ceilings. totalPoint sums the defeat
		// points plus any bonuses earned. Online it takes only the current player's entry per
		// area; offline it takes every entry.
		if ( this.IsUseOnlineBattleScore )
		{
			return;
		}

		UnitManager unitMan = UnitManager.Instance;
		PlayerLog playerLog = Battle.Instance.LogMan.PlayerLog;
		UnitBase unit = unitMan.getCurrentPlayer();
		int		maxPoint = 0;		// 最大獲得ポイント
		int		totalPoint = 0;		// 合計+ボーナス獲得ポイント
		int		totalDefeatScore = 0;	// 敵撃破のみの合計獲得ポイント
		float battleTime = 0.0f;
		float playTime = 0.0f;
		float maxTime = 0.0f;
		int timeBonus = 0;
		int hpBonus = 0;
		int maxHpBonus = this.unitHPBonus_;
		if(isClear == false)
		{
			this.aggregateAreaScore();
		}
		// battleTime starts at the logged clear time. Each negative LastTime (stored by
		// setAreaMaxTime with isClearSecond) is added, lowering it by that many seconds, while
		// maxTime sums the absolute values.
		playTime = playerLog.getTotalAreaClearTime();
		battleTime = playTime;
		for(int i = 0; i < this.areaScores_.Count; i++)
		{
			AreaScoreData areaData = this.areaScores_[i];
			maxPoint += areaData.MaxScore.Point;
			if(this.isOnline_)
			{
				ScoreData scoreData = areaData.getUnitAcquiredScore(unit.objId.IdHash);
				totalDefeatScore += scoreData.Point;
			}
			else
			{
				totalDefeatScore += areaData.getAcquiredTotalScore();
			}
			maxTime += Mathf.Abs(areaData.MaxScore.LastTime);
			if(0.0f > areaData.MaxScore.LastTime) battleTime += areaData.MaxScore.LastTime;
		}
		
		totalPoint += totalDefeatScore;		// 敵撃破の合計獲得ポイント
		maxPoint += this.questTimeBonus_;

		// 「時間ボーナス」（コンティニュー無しでクリアした場合のボーナス）
		if(isClear == true && this.continueCount_ == 0)
		{
			// Example: a bonus of 5000 with battleTime 60 and maxTime 120 gives rate 0.5 and 2500
			// points; a product of 2496 would become 2490. A battleTime above maxTime makes the
			// rate negative and the Max yields 0. A maxTime of 10 or less grants the full bonus.
			battleTime	= Mathf.Max( 0.0f, battleTime - this.additionalTime_ );
			float bonusRate = 1.0f - (battleTime / maxTime);
			if( 10.0f >= maxTime )
			{
				bonusRate = 1.0f;
			}
			timeBonus = Mathf.Max( 0, Mathf.RoundToInt(this.questTimeBonus_ * bonusRate) );
			timeBonus -= timeBonus % 10;

			// 最終ポイントに加算
			totalPoint += timeBonus;
		}

		// 「残滓ボーナス」
		maxPoint += this.unitHPBonus_;
		// Zeroed on every run, so a run without the HP bonus leaves both logs at 0.
		this.logMaxHP_ = 0.0f;
		this.logLeftoverHP_ = 0.0f;
		if (isClear == true && this.continueCount_ == 0 && null != unitMan)
		{
			// Sums the max and current HP of every player unit except supporters; online, only the
			// current player counts.
			List<UnitBase> loopUnits = unitMan.getPlayerList();
			int loopIdx;
			for (loopIdx = 0; loopIdx < loopUnits.Count; ++loopIdx)
			{
				if (this.isOnline_ && !unitMan.isCurrentPlayer(loopUnits[loopIdx]))
				{
					continue;	// 対象は自機だけ
				}
				if (null != loopUnits[loopIdx].MainCtrl && loopUnits[loopIdx].MainCtrl.Supporter)
				{
					continue;	// 支援キャラを除外
				}
				this.logMaxHP_ += loopUnits[loopIdx].getMaxHitPoint();
				this.logLeftoverHP_ += loopUnits[loopIdx].getHitPoint();
			}
			// Online, the penalty blends the HP ratio toward 1: penalty 0.2 and ratio 0.5 give 0.2
			// × 0.5 + 0.8 = 0.9. The ceiling is also cut per death by calcOnlineModeHPBonus.
			float hpBonusRate = this.logLeftoverHP_ / this.logMaxHP_;
			if (this.isOnline_)
			{
				// 死亡回数でボーナス量を調整
				hpBonusRate = this.unitHPBonusPenalty_ * hpBonusRate + (1.0f - this.unitHPBonusPenalty_);
				maxHpBonus = this.calcOnlineModeHPBonus(this.deadCount_, this.unitHPBonus_, this.unitHPBonusPenalty_);
			}
			hpBonusRate = Mathf.Clamp01(hpBonusRate);
			// Rounded, floored at 0, then the ones digit is dropped: a ceiling of 1000 at rate 0.9
			// gives 900.
			hpBonus = Mathf.Max(0, Mathf.RoundToInt(maxHpBonus * hpBonusRate));
			hpBonus -= hpBonus % 10;
			totalPoint += hpBonus;
		}

		// ScoreInfo再作成
		if(this.scoreInfo_ != null)
		{
			this.scoreInfo_.clear();
		}
		// Play time is floored to whole seconds. The values stored in the info are clamped to at
		// least 0, but totalPoint is passed to calcUnitsScore unclamped.
		this.scoreInfo_	= this.createScoreInfo(Mathf.Floor(playTime),
											   additionalTime_,
											    maxPoint,
											    Mathf.Max(0, totalPoint),
											    Mathf.Max(0, totalDefeatScore),
											    Mathf.Max(0, timeBonus),
											    Mathf.Max(0, maxHpBonus),
											    Mathf.Max(0, hpBonus));
		// Slot 0 receives the whole total. Online, setMultiSyncDataResultAndLog later replaces
		// this dictionary with per-slot scores.
		this.scoreInfo_.UnitsPoint = this.calcUnitsScore(totalPoint);
		this.unitScorePickLog(this.scoreInfo_.UnitsPoint);
	}

	public void setMultiSyncDataResultAndLog(bool isClear)
	{
		// Runs online only and writes into scoreInfo_, so calcTotalScore must have built it first.
		if(!this.isOnline_) return;
		if(this.IsUseOnlineBattleScore)
			return;
		if(BattleScoreV2.isDebugScore_g)
			return;

		if ((null == this.sync_))
		{
			return;
		}

		Dictionary<int, int>	units_score = new Dictionary<int, int>();
		PlayerLog				logplayer = Battle.Instance.LogMan.PlayerLog;
			List<UnitBase>			units = UnitManager.Instance.getPlayerList();
		int max = units.Count;
		for(int index = 0; index < max; index++)
		{
			int pIdx = units[index].objId.PlayerSlot;
			// Sync results are numbered from 1 while player slots start at 0, so slot 0 reads
			// result 1.
			int nIdx = pIdx + 1;

			Common.Network.BattleResultPacketClient result = this.sync_.getResult(nIdx);

			// スコア情報が届いていない場合は0点
			units_score[pIdx] = 0;
			if (null == result)
			{
				continue;
			}
			units_score[pIdx] = result.totalScore;
			logplayer.setAttackCount(pIdx, false, result.attackCount);
			logplayer.setAttackHitCount(pIdx, false, result.hitCount);
			logplayer.setDefeatCount(pIdx, false, result.defeatCount);
		}
		this.scoreInfo_.UnitsPoint = units_score;

		this.unitScorePickLog(this.scoreInfo_.UnitsPoint);
	}

	// 最大倍率で倒した場合のマキシマムスコアを加算する
	public void addDefeatMaxScore(int smashScore, int num)
	{
		// Adds to the area's MaxScore what num defeats would score at maximum magnification. Each
		// defeat scores the same, so smash 500 × 9.9 = 4950 per defeat, and three defeats add
		// 14850.
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		if(num == 0) return;
		AreaScoreData areaData = this.getCurrentAreaScoreData();

		for(int i = 0; i < num; i++)
		{
			int basePt = this.calcDefeatScore(smashScore, this.magnificationMax_);
			areaData.MaxScore.addPoint(basePt, new ScoreAddInfo());
		}
	}
	
	public void setAreaMaxTime(float totalSecond, bool isClearSecond)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		AreaScoreData areaData = this.getCurrentAreaScoreData();
		// Clear-second limits are stored negative so calcTotalScore can tell them apart: they
		// count by absolute value in maxTime and are subtracted from battle time.
		areaData.MaxScore.LastTime = (!isClearSecond) ? totalSecond : -totalSecond;
	}
	
	// 敵を倒したらポイントを与える
	public void addPoint(UnitBase perpetratorUnit, string enemyId, int enemySmashScore, float aliveTime, bool isShortAttack)
	{
		// Forwards to the overload below, whose parameter order differs.
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		this.addPoint(perpetratorUnit, enemySmashScore, aliveTime, isShortAttack, enemyId);
	}

	/// <summary>
	/// The magnification is raised before the points are computed, so a defeat already benefits
	/// from its own bonus. Example: 1.0 + short attack 0.3 + fast break 0.4 = 1.7; base 500 × 1.7 =
	/// 850.
	/// </summary>
	public	void	addPoint(UnitBase perpetratorUnit, int basePoint, float aliveTime, bool isShortAttack, string reasonEnemyId)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		// 味方の場合のみ
		if(!this.isValidScoreUnit(perpetratorUnit)) return;

		// 倍率ポイントを追加
		ScoreData currentUnitAreaScoreData = this.getConnectionModeCurrentAreaUnitScoreData(perpetratorUnit.objId.IdHash);
		BattleScoreReason reason = (isShortAttack) ? BattleScoreReason.ShortAttack
                                                   : BattleScoreReason.LongAttack;
		float baseMagnification = this.getMagnificationReasonValue(reason);
		float fastBreakValue = this.getMagnificationReasonValue(BattleScoreReason.FastBreak, aliveTime);
		this.addMagnification(currentUnitAreaScoreData, baseMagnification + fastBreakValue);
	
		// The magnification is cut to one decimal before multiplying, so 1.78 scores as 1.7.
		int scorePoint = this.calcDefeatScore(basePoint, this.floorDecimal1(currentUnitAreaScoreData.Magnification));
		ScoreAddInfo eachInfo = new ScoreAddInfo()
		{
			pt = scorePoint,
		};
		currentUnitAreaScoreData.addPoint(scorePoint, eachInfo);
		this.setGuiMagnificationNum(currentUnitAreaScoreData.Magnification, baseMagnification, reason);
		// The fast-break gain is shown as a separate combo step only when it is positive.
		if(0.0f < fastBreakValue)
		{
			this.setGuiMagnificationNum(currentUnitAreaScoreData.Magnification, fastBreakValue, BattleScoreReason.FastBreak);
		}

		// 画面更新
		this.refreshSmashScoreGui();
	}

	// 敵のバレットを打ち消したら
	public	bool	addBulletDestroyPoint(UnitBase bulletOwnerUnit)
	{
		// Credits the root perpetrator of an enemy in Normal destroy mode whose bullet was
		// cancelled. Returns true when the unit qualifies, including while V2 scoring is active,
		// in which case the magnification is left unchanged.
		if (null == bulletOwnerUnit)
		{
			return false;
		}

		EnemyBase enemyBase = bulletOwnerUnit.EnemyBase;
		if (null == enemyBase)
		{
			return false;
		}

		if (EnemyBase.DestroyMode.Normal != enemyBase.DestroyStateMode)
		{
			return false;
		}

		if (null == enemyBase.PerpetratorRootUnit || !this.isValidScoreUnit(enemyBase.PerpetratorRootUnit))
		{
			return false;
		}

		if ( IsUseOnlineBattleScore )
		{
			return true;
		}

		ScoreData areaUnitScoreData = this.getConnectionModeCurrentAreaUnitScoreData(enemyBase.PerpetratorRootUnit.objId.IdHash);
		float baseMagnification = this.getMagnificationReasonValue(BattleScoreReason.EnemyBullet);
		this.addMagnification(areaUnitScoreData, baseMagnification);
		this.setGuiMagnificationNum(areaUnitScoreData.Magnification, baseMagnification, BattleScoreReason.EnemyBullet);
		return true;
	}

	public void addHitAttackPoint(UnitBase bulletOwnerUnit, float damageRatio, float availabilityRatio)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		if(!this.isValidScoreUnit(bulletOwnerUnit)) return;
		if(0.0f >= damageRatio) return;
		float reasonVal = damageRatio;	// 与えたダメージ、与ダメージ%
		// Penalty for the hit part: -0.5 gives a factor of 0.5, and anything at or below -1 gives
		// 0.
		availabilityRatio = Mathf.Max(0.0f, 1.0f + availabilityRatio);		// 命中部位ペナルティ
		int level = bulletOwnerUnit.getLevel();
		// Level 1 gives a factor of 1, and each further level adds attackHitLevelRate_.
		float levelFactor = 1.0f + ( ( level - 1 ) * this.attackHitLevelRate_ );
		float addPoint = reasonVal * this.attackHitFactor_ * availabilityRatio * levelFactor;
		addPoint = Mathf.Max(0.0f, addPoint);
		// Positive amounts under 10 are raised to 10. Example: ratio 3, factor 1, penalty 0.5,
		// level 1 gives 1.5, raised to 10; at magnification 1.5 that is 15, which drops to 10.
		if(0.0f < addPoint && 10.0f > addPoint)
		{
			addPoint = 10.0f;
		}
		ScoreData currentUnitAreaScoreData = this.getConnectionModeCurrentAreaUnitScoreData(bulletOwnerUnit.objId.IdHash);
		int scorePoint = this.calcDefeatScore(addPoint, this.floorDecimal1(currentUnitAreaScoreData.Magnification));
		currentUnitAreaScoreData.addPoint(scorePoint, new ScoreAddInfo());
		this.refreshSmashScoreGui();
	}

	// 分離した敵の親を倒した時の倍率UPリアクション
	public void onDestroyParentEnemy(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		this.addReasonMagnification(unit, BattleScoreReason.EnemyChildren);
	}

	// 弾が当たった時のダメージ率による倍率リアクション
	public void onHitPlayerBullet(UnitBase unit, float damageRatio)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		this.addReasonMagnification(unit, BattleScoreReason.HitBullet, damageRatio);
	}

	// ダメージを受けた瞬間の倍率ダウンリアクション
	public void onReceiveDamage(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		// SPスキル実行中は倍率を下げない
		if(unit != null && unit.SkillCtrl != null && unit.SkillCtrl.IsExecSpSkill) return;

		this.addReasonMagnification(unit, BattleScoreReason.ReceiveDamage);
	}
	
	public void onFailToKillEnemy(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		this.addReasonMagnification(unit, BattleScoreReason.FailToKill);
	}

	public void onDeadPlayerUnit(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		// Only the current player's magnification is reset. Only the current player's deaths are
		// counted, and they feed the online HP-bonus reduction.
		this.resetMagnification(unit);
		if (UnitManager.Instance.isCurrentPlayer(unit))
		{
			++this.deadCount_;
		}
	}

	public void onEnemyBoss(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		// The boss reason value is magnificationMax_ itself, so adding it to a non-negative
		// magnification lands on the clamp at the maximum.
		this.addReasonMagnification(unit, BattleScoreReason.EnemyBoss);
	}

	// スタミナが0
	public void onZeroStamina(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		this.addReasonMagnification(unit, BattleScoreReason.ZeroStamina);
	}

	// コンティニュー時の処理
	public void onContinue(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		if (null == unit)
		{
			return;
		}
		// Any continue disables both the time bonus and the HP bonus in calcTotalScore.
		++this.continueCount_;

		AreaScoreData preAreaData = this.getCurrentAreaScoreData();
		ScoreData score = this.getConnectionModeCurrentAreaUnitScoreData(unit.objId.IdHash);

		// 合計値の一の位が9ならそれ以上加算しない
		if ((score.Point + preAreaData.PreviosAreaTotalPoint) % 10 == 9)
		{
			return;
		}
		score.addPoint(CONTINUE_POINT, new ScoreAddInfo());

		// 画面更新
		this.refreshSmashScoreGui();
	}

	public void resetMagnification(UnitBase unit)
	{
		if (this.IsUseOnlineBattleScore)
		{
			return;
		}

		// 味方の場合のみ
		if (!UnitManager.Instance.isCurrentPlayer(unit))
		{
			return;
		}

		ScoreData score = this.getConnectionModeCurrentAreaUnitScoreData(unit.objId.IdHash);
		if (null == score)
		{
			return;
		}
		score.clearMagnification(this.magnificationMin_);
		ComboUIInst?.stop();
	}

	public OutputAreaScoreData getAreaTotalScore(int areaNumber = -1, uint idHash = 0)
	{
		// Here areaNumber is a 0-based index, with -1 meaning the current area. An idHash of 0
		// means the current player.
		AreaScoreData areaData = this.getAreaScoreData(areaNumber);
		if(null == areaData) return null;
		if(0 == idHash)
		{
			UnitBase unit = UnitManager.Instance.getCurrentPlayer();
			idHash = unit.objId.IdHash;
		}
		return new OutputAreaScoreData(idHash, this.isOnline_, areaData);
	}

	private	AreaManager	areaMng_;
	private Synchronizer2 sync_;
	private	bool isOnline_;
	/// <summary>
	/// Indexed by area number minus one and rebuilt by setup.
	/// </summary>
	private List<AreaScoreData> areaScores_;

	private static BattleScore instance_g;
	private int areaNum_						= 1;							// エリア数。スコア一覧作成時
	private int currentAreaNumber_				= 1;							// 今のエリア
	private BattleScoreInfo scoreInfo_;											// 最終的なスコア一覧
	private int continueCount_;
	private int deadCount_;														// ペナルティー算出用の値(味方敗北回数)
	private float additionalTime_;												// 時間増減
	private int questTimeBonus_					= 0;
	private int unitHPBonus_					= 0;
	private float unitHPBonusPenalty_;
	private float logMaxHP_;
	private float logLeftoverHP_;
	private float magnificationMin_				= 1.0f;							// 倍率ダウンの最低値
	private float magnificationMax_				= 9.9f;							// 倍率の最高値
	public	float attackHitFactor_				= 1.0f;							// 与ダメージスコア加算の係数
	public	float attackHitLevelRate_			= 0.0f;							// レベルによる与ダメージスコアの係数
	private float reasonDefeat_					= 0.1f;							// 敵を倒した(遠距離)時の倍率上昇値
	private float reasonMelleHit_				= 0.3f;							// 敵を倒した(近距離)時の倍率上昇値
	private float reasonFastBreakMaxFactor_		= 0.5f;							// 早期撃破ボーナスの最大値
	private float reasonFastBreakMinFactor_		= 0.0f;							// 早期撃破ボーナスの最小値
	private float reasonFastBreakStepSecond_	= 2.0f;							// 敵出現から何秒ごとに最大ボーナスの倍率を下げるか
	private float reasonFastBreakStepValue_		= 0.1f;							// 経過時間ボーナスの1段ごとの減少値
	private float reasonErased_					= 0.1f;							// 敵の弾を消した時の倍率上昇値
	private float reasonChained_				= 0.2f;							// 敵の分裂体を倒した時の倍率上昇値
	private float reasonEscape_					= -0.5f;						// 敵を逃した時
	private float reasonHitDamage_				= -2.0f;						// 被弾(ダメージを受けた)時
	private float reasonZeroStamina_			= -0.1f;						// スタミナが0の時
	private float reasonHitBulletRatio_			= 0.01f;						// ダメージ率に対する倍率変化の係数

	public BattleScore()
	{
		// Tuning values from the define table replace the field initializers. The HP penalty is
		// clamped to [0, 1].
		var defineTable = Singleton<DefinesTableAccessor>.Instance;
		this.unitHPBonus_			= defineTable.battleScoreUnitHPBonus;
		this.questTimeBonus_		= defineTable.battleScoreQuestTimeBonus;
		this.unitHPBonusPenalty_	= Mathf.Clamp01(defineTable.battleScoreHPBonusPenalty);

		this.attackHitFactor_		= defineTable.battleScoreAttackHitFactor;
		this.attackHitLevelRate_	= defineTable.battleScoreAttackHitLevelRate;
		this.magnificationMin_		= defineTable.battleScoreMagnificationMin;
		this.magnificationMax_		= defineTable.battleScoreMagnificationMax;
		
		this.reasonDefeat_			= defineTable.battleScoreReasonDefeat;
		this.reasonMelleHit_		= defineTable.battleScoreReasonMelleHit;

		// The array is read as four entries, in order: max, min, step seconds, step value.
		var falstBreakArray			= defineTable.battleScoreReasonFastBreak;
		this.reasonFastBreakMaxFactor_ = (float)falstBreakArray[0];
		this.reasonFastBreakMinFactor_ = (float)falstBreakArray[1];
		this.reasonFastBreakStepSecond_= (float)falstBreakArray[2];
		this.reasonFastBreakStepValue_ = (float)falstBreakArray[3];

		this.reasonErased_			= defineTable.battleScoreReasonErased;
		this.reasonChained_			= defineTable.battleScoreReasonChained;
		this.reasonEscape_			= defineTable.battleScoreReasonEscape;
		this.reasonHitDamage_		= defineTable.battleScoreReasonHitDamage;
		this.reasonZeroStamina_		= defineTable.battleScoreReasonZeroStamina;
		this.reasonHitBulletRatio_	= defineTable.battleScoreReasonHitBulletRatio;
	}
	
	private float AreaInActionTime
	{
		get
		{
			// The area manager is fetched once from Battle and cached until release.
			if(null == this.areaMng_)
			{
				this.areaMng_ = Battle.Instance.AreaMan;
			}
			
			return this.areaMng_.InActionElapsedTime;
		}
	}

	// -1は非対応の値
	private int CurrentAreaIndex { get { return this.currentAreaNumber_ - 1; } }

	// コンボ表示UI
	private UICombo ComboUIInst			{ get { return BattleUICtrl.Instance?.Combo; } }

	// 有効なアクション対象ユニットか
	private bool isValidScoreUnit(UnitBase unit)
	{
		// Enemies are rejected by a non-null EnemyBase. Online, only the current player counts.
		if(null == unit) return false;
		if(null != unit.EnemyBase) return false;
		if(this.isOnline_ && !UnitManager.Instance.isCurrentPlayer(unit)) return false;
		return true;
	}

	private void addMagnification(ScoreData score, float factor)
	{
		// A null entry, such as when the current area index is out of range, leaves nothing to
		// change.
		if(score == null) return;
		score.addMagnification(factor, this.magnificationMin_, this.magnificationMax_);
	}

	// スコア表示用にまとめて返す
	private BattleScoreInfo createScoreInfo(float time,
											float addTime,
											int maxPoint,
											int point,
											int defeatPoint,
											int timeBonus,
											int maxHpBonus,
											int hpBonus)
	{
		BattleScoreInfo ret = new BattleScoreInfo();
		ret.BattleTime			= time;
		ret.AdditionalTime		= addTime;
		ret.MaxPoint			= maxPoint;
		ret.Point				= point;
		ret.DefeatPoint			= defeatPoint;
		ret.MaxCombo			= 0;
		ret.TimeBonusPoint		= timeBonus;				// フルクリアしたら取得できるボーナス点数
		ret.MaxHPBonusPoint		= maxHpBonus;				// 最大機体残滓ボーナス
		ret.HPBonusPoint		= hpBonus;					// 機体残滓ボーナス
		return ret;
	}

	// プレイヤースロット毎ポイントの辞書を作り、返す
	private Dictionary<int,int>	calcUnitsScore()
	{
		Dictionary<int,int> result = new Dictionary<int,int>();
		List<UnitBase> playerList = UnitManager.Instance.getPlayerList();
		for( int i=0; i < playerList.Count; ++i )
		{
			uint playerNameHash = playerList[i].objId.IdHash;
			int playerSlot  = playerList[i].objId.PlayerSlot;
			int getScore = 0;
			for(int j=0; j<this.areaScores_.Count; j++)
			{
				getScore += this.areaScores_[j].getUnitAcquiredScore( playerNameHash ).Point;
			}
			result.Add(playerSlot, getScore);
		}
		return result;
	}

	/// <summary>
	/// Every player slot starts at 0, then slot 0 is set to the total even when no player holds it.
	/// </summary>
	private Dictionary<int,int> calcUnitsScore(int totalScore)
	{
		Dictionary<int,int> result = new Dictionary<int,int>();
		List<UnitBase> playerList = UnitManager.Instance.getPlayerList();
		for( int i=0; i < playerList.Count; ++i )
		{
			int playerSlot  = playerList[i].objId.PlayerSlot;
			result[playerSlot] = 0;
		}
		result[0] = totalScore;
		return result;
	}

	/// <summary>
	/// Slots missing from the dictionary are logged as 0, because TryGetValue leaves the default.
	/// </summary>
	private void unitScorePickLog(Dictionary<int,int> unitsScore)	
	{
		List<UnitBase> playerList = UnitManager.Instance.getPlayerList();
		for( int i=0; i<playerList.Count; i++ )
		{
			uint  idHash = playerList[i].objId.IdHash;
			int playerSlot = playerList[i].objId.PlayerSlot;
			bool supporter = playerList[i].MainCtrl.Supporter;
			
			int tmpscore = 0; 
			unitsScore.TryGetValue(playerSlot, out tmpscore);
			Battle.Instance.LogMan.PlayerLog.setScore( playerSlot, supporter, tmpscore );
		}
	}

	/// <summary>
	/// Truncates to one decimal place: 2.37 gives 2.3.
	/// </summary>
	private float floorDecimal1(float value)
	{
		return Mathf.Floor(value * 10.0f) / 10.0f;
	}

	/// <summary>
	/// Multiplies, rounds to the nearest integer, then drops the ones digit: 1234 × 1.7 = 2097.8,
	/// which rounds to 2098 and becomes 2090.
	/// </summary>
	private int calcDefeatScore(float baseScore, float scoreFactor)
	{
        float acquireScore = baseScore * scoreFactor;

        int aScorePoint = this.conbScorePointToInt( acquireScore );
        aScorePoint = aScorePoint - (aScorePoint % 10);     // 一の位を切り捨てる
        
        return aScorePoint;
	}
	
	private int calcDefeatScore(int baseScore, float scoreFactor)
	{
		return this.calcDefeatScore(  (float)baseScore, scoreFactor);
	}

	private int conbScorePointToInt( float point )
	{
		return Mathf.RoundToInt( point );
	}
	
	/// <summary>
	/// Reasons not listed in the switch, such as None, add 0.
	/// </summary>
	private float getMagnificationReasonValue(BattleScoreReason reason, float argValue = 0.0f)
	{
		switch(reason)
		{
		case BattleScoreReason.LongAttack:		// 遠距離で倒した
			return this.reasonDefeat_;
		case BattleScoreReason.ShortAttack:		// 近距離で倒した
			return this.reasonMelleHit_;
		case BattleScoreReason.FastBreak:		// 早く敵を倒した時の倍率加算
			return this.calcFastBreakValue(argValue);	// 引数で経過時間
		case BattleScoreReason.EnemyBullet:		// 敵の銃弾を破壊した時
			return this.reasonErased_;
		case BattleScoreReason.EnemyChildren:	// 敵の子を倒した時
			return this.reasonChained_;
		case BattleScoreReason.HitBullet:		// 弾が当たったとき
			return this.calcHitDamageValue(argValue);
		case BattleScoreReason.EnemyBoss:		// ボス
			return this.magnificationMax_;
		case BattleScoreReason.FailToKill:		// エリアで敵を逃した
			return this.reasonEscape_;
		case BattleScoreReason.ReceiveDamage:	// バトル中にダメージを受けた
			return this.reasonHitDamage_;
		case BattleScoreReason.ZeroStamina:		// スタミナが0の時
			return this.reasonZeroStamina_;
		}
		return 0.0f;
	}

	/// <summary>
	/// Acts only on the current player. The reason value may be negative, and the clamp in
	/// addMagnification keeps the result between the minimum and maximum.
	/// </summary>
	private void addReasonMagnification(UnitBase unit,	BattleScoreReason reason, float argValue = 0, bool isShowEffect = true)
	{
		// 味方のみ
		if(!UnitManager.Instance.isCurrentPlayer(unit)) return;
		ScoreData score = this.getConnectionModeCurrentAreaUnitScoreData(unit.objId.IdHash);
		if(null == score) return;
		float baseMagnification = this.getMagnificationReasonValue(reason, argValue);
		this.addMagnification(score, baseMagnification);
		if(isShowEffect == true)
		{
			this.setGuiMagnificationNum(score.Magnification, baseMagnification, reason);
		}
	}

	// 経過時間によるボーナス倍率を計算する。階段で減っていく
	private float calcFastBreakValue(float defeatDeltaSec)
	{
		// Gives a stepped bonus by elapsed time. Traced with max 0.5, step 0.1 and 2 s steps: loop
		// is 5 and minSec is 10. At 1 s the bonus is 0.5; at 3 s the loop stops at i 1, giving
		// 0.4; at 5 s it stops at i 2, giving 0.3; at 9 s it gives 0.1; at 10 s or more it returns
		// the minimum.
		if(0 >= defeatDeltaSec) return this.reasonFastBreakMaxFactor_;
		if(0 >= this.reasonFastBreakStepValue_) return this.reasonFastBreakMaxFactor_;
		float loop = this.reasonFastBreakMaxFactor_ / this.reasonFastBreakStepValue_;
		float minSec = loop * this.reasonFastBreakStepSecond_;
		if( minSec <= defeatDeltaSec ) return this.reasonFastBreakMinFactor_;

		float ans = this.reasonFastBreakMaxFactor_;
		float sec = this.reasonFastBreakStepSecond_;
		float nSec = sec;
		for(int i = 0; i < loop; i++)
		{
			if(nSec <= defeatDeltaSec)
			{
				nSec += sec;
			}
			else
			{
				ans -= i * this.reasonFastBreakStepValue_;
				break;
			}
		}
		return ans;
	}

	private float calcHitDamageValue(float damageRatio)
	{
		// Example: a damage ratio of 50 with coefficient 0.01 adds 0.5.
		return damageRatio * this.reasonHitBulletRatio_;
	}

	/// <summary>
	/// Online, the given unit's entry is used. Offline, scores always go to player 0's entry, or to
	/// none if there is no player 0.
	/// </summary>
	private ScoreData getConnectionModeCurrentAreaUnitScoreData(uint idHash)
	{
		ScoreData ret = null;
		if(this.isOnline_)
		{
			ret = getCurrentAreaUnitScoreData(idHash);
		}
		else
		{
			UnitBase player = UnitManager.Instance.getPlayer(0);
			if(null != player)
			{
				ret = getCurrentAreaUnitScoreData(player.objId.IdHash);
			}
		}
		return ret;
	}

	private ScoreData getCurrentAreaUnitScoreData(uint idHash)
	{
		AreaScoreData areaData = getCurrentAreaScoreData();
		if(areaData == null) return null;
		return areaData.getUnitAcquiredScore(idHash);
	}

	private AreaScoreData getCurrentAreaScoreData()
	{
		// CurrentAreaIndex is currentAreaNumber_ - 1, so area number 0, or a number beyond the
		// list, yields null.
		if(0 > this.CurrentAreaIndex) return null;
		if(this.areaScores_.Count <= this.CurrentAreaIndex) return null;
		return this.areaScores_[this.CurrentAreaIndex];
	}

	private AreaScoreData getAreaScoreData(int areaNumber = -1)
	{
		// -1 means the current area; any other negative value, or an index past the end, yields
		// null.
		if(-1 == areaNumber) return getCurrentAreaScoreData();
		if(0 > areaNumber) return null;
		if(this.areaScores_.Count <= areaNumber) return null;
		return this.areaScores_[areaNumber];
	}

	private void refreshSmashScoreGui()
	{
		// The displayed score is this area's points plus the carried total: offline the sum of all
		// entries, online the current player's own entry.
		if(null == BattleUICtrl.Instance || null == BattleUICtrl.Instance.Score) return;
		uint idHash					= UnitManager.Instance.getCurrentPlayer().objId.IdHash;
		AreaScoreData areaData = this.getCurrentAreaScoreData();
		int score = (!this.isOnline_) ? areaData.getAcquiredTotalScore()
									  : areaData.getUnitAcquiredScore(idHash).Point;
		score += areaData.PreviosAreaTotalPoint;
		BattleUICtrl.Instance.Score.setScore( score );
	}

	private void setGuiMagnificationNum(float factor, float addFactor, BattleScoreReason reason)
	{
		this.ComboUIInst?.show(factor, reason, addFactor);
	}

	private void refreshSyncHostSmashScoreGui()
	{
		if(null == this.sync_ || !this.sync_.IsGameHost) return;
		this.refreshSmashScoreGui();
	}

	// ONLINE用
	private int calcOnlineModeHPBonus(int deadCount, int baseHPBonusPoint, float penaltyFactor)
	{
		// With no deaths the full bonus applies, and a base of 10 or less gives 0. Each death
		// multiplies by (1 - penalty), flooring at 10: base 1000, penalty 0.2 and two deaths give
		// 1000 × 0.8 × 0.8 = 640.
		if(0 == deadCount) return baseHPBonusPoint;
		if(10 >= baseHPBonusPoint) return 0;
		float val = baseHPBonusPoint;
		for(int i = deadCount; 0 < i; i--)
		{
			val *= (1 - penaltyFactor);
			if(10.0f >= val)
			{
				val = 10.0f;
				break;
			}
		}
		
		return Mathf.RoundToInt(val);
	}

	private int[] convToIntArray(long[] longArray)
	{
		if(longArray == null || longArray.Length == 0) return new int[0];
		int[] ans = new int[longArray.Length];
		for(int i = 0; i < longArray.Length; i++)
		{
			ans[i] = (int)longArray[i];
		}
		return ans;
	}
}
