using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// When an area ends: every enemy destroyed, a number of a target enemy destroyed, the time limit
/// reached or the scroll finished clear it (as the stage script sets them); the players all down or
/// the time running out without clearing end it in a game over.
/// </summary>
public sealed class AreaFinishCondition
{
	public enum RuleType
	{
		None,
		AllDestroy,
		TargetDestroy,
		TimeLimit,
		Scroll,
	}

	/// <summary>What the progress view shows.</summary>
	public sealed class ProgressInformation
	{
		public RuleType RuleType;
		public int DestroyTargetNum;
		public int DestroyTargetCount;
		/// <summary>The area's enemies destroyed against all it holds, 0..1 (the progress bar).</summary>
		public float NormalizeRatio;
	}

	/// <summary>The area's time limit, with the time skills added to it.</summary>
	public sealed class OutputLimitTime
	{
		public bool IsValid;
		public float Second;
		public float AdditionalTime;
		public float ElapsedTime;
		public float RemainingTime { get { return Mathf.Max(0.0f, Second + AdditionalTime - ElapsedTime); } }
	}

	/// <summary>Destroyed enemies of the area against all it holds.</summary>
	public sealed class EnemyCount
	{
		public int Count;
		public int TotalNum;
	}

	/// <summary>How a game over came about; shared with the other players of the room.</summary>
	public const int GAME_OVER_NONE = 0;
	public const int GAME_OVER_PLAYER_DEAD = 1;
	public const int GAME_OVER_TIME_OVER = 2;

	private readonly AreaManager areaManager_;
	private readonly ProgressInformation progress_ = new ProgressInformation();
	private readonly OutputLimitTime limitTime_ = new OutputLimitTime();
	private readonly EnemyCount enemyProgress_ = new EnemyCount();
	private readonly HashSet<uint> waves_ = new HashSet<uint>();
	private readonly HashSet<uint> destroyedWaves_ = new HashSet<uint>();
	private readonly HashSet<uint> randomBossIds_ = new HashSet<uint>();

	private bool enableEnemyAllDestroy_;
	private bool allDestroyIsClear_;
	private bool limitTimeIsClear_;
	private bool destroyTargetIsClear_;
	private string destroyTargetId_ = string.Empty;
	private bool enableScroll_;
	private bool scrollIsClear_;
	private bool isStarted_;
	private string[] clearConditionTexts_ = new string[0];

	public AreaFinishCondition(AreaManager areaManager)
	{
		areaManager_ = areaManager;
	}

	public bool IsClearArea { get; private set; }
	public bool IsGameOver { get { return GAME_OVER_NONE != SyncGameOverStatus; } }
	public bool IsTimeOver { get { return GAME_OVER_TIME_OVER == SyncGameOverStatus; } }
	public int SyncGameOverStatus { get; set; }
	public bool IsPlayerAllDead { get; set; }
	public bool IsEnemyAllDead { get; set; }
	public bool EnableEnemyAllDestroyCondition { get { return enableEnemyAllDestroy_; } }
	public ProgressInformation ProgressInfo { get { return progress_; } }
	public OutputLimitTime LimitTimeInfo { get { return limitTime_; } }
	public EnemyCount EnemyProgress { get { return enemyProgress_; } }

	public void clear()
	{
		progress_.RuleType = RuleType.None;
		progress_.DestroyTargetNum = 0;
		progress_.DestroyTargetCount = 0;
		limitTime_.IsValid = false;
		limitTime_.Second = 0.0f;
		limitTime_.AdditionalTime = 0.0f;
		limitTime_.ElapsedTime = 0.0f;
		enemyProgress_.Count = 0;
		enemyProgress_.TotalNum = 0;
		updateNormalizeRatio();
		waves_.Clear();
		destroyedWaves_.Clear();
		randomBossIds_.Clear();
		enableEnemyAllDestroy_ = false;
		allDestroyIsClear_ = false;
		limitTimeIsClear_ = false;
		destroyTargetIsClear_ = false;
		destroyTargetId_ = string.Empty;
		enableScroll_ = false;
		scrollIsClear_ = false;
		isStarted_ = false;
		IsClearArea = false;
		IsPlayerAllDead = false;
		IsEnemyAllDead = false;
		SyncGameOverStatus = GAME_OVER_NONE;
	}

	/// <summary>After a continue the players are back and the game over is lifted.</summary>
	public void clearContinue()
	{
		IsPlayerAllDead = false;
		SyncGameOverStatus = GAME_OVER_NONE;
	}

	public void areaStart()
	{
		isStarted_ = true;
	}

	public void setEnemyAllDestroy(bool enable, bool isAreaClear)
	{
		enableEnemyAllDestroy_ = enable;
		allDestroyIsClear_ = isAreaClear;
		if (enable) {
			progress_.RuleType = RuleType.AllDestroy;
		}
	}

	public void setLimitTime(bool isAreaClear, float second)
	{
		limitTime_.IsValid = 0.0f < second;
		limitTime_.Second = second;
		limitTime_.ElapsedTime = 0.0f;
		limitTimeIsClear_ = isAreaClear;
		if (isAreaClear && RuleType.None == progress_.RuleType) {
			progress_.RuleType = RuleType.TimeLimit;
		}
	}

	public void setDestroyTarget(bool isAreaClear, string enemyId, int num)
	{
		destroyTargetIsClear_ = isAreaClear;
		destroyTargetId_ = enemyId ?? string.Empty;
		progress_.RuleType = RuleType.TargetDestroy;
		progress_.DestroyTargetNum = num;
		progress_.DestroyTargetCount = 0;
	}

	public void setAreaScroll(bool enable, bool isAreaClear)
	{
		enableScroll_ = enable;
		scrollIsClear_ = isAreaClear;
		if (enable) {
			progress_.RuleType = RuleType.Scroll;
		}
	}

	/// <summary>The enemies the area's waves hold, for the all-destroyed progress.</summary>
	public void setWaveData(HashSet<uint> waveHashes, HashSet<uint> enemyHashes, int waveCount, int totalCount)
	{
		waves_.Clear();
		waves_.UnionWith(waveHashes);
		destroyedWaves_.Clear();
		enemyProgress_.Count = 0;
		enemyProgress_.TotalNum = totalCount;
		updateNormalizeRatio();
	}

	public void setRandomBossIds(HashSet<uint> ids)
	{
		randomBossIds_.Clear();
		randomBossIds_.UnionWith(ids);
	}

	/// <summary>An enemy destroyed; isExtra for one that no wave spawned (it counts for the target only).</summary>
	public void countDestroyTarget(string enemyId, bool isExtra = false)
	{
		if (!isExtra) {
			enemyProgress_.Count++;
			updateNormalizeRatio();
		}
		if (RuleType.TargetDestroy == progress_.RuleType && enemyId == destroyTargetId_) {
			progress_.DestroyTargetCount++;
		}
	}

	private void updateNormalizeRatio()
	{
		progress_.NormalizeRatio = (0 < enemyProgress_.TotalNum) ? Mathf.Clamp01((float)enemyProgress_.Count / enemyProgress_.TotalNum) : 0.0f;
	}

	/// <summary>A wave group with every unit gone.</summary>
	public void countDestroyWave(uint groupHash)
	{
		destroyedWaves_.Add(groupHash);
	}

	public float getAreaRemainingTime()
	{
		return limitTime_.IsValid ? limitTime_.RemainingTime : 0.0f;
	}

	public float getAdditionalTime()
	{
		return limitTime_.AdditionalTime;
	}

	/// <summary>A skill or item adds time to the limit.</summary>
	public void setAdditionalTime(float second)
	{
		limitTime_.AdditionalTime += second;
	}

	/// <summary>The host's added time, received in the room.</summary>
	public void syncAdditionalTime(float second)
	{
		limitTime_.AdditionalTime = second;
	}

	/// <summary>The area's rule lines for the briefing, from the stage script's registered text (one rule a line).</summary>
	public string[] makeClearConditionMessageText(string registered)
	{
		clearConditionTexts_ = string.IsNullOrEmpty(registered) ? new string[0] : registered.Split('\n');
		return clearConditionTexts_;
	}

	public string[] getClearConditionMessageText()
	{
		return clearConditionTexts_;
	}

	/// <summary>Checks the rules once a frame; true when the area has just ended, cleared or lost.</summary>
	public bool update()
	{
		if (!isStarted_ || IsClearArea || IsGameOver) {
			return false;
		}
		if (limitTime_.IsValid) {
			limitTime_.ElapsedTime = ServiceLocator<Common.AppTime>.Instance.AreaPlayTime;
		}
		if (IsPlayerAllDead) {
			SyncGameOverStatus = GAME_OVER_PLAYER_DEAD;
			return true;
		}
		bool cleared =
			(enableEnemyAllDestroy_ && allDestroyIsClear_ && IsEnemyAllDead) ||
			(RuleType.TargetDestroy == progress_.RuleType && destroyTargetIsClear_ && 0 < progress_.DestroyTargetNum
				&& progress_.DestroyTargetNum <= progress_.DestroyTargetCount);
		if (cleared) {
			IsClearArea = true;
			return true;
		}
		if (limitTime_.IsValid && 0.0f >= limitTime_.RemainingTime) {
			if (limitTimeIsClear_) {
				IsClearArea = true;
			} else {
				SyncGameOverStatus = GAME_OVER_TIME_OVER;
			}
			return true;
		}
		return false;
	}
}
