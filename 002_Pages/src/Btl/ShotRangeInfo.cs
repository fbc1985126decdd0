/*
 * Keeps, for each of nine command slots, the largest range recorded per shot variation.
 * setRequestMaxRange adds a range the first time a variation is seen and afterwards only raises
 * it, and getMaxRange reads the value back, returning 0 when nothing was recorded.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Btl {
	/// <summary>
	/// ロック距離.
	/// </summary>
	public class ShotRangeInfo {
		/// <summary>配列.</summary>
		private Dictionary<int, float>[] rangeList_;

		/// <summary>
		/// 初期化.
		/// </summary>
		public ShotRangeInfo() {
			// Command ids index this array directly, so valid ids are 0 through 8.
			var length = 9;	// ShotDefine内のCommandCategoryとしてコマンドカテゴリが9あるので、それに合わせる.

			rangeList_ = new Dictionary<int, float>[length];
			for (var i = 0; i < rangeList_.Length; i++) {
				rangeList_[i] = new Dictionary<int, float>();
			}
		}

		/// <summary>
		/// 最大距離を設定.
		/// </summary>
		/// <param name="defaultCommandId">デフォルトのショットコマンドID.</param>
		/// <param name="currentCommandId">現在使用中のショットコマンドID.</param>
		/// <param name="shotVariation">ショットバリエーション.</param>
		/// <param name="currentCommandRange">現在使用中のショットコマンドID.</param>
		/// <returns>設定されたか否か.</returns>
		public bool setRequestMaxRange(int defaultCommandId, int currentCommandId, int shotVariation, float currentCommandRange) {
			// 変数のガード処理.
			if (null == rangeList_) {
				return false;
			}
			// Both ids must lie in 0..8, but only currentCommandId selects the slot that is read
			// and written.
			if (0 > defaultCommandId || 0 > currentCommandId) {
				return false;
			}
			if (rangeList_.Length <= defaultCommandId || rangeList_.Length <= currentCommandId) {
				return false;
			}

			// 前回と比較して大きい方を更新.
			var rangeData = rangeList_[currentCommandId];
			var range = 0.0f;
			// Example: with 5 stored, a request of 8 stores 8 and returns true, while a request of
			// 3 or 5 leaves 5 and falls through to false.
			if (rangeData.TryGetValue(shotVariation, out range)) {
				if (range < currentCommandRange) {
					rangeData[shotVariation] = currentCommandRange;
					return true;
				}
			}else {
				rangeData.Add(shotVariation, currentCommandRange);
				return true;
			}

			return false;
		}

		/// <summary>
		/// 最大距離を取得.
		/// </summary>
		/// <param name="currentCommandId">現在使用中のショットコマンドID.</param>
		/// <param name="shotVariation">ショットバリエーション.</param>
		/// <returns>距離.</returns>
		public float getMaxRange(int currentCommandId, int shotVariation) {
			var range = 0.0f;
			// A variation never passed to setRequestMaxRange reads as 0.
			if (rangeList_[currentCommandId].TryGetValue(shotVariation, out range)) {
				return range;
			}
			return 0.0f;
		}
	}
}
