/*
 * Sets up the multi result page. setup places one UnitPair per room player, up to the number of
 * roots, and runs all their gauge streams together. It starts the score count-up just before the
 * fade-in time ends. The next button calls forceEnd on every pair before calling the caller's
 * action.
 */
namespace Pages.Frame.StageResult.SubPages.Multi
{
	using System;
	using Common.PageLayout;
	using UI;
	using UniRx;
	using UnityEngine;

	/// <summary>
	/// マルチの戦果ページ: the room's units with their gauges, then the score.
	/// </summary>
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName { get { return "StageResultSubPageMulti"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return null; } }
			public override string Title { get { return this.nmlTitle("QUE_SRES"); } }
		}

		[SerializeField]
		private UIButtonEx nextButton_ = null;
		[SerializeField]
		private Score score_ = null;
		[SerializeField]
		private UnitPair unitPairPrefab_ = null;
		[SerializeField]
		private RectTransform[] unitRoots_ = null;

		/// <summary>表示演出の時間</summary>
		public const double FADEIN_TIME = 1.5;

		/// <summary>
		/// Starts empty, so the next button's loop has nothing to end before setup has filled it.
		/// </summary>
		private UnitPair[] unitPairs_ = new UnitPair[0];

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public void setup(Action action)
		{
			var setting = UserStatus.Instance.battleSetting;
			// One pair a unit of the room, as many as there are roots for.
			var count = Math.Min(this.unitRoots_.Length, setting.playerSettings.Length);
			// With 3 roots and 4 players, count is 3, and the fourth player gets no pair.
			this.unitPairs_ = new UnitPair[count];
			var gauges = new UniRx.IObservable<UniRx.Unit>[count];
			for (var i = 0; i < count; ++i)
			{
				this.unitPairs_[i] = GameObject.Instantiate(this.unitPairPrefab_, this.unitRoots_[i], false);
				gauges[i] = this.unitPairs_[i].setup(this.texManager_, setting.playerSettings[i], setting.isPresetBattle);
			}
			// Merge subscribes to every gauge stream at once. AddTo disposes the subscription when
			// this object is destroyed.
			Observable.Merge(gauges).Subscribe(_ => { }).AddTo(this.gameObject);

			this.score_.setup();
			// The count-up fires about 1.4 s after setup, which is FADEIN_TIME minus 0.1.
			Observable.Return(1).Delay(TimeSpan.FromSeconds(FADEIN_TIME - 0.1f))
				.Subscribe(_ => this.score_.countup())
				.AddTo(this.gameObject);

			this.nextButton_.onClick.AddListener(() =>
			{
				foreach (var p in this.unitPairs_) { p.forceEnd(); }
				action?.Invoke();
			});
		}

		public void onExit()
		{
		}

		protected override bool onTappedBackBtnCore()
		{
			return false;
		}
	}
}
