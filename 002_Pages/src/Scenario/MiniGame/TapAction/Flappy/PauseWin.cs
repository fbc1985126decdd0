/*
 * Pause window with three buttons; each button runs its callback and then hides the window. setup
 * wires the buttons and starts the window hidden, and setMsg sets the labels through a lookup
 * function.
 */
using System;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// ゲーム中ポーズしたときの画面
	/// </summary>
	public class PauseWin : MonoBehaviourEx
	{
		[UnityEngine.SerializeField]
		private UI.UIButtonEx restartBtn_ = null; // リスタートボタン.

		[UnityEngine.SerializeField]
		private UI.UIButtonEx closeBtn_ = null; // ゲームに戻るボタン.

		[UnityEngine.SerializeField]
		private UI.UIButtonEx exitBtn_ = null; // 終了するボタン.

		/// <summary>
		/// セットアップ
		/// </summary>
		public void setup(Action restart, Action close, Action exit)
		{
			// Listeners are added, not replaced, so each setup call adds one more run of each
			// callback per click.
			restartBtn_.onClick.AddListener(() =>
			{
				restart();
				// The callback runs before the window hides.
				setActive(false);
			});
			closeBtn_.onClick.AddListener(() =>
			{
				close();
				setActive(false);
			});
			exitBtn_.onClick.AddListener(() =>
			{
				exit();
				setActive(false);
			});
			setActive(false);
		}

		public void setMsg(System.Func<string,string> getMsg)
		{
			// Labels come from the keys restart, close and exit.
			restartBtn_.setLabel(getMsg("restart"));
			closeBtn_.setLabel(getMsg("close"));
			exitBtn_.setLabel(getMsg("exit"));
		}

		public void setActive(bool b)
		{
			gameObject.SetActive(b);
		}
	}
}
