/*
 * Drives a hex-grid map sub-page: it loads map state from the server, builds the ground, camera,
 * background and top UI, and turns taps into server requests whose results are animated back onto
 * the board. Map state lives in the static backableData_g, filled by preLoadingProcessImpl before
 * setup runs and reused when the page is reopened without a new quest type. Every server round
 * trip (occupy, release, skip, close march, next map) ends in refreshDataAndView, which compares
 * the returned hex statuses with the current ones and plays ordered effect phases. A march mode
 * adds squad and edit windows whose state is read back from backableData_g.MarchData. Loading
 * overlays are tracked as disposables that each chain releases once its step finishes.
 */
namespace Pages.Frame.QuestTop.SubPages.FrontierMap {
	using System.Linq;
	using System.Collections.Generic;
	using UnityEngine;
	using UniRx;
	using PMath;
	using Common;
	using Common.PageLayout;
	using Container;
    using System;
    using Sub.UI.SimpleWindow;
    using static Common.TimeG;

	/// <summary>
	/// Runs as a sub-page with static parameters. setup must be called after preloading has filled
	/// backableData_g, and update is driven by the base class each frame.
	/// </summary>
	public sealed class Main : SubPages.SubPageBaseT<
		Main, Main.StaticParameters, object, object
	> {
		//----------------------------------------------------------------------
		public class PreLoadingPrm {
			public QuestType questType;
			public uint id;
			public uint partId;
		}

		/// <summary>
		/// Prefab settings for the page. The null background, BGM and title leave those to the map
		/// itself, and the BGM is started later by loadBgmAndGC.
		/// </summary>
		public class StaticParameters : StaticParametersBase {
			public override string PrefabName => "QuestSubPageFrontierMap";

			public override string BgPrefabName => null;

			public override string BgmName => null;

			public override string Title => null;

			public override IObservable<object> preLoadingProcess(object prm) {
				// Wraps the real preload in a Connecting loading effect, so the overlay stays up
				// while the frontier top request runs.
				return LoadingEffect.playWithStream(
					preLoadingProcessImpl(prm),
					LoadingEffect.Type.Connecting, 0.3f
				);
			}

			private IObservable<object> preLoadingProcessImpl(object prm) {
				// The cast throws if prm is not a PreLoadingPrm. A null prm gives a null arg,
				// which fails on the next line.
				var arg = (PreLoadingPrm)prm;

				// A new quest type always replaces the shared map data. Without one, the request
				// is skipped only when hex data already exists and forceReload_ is not set.
				if( arg.questType != null ) {
					backableData_g = new PageBackableData( arg.questType, arg.id, arg.partId );
				} else if( backableData_g.HexDatas != null && ! forceReload_ ) {
					return base.preLoadingProcess( null );
				}
				// The reload flag is consumed here, so a forced reload triggers only one fresh
				// request.
				forceReload_ = false;

				//comment:通信からフロンティアデータを初期化
				FrontierTableAccessor tbl = Singleton<FrontierTableAccessor>.Instance;
				return WebApi.Caller.api_frontier_top(new Dictionary<string, object>{
					{ "frontier_id", backableData_g.IdStr },
				}).Select<WebApi.Decoder.Api.Frontier.Top, object>(ret => {
					// Rebuilds the shared map from the response. A missing festa unread count is
					// stored as 0.
					backableData_g.build(
						ret.Result.Frontier,
						ret.Result.Hexes,
						ret.Result.AccumBonus,
						ret.Result.March,
                        (ret.Result.FestaUnreadCount.HasValue) ? (int)ret.Result.FestaUnreadCount.Value : (0),
                        ret.Result.ShowNewsId
					);
					
					var thr = ret.Result.TimeReleaseHexes;
					if( thr == null ) { return ret.Result; }
                    thr.
						Where(i => (i.Status != 10) && (i.Status != 20)).
						Do(i => {
                        	backableData_g.getHexDataByIdIndex(i.HexId).setTimed(true);
                    	});

					return ret.Result;
				});
			}
		}
		//----------------------------------------------------------------------
		// <===== member valiable
		[SerializeField] private CamController.Root camCtrl_;
		[SerializeField] private Ground.Root ground_;
		[SerializeField] private Background.Handler bgHdl_;
		[SerializeField] private Windows.HexDetail.Handler hexDtlWin_;
		[SerializeField] private Windows.EditWin.Handler editWin_;
		[SerializeField] private MarchSquad.Handler marchSquad_;
		[SerializeField] private TopUI topUI_;
		[SerializeField] private RootAnim anim_;
		[SerializeField] private Fx.OneShotUI.Handler fxStgClr_;
		[SerializeField] private Fx.OneShotUI.Handler fxStgCmp_;
		[SerializeField] private Windows.AccumReachedWin.Handler fxAcmRch_;
		[SerializeField] private Frame.QuestTop.SubPages.FrontierMap.Fx.HexFx.Root fxHexFx_;
		[SerializeField] private Fx.OneShotUI.Handler fxMarchStart_;
		[SerializeField] private Fx.OneShotUI.Handler fxMarchClear_;
		[SerializeField] private Fx.OneShotUI.Handler fxMarchAnnihilate_;
		[SerializeField] private Fx.OneShotUI.Handler fxMarchGiveup_;
		[SerializeField] private Common.AnalyzeButton.Handler analyzeBtn_;
		public override bool IsVisibleSubmitBtn => false;
		private System.Action backOneSubPage_;
		private System.Action<uint, uint, uint, int> gotoNewChapList_;
		/// <summary>
		/// Static, so the map data outlives this page instance. A later preload with a null quest
		/// type can reuse it without a request.
		/// </summary>
		private static PageBackableData backableData_g;
		/// <summary>
		/// Hex whose detail window is open. Each path that hides hexDtlWin_ for an action also
		/// clears it, so a stale hex is not acted on twice.
		/// </summary>
		private HexData selData_;
		private TutoProcess tutoProcess_;
		private bool isBackTapped_ = false;
		public override bool VisStoryBG => false;
		/// <summary>
		/// Safe-area restriction handle. It is released around scenario playback and in OnDestroy.
		/// </summary>
		private IDisposable hdl9x16RestrictedArea_;
		//----------------------------------------------------------------------
		public void setup(
				WebApi.Decoder.Api.Frontier.Top.ResultType apiResult,
				System.Action<StoryBriefing.OpenParam> onBattle, bool fromBtl,
				System.Action backOneSubPage,
				System.Action<uint, uint, uint/*目的のQuestTopのChapID*/, int> gotoNewChapList
		) {
			// Stored for the expiry dialog and for moving to a newly opened chapter list from
			// refreshDataAndView.
			backOneSubPage_ = backOneSubPage;
			gotoNewChapList_ = gotoNewChapList;
			tutoProcess_ = new TutoProcess( this, anim_, backableData_g.Id );
			var tuto = UserStatus.Instance.tutorialData;
			var tutoM = Common.TutorialMask.Root.Instance;

			// The ground must be built first, because the effect root, the camera start position
			// and later hit tests all read its cell size, cell count and positions.
			ground_.build(backableData_g.HexDatas);
			fxHexFx_.reset( ground_.CellR + ground_.CellMargin, ground_.CellNum );
			camCtrl_.setup(
				ground_.getGndPos( backableData_g.getDefLookPos() ),
				p => {
					// Expiry is checked on every tap. Once the map has expired, the ended dialog
					// opens and no hex is processed.
					if( Common.TimeG.ExpireChecker.isExpire( backableData_g.ExpireAt ) ) {
						Common.TimeG.ExpireChecker.openEndedDiag( backOneSubPage_, null );
						return;
					}
					//***タップ位置から盤面座標へ変換
					var na = new Vector2(
						(p.beginPos.x / Screen.width) * 2f - 1,
						(p.beginPos.y / Screen.height) * 2f - 1
					);
					var nw = CamController.Calculator.sc2gnd(
						camCtrl_.Data, na
					);
					// Null when the projected point falls outside the hex array, which then
					// reaches the deselect branch at the end.
					var data = getHexDataFromGndPos(nw);

					// 盤面タップレスポンス
					if( backableData_g.IsMarchMode && backableData_g.MarchData.CurProgressState != March.Data.ProgressState.Going ) { return; }
					// Tapping the hex that is already selected does nothing.
					if( data != null && selData_ == data ) {
					} else if( 
						data?.CurStatus == HexData.Status.UnLock
					) {
						// Battle, guarded and timed hexes first open the detail window; the action
						// happens later from the window's callbacks.
						if(
							data.isBattle || data.IsGuarded || data.IsTimed 
						) {
							Sound.Player.playSE("p_fro_hex_select");
							this.selData_ = data;
							hexDtlWin_.show( data, backableData_g.MarchData );
						} else if( data.scenaScript != null ) {
							Sound.Player.playSE("p_fro_hex_decide");
							this.anim_.hide().Subscribe();
							var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
							WebApi.Decoder.Api.Frontier.OccupyHex.ResultType r = null;
							this.clearHexWAPI( data ).SelectMany( rr => {
								ldHdl.Dispose();
								ldHdl = null;
								// The occupy result is kept in r because the chain emits the
								// scenario result afterwards, but the refresh needs the occupy
								// data.
								r = rr;
								return this.playScenarioStream(
									data.scenaScript,
									(data.CurStatus == HexData.Status.Clear),
									data.tipsId
								);
							} ).Do(_ => ldHdl = LoadingEffect.play( LoadingEffect.Type.Clear ) ).SelectMany(_ => this.anim_.show( false )).Do(_ => {
								ldHdl.Dispose();
								ldHdl = null;
							}).SelectMany(_ => this.refreshDataAndView( (RefreshingData)r, false ) ).
							Subscribe().AddTo(this.gameObject);
						} else {
							// Reaching an End-type hex while the march is Going finishes the
							// march, so this branch also closes the march after occupying.
							var isMarchGoal = (
									backableData_g.MarchData?.CurProgressState == March.Data.ProgressState.Going &&
									data.termType == Frontier_HexTableAccessor.TermType.End
								);
							System.Action proc = () => {
								Sound.Player.playSE("p_fro_hex_decide");
								this.selData_ = null;
								hexDtlWin_.hide();
								var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
								// The first refresh blocks while its final phase runs; the march
								// close request starts only after that, and its result is animated
								// by a second refresh.
								if( isMarchGoal ) {
									this.clearHexWAPI(data).
									TakeUntilDestroy(this.gameObject).
									Do(_ => {
										ldHdl.Dispose();
										ldHdl = null;
									}).
									SelectMany(r => this.refreshDataAndView( (RefreshingData)r, true )).
									Do(_ => ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting ) ).
									SelectMany(_ => this.closeMarchWAPI()).
									Do(_ => {
										ldHdl.Dispose();
										ldHdl = null;
									}).
									SelectMany(r => this.refreshDataAndView( (RefreshingData)r, false )).
									Subscribe();
								} else {
									this.clearHexWAPI(data).
									TakeUntilDestroy(this.gameObject). // 置いとかないと 向こうから this destroy されるけど、SelectManyのチェーン経由でDoだけ呼びだされて LoadingEffect に対するDisposeが行われず残ったままになる現象が起こる模様。
									Do(_ => {
										ldHdl.Dispose();
										ldHdl = null;
									}).
									SelectMany(r => this.refreshDataAndView( (RefreshingData)r, false )).
									Subscribe();
								}
							};
							
							// The march goal and heal hexes ask for confirmation first; proc only
							// runs from the OK callback. Other hexes call proc immediately.
							if( isMarchGoal ) {
								SimpleDialog.createOkCancel(
									FramePageController.WindowRoot,
									Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_GOAL_WIN_TITLE" ),
									Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_GOAL_WIN_DESC" ),
									(SimpleDialog a) => { proc.Invoke(); return true; },
									(SimpleDialog a) => { return true; },
									(SimpleDialog a) => { return true; }
								);
							} else if( data.hexType == Frontier_HexTableAccessor.HexType.Heal ) {
								SimpleDialog.createOkCancel(
									FramePageController.WindowRoot,
									Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_HEAL_WIN_TITLE" ),
									Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_HEAL_WIN_DESC" ),
									(SimpleDialog a) => {
										// In march mode, healing also asks the squad to play its
										// effect before the occupy request.
										if( backableData_g.IsMarchMode ) {
											marchSquad_.requestEffect(true);
										}
										proc.Invoke();
										return true;
									},
									(SimpleDialog a) => { return true; },
									(SimpleDialog a) => { return true; }
								);
							} else {
								proc.Invoke();
							}
						}
						// This runs as soon as the tap is handled, even while a confirm dialog is
						// still open. The tapped hex becomes the default look position and the
						// camera moves to it.
						PMath.Int2 pos = data.Pos;
						backableData_g.setDefLookPos( pos );
						camCtrl_.focus( ground_.getGndPos( pos ) );
					} else if(
						data?.CurStatus == HexData.Status.Clear &&
						data.scenaScript != null
					) {
						Sound.Player.playSE("button_positive");

						// A cleared scenario hex can be replayed after a yes/no prompt. No server
						// call is made, and the board is shown again afterwards.
						SimpleDialog.createYesNo(
							FramePageController.WindowRoot,
							null,
							Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_HEXDETAIL_SCENARIO" ),
							(SimpleDialog a) => {
								this.anim_.hide().Subscribe();
								System.IDisposable ldHdl = null;
								this.playScenarioStream(
									data.scenaScript,
									true, // comment:「Clear」として、再生する
									data.tipsId
								).Do(
									_ => ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting )
								).SelectMany(_ => this.anim_.show( false )).Do(_ => {
									ldHdl.Dispose();
									ldHdl = null;
								}).Subscribe().AddTo(gameObject);
								return true;
							},
							(SimpleDialog a) => { return true; },
							(SimpleDialog a) => { return true; }
						);
					} else if(
						data?.CurStatus == HexData.Status.Clear &&
						data.hexType == Frontier_HexTableAccessor.HexType.Endless
					) {
						// A cleared Endless hex opens the detail window like a battle hex, so it
						// can be entered again.
						Sound.Player.playSE("p_fro_hex_select");
						this.selData_ = data;
						hexDtlWin_.show( data, backableData_g.MarchData );
						backableData_g.setDefLookPos( data.Pos );
						camCtrl_.focus( ground_.getGndPos( data.Pos ) );
					} else if(
						data?.CurStatus == HexData.Status.Clear &&
						data?.hitokoeId != 0 &&
						data?.showHitokoeAgain == true
					) {
						Sound.Player.playSE("button_positive");
						// A cleared hex with a nonzero hitokoeId and showHitokoeAgain set replays
						// that message after a 0.1 blocking wait.
						tutoM.blockWaitSt(
							0.1f,
							() => tutoM.showHitokoe( data.hitokoeId )
						).Invoke(Unit.Default).Subscribe(_ => {
							
						}).AddTo(gameObject);
					} else {
						// Taps that match no case close the detail window, and play the deselect
						// sound only when something was selected.
						if( selData_ == null ) { return; }
						selData_ = null;
						hexDtlWin_.hide();
						Sound.Player.playSE("p_fro_hex_deselect");
					}
				}
			);

			// The march edit window and squad exist only in march mode; the other paths check
			// IsMarchMode before using them.
			if( backableData_g.IsMarchMode ) {
				editWin_.setup(
					texManager_,
					() => backableData_g.MarchData,
					(lv, stacks) => {
						// Called when the edit window confirms a level and stocks. It sets up the
						// march on the server, then plays the march start effect and shows the
						// squad.
						var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
						WebApi.Caller.api_frontier_setup_march( new Dictionary<string, object>{
							{ "frontier_id", backableData_g.IdStr },
							{ "map_id", backableData_g.MapIdStr },
							{ "level", lv },
							{ "stocks", March.Stock.convAPIParam( stacks ) },
						} ).Select(r => {
							ldHdl.Dispose();
							ldHdl = null;
							// Pending giveup and annihilation effects from an earlier march are
							// cleared, so refreshDataAndView does not replay them for the new
							// march.
							backableData_g.MarchData.requestGiveupEffect = false;
							backableData_g.MarchData.requestAnnihilationEffect = false;
							backableData_g.updateMarchData(
								r.Result.Detail.March,
								backableData_g.IdStr,
								backableData_g.MapIdStr
							);
							return Unit.Default;
						}).
						Do(_ => editWin_.hide()).
						SelectMany(_ => RxEx.makeFromCB( fxMarchStart_.show )).
						Do(_ => {
							topUI_.setEnableQuitMapBtn(true);
							marchSquad_.show();
						}).
						Subscribe().AddTo(gameObject);
						// The label and score are updated right away with the chosen level,
						// without waiting for the setup response.
						topUI_.setMarchDifficultyLabel(
							backableData_g.MapId,
							lv );
						topUI_.refreshMarchScore(
							backableData_g.MarchData,
							lv
						);
					},
					backableData_g.MapId
				);

				marchSquad_.setup(
					texManager_,
					() => backableData_g.MarchData,
					(b) => marchSquad_.setBgEnabled(b),
					() => {
						// The overlay is released only in the completion callback. An error or the
						// destroy cut-off from TakeUntilDestroy does not reach it.
						var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
						backableData_g.MarchData.apiModifyStocks(
							backableData_g.IdStr,
							backableData_g.MapIdStr
						).TakeUntilDestroy(gameObject).Subscribe(
							_ => { },
							() => {
								ldHdl.Dispose();
								ldHdl = null;
							}
						);
					}
				);
			}

			// Detail window callbacks, in order: act on the selected hex, open the skip window,
			// and cancel. It also receives the owned key count and the march flag.
			hexDtlWin_.setup(
				texManager_,
				() => {
					if( Common.TimeG.ExpireChecker.isExpire( backableData_g.ExpireAt ) ) {
						Common.TimeG.ExpireChecker.openEndedDiag( backOneSubPage_, null );
						return;
					}
					// selData_ is cleared before any request, so a second tap on the action button
					// cannot reuse the hex.
					var data = selData_;
					selData_ = null;
					hexDtlWin_.hide();

					IObservable<Unit> closeHexWAPI = null;

					// Guarded hexes send a release request instead of an occupy request, and the
					// result is animated by the normal refresh.
					if( data.IsGuarded ) {
						// 番犬に嗅がれてる時の「解除を試みる」
						var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
						closeHexWAPI = WebApi.Caller.api_frontier_release_hex( new Dictionary<string, object>{
							{ "frontier_id", backableData_g.IdStr },
							{ "hex_id", data.idIndex },
						} ).Select(r => r.Result ).Do( _ => {
							ldHdl.Dispose();
							ldHdl = null;
						} ).SelectMany( r => this.refreshDataAndView( (RefreshingData)r, false) );
					} else if( data.isBattle ) {
						// Battles are handed to the caller's onBattle. closeHexWAPI stays null
						// here, so nothing is subscribed below.
						onBattle( StoryBriefing.OpenParamFrontier.create(
							backableData_g.questType,
							backableData_g.ExpireAt,
							backableData_g.MapIdStr,
							data.idIndex, data.CurBuff, data.CurStatus,
							backableData_g.MarchData
						) );
					} else if( data.scenaScript != null ) {
						anim_.hide().Subscribe();
						var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
						WebApi.Decoder.Api.Frontier.OccupyHex.ResultType r = null;
						closeHexWAPI = this.clearHexWAPI( data ).Do(rr => {
							ldHdl.Dispose();
							ldHdl = null;
							r = rr;
						}).SelectMany( _ => playScenarioStream(
							data.scenaScript,
							(data.CurStatus == HexData.Status.Clear),
							data.tipsId
						) ).Do(_ => ldHdl = LoadingEffect.play( LoadingEffect.Type.Clear ) ).SelectMany(_ => anim_.show( false ) ).Do(_ => {
							ldHdl.Dispose();
							ldHdl = null;
						}).SelectMany(_ => refreshDataAndView( (RefreshingData)r, false ) );
					} else {
						var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
						closeHexWAPI = this.clearHexWAPI( data ).Do(_ => {
							ldHdl.Dispose();
							ldHdl = null;
						}).SelectMany( r => refreshDataAndView( (RefreshingData)r, false ) );
					}

					// Subscribes whichever chain was built. AddTo ties its lifetime to this page's
					// GameObject.
					closeHexWAPI?.Subscribe().AddTo(this.gameObject);
				},
				() => Windows.HexSkipWin.Body.create(
					texManager_,
					selData_,
					() => {
						Windows.HexSkipRequestWin.Body.create(
							texManager_,
							selData_,
							() => {
								// The ticket skip runs at once when the readiness check passes.
								// Otherwise the error window offers to skip anyway through the
								// same onSkipApi(false).
								var h = BattleReadyCheck.evaluateHexSkip();
								if( h.isReady ) {
									Sound.Player.playSE("p_fro_hex_skip_tkt_submit");
									h.tryShowToast();
									this.onSkipApi( false );
								} else {
									h.requestErrorWindow(() => {
										Sound.Player.playSE("p_fro_hex_skip_tkt_submit");
										this.onSkipApi( false );
									}, null, FramePageController.WindowRoot);
								}
							}
						);
					},
					() => {
						// Paying through the payment window skips the hex with the gold cost case.
						Windows.PaymentWin.Body.create(
							texManager_,
							selData_,
							() => this.onSkipApi( true )
						);
					},
					null
				),
				() => {
					if( Common.TimeG.ExpireChecker.isExpire( backableData_g.ExpireAt ) ) {
						Common.TimeG.ExpireChecker.openEndedDiag( backOneSubPage_, null );
						return;
					}
					// cancel select
					selData_ = null;
					hexDtlWin_.hide();
				},
				() => topUI_.OwnedKeyNum,
				backableData_g.IsMarchMode
			);

			// The loading stream starts with the background build. Tutorial, top UI reset, BGM,
			// the opening or refresh, and the release effects are chained onto it in that order.
			IObservable<Unit> ldStrm = bgHdl_.build( backableData_g.MapId );
			bool is1stFro = false;
			if( tutoProcess_.IsTutoMap ) {
				// compare returns 0 when the tutorial is exactly at the intro step. Only then is
				// the intro scenario played alongside the background load, and is1stFro set.
				var tut = tuto.CurFroProg.compare("fro_intro");
				if( tut == 0 ) {
					is1stFro = true;
					ldStrm = ldStrm.
					Zip(
						playScenarioStream( "frontier_scr0001", false, PMath.CRC32.compute("story1") ),
						(_, asd) => _
					).
					//comment:チュートリアル進行
					Do(__ => tutoM.advanceFroTutoStep().Subscribe());
				} else {
					// A progress before the intro step stops with an error, and setup returns
					// here, so the top UI and the loading stream are never started.
					if( tut < 0 ) {
						Diagnostics.Error.stop("invalid fro tuto step:" + tuto.CurFroProg.StepIdx);
						return;
					}
				}
			}

			topUI_.setup(
				texManager_,
				isGold => {
					Windows.PaymentWin.Body.create(
						texManager_,
						backableData_g.MapId,
						isGold ? Windows.PaymentWin.Body.ResType.Gold : Windows.PaymentWin.Body.ResType.Gem,
						() => {
							this.gotoNextMap(
								isGiveUp: true,
								isGold: isGold
							).Subscribe().AddTo(this.gameObject);
						}
					);
				},
				() => {
					// Next-map callback: requests the next map with no give-up cost.
					this.gotoNextMap(
						isGiveUp: false,
						isGold: true
					).Subscribe().AddTo(this.gameObject);
				},
				() => {
					// Quit-march callback.
					this.quitMarch(
					).Subscribe().AddTo(this.gameObject);
				},
				() => backableData_g.HexDatas,
				() => backableData_g.OwnedKeyNum, camCtrl_.Data,
				backableData_g.FestaUnreadCnt,
				backableData_g.MarchData,
				backableData_g.Id,
				backableData_g.NewsId
			);
			// The top UI is reset only after the background stream emits, so it reads the map data
			// after any tutorial scenario.
			ldStrm = ldStrm.SelectMany(_ => topUI_.reset(
					backableData_g.MapId,
					backableData_g.ExpireAt,
					backableData_g.ClearRwds,
					backableData_g.CompRwds,
					backableData_g.MarchData
			));
			ldStrm = loadBgmAndGC( ldStrm );

			// Picks how the board appears once loading ends. A finished or annihilated march is
			// closed first, a return from battle is refreshed with the battle result, and
			// otherwise the board is refreshed with empty data.
			ldStrm = ldStrm.SelectMany(__ => {
				WebApi.Decoder.Api.Frontier.EndStage.ResultType btlRet = UserStatus.Instance.btlResult.endBattle?.apiResultFro;
				if( backableData_g.IsMarchMode ) {
					bool isMarchGoal = false;
					bool isAnnihilation = false;
					// After a battle, the march outcome comes from the battle result's march
					// status. Otherwise it comes from the stored march data.
					if( fromBtl ) {
						isMarchGoal = (int)btlRet.Detail.March.Status == 20;
						isAnnihilation = (
								((int)btlRet.Detail.March.Status == 10) ?
								March.Data.isAnnihilation(
									btlRet.Detail.March.Team?.Stocks
								) : false
							);
					} else {
						// comment:TOPに戻ってきて一貫しない行軍状態の検知
						isMarchGoal = (
								backableData_g.MarchData.CurProgressState == March.Data.ProgressState.Goal
							);
						isAnnihilation = (
								backableData_g.MarchData.CurProgressState == March.Data.ProgressState.Going &&
								March.Data.isAnnihilation(
									backableData_g.MarchData.Stocks
								)
							);
					}
					if( isMarchGoal || isAnnihilation ) {
						// Setting this flag makes the following refreshDataAndView queue the
						// annihilation effect and clear the flag.
						backableData_g.MarchData.requestAnnihilationEffect = isAnnihilation;
						var result = default(WebApi.Decoder.Api.Frontier.CloseMarch.ResultType);
						return this.closeMarchWAPI().Do(r => result = r).
						SelectMany(_ => anim_.show( true )).
						SelectMany(_ => refreshDataAndView( (RefreshingData)result, false ));
					}
				}

				if( fromBtl ) {
					return anim_.show( true ).
					SelectMany(_ => refreshDataAndView( (RefreshingData)btlRet, false ));
				}
				// The first visit to the tutorial map also plays the background opening while the
				// board is shown.
				return anim_.show( true,
					!is1stFro ? null : showBgOpening()//comment:一回目のみ花吹雪入り
				).
				SelectMany(_ => refreshDataAndView( default(RefreshingData), false ) );
			});

			if( apiResult != null ) {
				var trh = apiResult.TimeReleaseHexes;
				if( trh != null ) {
					// Hexes whose status is neither 10 nor 20 get the release animation. Each is
					// focused, un-timed, flashed and redrawn one after another. For example, two
					// hexes add 1 + 2 × (0.5 + 0.2) = 2.4 seconds before the camera starts.
					var relHexes = trh.Where(i => (i.Status != 10) && (i.Status != 20)).ToArray();
					if( relHexes.Length != 0 ) {
						//comment:フロンティア解放されたときの演出
						ldStrm = ldStrm.Delay(System.TimeSpan.FromSeconds(1))/*余白*/;
						foreach( var i in relHexes ) {
							ldStrm = ldStrm.Select(_ => {
								var hex =  backableData_g.getHexDataByIdIndex(i.HexId);
								this.camCtrl_.focus( this.ground_.getGndPos( hex.Pos ) );
								return hex;
							}).Delay(System.TimeSpan.FromSeconds(0.5)).Do(hex => {
								hex.setTimed(false);
								
								this.anim_.playCamFx(RootAnim.CamFxType.Flash);
								this.fxHexFx_.show( hex, Frame.QuestTop.SubPages.FrontierMap.Fx.HexFx.Root.FxType.RelTimed );

								// Rebuilding the ground after each hex shows its changed timed
								// state at once instead of after the whole sequence.
								ground_.build( backableData_g.HexDatas );
							}).Delay(System.TimeSpan.FromSeconds(0.2))/*FxHex再生時間*/.Select(_ => Unit.Default);
						}
					}
				}
			}
			// Camera control begins only after every earlier step of the loading stream has
			// emitted.
			ldStrm = ldStrm.Do(_ => camCtrl_.begin(ground_.MeshSize) );

			ldStrm.Subscribe().AddTo(this.gameObject);

			// Closing the analyze window refreshes the detail window's resource display. The hook
			// is cleared in OnDestroy.
			analyzeBtn_.OnWindowClose = () => hexDtlWin_.updateResource();

			transform.SetAsFirstSibling(); // comment:クエスト開始ボールの後ろへ配置
		}
		/// <summary>
		/// Records the back tap and reports it as handled.
		/// </summary>
		protected override bool onTappedBackBtnCore() {
			isBackTapped_ = true;
            return true;
        }
		/// <summary>
		/// Stops when the base update declines. Camera data is updated before the ground and
		/// background, because both are drawn from it this frame.
		/// </summary>
		protected override bool update( float dt ) {
			if( !base.update(dt) ) { return false; }

			// The camera switches to its eye-level mode while the detail window is visible.
			camCtrl_.setEyeLvMode( hexDtlWin_.Visible );

            camCtrl_.update(dt);
			ground_.update(dt, camCtrl_.Data);
			bgHdl_.update( camCtrl_.Data );

			anim_.update();
			fxStgClr_.update();
			fxStgCmp_.update();
			fxAcmRch_.update();
			fxHexFx_.update(dt);
			fxMarchStart_.update();
			fxMarchClear_.update();
			fxMarchAnnihilate_.update();
			fxMarchGiveup_.update();
			topUI_.update( dt, hexDtlWin_.Visible );

			return true;
		}

		/// <summary>
		/// Releases the safe-area handle and unhooks the analyze callback, which still refers to
		/// this page.
		/// </summary>
		private void OnDestroy() {
			hdl9x16RestrictedArea_?.Dispose();
			hdl9x16RestrictedArea_ = null;

			analyzeBtn_.OnWindowClose = null;
		}

        /// <summary>
        /// Maps a ground position to a cell index. Indices outside either dimension of the hex
        /// array give null, as do empty cells.
        /// </summary>
        private HexData getHexDataFromGndPos( Vector3 gndPos ) {
			PMath.Int2 idx = ground_.getCellIdx( gndPos );
			if( ! ( 0 <= idx.x && idx.x < backableData_g.HexDatas.GetLength(0) && 0 <= idx.y && idx.y < backableData_g.HexDatas.GetLength(1) ) ) {
				return null;
			} else {
				return backableData_g.HexDatas[ idx.x, idx.y ];
			}
		}
		//----------------------------------------------------------------------
		private void onSkipApi( bool isGold ) {
			if( Common.TimeG.ExpireChecker.isExpire( backableData_g.ExpireAt ) ) {
				Common.TimeG.ExpireChecker.openEndedDiag( backOneSubPage_, null );
				return;
			}

			// The hex is taken from selData_ before it is cleared, because the request needs its
			// idIndex.
			var data = selData_;
			selData_ = null;
			hexDtlWin_.hide();
			var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
			WebApi.Caller.api_frontier_subcontract_hex( new Dictionary<string, object>{
				{ "frontier_id", backableData_g.IdStr },
				{ "hex_id", data.idIndex },
				{ "cost_case", isGold ? "gold" : "ticket" },
				{ "party_number", Pages.Frame.PartyTop.PartyEditManager.Instance.showingNormalPartyIdx },
			} ).SelectMany( r => {
				ldHdl.Dispose();

				return this.refreshDataAndView( (RefreshingData)r.Result, false );
			} ).Subscribe().AddTo( this.gameObject );
		}
		//----------------------------------------------------------------------
		private IObservable<Unit> refreshDataAndView( RefreshingData d, bool blockWhileEnd = false ) {
			// The hint bar is hidden while map clear or completion rewards play. It is shown again
			// only in the final phase's clear-effect branch.
			if( d.MapClrRwd != null || d.MapCmplRwd != null ) {
				topUI_.forceHideHintBar = true;
			}
			UserStatus.Instance.updateUserParams( d.Inventory, d.Resource );

			bool isKeyAdded = false;
			if( d.FroData != null ) {
				// Copies key counts only up to the shorter of the server list and the top UI
				// array, so extra entries on either side are ignored.
				for( int i = 0; i < d.FroData.MapItems.Count && i < topUI_.OwnedKeyNum.Length; i++ ) {
					backableData_g.OwnedKeyNum[i] = d.FroData.MapItems[i];
					topUI_.OwnedKeyNum[i] = backableData_g.OwnedKeyNum[i];
				}
			}
			if( d.AddKeyAmount != null ) {
				for( int i = 0; i < d.AddKeyAmount.Count && i < topUI_.OwnedKeyNum.Length; i++ ) {
					isKeyAdded |= ( d.AddKeyAmount[i] != 0 );
				}
			}
			// With no key added, the key display is updated at once. Otherwise the update waits
			// for the final phase, after the loading overlay.
			if( !isKeyAdded ) {
				topUI_.apllyKeyNumVis( true ).Subscribe();
			}

			if( backableData_g.IsMarchMode && d.March != null ) {
				// Stocks are copied before the update, so the squad can compare the old values
				// with the new ones.
				var prevStocks = backableData_g.MarchData.getStocksCopy();
				backableData_g.updateMarchData( d.March, d.FroData.FrontierId, d.FroData.MapId );
				topUI_.refreshMarchScore( backableData_g.MarchData, -1 );
				marchSquad_.updateParam( prevStocks );
			}

			bool hasAccum = ( d.AccumData != null );
			if( hasAccum ) {
				backableData_g.refreshAccumData( d.AccumData );
			}
			// Computed after any accumulation update, so a result that fills the gauge is seen
			// here.
			bool isAccumReached = backableData_g.AccumData.NeedPoint <= backableData_g.AccumData.CurrentPoint;
			// Without accumulation data, the gauge is redrawn at once from the stored values with
			// no addition or position.
			if( !hasAccum ) {
				topUI_.refreshAccumGauge(
					(int)backableData_g.AccumData.CurrentPoint,
					(int)backableData_g.AccumData.NeedPoint,
					0, null
				);
			}

			// Any modified hex makes the parent reload the map data the next time the page is
			// opened.
			if( d.ModHex != null ) {
				parent_.markForceReload( false );
			}

			//comment:変化したマスの振り分け
			var clearHexs = new List<HexData>();
			var openHexs = new List<Container.Tuple<HexData, HexData.Status>>();
			var relGuardHexs = new List<HexData>();
			bool withBuff = false;
			// Each modification is matched by idIndex against every cell, so the cost is
			// modifications × width × height.
			if( d.ModHex != null ) {
				foreach( var mod in d.ModHex ) {
					HexData[,] hexDs = backableData_g.HexDatas;
					int maxW = hexDs.GetLength(0);
					int maxH = hexDs.GetLength(1);
					for( int i=0; i<maxW; i++ ) {
					for( int j=0; j<maxH; j++ ) {
						var hex = hexDs[i,j];
						if( hex == null || hex.idIndex != mod.HexId ) { continue; }
						hex.setCurBuff( StrId.cnv( mod.EffectiveBuffs ) );
						var status = (HexData.Status)mod.Status;
						// A lock status of 20 on a guarded hex queues the guard release effect,
						// whatever the status change.
						if( mod.LockStatus == 20 && hex.IsGuarded ) {
							relGuardHexs.Add( hex );
						}
						// Only status changes are animated. Changes to Clear go to clearHexs and
						// mark withBuff when the hex has clear buff elements; other changes go to
						// openHexs with their target status.
						if( status != hex.CurStatus ) {
							if( status == HexData.Status.Clear ) {
								clearHexs.Add( hex );
								withBuff |= ( (hex.clearBuff?.fixElems?.Count ?? 0) != 0 );
							} else {
								openHexs.Add( new Container.Tuple<HexData, HexData.Status>( hex, status ) );
							}
						}
					}}
				}
			}

			//comment:クリアしたマスに隣接していない解放マス
			var remoteOpenHexs = new List<Container.Tuple<HexData, HexData.Status>>();
			{
				var allOpenHexs = openHexs;
				openHexs = new List<Container.Tuple<HexData, HexData.Status>>();
				// isTouched starts true and is ANDed with the check against each cleared hex. An
				// opened hex stays in openHexs only when the check holds for every cleared hex,
				// and with no cleared hexes every opened hex stays.
				foreach( var o in allOpenHexs ) {
					bool isTouched = true;
					foreach( var c in clearHexs ) {
						isTouched &= Ground.Root.checkHexIsTouched( c.Pos, o.item1.Pos );
					}
					( isTouched ? openHexs : remoteOpenHexs ).Add( o );
				}
			}

			// One slot for the Clear loading overlay across all phases. Assigning a new disposable
			// or null disposes the previous one.
			var ldHdl = new SerialDisposable();

			IObservable<Unit> phase_Hex1;
			// First phase: guard releases, then clears 0.2 seconds later. It is null when neither
			// list has entries.
			if( relGuardHexs.Count == 0 && clearHexs.Count == 0 ) {
				phase_Hex1 = null;
			} else {
				phase_Hex1 = Observable.ReturnUnit();
				if( relGuardHexs.Count != 0 ) {
					phase_Hex1 = phase_Hex1.Do(_ => {
						foreach( var hex in relGuardHexs ) {
							hex.setGuarded( false );
							anim_.playCamFx( RootAnim.CamFxType.Flash );
							fxHexFx_.show( hex, Frame.QuestTop.SubPages.FrontierMap.Fx.HexFx.Root.FxType.RelGuard );
						}
						ground_.build( backableData_g.HexDatas );
					});
				}
				if( clearHexs.Count != 0 ) {
					if( relGuardHexs.Count != 0 ) {
						phase_Hex1 = phase_Hex1.Delay( System.TimeSpan.FromSeconds(0.2) );
					}
					// When clears are animated and accumulation data came in, the gauge is filled
					// per cleared hex from its ground position. hasAccum is cleared so the general
					// gauge refresh below does not run again.
					bool nsabCap = hasAccum;
					if( nsabCap ) {
						hasAccum = false;
					}
					phase_Hex1 = phase_Hex1.Do(_ => {
						foreach( var hex in clearHexs ) {
							hex.setStatus( HexData.Status.Clear );
							anim_.playCamFx( RootAnim.CamFxType.Flash );
							fxHexFx_.show( hex, Frame.QuestTop.SubPages.FrontierMap.Fx.HexFx.Root.FxType.Clear );
							if( nsabCap ) {
								topUI_.refreshAccumGauge( d.AccumData, ground_.getGndPos( hex.Pos ) );
							}
						}
						ground_.build( backableData_g.HexDatas );
					});
				}
			}

			IObservable<Unit> phase_Hex2;
			if( openHexs.Count == 0 && !withBuff && remoteOpenHexs.Count == 0 ) {
				phase_Hex2 = null;
			} else {
				phase_Hex2 = Observable.ReturnUnit();
				// Openings after 0.5 seconds and the buff toast after 0.25 seconds run in
				// parallel. The Zip waits for both before the remote openings start.
				if( openHexs.Count != 0 || withBuff ) {
					phase_Hex2 = phase_Hex2.SelectMany(_ => Observable.Zip(
						openHexs.Count == 0 ? Observable.ReturnUnit() : Observable.Timer( System.TimeSpan.FromSeconds(0.5) ).Select(__ => {
							foreach( var o in openHexs ) {
								o.item1.setStatus( o.item2 );
								anim_.playCamFx( RootAnim.CamFxType.Flash );
								fxHexFx_.show( o.item1, Frame.QuestTop.SubPages.FrontierMap.Fx.HexFx.Root.FxType.Open );
							}
							ground_.build( backableData_g.HexDatas );
							return Unit.Default;
						}),
						!withBuff ? Observable.ReturnUnit() : Observable.Timer( System.TimeSpan.FromSeconds(0.25) ).Select(__ => {
							Common.Toast.Root.show( Common.Toast.Mode.Normal, Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_BUFF_OCCURRED" ), false );
							return Unit.Default;
						}),
						(a, b) => Unit.Default
					));
				}
				// Remote openings run one by one, each focusing the camera first. For example, two
				// remote hexes take 0.2 + 2 × (0.2 + 0.5) = 1.6 seconds.
				if( remoteOpenHexs.Count != 0 ) {
					phase_Hex2 = phase_Hex2.Delay( System.TimeSpan.FromSeconds(0.2) );
					foreach( var o in remoteOpenHexs ) {
						phase_Hex2 = phase_Hex2.Delay( System.TimeSpan.FromSeconds(0.2) ).Do(_ => {
							camCtrl_.focus( ground_.getGndPos( o.item1.Pos ) );
						}).Delay( System.TimeSpan.FromSeconds(0.5) ).Do(_ => {
							o.item1.setStatus( o.item2 );
							anim_.playCamFx( RootAnim.CamFxType.Flash );
							fxHexFx_.show( o.item1, Frame.QuestTop.SubPages.FrontierMap.Fx.HexFx.Root.FxType.OpenRemote );
							ground_.build( backableData_g.HexDatas );
						});
					}
				}
			}

			IObservable<Unit> phase_ClearFx;
			if( d.MapClrRwd == null && d.MapCmplRwd == null ) {
				phase_ClearFx = null;
			} else {
				phase_ClearFx = Observable.ReturnUnit();
				// The clear effect plays before the completion effect when both rewards are
				// present.
				if( d.MapClrRwd != null ) {
					phase_ClearFx = phase_ClearFx.SelectMany(_ => RxEx.makeFromCB( fxStgClr_.show ));
				}
				if( d.MapCmplRwd != null ) {
					phase_ClearFx = phase_ClearFx.SelectMany(_ => RxEx.makeFromCB( fxStgCmp_.show ));
				}
			}
			// In march mode the phase is rebuilt from an empty start, replacing the effects
			// chained above. It is never null here, which also selects the clear-effect branches
			// for phase_final and waitLen.
			if( backableData_g.IsMarchMode ) {
				phase_ClearFx = Observable.ReturnUnit();
				if( d.MarchClrRwd != null ) {
					phase_ClearFx = phase_ClearFx.SelectMany(_ => RxEx.makeFromCB( fxMarchClear_.show ));
				}
				// The one-shot flags are reset when the phase is built, not when the effect plays,
				// so a later refresh does not queue them again.
				if( backableData_g.MarchData.requestAnnihilationEffect ) {
					backableData_g.MarchData.requestAnnihilationEffect = false;
					phase_ClearFx = phase_ClearFx.SelectMany(_ => RxEx.makeFromCB( fxMarchAnnihilate_.show ));
				}
				if( backableData_g.MarchData.requestGiveupEffect ) {
					backableData_g.MarchData.requestGiveupEffect = false;
					phase_ClearFx = phase_ClearFx.SelectMany(_ => RxEx.makeFromCB( fxMarchGiveup_.show ));
				}
			}

			IObservable<Unit> phase_Rwd;
			if(
				d.TreasuresRwd == null && d.ClearRwd == null &&
				d.MapClrRwd == null && d.MapCmplRwd == null &&
				d.MarchClrRwd == null && d.MarchAchievRwd == null
			) {
				phase_Rwd = null;
			} else {
				// Reward windows are shown in a fixed order: treasures, hex clear, map clear, map
				// completion, march clear and march achievement. Each waits for the one before it.
				phase_Rwd = Observable.ReturnUnit().
				SelectMany(_ => Parent.ParentPage.showRewards( null, false, Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_HEXCLRRWD_WIN_TTL" ), false, null, d.TreasuresRwd, null )).
				SelectMany(_ => Parent.ParentPage.showRewards( d.ClearRwd, false, Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_HEXCLRRWD_WIN_TTL" ), false, null, null, null )).
				SelectMany(_ => Parent.ParentPage.showRewards( d.MapClrRwd, false, Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_MAPCLRRWD_WIN_TTL" ), false, null, null, null )).
				SelectMany(_ => Parent.ParentPage.showRewards( d.MapCmplRwd, true, Configs.getMessageStr( "P_QUESTTOP_MSG_FRONTIER_CMPRWD_WIN_TTL" ), true, null, null, null )).
				SelectMany(_ => Parent.ParentPage.showRewards( d.MarchClrRwd, true, Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_CLRRWD_WIN_TTL" ), true, null, null, null )).
				SelectMany(_ => Parent.ParentPage.showRewards( d.MarchAchievRwd, true, Configs.getMessageStr( "P_QUESTTOP_MSG_MARCH_ACHVRWD_WIN_TTL" ), true, null, null, null ));
			}

			IObservable<Unit> phase_Msg = null;
			// The map tutorial, if needed, runs first; then each cleared hex with a hitokoe shows
			// it after a 0.5 blocking wait.
			if( tutoProcess_.isNeedTuto( backableData_g.MapId ) ) {
				phase_Msg = tutoProcess_.tutoSt( backableData_g.MapId )( Unit.Default );
			}
			foreach( var hex in clearHexs ) {
				if( hex.hitokoeId == 0 ) { continue; }
				if( phase_Msg == null ) {
					phase_Msg = Observable.ReturnUnit();
				}
				var tutoM = Common.TutorialMask.Root.Instance;
				phase_Msg = phase_Msg.SelectMany( tutoM.blockWaitSt(
					0.5f,
					() => tutoM.showHitokoe( hex.hitokoeId )
				) );
			}

			IObservable<Unit> phase_final;
			// The final phase is skipped only when there is no map clear, no key added, no opened
			// chapter and no clear-effect phase.
			if(
				d.MapClrRwd == null && !isKeyAdded &&
				(d.OpenChapterIds?.Count ?? 0) == 0 && phase_ClearFx == null
			) {
				phase_final = null;
			} else {
				phase_final = Observable.ReturnUnit();
				if( d.MapClrRwd != null ) {
					phase_final = phase_final.Do(_ => {
						ldHdl.Disposable = LoadingEffect.play( LoadingEffect.Type.Clear );
					}).Delay( System.TimeSpan.FromSeconds(0.5) ).Do(_ => {
						topUI_.setEnableQuitMapBtn( true );
						ldHdl.Disposable = null;
					});
				}
				if( isKeyAdded ) {
					phase_final = phase_final.Do(_ => {
						ldHdl.Disposable = LoadingEffect.play( LoadingEffect.Type.Clear );
					}).Delay( System.TimeSpan.FromSeconds(0.5) ).
					SelectMany(_ => topUI_.apllyKeyNumVis( false )).
					Do(_ => ldHdl.Disposable = null);
				}
				if( (d.OpenChapterIds?.Count ?? 0) != 0 ) {
					//comment:新しく解放されたチャプターへ移動
					phase_final = phase_final.Do(_ => {
						// Only the first opened chapter is used. Its part id stays 0 when the
						// quest's chapter table lacks that chapter.
						uint chapId = StrId.cnv( d.OpenChapterIds.First() );
						uint partId = 0;
						if( backableData_g.questType.ChapTbl.containsKeyHash( chapId ) ) {
							partId = backableData_g.questType.ChapTbl.getPartId( chapId );
						}
						gotoNewChapList_( backableData_g.PartId, partId, chapId, backableData_g.questType.Index );
					});
				} else if( phase_ClearFx != null ) {
					phase_final = phase_final.Delay( System.TimeSpan.FromSeconds(0.5) ).Do(_ => {
						topUI_.forceHideHintBar = false;
					});
				}
			}

			IObservable<Unit> phase_ShowMarch = null;
			if( backableData_g.IsMarchMode ) {
				// Shows the edit window for a march that has not started, or the squad otherwise.
				// The quit button is disabled during Briefing and switches to reset mode once the
				// march is Finished.
				phase_ShowMarch = Observable.ReturnUnit().Do(_ => {
					var state = backableData_g.MarchData.CurProgressState;
					if( state == March.Data.ProgressState.None ) {
						editWin_.show();
					} else if( !marchSquad_.Visible ) {
						marchSquad_.show();
					}
					topUI_.setEnableQuitMapBtn( state != March.Data.ProgressState.Briefing );
					topUI_.setParamQuitMapBtn(new QuitMapBtn.ExitMarch.Body.Param{
						isResetMode = ( state == March.Data.ProgressState.Finished ),
					});
					if( state == March.Data.ProgressState.Finished ) {
						Common.TutorialTipsWin.Handler.tryOpen( "tip_a_00056_02" );
					}
				});
			}

			IObservable<Unit> strm = Observable.ReturnUnit();
			// The Clear overlay covers the board from the start of the first phase until the wait
			// after the second phase ends.
			ldHdl.Disposable = LoadingEffect.play( LoadingEffect.Type.Clear );
			if( phase_Hex1 != null ) {
				strm = strm.SelectMany(_ => phase_Hex1);
			}
			if( hasAccum ) {
				strm = strm.Do(_ => topUI_.refreshAccumGauge( d.AccumData, null ));
			}

			// The second phase is zipped with a minimum timer, then delayed by waitLen. For
			// example, with the gauge reached it is at least 1.2 + 0.5 = 1.7 seconds after the
			// first phase before the overlay is released.
			float minWaitLen = 0f;
			if( isAccumReached ) {
				minWaitLen = 1.2f;
			}
			float waitLen;
			if( isAccumReached ) {
				waitLen = 0.5f;
			} else if( phase_ClearFx != null ) {
				waitLen = 0.5f;
			} else if(
				( phase_Rwd != null && Singleton<global::Config.OptionParameters>.Instance.IsShowRewardWin.Value ) ||
				phase_Msg != null
			) {
				// Rewards shown in a window, or messages, wait 1.3 seconds when an accumulation
				// addition is animating, and 0.5 otherwise.
				waitLen = ( d.AccumData?.Addition != null ) ? 1.3f : 0.5f;
			} else if( phase_final != null ) {
				waitLen = 0.2f;
			} else {
				waitLen = 0f;
			}
			strm = strm.SelectMany(_ => Observable.Zip(
				phase_Hex2 ?? Observable.ReturnUnit(),
				Observable.Timer( System.TimeSpan.FromSeconds( minWaitLen ) ),
				(a, b) => Unit.Default
			)).Delay( System.TimeSpan.FromSeconds( waitLen ) ).Do(_ => ldHdl.Disposable = null);

			if( isAccumReached ) {
				// The reach window hands back new accumulation data. It is stored and the gauge
				// redrawn before the stream continues through cb.
				strm = strm.SelectMany(_ => RxEx.makeFromCB( cb => {
					fxAcmRch_.show( accum => {
						backableData_g.refreshAccumData( accum );
						topUI_.refreshAccumGauge(
							(int)backableData_g.AccumData.CurrentPoint,
							(int)backableData_g.AccumData.NeedPoint,
							0, null
						);
						cb?.Invoke();
					} );
				} ));
			}
			if( phase_ClearFx != null ) {
				strm = strm.SelectMany(_ => phase_ClearFx);
			}
			if( phase_Rwd != null ) {
				strm = strm.SelectMany(_ => phase_Rwd);
			}
			if( phase_Msg != null ) {
				strm = strm.SelectMany(_ => phase_Msg);
			}
			if( phase_ShowMarch != null ) {
				strm = strm.SelectMany(_ => phase_ShowMarch);
			}
			if( phase_final != null ) {
				// With blockWhileEnd, a Clear overlay covers the final phase and is released when
				// that phase emits.
				strm = strm.Do(_ => {
					if( blockWhileEnd ) {
						ldHdl.Disposable = LoadingEffect.play( LoadingEffect.Type.Clear );
					}
				}).SelectMany(_ => phase_final).Do(_ => ldHdl.Disposable = null);
			}

			// The SerialDisposable's Dispose is passed to RxEx.fookStopStream as its stop
			// callback, so a cut-off chain can still release the overlay slot.
			return RxEx.fookStopStream( strm, () => ldHdl.Dispose() );
		}
		//----------------------------------------------------------------------
		private IObservable<WebApi.Decoder.Api.Frontier.OccupyHex.ResultType> clearHexWAPI( HexData data ) {
			return WebApi.Caller.api_frontier_occupy_hex( new Dictionary<string, object>{
				{ "frontier_id", backableData_g.IdStr },
				{ "hex_id", data.idIndex },
			} ).Select(r => r.Result);
		}

		/// <summary>
		/// Closes the current march on the server for this frontier and map.
		/// </summary>
		private IObservable<WebApi.Decoder.Api.Frontier.CloseMarch.ResultType> closeMarchWAPI() {
			return WebApi.Caller.api_frontier_close_march(new Dictionary<string, object>{
						{ "frontier_id", backableData_g.IdStr },
						{ "map_id", backableData_g.MapIdStr }
					}).Select(r => r.Result);
		}

		/// <summary>
		/// Replaces the current map with the one the server returns and emits true on success. In
		/// march mode it resets the march; otherwise it gives up with gold or gem, or claims the
		/// next map. It emits false on expiry or on a nonzero status.
		/// </summary>
		private IObservable<bool> gotoNextMap( bool isGiveUp, bool isGold = true ) {
			Sound.Player.playSE("p_fro_next_btn_tap");

			hexDtlWin_.hide();
			marchSquad_.hide();

			if( Common.TimeG.ExpireChecker.isExpire( backableData_g.ExpireAt ) ) {
				Common.TimeG.ExpireChecker.openEndedDiag( backOneSubPage_, null );
				return Observable.Return(false);
			}

			WebApi.Decoder.CommonFrontierType froData = null;
			WebApi.Decoder.CommonFrontierHexType[] HexesData = null;
			WebApi.Decoder.CommonMarchType marchData = null;

			// The request is wrapped in a function, so it is only sent when the Zip below is
			// built, after the loading overlay has started.
			Func<IObservable<long>> stFunc = null;
			//comment: 行軍を使う
			if( backableData_g.IsMarchMode ) {
				stFunc = () => WebApi.Caller.api_frontier_reset_march(
					new System.Collections.Generic.Dictionary<string, object>{
						{ "frontier_id", backableData_g.IdStr },
						{ "map_id", backableData_g.MapIdStr }
					}
				).Select(r => {
					froData = r.Result.Detail.Frontier;
					HexesData = r.Result.Detail.Hexes.ToArray();
					marchData = r.Result.Detail.March;
					return r.Result.Status;
				});
			} else if( isGiveUp ) {
				stFunc = () => WebApi.Caller.api_frontier_give_up(
					new System.Collections.Generic.Dictionary<string, object>{
						{ "frontier_id", backableData_g.IdStr },
						{ "cost_case", (isGold) ? "gold" : "gem" }
					}
				).Select(r => {
					UserStatus.Instance.updateUserParams(null, r.Result.Detail.Resource);
					froData = r.Result.Detail.Frontier; // [0] FrontierData
					HexesData = r.Result.Detail.Hexes.ToArray(); // [1] FrontierHexData
					return r.Result.Status;
				} );
			} else {
				stFunc = () => WebApi.Caller.api_frontier_achieve_map(
					new System.Collections.Generic.Dictionary<string, object>{
						{ "frontier_id", backableData_g.IdStr }
					}
				).Select(r => {
					froData = r.Result.Detail.Frontier; // [0] FrontierData
					HexesData = r.Result.Detail.Hexes.ToArray(); // [1] FrontierHexData
					return r.Result.Status;
				} );
			}

			var ldHdl = new SerialDisposable();
			ldHdl.Disposable = LoadingEffect.play( LoadingEffect.Type.Connecting );

			// Hiding the board, fading out and the request run together. The Zip emits the request
			// status only after all three have emitted.
			var strm = anim_.hide().Zip(
				Foreground.Instance.UniversalFader.playAsStream( true, true ),
				stFunc(),
				(_, __, ___) => ___
			).SelectMany( status => {
				if( status != 0 ) {
					Diagnostics.Error.stop( "invalid status:" + status );
					return Observable.Return(false);
				}
				// Only the frontier, hexes and march come from the response. Accumulation, festa
				// count and news id are kept, and march data stays null outside march mode.
				backableData_g.build( froData, HexesData, backableData_g.AccumData, marchData, backableData_g.FestaUnreadCnt, backableData_g.NewsId );
				ground_.build( backableData_g.HexDatas );
				{ Int2 startIdx = default(Int2);
					HexData data;
					HexData[,] hexDs = backableData_g.HexDatas;
					int maxW = hexDs.GetLength(0);
					int maxH = hexDs.GetLength(1);
					for( int i=0; i<maxW; i++ ) {
					for( int j=0; j<maxH; j++ ) {
						data = hexDs[i,j];
						if( data == null ) { continue; }
						if( data.termType == Frontier_HexTableAccessor.TermType.Start ) {
							startIdx = data.Pos;
						}
					}}
					fxHexFx_.reset( ground_.CellR + ground_.CellMargin, ground_.CellNum );
					camCtrl_.reset( ground_.getGndPos( startIdx ) );
				}
				// The new map id string is hashed with CRC32 to key the background and the top UI.
				var bgStrm = bgHdl_.build( CRC32.compute(froData.MapId) ).SelectMany( _ =>
					topUI_.reset(
						CRC32.compute( froData.MapId ),
						backableData_g.ExpireAt,
						backableData_g.ClearRwds,
						backableData_g.CompRwds,
						backableData_g.MarchData
					)
				);

				//comment:マップBGM再生
				bgStrm = loadBgmAndGC( bgStrm );

				return bgStrm.SelectMany( _ => {
					// The overlay slot switches to a Clear effect while the board fades in with
					// the opening.
					ldHdl.Disposable = LoadingEffect.play(LoadingEffect.Type.Clear);
					return Observable.Zip(
						Foreground.Instance.UniversalFader.playAsStream( false, true ),
						anim_.show(
							true, showBgOpening()
						),
						(captInfo, ___) => { return true; }// comment: 外のLoadingEffect が解除の役割を担う
					);
				});
			} ).Do(status => {
				// Only a successful switch starts the camera, releases the overlay and begins the
				// tutorial of the new map if it needs one.
				if( status ) {
					camCtrl_.begin(ground_.MeshSize);
					ldHdl.Dispose();
					if( tutoProcess_.isNeedTuto(backableData_g.MapId) ) {
						tutoProcess_.tutoSt(backableData_g.MapId)(Unit.Default).Subscribe();
					}
				}
			});

			return RxEx.fookStopStream( strm, () => ldHdl.Dispose() );
		}

		/// <summary>
		/// A finished march resets the map and then returns to the edit window in normal quit mode.
		/// Any other state gives up the march.
		/// </summary>
		private IObservable<bool> quitMarch() {
			if( backableData_g.MarchData.CurProgressState == March.Data.ProgressState.Finished ) {
				return gotoNextMap( isGiveUp: false ).Do(_ => {
					topUI_.setParamQuitMapBtn(new QuitMapBtn.ExitMarch.Body.Param{
						isResetMode = false,
					});
					marchSquad_.hide();
					editWin_.show();
				});
			} else {
				return giveupMarch();
			}
		}


		/// <summary>
		/// Closes the march without a result. The giveup flag is set before the refresh, so
		/// refreshDataAndView queues the giveup effect and clears the flag.
		/// </summary>
		private IObservable<bool> giveupMarch() {
			var ldHdl = LoadingEffect.play( LoadingEffect.Type.Connecting );
			return closeMarchWAPI().Do(_ => {
				ldHdl.Dispose();
				ldHdl = null;
				hexDtlWin_.hide();
			}).Do(_ => {
				backableData_g.MarchData.requestGiveupEffect = true;
				topUI_.setEnableQuitMapBtn(false);
			}).SelectMany(r => refreshDataAndView( (RefreshingData)r, false ) ).Select(_ => true);
		}

		/// <summary>
		/// Hides the parent footer during the background opening and shows it again when the
		/// opening emits. The stop callback also restores it.
		/// </summary>
		private IObservable<Unit> showBgOpening() {
			return RxEx.fookStopStream(
				Observable.ReturnUnit().Do(_ => Parent.FooterVis = false).SelectMany(_ => bgHdl_.showOpening( camCtrl_.Data ) ).Do(_ => Parent.FooterVis = true),
				() => Parent.FooterVis = true
			);
		}

		/// <summary>
		/// Plays a scenario through the parent page after clearing the selection and the detail
		/// window.
		/// </summary>
		private IObservable<WebApi.Decoder.Api.Singlequest.EndScenario.ResultType> playScenarioStream(
			string scriptName,
			bool isClear,
			uint tipsId
		) {

			// Whether the restriction was active is captured when the stream is created. It is
			// released before playback and entered again afterwards only in that case.
			bool with9x16Rst = (hdl9x16RestrictedArea_ != null);

			return Observable.ReturnUnit().Do(_ => {
				selData_ = null;
				hexDtlWin_.hide();
				hdl9x16RestrictedArea_?.Dispose();
				hdl9x16RestrictedArea_ = null;
			}).SelectMany(_ => Parent.ParentPage.playScenarioStream(
				scriptName, isClear, tipsId,
				() => Observable.Return( backableData_g.HasTrailer ),
				null, null
			)).Do(_ => {
				if( with9x16Rst ) {
					hdl9x16RestrictedArea_ = Core.SafeArea.AutoSafeAreaRectTransform.enter9x16RestrictedArea();
				}
			});
		}

		/// <summary>
		/// Starts the map's BGM fade together with unloading resources after zipStream emits. The
		/// result emits once both are done.
		/// </summary>
		private IObservable<Unit> loadBgmAndGC( IObservable<Unit> zipStream ) {
			string bgm = Singleton<Frontier_MapTableAccessor>.Instance.getBgm( backableData_g.MapId );
			return Observable.Zip(
				zipStream.SelectMany( _ => RegularGarbageCollector.unloadResources() ),
				SubPageBase.playBgmWithFadeStream( bgm )
			).Select(_ => Unit.Default);
		}
	}
}
