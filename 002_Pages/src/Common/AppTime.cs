/*
 * Advances game time in Update. Total and play time run on real time. Area time grows only by
 * DeltaTime, which is scaled and stops while paused. Two send flags are raised on fixed real-time
 * intervals. The static TimeScale reads the pause state of the located instance and falls back to
 * timeScale_g when no instance exists. init resets the per-battle timers but not TotalTime.
 */
using System.Collections;
using UnityEngine;

namespace Common
{
	/// <summary>
	/// ゲーム内の時間。一時停止と倍率（timeScale_g）を反映した経過時間、エリアのプレイ時間、
	/// 通信の送信タイミングを管理する。ServiceLocator から生成される。
	/// </summary>
	public sealed class AppTime : MonoBehaviourEx
	{
		/// <summary>ゲーム内の時間倍率</summary>
		public static float timeScale_g = 1f;

		private const float BASE_FRAME_SEC = 1f / 30f;
		private const float SEND_TCP_INTERVAL_SEC = 1f;

		/// <summary>
		/// Shared static that Update rewrites each frame and DeltaRatio reads.
		/// </summary>
		private static float deltaRatio_g = 1f;
		private static int sendCountMax_g = 8;

		private bool isPause_;
		private bool isResetDeltaRatio_;
		private float totalTime_;
		private float playTime_;
		private float areaPlayTime_;
		private float sendTimer_;
		private float sendTimerTCP_;
		private bool isSendTime_;
		private bool isSendTimeTCP_;

		public static AppTime Instance
		{
			get { return ServiceLocator<AppTime>.Instance; }
		}

		/// <summary>一時停止中は 0、そうでなければ timeScale_g</summary>
		public static float TimeScale
		{
			get
			{
				var inst = ServiceLocator<AppTime>.InstanceOrNull;
				// Uses InstanceOrNull so reading the scale never creates the instance; with no
				// instance, pause is ignored.
				return (inst != null && inst.isPause_) ? 0f : timeScale_g;
			}
		}

		/// <summary>倍率を掛けたフレームの経過秒</summary>
		public static float DeltaTime
		{
			get { return Timer.Statics.fixedDeltaT() * TimeScale; }
		}

		/// <summary>30fps の 1 フレームを 1 としたときの、このフレームの経過量（倍率込み）</summary>
		public static float DeltaRatio
		{
			get { return deltaRatio_g * TimeScale; }
		}

		/// <summary>1 秒あたりの送信回数</summary>
		public static int SendCountMax
		{
			get { return sendCountMax_g; }
		}

		public static void setSendCount(int count)
		{
			sendCountMax_g = count;
		}

		/// <summary>秒を分へ四捨五入する（例: 90 秒は 2 分）</summary>
		public static int convSecToMinRound(float sec)
		{
			// Ties round to even: 30 seconds gives 0 and 150 seconds gives 2.
			return Mathf.RoundToInt(sec / 60f);
		}

		/// <summary>エリアのプレイ時間で sec 秒待つ</summary>
		public static IEnumerator waitSec(float sec)
		{
			// This method is not an iterator itself, so the target is fixed when waitSec is
			// called, not when the coroutine first runs.
			return waitAreaPlayTime(Instance.AreaPlayTime + sec);
		}

		/// <summary>エリアのプレイ時間が targetTime に達するまで待つ</summary>
		public static IEnumerator waitAreaPlayTime(float targetTime)
		{
			// Area time stands still while paused, and clearAreaTime sets it back to 0, so both
			// make the wait longer.
			while (Instance.AreaPlayTime < targetTime)
			{
				yield return null;
			}
		}

		public bool IsPause
		{
			get { return isPause_; }
		}

		public float TotalTime
		{
			get { return totalTime_; }
		}

		public float PlayTime
		{
			get { return playTime_; }
		}

		public float AreaPlayTime
		{
			get { return areaPlayTime_; }
		}

		public bool IsSendTime
		{
			get { return isSendTime_; }
		}

		public bool IsSendTimeTCP
		{
			get { return isSendTimeTCP_; }
		}

		public void pause()
		{
			isPause_ = true;
		}

		public void play()
		{
			isPause_ = false;
		}

		/// <summary>バトル開始時の初期化</summary>
		public void init()
		{
			// playTime_ is reset but totalTime_ is not, so TotalTime keeps counting across
			// battles.
			isPause_ = false;
			playTime_ = 0f;
			areaPlayTime_ = 0f;
			sendTimer_ = 0f;
			sendTimerTCP_ = 0f;
			resetDeltaRatio();
		}

		/// <summary>次のフレームの DeltaRatio を 1 にする（読み込みなどで長くなったフレームを無視する）</summary>
		public void resetDeltaRatio()
		{
			isResetDeltaRatio_ = true;
		}

		public void clearAreaTime()
		{
			areaPlayTime_ = 0f;
		}

		private void Update()
		{
			var dt = Timer.Statics.fixedDeltaT();
			// Example: if fixedDeltaT returns 1/60, the ratio is 0.5. After resetDeltaRatio the
			// ratio is exactly 1 for one frame, and the flag is then cleared.
			deltaRatio_g = isResetDeltaRatio_ ? 1f : dt / BASE_FRAME_SEC;
			isResetDeltaRatio_ = false;

			totalTime_ += Time.unscaledDeltaTime;
			playTime_ += Time.unscaledDeltaTime;
			// DeltaTime folds in pause and timeScale_g, unlike the two unscaled totals above.
			areaPlayTime_ += DeltaTime;

			// The send timers run on real time, so pausing does not stop the sync.
			sendTimer_ += Time.unscaledDeltaTime;
			// With 8 sends per second the threshold is 0.125 s. The timer resets to 0 and drops
			// any overshoot, so real intervals can run slightly longer. A count of 0 makes the
			// threshold infinite, so the flag never turns true.
			isSendTime_ = sendTimer_ >= 1f / sendCountMax_g;
			if (isSendTime_) sendTimer_ = 0f;

			sendTimerTCP_ += Time.unscaledDeltaTime;
			isSendTimeTCP_ = sendTimerTCP_ >= SEND_TCP_INTERVAL_SEC;
			if (isSendTimeTCP_) sendTimerTCP_ = 0f;
		}
	}
}
