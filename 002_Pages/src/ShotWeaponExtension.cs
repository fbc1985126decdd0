/*
 * Holds the extension settings of one shot, loaded from the player shot extension table: usage,
 * combo type with its rhythm timing ranges, a charge reset time, and the reload settings (type,
 * variation, maximum energy, recovery times, delay). loadExtenstionParams hashes the shot id,
 * returns null when the table has no such key, and otherwise copies each column into a new
 * instance.
 */
using UnityEngine;

/// <summary>
/// 機能拡張フィールド.
/// </summary>
public sealed class ShotWeaponExtension
{
	//----------------------------------------------
	// Param.

	/// <summary>ID.</summary>
	public string id;

	/// <summary>
	/// 使用用途
	/// 0: 通常攻撃
	/// 1: 必殺
	/// 2: エイム用ショット
	/// </summary>
	public byte usage;

	// コンボのタイプ
	// 0 : 通常
	// 1 : リズムゲーコンボ
	public byte comboType;

	// リズムゲーコンボ受付猶予フレーム
	public ShotDefine.Range rhythmComboRange;

	// リズムゲーコンボで必要なら
	// チャージ開放リセットタイム
	// まあ何か汎用的なリセットタイムと思ってここにいれておく
	public float chargeReset;

	// リズムゲーコンボの真芯チャージ判定
	public ShotDefine.Range chargeJustRange;

	/// <summary>リロードタイプ.</summary>
	public byte reloadType;
	/// <summary>リロード時のバリエーションID.</summary>
	public int reloadVarId;
	/// <summary>リロード時の最大値.</summary>
	public float energyMax;
	/// <summary>リロード時の回復速度.</summary>
	public Vector2 recoverSec;
	/// <summary>リロードからのディレイ.</summary>
	public float recoverDelay;

	//----------------------------------------------
	// Method.

	/// <summary>
	/// 読み込み.
	/// </summary>
	public static ShotWeaponExtension loadExtenstionParams(string shotId) {
		PlayershotextensionTableAccessor accessor = Singleton<PlayershotextensionTableAccessor>.Instance;
		uint hash = accessor.getHashFromKey(shotId);
		// Shots without an entry have no extension and get null.
		if (!accessor.containsKeyHash(hash)) {
			return null;
		}

		ShotWeaponExtension extentionParams = new ShotWeaponExtension();
		extentionParams.id        = accessor.getId(hash);
		extentionParams.usage     = accessor.getUsage(hash);
		extentionParams.comboType = accessor.getComboType(hash);
		extentionParams.rhythmComboRange = new ShotDefine.Range(accessor.getRhythmComboRange(hash).toArray());
		extentionParams.chargeReset = accessor.getChargeReset(hash);
		extentionParams.chargeJustRange = new ShotDefine.Range(accessor.getChargeJustRange(hash).toArray());
		extentionParams.reloadType       = accessor.getReloadType(hash);
		extentionParams.reloadVarId      = accessor.getReloadVarId(hash);
		extentionParams.energyMax        = accessor.getEnergyMax(hash);
		ParameterTable.IArray<float> recoverSec = accessor.getRecoverSec(hash);
		// Missing elements read as 0. Example: a one-element array [4] gives x 4 and y 0.
		extentionParams.recoverSec.x = (0 >= recoverSec.Count ? 0f : recoverSec[0]);
		extentionParams.recoverSec.y = (1 >= recoverSec.Count ? 0f : recoverSec[1]);
		extentionParams.recoverDelay     = accessor.getRecoverDelay(hash);

		return extentionParams;
	}
}
