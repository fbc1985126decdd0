/*
 * Footer of the scenario layout. It wires the skip button and the log, auto-feed and fast-forward
 * toggles to caller callbacks, and drives the hide/show button. The shown state and the auto-feed
 * flag persist in PlayerPrefs. Update advances the hide button each frame and mirrors its open
 * state to the animator.
 */
using UnityEngine;
using UI;
using System;

namespace Scenario
{
	/// <summary>
	/// シナリオレイアウトのフッタオブジェクト。
	/// ON/OFFなどの専用ボタンをまとめて設定する
	/// </summary>
	public class LayoutFooter : MonoBehaviourEx
	{
		//--------------------------
		// 定数
		private const string SHOW_FLAG_KEY			= "SCENARIO_SHOW_FLAG";
		/// <summary>
		/// PlayerPrefs key read by getAutoFeedFlag and written by setAutoFeedFlag.
		/// </summary>
		private const string AUTO_FEED_FLAG_KEY		= "SCENARIO_AUTO_FEED_FLAG";

		//--------------------------
		// メンバ変数
		[SerializeField]
		private Common.HideUIButton.Body	hideBtn_			= null;
		[SerializeField]	
		private Animator					anim_				= null;
		[SerializeField]
		private UIButtonEx					skipButton_			= null;
		[SerializeField]
		private Toggle						logToggle_			= null;
		[SerializeField]
		private Toggle						autoFeedToggle_		= null;
		[SerializeField]
		private Toggle						fastForwardToggle_	= null;

		//--------------------------
		// 機能の公開
		public UIButtonEx			SkipButton				{ get { return skipButton_; } }
		public Toggle				LogToggle				{ get { return logToggle_ ; } }
		public Toggle				AutoFeedToggle			{ get { return autoFeedToggle_; } }
		public Toggle				FastForwardToggle		{ get { return fastForwardToggle_; } }
		//--------------------------
		/// <summary>
		/// 自動送りのON/OFFフラグの取得
		/// </summary>
		public static bool getAutoFeedFlag()
		{
			// With no stored value, the default of 0 means auto feed is off.
			return (0 != PlayerPrefs.GetInt(AUTO_FEED_FLAG_KEY, 0));
		}

		/// <summary>
		/// 自動送りのON/OFFフラグの設定
		/// </summary>
		public static void setAutoFeedFlag(bool enable)
		{
			PlayerPrefs.SetInt(AUTO_FEED_FLAG_KEY, enable ? 1 : 0);
			return;
		}

		/// <summary>
		/// 表示のON/OFFフラグの取得
		/// </summary>
		public static bool getShowFlag()
		{
			// With no stored value, the default of 1 means the footer is shown.
			return (0 != PlayerPrefs.GetInt(SHOW_FLAG_KEY, 1));
		}

		/// <summary>
		/// 各ボタンのイベント設定
		/// </summary>
		public void setup(
			System.Action onSkip, 
			System.Action<bool> onLog, 
			bool initLog, 
			System.Action<bool> onAuto,
			bool initAuto,
			System.Action<bool> onFast,
			bool initFast
		)
		{
			// Each open or close change of the hide button writes 1 or 0 under SHOW_FLAG_KEY.
			hideBtn_.setup(a => PlayerPrefs.SetInt(SHOW_FLAG_KEY, ((a == Common.HideUIButton.Body.OpeningState.Opened) ? 1 : 0)));
			hideBtn_.setVisible(true, true);
			// The last saved state is restored immediately, defaulting to Opened.
			hideBtn_.setOpState((PlayerPrefs.GetInt(SHOW_FLAG_KEY, 1) != 0) ? Common.HideUIButton.Body.OpeningState.Opened : Common.HideUIButton.Body.OpeningState.Closed, true);
			logToggle_.IsOn			= initLog;
			autoFeedToggle_.IsOn	= initAuto;
			fastForwardToggle_.IsOn = initFast;
			// Clearing first keeps repeated setup calls from stacking skip handlers.
			skipButton_.onClick.RemoveAllListeners();
			skipButton_.onClick.AddListener(() =>
			{
				onSkip?.Invoke();
			});
			logToggle_.onValueChange(onLog);
			autoFeedToggle_.onValueChange(onAuto);
			fastForwardToggle_.onValueChange(onFast);
			// The fast-forward toggle always ends hidden, although its initial value and callback
			// are still set.
			fastForwardToggle_.gameObject.SetActive(false);
		}
		
		public void setVisible(bool visible, bool isImmediate)
		{
			hideBtn_.setVisible(visible, isImmediate);
		}

		public void setOpState(bool visible, bool isImmediate)
		{
			hideBtn_.setOpState((visible) ? Common.HideUIButton.Body.OpeningState.Opened : Common.HideUIButton.Body.OpeningState.Closed, isImmediate);
		}

		/// <summary>
		/// Unity更新
		/// </summary>
		private void Update()
		{
			hideBtn_.update(UnityEngine.Time.deltaTime);
			if (null != anim_)
			{
				// Visible is true only while the hide button's current state is Opened.
				anim_.SetBool(Common.AnimNHash.Visible, hideBtn_.CurOpState == Common.HideUIButton.Body.OpeningState.Opened);
			}
		}
	}
}
