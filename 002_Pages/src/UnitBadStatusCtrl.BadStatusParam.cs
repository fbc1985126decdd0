/*
 * Holds one status's table values, built once by getBadStatusParam and cached. ADDITIONAL_TIME
 * rows reuse damage as a combined category-type key and damageInterval as the seconds to add.
 */
using CollisionDefine;

using ParameterTable;
using UnityEngine;

public sealed partial class UnitBadStatusCtrl : MonoBehaviour
{
	/// <summary>
	/// 状態異常のデータクラス
	/// </summary>
	public sealed class BadStatusParam
	{
		// 状態異常基本情報
		public int category;
		public int type;
		public int priority;

		// 状態異常固有の情報
		public string id = string.Empty;
		public string statusId = string.Empty;
		public float time;
		public string skillId = string.Empty;
		public string effectId = string.Empty;
		public string motionId = string.Empty;
		public uint[] iconIds;
		public string seId = string.Empty;

		// 状態異常固有の情報 キャッシュした場合に書き換えは絶対に行わないこと。
		public bool tapRecover;
		public float recoverTime;
		public bool blowOut;
		public float damage;
		public float damageRatio;
		public float damageInterval;
	}
}
