/*
 * Drives an older festival sub-page on the quest top screen, with period, banner, shop and gacha
 * buttons, scenario and battle entries, and point and reward display.
 * StaticParameters.preLoadingProcess fills the static backableData_g from the festival info API,
 * or reuses it when already loaded. setup then builds the UI from that data and either plays the
 * prologue or starts the scenario player at once. refreshPtAndRwdView shows points and, when the
 * next reward threshold is met, claims rewards and runs a chain of reward windows, dialogs and
 * scenario playback. The chain ends by calling refreshPtAndRwdView again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UniRx;
using UI.NumericText;
using Common;

namespace Pages.Frame.QuestTop.SubPages.FestaTop {
	public sealed class Main_old : SubPageBaseT<Main_old, Main_old.StaticParameters, object, object> {
		public class PreLoadingPrm {
			public uint fesId;
		}

		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public class members.

		public class StaticParameters : StaticParametersBase {
			public override string PrefabName {
				get { return "QuestSubPageFestaTop_old"; }
			}

			public override string BgPrefabName {
				get { return null; }
			}

			public override string BgmName {
				get { return bgmName_; }
			}

			public override string Title {
				get { return null; }
			}

			public override UniRx.IObservable<object> preLoadingProcess(object prm)
			{
				// The parameter is cast straight to PreLoadingPrm, so callers must pass that type.
				var preLoadingPrm = (PreLoadingPrm)prm;
				var fesTbl = Singleton<FestaTableAccessor>.Instance;

				// A non-zero id starts fresh static data. An id of 0 keeps whatever backableData_g
				// already holds, so a return to this page reuses the previous festival.
				if (preLoadingPrm.fesId != 0) {
					backableData_g = new BackableData();
					backableData_g.fesId = preLoadingPrm.fesId;
				}

				// Cached data skips the API call unless forceReload_ is set; only the BGM name is
				// refreshed.
				if (backableData_g.fesData != null && !forceReload_) {
					bgmName_ = fesTbl.getBgm(backableData_g.fesId);
					return base.preLoadingProcess(null);
				}
				forceReload_ = false;

				var req = new Dictionary<string, object>();
				req.Add("festa_id", fesTbl.getKeyFromHash(backableData_g.fesId));
				return WebApi.Caller.api_festa_get_info(req).Select(
					ret =>
					{
						// BGM fades in here only on later visits. On the first visit it starts
						// after the prologue in setup.
						if (!ret.Result.IsFirst) {
							Common.PageLayout.SubPageBase.playBgmWithFade(fesTbl.getBgm(backableData_g.fesId), null);
						}

						backableData_g.fesData = ret.Result.Festa;
						backableData_g.userFesData = ret.Result.UserFesta;
						backableData_g.fesScenarios = ret.Result.FestaScenarios?.ToArray();
						backableData_g.isFirst = ret.Result.IsFirst;
						backableData_g.unreadSenaCnt = (int)ret.Result.UnreadCount;
						// A null gacha list leaves gachaIds null, which setup treats as no gacha
						// buttons.
						backableData_g.gachaIds = ret.Result.GachaList?.Select(id => StrId.cnv(id)).ToArray();

						return (object)null;
					});
			}

			private string bgmName_;
		}

		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// public instance members.

		public override bool IsVisibleSubmitBtn {
			get { return false; }
		}

		public override bool VisStoryBG {
			get { return false; }
		}

		/// <summary>
		/// Expects preLoadingProcess to have filled backableData_g.fesData; DistributionEndAt.Value
		/// is read without a null check.
		/// </summary>
		public void setup(Action<uint> onBattle, Action<uint> onScena)
		{
			var fesTbl = Singleton<FestaTableAccessor>.Instance;

			// Moves this page first among its siblings, so it is drawn beneath them.
			transform.SetAsFirstSibling();

			var period = Timer.Statics.uts2JPTime(backableData_g.fesData.DistributionEndAt.Value);
			// The page counts as open only with a non-empty FestaId and the current Japan time
			// before the end of the distribution period. This flag gates the battle button, the
			// next-point label and the reward pop.
			isOpen_ = !string.IsNullOrEmpty(backableData_g.fesData.FestaId)
						&& Timer.ServerClock.CurrentJP < period;

			if (isOpen_) {
				// The message format receives minute, hour, day, month and year as arguments 0 to
				// 4.
				periodLbl_.text = string.Format(
					Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_PERIOD"),
					period.Minute,
					period.Hour,
					period.Day,
					period.Month,
					period.Year);
			} else {
				periodLbl_.text = Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_PERIOD_OVER");
			}

			banner_.setup(texManager_);
			{
				var path = fesTbl.getTopBanner(backableData_g.fesId);
				banner_.load(path, path);
			}

			rwdPop_.setup(texManager_);

			rewardBtn_.onClick.AddListener(
				() => {
				});

			detailBtn_.onClick.AddListener(
				() => {
					WebView.Manager.create("web/festa/detail?festa_id=" + fesTbl.getId(backableData_g.fesId), Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_RULE_WEBVIEW_TITLE"));
				});

			shopBtn_.onClick.AddListener(
				() => {
					Common.ItemShop.Body.show(texManager_, (b) => { Game.gcCollect(); });
				});
			shopBtn_.gameObject.SetActive(
				fesTbl.getShowShopButton(backableData_g.fesId));

			for (var i = 0; i < gachaBtn_.Length; ++i) {
				// A per-iteration copy, so each click handler uses its own index and not the final
				// loop value.
				var capI = i;
				var btn = gachaBtn_[i];

				// When gachaIds is null the lifted comparison is false, so every gacha button is
				// hidden. Buttons beyond the list length are also hidden.
				if (i < backableData_g.gachaIds?.Length) {
					btn.onClick.AddListener(
						() => FramePageController.transGachaPage(
							backableData_g.gachaIds[capI],
							false,
							Frame.GachaTop.SubPageRoot.FirstPageBackType.FestaTop));
					btn.gameObject.SetActive(true);
				} else {
					btn.gameObject.SetActive(false);
				}
			}

			scenaBtn_.onClick.AddListener(
				() => onScena(backableData_g.fesId));
			scenaAlMk_.setup(Common.MiniAlertMark.Body.Mode.AlertMark);
			scenaAlMk_.Body.amount = backableData_g.unreadSenaCnt;

			btlBtn_.onClick.AddListener(
				() => onBattle(backableData_g.fesId));
			// Tapping the battle button while it is non-interactable, after the period has ended,
			// shows a toast instead.
			btlBtn_.OnClickDisabled.AddListener(
				() => {
					Common.Toast.Root.show(
						Common.Toast.Mode.Normal,
						Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_BTLBTN_ENDED_TOAST"));
				});
			btlBtn_.interactable = isOpen_;

			scenarioPlayer_.setup(fesTbl.getScriptName(backableData_g.fesId));
			scenarioPlayer_.updateParams(
				backableData_g.fesId,
				backableData_g.fesData,
				backableData_g.userFesData,
				backableData_g.fesScenarios);

			if (backableData_g.isFirst) {
				// Cleared before the prologue request, so re-entering setup from cached data does
				// not replay it.
				backableData_g.isFirst = false;

				// On the first visit the scenario player, point view and BGM start only in the
				// callback, after the prologue finishes.
				ServiceLocator<Scenario.ScenarioPlayer>.Instance.request(
					Singleton<Festa_ScenarioTableAccessor>.Instance.getScenarioScript(
					fesTbl.getPrologueScriptName(backableData_g.fesId)),
					() => {
						scenarioPlayer_.play();
						refreshPtAndRwdView();

						Sound.Player.playBGM(fesTbl.getBgm(backableData_g.fesId));

						Common.AegisHeader.Root.Instance.IsVisible = true;
						FramePageController.visibleAll();
						Foreground.Instance.UniversalFader.play(0f, 0.25f);
					},
					texManager: Game.TexManager);
			} else {
				scenarioPlayer_.play();
				refreshPtAndRwdView();
			}
		}

		protected override bool onTappedBackBtnCore()
		{
			return true;
		}

		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// protected instance members.

		protected override bool update(float dt)
		{
			// The alert mark animates only while the base update reports the page as active.
			if(!base.update (dt)) {
				return false;
			}

			scenaAlMk_.update(dt);

			return true;
		}

		//////////////////////////////////////////////////////////////////////////////////////////
		// private class members.
		//////////////////////////////////////////////////////////////////////////////////////////
		private class BackableData {
			public uint fesId;
			public WebApi.Decoder.CommonFestaType fesData;
			public WebApi.Decoder.CommonUserFestaType userFesData;
			public WebApi.Decoder.CommonFestaScenarioType[] fesScenarios;
			public int unreadSenaCnt;
			public bool isFirst;
			public uint[] gachaIds;
		}
		/// <summary>
		/// Static, so the festival data outlives page instances and survives navigation away and
		/// back.
		/// </summary>
		private static BackableData backableData_g = new BackableData();

		//////////////////////////////////////////////////////////////////////////////////////////
		// private instance members.
		//////////////////////////////////////////////////////////////////////////////////////////
		// private instance members.
		[SerializeField]
		private UI.UITextEx periodLbl_;
		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster banner_;
		[SerializeField]
		private Root totalPtLbl_;
		[SerializeField]
		private Root nextPtLbl_;
		[SerializeField]
		private RewardPop rwdPop_;
		[SerializeField]
		private UI.UIButtonEx rewardBtn_;
		[SerializeField]
		private UI.UIButtonEx detailBtn_;
		[SerializeField]
		private UI.UIButtonEx shopBtn_;
		[SerializeField]
		private UI.UIButtonEx[] gachaBtn_;
		[SerializeField]
		private UI.UIButtonEx scenaBtn_;
		[SerializeField]
		private UI.UIButtonEx btlBtn_;
		[SerializeField]
		private Common.MiniAlertMark.Handler scenaAlMk_;
		[SerializeField]
		private Scenario.ScenarioPlayerFesta scenarioPlayer_;
		private bool isOpen_;

		private void refreshPtAndRwdView()
		{
			// Reads userFesData without a null check; it must be loaded first.
			totalPtLbl_.setValue(backableData_g.userFesData.Point);

			// A NextReward.Point of -1 means no further reward, so the label is cleared. The
			// reward pop is hidden by the matching check below.
			if(isOpen_ == false
					|| backableData_g.userFesData.NextReward.Point == -1L) {
				nextPtLbl_.setValue(null);
			} else {
				// Clamped at zero. Example: next threshold 500 and current points 620 gives Max(0,
				// -120) = 0, which triggers the claim below. With 450 points the label shows 50.
				var nextPt = Math.Max(0, backableData_g.userFesData.NextReward.Point - backableData_g.userFesData.Point);
				nextPtLbl_.setValue(nextPt);

				if(nextPt == 0) {
					var loadingHndl = LoadingEffect.play(LoadingEffect.Type.Connecting);

					var req = new Dictionary<string, object>();
					req.Add("festa_id", backableData_g.fesData.FestaId);
					// The loading effect is disposed either by the stop callback passed to
					// RxEx.fookStopStream or in the success path below.
					RxEx.fookStopStream(
						WebApi.Caller.api_festa_receive_rewards(req),
						() => loadingHndl.Dispose())
						.SelectMany(
							r =>
							{
								loadingHndl.Dispose();

								backableData_g.fesData = r.Result.Festa;
								backableData_g.userFesData = r.Result.UserFesta;
								// Server responses replace the cached festival data, and the
								// scenario player gets the new values before any window opens.
								UserStatus.Instance.updateUserParams(
									r.Result.Inventory,
									r.Result.Resource);

								scenarioPlayer_.updateParams(
									backableData_g.fesId,
									backableData_g.fesData,
									backableData_g.userFesData,
									backableData_g.fesScenarios);

								backableData_g.unreadSenaCnt = (int)r.Result.UnreadCount;
								scenaAlMk_.Body.amount = backableData_g.unreadSenaCnt;

								var ret = UniRx.Observable.ReturnUnit();

								// Each reward group's window opens only after the previous
								// window's callback, because every one is chained onto ret with
								// SelectMany.
								foreach(var info in r.Result.RewardArray) {
									ret = ret.SelectMany(
										_ => RxEx.makeFromCB(
											cb => Common.RewardWin.Body.create(
												Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_GET_REWARD_TTL"),
												Game.TexManager,
												info.Rewards.ToArray(),
												cb)));
								}

								ret = ret.SelectMany(
									_ => RxEx.makeFromCB(
										cb => Common.GachaPtWin.Manager.Instance.tryOpenWindow(b => cb())));

								// When the response names a new unread scenario, a yes/no dialog
								// is chained next. Yes plays it and any further unread scenarios
								// behind a fade; no ends the chain.
								if(string.IsNullOrEmpty(r.Result.NewUnreadScenarioId) == false) {
									ret = ret.SelectMany(
										_ => RxEx.makeFromCB<bool>(
											cb => Sub.UI.SimpleWindow.SimpleDialog.createYesNo(
												FramePageController.WindowRoot,
												null,
												Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_OPEN_NEW_SCENA_DIAG"),
												b =>
												{
													cb(true);
													return true;
												},
												c =>
												{
													cb(false);
													return true;
												}))).SelectMany(
										scenaVis =>
										{
											if(!scenaVis) {
												return UniRx.Observable.ReturnUnit();
											} else {
												// Fade out, stop the festival scenario player, play
												// the scenarios, restart the player with the
												// ShowReward event, then fade back in.
												return Foreground.Instance.UniversalFader.playAsStream(true, true)
														.Do(
															_ => scenarioPlayer_.stop(false))
														.SelectMany(
															_ => nonstopPlayScenaCore(StrId.cnv(r.Result.NewUnreadScenarioId)))
														.Do(
															_ =>
															{
																scenarioPlayer_.play();
																scenarioPlayer_.requestEvent(Scenario.ScenarioPlayerFesta.EventId.ShowReward);
															})
														.SelectMany(
															_ => Foreground.Instance.UniversalFader.playAsStream(false, true));
											}
										});
								}
								
								return ret;
							}).Subscribe(
								r =>
								{
									// Runs after the whole chain. Refreshing again can claim
									// another reward if the new points already meet the next
									// threshold.
									refreshPtAndRwdView();
									scenarioPlayer_.requestEvent(Scenario.ScenarioPlayerFesta.EventId.GetReward);
								})
						.AddTo(gameObject);
				}
			}

			if (isOpen_ == false
					|| backableData_g.userFesData.NextReward.Point == -1L) {
				rwdPop_.gameObject.SetActive(false);
			} else {
				rwdPop_.refresh(backableData_g.userFesData.NextReward);
			}
		}

		/// <summary>
		/// Plays a scenario and keeps following NewUnreadScenarioId from each read response, one
		/// after another, until the server names none.
		/// </summary>
		private UniRx.IObservable<UniRx.Unit> nonstopPlayScenaCore(uint scenaId)
		{
			return playScenaCore(scenaId)
					.SelectMany(
						r =>
						{
							if(string.IsNullOrEmpty(r.Result.NewUnreadScenarioId) == false) {
								return nonstopPlayScenaCore(StrId.cnv(r.Result.NewUnreadScenarioId));
							} else {
								return UniRx.Observable.ReturnUnit();
							}
						});
		}

		private UniRx.IObservable<WebApi.Decoder.Api.Festa.ReadScenario> playScenaCore(uint scenaId)
		{
			var scenaTbl = Singleton<Festa_ScenarioTableAccessor>.Instance;

			// Filled by the Do step when the read API responds, then emitted once the scenario has
			// played and the two GC passes have finished.
			WebApi.Decoder.Api.Festa.ReadScenario ret = null;
			var req = new Dictionary<string, object>();
			req.Add("festa_id", backableData_g.fesData.FestaId);
			req.Add("scenario_id", scenaTbl.getKeyFromHash(scenaId));
			var ret1 = WebApi.Caller.api_festa_read_scenario(req).Do(
				r =>
				{
					ret = r;
					// The unread count and alert mark update as soon as the read is reported,
					// before playback.
					backableData_g.unreadSenaCnt = (int)r.Result.UnreadCount;
					scenaAlMk_.Body.amount = backableData_g.unreadSenaCnt;
				});
			var ret2 = ret1.SelectMany(_ => Game.gcCollectAsObservable());
			var ret3 = ret2.SelectMany(
				_ => RxEx.makeFromCB(
					cb => ServiceLocator<Scenario.ScenarioPlayer>.Instance.request(
						scenaTbl.getScenarioScript(scenaId),
						cb,
						true,
						true,
						false,
						Game.TexManager,
						string.Empty,
						null,
						null,
						null,
						null,
						true,
						scenaTbl.getTips(scenaId),
						false,
						null))).SelectMany(_ => Game.gcCollectAsObservable());
			
			return ret3.Select(_ => ret);
		}
	}
}
