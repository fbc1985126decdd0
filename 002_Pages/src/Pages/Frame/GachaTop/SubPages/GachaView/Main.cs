/*
 * Gacha view sub-page. Before the page loads, preLoadingProcess stores the gacha manager in the
 * static backableData_g and picks the current entry, running the manager's setup first only when
 * forceReload_ is set. setup then either backs out when there is no current entry, or starts the
 * background music, marks the entry as no longer new, sets up the resource bar and loads the
 * category prefab through the category handler. It then chains the rank-up window and tutorial
 * steps into one observable sequence. Play requests from the category views come back through
 * onPlayNormal to the callback given to setup, and update drives the handler.
 */
#pragma warning disable 1591

using System.Linq;
using UniRx;

namespace Pages.Frame.GachaTop.SubPages.GachaView
{
	[UnityEngine.AddComponentMenu("Pages/Frame/GachaTop/SubPages/GachaView/Main")]
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		// ================================================================ classes

		public class LoadParam
		{
			/// <summary>
			/// Manager whose current entry will be selected for this page.
			/// </summary>
			public readonly GachaManager gachaMngr;
			/// <summary>
			/// Zero asks preLoadingProcess to fall back to the previously current entry after a
			/// reload.
			/// </summary>
			public readonly uint gachaId;
			public LoadParam(GachaManager gachaMngr, uint gachaId)
			{ this.gachaMngr = gachaMngr; this.gachaId = gachaId; }
		}

		/// <summary>
		/// Kept in a static field, so the manager and the rank-up request outlive any single page
		/// instance.
		/// </summary>
		private class BackableData
		{
			public GachaManager gachaMngr;
			public bool showRankup;
		}

		public class StaticParameters : StaticParametersBase
		{
			/// <summary>
			/// Prefab loaded for this sub-page; no background, music or title is supplied here.
			/// </summary>
			public override string PrefabName	{ get { return "GachaSubPageGachaView"; } }
			public override string BgPrefabName 	{ get { return null; } }
			public override string BgmName		{ get { return null; } }
			public override string Title			{ get { return null; } }
			public override UniRx.IObservable<object> preLoadingProcess(object prm)
			{
				// prm must be a LoadParam.
				var ldPrm = (LoadParam)prm;
				backableData_g.gachaMngr = ldPrm.gachaMngr;
				// Captured before any reload, so its id can serve as a fallback when gachaId is
				// zero.
				var lastInfo = ldPrm.gachaMngr.Current;

				// Without a forced reload, the requested id is selected on the existing data.
				if(!forceReload_)
				{
					ldPrm.gachaMngr.setCurrent(ldPrm.gachaId);
					return base.preLoadingProcess(null);
				}

				// Cleared before the reload starts, so one request triggers one reload.
				forceReload_ = false;
				// Wraps the manager's callback-based setup in an observable, so that selection
				// waits for setup to finish.
				return RxEx.makeFromCB((System.Action cb) =>
				{
					ldPrm.gachaMngr.setup(cb);
				}, null)
				.Select((_) =>
				{
					var id = ldPrm.gachaId;
					// If gachaId is 0 and the old entry's id was 42, entry 42 is selected; with no
					// old entry, 0 is passed on.
					if(id == 0) { id = lastInfo?.id ?? 0; }

					ldPrm.gachaMngr.setCurrent(id);
					return prm;
				});
			}
		}

		// ================================================================ statics

		private static BackableData backableData_g = new BackableData();

		// ================================================================ props

		public override bool IsVisibleSubmitBtn { get { return false; } }

		protected override GachaManager.EntryInfo HeaderElemInfo
		{
			get
			{
				// No header entry is shown while the page fades out.
				return (CurrentFadingState == Common.PageLayout.FadeIORootBase.FadingState.FadeOut) ? null :
					backableData_g.gachaMngr.Current;
			}
		}

		public GachaManager GachaMngr { get { return backableData_g.gachaMngr; } }

		/// <summary>
		/// Copied from the resource bar during setup.
		/// </summary>
		public bool IsNeed2ShowLawBtn { get; private set; }

		// ================================================================ cfgs

		// ---------------------------------------------------------------- resBar

		[UnityEngine.SerializeField]
		ResBarRoot resBar_;

		// ---------------------------------------------------------------- catRtHdl

		[UnityEngine.SerializeField]
		CategoryRoot.Handler catRtHdl_;

		// ================================================================ vars

		private System.Action< GachaManager.CostType, bool, string >  onPlayBtn_;

		// ================================================================ impl

		public void setup(
			System.Action<GachaManager.CostType, bool, string> onPlayBtn,
			System.Action          backOnePage)
		{
			// Stored for onPlayNormal, which calls it without a null check.
			onPlayBtn_ = onPlayBtn;
			var hasGachaMngr = backableData_g.gachaMngr;
			// No entry to show: after a reserved rank-up the page backs out at once, otherwise
			// after the user dismisses a dialog.
			if(hasGachaMngr.Current == null)
			{
				if(backableData_g.showRankup)
				{
					backOnePage();
				}
				else
				{
					Sub.UI.SimpleWindow.SimpleDialog.createOk(
						FramePageController.WindowRoot,
						null,
						Configs.getMessageStr("P_GCH_MSG_TOP_TGT_GACHA_NO_EXIST"),
						(w) =>
						{
							backOnePage();
							return true;
						});
				}
				return;
			}

			Common.PageLayout.SubPageBase.playBgmWithFade(hasGachaMngr.Current.bgmName);

			// Called only after the null check, because it dereferences Current.
			checkAndSetGachaOlder();

			resBar_.setup(
				hasGachaMngr,
				texManager_);

			// Read after resBar_.setup has run.
			IsNeed2ShowLawBtn = resBar_.IsNeed2ShowLawBtn;

			// The callback looks up Current when it runs, so it plays the music of whichever entry
			// is current then.
			catRtHdl_.setup(this, texManager_,
				() =>
				{
					Common.PageLayout.SubPageBase.playBgmWithFade(hasGachaMngr.Current.bgmName);
				});

			if(hasGachaMngr.Current != null)
			{
				string vcrPrefab;
				// Gacha entries take their prefab name from the group table; any other entry uses
				// the exchange table.
				if(hasGachaMngr.Current is GachaManager.GachaInfo)
				{
					vcrPrefab = Singleton<Gacha_GroupTableAccessor>.Instance.getVcrPrefab(hasGachaMngr.Current.id);
				}
				else
				{
					vcrPrefab = Singleton<Gacha_ExchangeTableAccessor>.Instance.getVcrPrefab(hasGachaMngr.Current.id);
				}
				catRtHdl_.load(vcrPrefab);
			}

			Common.AegisHeader.Root.Instance.IsVisible = false;

			// チュートリアル
			var seq = UniRx.Observable.ReturnUnit();
			// Each SelectMany below starts its step only after the previous step has emitted.
			var tutoM = Common.TutorialMask.Root.Instance;

			if(backableData_g.showRankup)
			{
				// Cleared so the rank-up sequence plays once for each reservation.
				backableData_g.showRankup = false;

				var result = hasGachaMngr.GachaResult;

				if(result != null)
				{
					// The rank-up window is shown only when the level changed, but the header
					// gauge is hidden and shown again whenever a result exists.
					if(result.srcRank.lv != result.dstRank.lv)
					{
						seq = seq.SelectMany(tutoM.blockWaitSt(0.85f, () => RxEx.makeFromCB(((System.Action cb) =>
						{
							RankUpWin.Body.create(
								texManager_,
								result.srcEntry,
								hasGachaMngr.CurGacha,
								result.srcRank.lv,
								result.dstRank.lv,
								cb);
						}), null)));
					}

					// The gauge target stays hidden until the step below runs, 0.85 seconds into
					// the blocking wait.
					Parent.setHeaderRankGaugeShowTarget(false);

					seq = seq.SelectMany(tutoM.blockWaitSt(0.85f, () =>
					{
						Parent.setHeaderRankGaugeShowTarget(true);
					}));
				}
			}

			var tutoData = UserStatus.Instance.tutorialData;

			// 虹音
			// 虹音を見て詳細ボタンを見てからタップされるまで
			// 重複ウインドウチェックを設けておく
			if(tutoData.CurMainProg.compare("main_viewGacha") == 0)
			{
				// Plays a voice line, points at the detail button, waits until no full-screen
				// window is open, then points at the bulk ticket play button and the Yes button.
				seq = seq
					.SelectMany(tutoM.blockWaitSt(2f, () => tutoM.showHitokoe_OLD("cbase_006_04", "MAIN_KOE_600_20_1")))
					.SelectMany(tutoM.blockWaitSt(0.5f, () => tutoM.showArrow(Common.TutorialMask.Target.find<UI.UIFlipButton>("GachaDetailBtn"), null, true)))
					.SelectMany(tutoM.blockWaitSt(0.5f, () => UpdateAsObservable().First(_ => Common.FullscreenWindow.RootFrame.AllRoots.Count() == 0)))
					.SelectMany(tutoM.blockWaitSt(1f, ()
						=> tutoM.showArrow(Common.TutorialMask.Target.find<UI.UIFlipButton>("tktPlayBtnBulk"), "MAIN_ARW_600_30_1", false)))
					.SelectMany(tutoM.blockWaitSt(1f, ()
						=> tutoM.showArrow(Common.TutorialMask.Target.find<UI.UIFlipButton>("button_Yes"), "MAIN_ARW_600_30_2", false)));
			}

			// Binds the sequence to this object, so it is disposed when the object is destroyed.
			seq.Subscribe().AddTo(gameObject);
		}

		// ================================
		// (以下、public)
		// ================================

		public void onPlayNormal(
			GachaManager.CostType  costType,
			bool                   isBulk,
			string                 msgFmtId)
		{
			// Throws if setup has not stored a callback yet.
			onPlayBtn_(costType, isBulk, msgFmtId);
		}

		public override void hide(bool isImmediate, bool fadeDirSign)
		{
			base.hide(isImmediate, fadeDirSign);

			// Body is null while a prefab is still loading, in which case no stage is released.
			catRtHdl_.Body?.releaseStage();
		}

		// ================================

		public static void reserveShowRankUp() { backableData_g.showRankup = true; }

		/// <summary>
		/// Marks the current entry as no longer new, locally and through the web API; entries that
		/// are not new are left unchanged.
		/// </summary>
		public void checkAndSetGachaOlder()
		{
			var hasGachaMngr = backableData_g.gachaMngr;

			// Current must not be null here.
			if(!hasGachaMngr.Current.IsNew) { return; }
			hasGachaMngr.Current.setOlder();

			// このタイミングで呼ぶことで、
			// サーバ上のデータを更新する。

			var gid = (hasGachaMngr.Current is GachaManager.GachaInfo)
				? Singleton<Gacha_GroupTableAccessor>.Instance.getKeyFromHash(hasGachaMngr.CurGacha.id)
				: Singleton<Gacha_ExchangeTableAccessor>.Instance.getKeyFromHash(hasGachaMngr.CurExchgr.id);

			// The API takes the entry's table key inside a one-element array under the key
			// any_ids.
			var param = new System.Collections.Generic.Dictionary<string, object>
			{
				{"any_ids", new string[] {gid}}
			};
			var api = WebApi.Caller.api_user_set_any_older(param);
			// The response of this call is not handled here.
			api.Subscribe();
		}

		// ================================
		// Common.UI override（以下、protected）
		// ================================

		protected override bool onTappedBackBtnCore() { return true; }

		// ================================
		// MonoBehaviourEx override（以下、protected）
		// ================================

		protected override bool update(float dt)
		{
			// When the base update reports false, the category handler is not updated that frame.
			if(!base.update(dt)) { return false; }

			catRtHdl_.update(dt);

			return true;
		}
	}
}
