/*
 * Holds one battle's score figures: times, point breakdowns, max combo and a per-unit point map.
 * The constructor runs clear so every number starts at zero. Callers fill the values through the
 * public setters.
 */
using System.Collections.Generic;

/// <summary>
/// 戦闘スコア情報
/// </summary>
public sealed class BattleScoreInfo {
	/// <summary>生成</summary>
	public BattleScoreInfo() {
		// Starts from the same zeroed state a later clear would give.
		this.clear();
	}

	/// <summary>バトル時間</summary>
	public float BattleTime { get; set; }
	/// <summary>追加時間</summary>
	public float AdditionalTime { get; set; }
	/// <summary>最大ポイント</summary>
	public int MaxPoint { get; set; }
	/// <summary>ポイント</summary>
	public int Point { get; set; }
	/// <summary>敵撃破ポイント</summary>
	public int DefeatPoint { get; set; }
	/// <summary>支援ポイント</summary>
	public int SupportPoint { get; set; }
	/// <summary>最大コンボ数</summary>
	public int MaxCombo { get; set; }
	/// <summary>タイムボーナスポイント</summary>
	public int TimeBonusPoint { get; set; }
	/// <summary>最大HPボーナスポイント</summary>
	public int MaxHPBonusPoint { get; set; }
	/// <summary>HPボーナスポイント</summary>
	public int HPBonusPoint { get; set; }
	/// <summary>ユニット毎のポイント</summary>
	public Dictionary<int, int> UnitsPoint { get; set; }

	/// <summary>クリア</summary>
	public void clear() {
		this.BattleTime = 0.0f;
		this.AdditionalTime = 0.0f;
		this.MaxPoint = 0;
		this.Point = 0;
		this.DefeatPoint = 0;
		this.SupportPoint = 0;
		this.MaxCombo = 0;
		this.TimeBonusPoint = 0;
		this.MaxHPBonusPoint = 0;
		this.HPBonusPoint = 0;
		// Left null rather than empty, so a caller must assign a dictionary before adding unit
		// points.
		this.UnitsPoint = null;
	}
}
