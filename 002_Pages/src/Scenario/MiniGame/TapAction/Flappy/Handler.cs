/*
 * Connects the scenario script to the minigame. setup spawns Body from the prefab and hands it two
 * callbacks, and bind exposes functions named with the "flappy_" prefix. The bound setters forward
 * to Body. The three wait coroutines each yield every frame until their condition holds. The
 * request callback sets isRequestEnd_. The end callback runs when Body is destroyed; it turns the
 * layouter collider back on and sets isEnd_. delete and the bound forceStop both destroy Body,
 * which still raises the end callback.
 */
using Diagnostics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Util;

namespace Scenario.MiniGame.TapAction.Flappy
{
	/// <summary>
	/// スクリプトのフックを登録する
	/// </summary>
	public class Handler : Base
	{
		[SerializeField]
		private Body prefab_ = null;

		private Body body_ = null;

		private bool isRequestEnd_ = false;

		private bool isEnd_ = false;

		/// <summary>
		/// セットアップ
		/// </summary>
		public override void setup(ScenarioPlayer player)
		{
			base.setup(player);

			// Cleared first so that waits from an earlier run do not finish at once.
			isRequestEnd_ = false;
			isEnd_ = false;

			if(null != prefab_)
			{
				body_ = Instantiate(prefab_) as Body;
				if(null == body_)
				{
					Error.stop("Stageの生成に失敗しました。", null);
				}

				body_.setup(() =>
				{
					isRequestEnd_ = true;
				}, () =>
				{
					// Undoes the collider switch-off done by waitRequestEnd.
					setColliderActive(true);
					isEnd_ = true;
				});
			}
		}

		/// <summary>
		/// 削除
		/// </summary>
		public override void delete()
		{	
			forceStop();
			
			base.delete();
		}

		/// <summary>
		/// セットアップ
		/// </summary>
		public override void setupMsg()
		{
			body_.setMsg(getMsg);
		}

		/// <summary>
		/// フック名
		/// </summary>
		protected override string BindName { get { return "MiniGame_TapAction_Flappy"; } }

		/// <summary>
		/// プレフィクス
		/// </summary>
		[NaughtyAttributes.ShowNativeProperty]
		private string BinderPrefix { get { return "flappy_"; } }

		private void setColliderActive(bool b)
		{
			player_.Layouter.Collider.gameObject?.SetActive(b);
		}

		/// <summary>
		/// バインド設定
		/// </summary>
		protected override void bind(ref FunctionUtil.FunctionBinder binder)
		{
			base.bind(ref binder);

			binder.bindSA(BinderPrefix + "setGameMode", setGameMode);
			binder.bindSA(BinderPrefix + "setRacePattern", setRacePattern);

			binder.bindSAE(BinderPrefix + "waitLoadEnd", waitLoadEnd);
			binder.bindSAE(BinderPrefix + "waitRequestEnd", waitRequestEnd);
			binder.bindSAE(BinderPrefix + "waitPlayEnd", waitPlayEnd);

			binder.bind(BinderPrefix + "forceStop", forceStop);
		}

		/// <summary>
		/// ゲームモードを設定する
		/// </summary>
		private void setGameMode(ScrArg mode)
		{
			body_.setGameMode(mode.I32);
		}

		/// <summary>
		/// 敵をどういう順番で配置するか
		/// </summary>
		private void setRacePattern(ScrArg name)
		{
			body_.setRacePattern(name.Str);
		}

		/// <summary>
		/// ロード待ち
		/// </summary>
		private IEnumerator waitLoadEnd()
		{
			// Body.Instance is set inside Body.setup, so this wait ends once setup has run.
			while(null == Body.Instance)
			{
				yield return null;
			}
		}
		
		/// <summary>
		/// リクエスト待ち
		/// </summary>
		private IEnumerator waitRequestEnd()
		{
			// The collider stays off until Body ends and its end callback turns it back on.
			setColliderActive(false);
			while(!isRequestEnd_)
			{
				yield return null;
			}
		}

		/// <summary>
		/// ゲームプレイ終了待ち
		/// </summary>
		private IEnumerator waitPlayEnd()
		{
			// isEnd_ is set only by Body's end callback, which fires when Body is destroyed,
			// including through forceStop.
			while(!isEnd_)
			{
				yield return null;
			}
		}

		/// <summary>
		/// 強制終了
		/// </summary>
		private void forceStop()
		{
			Body.forceStop();
		}
	}
}
