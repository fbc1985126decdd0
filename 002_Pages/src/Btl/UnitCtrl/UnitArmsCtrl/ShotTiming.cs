/*
 * Keeps an absolute target time on the area play clock, so that back-to-back waits are measured
 * from the scheduled time instead of from when each wait starts.
 */
using System.Collections;

namespace Btl.UnitCtrl.UnitArmsCtrl {
	/// <summary>
	/// ショット待機タイミング.
	/// </summary>
	public struct ShotTiming {
		/// <summary>待機先の時間.</summary>
		public float targetTime;

		/// <summary>新方式の待機を使うかどうか.</summary>
		public static bool isEnableWaitModeV2_g = true;

		/// <summary>
		/// 現在のエリアプレイ時間で生成.
		/// </summary>
		public static ShotTiming create() {
			return new ShotTiming() { targetTime = Common.AppTime.Instance.AreaPlayTime };
		}

		/// <summary>
		/// 指定秒数待機.
		/// </summary>
		public IEnumerator waitSec(float sec) {
			if (isEnableWaitModeV2_g) {
				// Example: created at 10.0, two waitSec(0.5) calls wait until 10.5 and then 11.0,
				// so frame overshoot does not add up. Because this is a struct, calling it on a
				// copy does not advance the original.
				targetTime += sec;
				return Common.AppTime.waitAreaPlayTime(targetTime);
			}
			return Common.AppTime.waitSec(sec);
		}
	}
}
