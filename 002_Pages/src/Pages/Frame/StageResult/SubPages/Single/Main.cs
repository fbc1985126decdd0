/*
 * Shows the score sub-page of a stage result: unit gauges, player, score breakdown and
 * actress-title rewards. setup creates one unit pair per root, sets up the player and score, and
 * wires the next button. The next button force-ends the player and unit animations, then runs the
 * caller's action. Timing hangs on FADEIN_TIME (1.5 s): the unit gauges start at 1.49 s with gauge
 * sounds, and the score count-up starts at 1.4 s. When actress point rewards exist, setup also
 * opens a reward window for them.
 */
namespace Pages.Frame.StageResult.SubPages.Single
{
    using Common;
    using Common.PageLayout;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UI;
	using UniRx;
	using UnityEngine;

    /// <summary>
    /// 戦果ページのスコアサブページ
    /// </summary>
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
    {
        /// <summary>
        /// 静的パラメータ
        /// </summary>
		public class StaticParameters : StaticParametersBase
		{
            /// <summary>
            /// 使用するプレハブ名
            /// </summary>
			public override string PrefabName { get { return "StageResultSubPageSingle"; } }

			public override string BgPrefabName { get { return null; } }

			public override string BgmName { get { return null; } }

			public override string Title { get { return this.nmlTitle("QUE_SRES"); } }
		}





        [SerializeField]
        private UIButtonEx nextButton_;
        [SerializeField]
        private Player player_;
        [SerializeField]
        private Score score_;

        [SerializeField]
        private UnitPair unitPairPrefab_;
        [SerializeField]
        private RectTransform[] unitRoots_;

		/// <summary>
		/// This fade-in time is passed to the player, and the score delay is derived from it.
		/// </summary>
		public const double FADEIN_TIME = 1.5;

		/// <summary>
		/// 戦果発表までのディレイのハンドル
		/// </summary>
		private IDisposable rxHandle_;

		/// <summary>
		/// ユニットペアセットセット
		/// </summary>
		private UnitPair[] unitPairs_;





        /// <summary>
        /// 決定ボタンの表示有無
        /// </summary>
        public override bool IsVisibleSubmitBtn { get { return false; } }


        // Use this for initialization.
        public void setup(System.Action action)
        {
            this.setupUnit();
            this.setupPlayer();
            this.setupScore();

            this.nextButton_.onClick.AddListener(
              () =>
              {
				  // Animations are force-ended before the action runs, so the next step never
				  // starts mid-animation.
				  this.player_.forceEnd();
				  for (int i = 0; i < this.unitPairs_.Length; ++i)
				  {
					  this.unitPairs_[i].forceEnd();
				  }

                  action?.Invoke();
              });

			// A missing battle result or end-of-battle data counts the same as no rewards.
			WebApi.Decoder.CommonRewardIdType[] actressPointRewardIds = UserStatus.Instance.btlResult?.endBattle?.actressPointRewardIds;
			if (actressPointRewardIds != null && 0 < actressPointRewardIds.Length) {

				Common.RewardWin.Body.createForActressTitle(this.texManager_, 
				                                                 actressPointRewardIds, 
				                                                 () => { }, 
				                                                 null, 
				                                                 Common.Toast.Mode.Normal);
			}
        }

		/// <summary>
		/// 終了処理
		/// </summary>
		public void onExit()
		{
		}

		/// <summary>
		/// 戻るボタンを押した便乗
		/// </summary>
		/// <returns></returns>
		protected override bool onTappedBackBtnCore()
		{
			return false;
		}

		/// <summary>
		/// ユニットの設定
		/// </summary>
		private void setupUnit()
		{
			var userStatus = UserStatus.Instance;
			var setting = userStatus.battleSetting;

			// 配置先を取得して設定する。
			this.unitPairs_ = new UnitPair[this.unitRoots_.Length];
			List<UniRx.IObservable<UniRx.Unit>> obsList = new List<UniRx.IObservable<UniRx.Unit>>();
			for (int i = 0; i < this.unitPairs_.Length; ++i)
			{
				var elem = GameObject.Instantiate(this.unitPairPrefab_, this.unitRoots_[i], false);
				obsList.Add(elem.setup(texManager_, setting.playerSettings[i], setting.isPresetBattle));
				this.unitPairs_[i] = elem;
			}

			// 遅延開始だということを通知したい。
			Observable.Return(1).Delay(TimeSpan.FromSeconds(1.49))
				.SelectMany(_ =>
				{
					Sound.Player.playSE("result_gauge_move");
					int seId = Sound.Player.playSE("gen_gauge_move");

					// Merge completes when every unit's observable completes. Finally stops the
					// looping gauge sound on completion, error or disposal.
					return Observable.Merge(obsList)
						.Finally(() =>
						{
							Sound.Player.stopSE(seId);
						});
				})
				.Subscribe(_ => {})
				.AddTo(this.gameObject);
		}

		/// <summary>
		/// プレイヤーのセッティング
		/// </summary>
		private void setupPlayer()
		{
			this.player_.setup(FramePageController.WindowRoot, (float)FADEIN_TIME, false);
		}

		/// <summary>
		/// スコアのセッティング
		/// </summary>
		private void setupScore()
		{
			this.score_.setup();

			// 戦果発表までのディレイ
			rxHandle_ = Observable.Return(1).Delay(TimeSpan.FromSeconds(FADEIN_TIME - 0.1f))
							.Subscribe(_ => score_.countup(), ()=> rxHandle_ = null);
		}
	}
}
