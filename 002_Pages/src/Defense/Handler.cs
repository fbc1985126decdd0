/*
 * Connects the Defense mini-game to the scenario player. setup turns on Foreground's conceal state
 * and creates the game with two callbacks, one raising isEnd_ and one raising isRequest_. The
 * scenario calls the bound wait functions, which yield each frame until the game exists or the
 * matching flag is set. delete stops the game and turns the conceal state off.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UniRx;



namespace Defense
{
	/// <summary>
	/// シナリオ中の処理管理クラス.
	/// </summary>
	public class Handler
		: Scenario.MiniGame.Base
	{
		private bool	isRequest_;
		private bool	isEnd_;
			

		// 対応が必要なので、置き換わらないように、ここで設定.
		protected override string BindName { get { return "SubGame_Defense"; } }


		public override void setup(Scenario.ScenarioPlayer player)
		{
			base.setup(player);

			isEnd_ 		= false;
			isRequest_	= false;

			Foreground.Instance.setConcealActive(true);

			// AddTo ties disposal of what create returns to the lifetime of this game object.
			Defense.create(
				() => { isEnd_		= true; 	},
				() => { isRequest_	= true;		}
				)
				.AddTo(this.gameObject);
		}


		public override void delete()
		{
			forceStop();

			base.delete();
			
			Foreground.Instance.setConcealActive(false);
		}


		/// <summary>
		/// 関数紐付け.
		/// </summary>
		protected override void bind(ref FunctionUtil.FunctionBinder binder)
		{
			binder.bindSAE("waitLoadEnd", waitLoadEnd);
			binder.bindSAE("waitRequestEnd", waitRequestEnd);
			binder.bindSAE("waitPlayEnd", waitPlayEnd);

			binder.bind	 ("forceStop", forceStop);
		}


		/// <summary>
		/// ミニゲームのUI読み込み終了まで処理を止める.
		/// </summary>
		private IEnumerator waitLoadEnd()
		{
			while (null == Defense.Instance)
			{
				yield return null;
			}
		}


		private IEnumerator waitRequestEnd()
		{
			while (!isRequest_)
			{
				yield return null;
			}
		}


		private IEnumerator waitPlayEnd()
		{
			while (!isEnd_)
			{
				yield return null;
			}
		}


		private void forceStop()
		{
			Defense.forceStop();
		}
	}
}
