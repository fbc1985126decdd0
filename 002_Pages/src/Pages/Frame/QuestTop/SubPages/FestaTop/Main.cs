/*
 * Runs the festa top sub-page. Before the page opens, the static preloading step fetches festa
 * info from the server into a shared static BackableData, or reuses what that object already
 * holds. Setup then shows the period label, or a dialog if the festa has ended, builds the body
 * and starts the festa scenario player. Callbacks from the body route story playback through a
 * fade-out, a chain of scenario reads the server confirms, and a fade back in. Each update passes
 * the same shared data to the scenario player and the body.
 */
namespace Pages.Frame.QuestTop.SubPages.FestaTop {
	using UnityEngine;
	using Common;
	using Common.PageLayout;
	using UI;
	using WebApi.Decoder;
	using WebApi.Decoder.Api.Festa;
	using Scenario;
	using Pages.Frame.QuestTop.SubPages.FestaTop.Bodies;
	using System.Linq;
	using Common.AegisHeader;
	using UniRx;
	using System.Collections.Generic;
	using Core.SafeArea;
	using Config;
	using Sub.UI.SimpleWindow;
	using Timer;
	
	[AddComponentMenu("Pages/Frame/QuestTop/SubPages/FestaTop/Main")]
	public sealed class Main : SubPages.SubPageBaseT<Main, Main.StaticParameters, object, object> {
		/// <summary>
		/// IsLoaded is set true once the body has begun or a story has finished playing.
		/// </summary>
		[SerializeField] private Animator mainAnim_;
		[SerializeField] private RectTransform bodyRoot_;
		[SerializeField] private UITextEx periodLbl_;
		[SerializeField] private ScenarioPlayerFesta scenarioPlayer_;
		[SerializeField] private Footer footer_;
		/// <summary>
		/// Stays null until Bodies.Base.loadAndSetup completes, which is why update checks it
		/// before use.
		/// </summary>
		private Bodies.Base body_;
		/// <summary>
		/// Static so that preloading, which runs in StaticParameters without an instance, can fill
		/// the data that setup, update and forceReloadCheck later read. It survives leaving and
		/// reopening the page.
		/// </summary>
		private static BackableData backableData_g = new BackableData();
		/****************************************************************/
		/* BackableData                                                 */
		public class BackableData {
			public uint fesId;
			public CommonFestaType fesData;
			public CommonUserFestaType userFesData;
			public CommonFestaScenarioType[] fesScenarios;
			public int unreadSenaCnt;
			public bool isFirst;
			public Bodies.Base.IBodiesBD bodiesBD;
			/// <summary>
			/// Open means a festa id is present and JP server time is still before
			/// DistributionEndAt. With no festa data it reports closed.
			/// </summary>
			public bool IsOpen {
				get {
					if ( fesData == null) {
						return false;
					}

					var expiredJPTime = Timer.Statics.uts2JPTime(fesData.DistributionEndAt.Value);
					return string.IsNullOrEmpty( fesData.FestaId) == false &&
						Timer.ServerClock.CurrentJP < expiredJPTime;
				}
			}
			
			/// <summary>
			/// Uses EndAt rather than DistributionEndAt, so a festa can be neither open nor ended,
			/// which is the case setup labels as period over. Missing data or an empty id counts as
			/// ended.
			/// </summary>
			public bool IsEnd {
				get {
					if ( fesData == null) {
						return true;
					}
					var expiredJPTime = Timer.Statics.uts2JPTime(fesData.EndAt);
					return string.IsNullOrEmpty(fesData.FestaId) || expiredJPTime <= Timer.ServerClock.CurrentJP;
				}
			}
		}
		/****************************************************************/
		/* PreLoadingPrm                                                */
		// (static情報保持として受け渡しが必要)
		public class PreLoadingPrm {
			public uint fesId;
		}
		/****************************************************************/
		/* override Parameters                                          */
		public override bool IsVisibleSubmitBtn {
			get { return false; }
		}
		
		public override bool VisStoryBG {
			get { return false; }
		}
		
		/****************************************************************/
		/* StaticParameters                                             */
		public class StaticParameters : StaticParametersBase {
			private string bgmName_;
			public override string PrefabName { get { return "QuestSubPageFestaTop"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return bgmName_; } }
			public override string Title { get { return null; } }
			public override IObservable<object> preLoadingProcess(object prm) {
				// The parameter is cast directly, so callers must pass a PreLoadingPrm.
				var castPrm = (PreLoadingPrm)prm;
				var fesTbl = Singleton<FestaTableAccessor>.Instance;
				
				// A nonzero id starts a fresh BackableData with null fesData, which forces the
				// fetch below. An id of 0 keeps whatever the previous visit stored.
				if ( 0 < castPrm.fesId) {
					var bck = new BackableData();
					bck.fesId = castPrm.fesId;
					backableData_g = bck;
				}
				
				// Cached data is reused unless forceReload_ is set, and only the BGM name is
				// refreshed from the table.
				if ( backableData_g.fesData != null && !forceReload_) {
					bgmName_ = fesTbl.getBgm(backableData_g.fesId);
					return base.preLoadingProcess(null);
				}
				// Cleared before the request, so one marked reload causes only one fetch.
				forceReload_ = false;
				var param = new Dictionary<string,object>();
				// The request sends the table key for the numeric id, not the id itself.
				param.Add("festa_id", 	fesTbl.getKeyFromHash(backableData_g.fesId));
				return WebApi.Caller.api_festa_get_info(
					param,
					null,//onInternalError_
					false//overrideOnHttpError
				).Select<GetInfo, object>((GetInfo ret) => {
					// On a first visit the BGM is held back until the prologue started in setup
					// finishes.
					if (!ret.Result.IsFirst) {
						playBgmWithFade(fesTbl.getBgm(backableData_g.fesId), null);
					}
					backableData_g.fesData = ret.Result.Festa;
					backableData_g.userFesData = ret.Result.UserFesta;
					backableData_g.fesScenarios = (ret.Result.FestaScenarios == null)
													? null
													: ret.Result.FestaScenarios.ToArray();
					backableData_g.isFirst = ret.Result.IsFirst;
					backableData_g.unreadSenaCnt = (int)ret.Result.UnreadCount;
					
					return ret;
				} );
			}
		}
		/****************************************************************/
		/*                                                              */
		
		/* force reload scenario */
		public static void forceReloadCheck() {
			if ( backableData_g == null) {
				return;
			}
			if ( !backableData_g.IsOpen || backableData_g.IsEnd) {	// まもなく OR 終了後
				return;
			}
			if ( backableData_g.bodiesBD.isNeedReload()) {
				markForceReload();
			}
		}

		///////////////////////////////////////////////////////////////////////

		// フッター可不可 → Main画面経由
		public bool FooterVis {
			get {return Parent.FooterVis;}
			// Writes the value to both the parent and the footer.
			set {Parent.FooterVis = footer_.visible = value;}
		}

		public void setup(
			GetInfo fesApiRet,
			System.Action<uint> onBattle,
			System.Action<uint> onScena
		) {
			var fesTbl = Singleton<FestaTableAccessor>.Instance;
			// Moves this page first among its siblings, so later siblings draw over it.
			transform.SetAsFirstSibling();

			var campaignEndTime = Timer.Statics.uts2JPTime(backableData_g.fesData.DistributionEndAt.Value);
			if (backableData_g.IsOpen) {
				// The arguments go in the order minute, hour, day, month, year, filling indices 0
				// to 4 of the message template.
				periodLbl_.text = string.Format(Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_PERIOD"),
					campaignEndTime.Minute,
					campaignEndTime.Hour,
					campaignEndTime.Day,
					campaignEndTime.Month,
					campaignEndTime.Year);
			}
			else if (backableData_g.IsEnd) {
				// An ended festa shows only an OK dialog that returns to home. Setup stops here,
				// so no body or scenario player is built.
				SimpleDialog.createOk(FramePageController.WindowRoot, null,
					Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_ENDED_DLG"),
					_ => {
						FramePageController.transHomePage(false);
						return true;
					});
				return;
			}
			else {
				periodLbl_.text = Configs.getMessageStr("P_QUESTTOP_MSG_FESTOP_PERIOD_OVER");
			}
			
			// A clear loading effect covers only the first visit, where the prologue follows. It
			// is disposed once the body is built.
			var ldh = !backableData_g.isFirst
						? null
						: LoadingEffect.play(LoadingEffect.Type.Clear);
			
			
			Bodies.Base.loadAndSetup(this, texManager_,
				bodyRoot_, fesApiRet,
				backableData_g,
				onBattle, onScena,
				(ScenarioPlayerFesta.EventId eventId) => {
					scenarioPlayer_.requestEvent(eventId);
				},
				/* ストーリ再生 */ (uint scenaId) => {
					// Fades out and stops the festa player without stopping BGM. It then plays the
					// requested scenario and any unread ones the server chains after it, restarts
					// the player and fades back in.
					return Foreground.Instance.UniversalFader.playAsStream(/* fade-out */true)
							.Do(_=>scenarioPlayer_.stop(/*stopPlayBgm*/false))
							.SelectMany(_=>nonstopPlayScenaCore(scenaId))
							.Do(_=>{
								scenarioPlayer_.play();
								mainAnim_.SetBool("IsLoaded", true);
							})
							.SelectMany(_=>Foreground.Instance.UniversalFader.playAsStream(/* fade-out */false));
				},
				(string facilityId)=>{
					scenarioPlayer_.updateLastFacilityLevelupId(facilityId);
				},
				(string productId)=>{
					scenarioPlayer_.updateLastProductLevelupId(productId);
				}
				// Body構築終了時の操作
			).Subscribe(a => {
				// Runs once the body is built. The scenario player gets its script and the current
				// data before the body is linked to it.
				body_ = a;
				scenarioPlayer_.setup(fesTbl.getScriptName(backableData_g.fesId));
				scenarioPlayer_.updateParams(
					backableData_g.fesId,
					backableData_g.fesData,
					backableData_g.userFesData,
					backableData_g.fesScenarios
				);
				body_.updateScenarioPlayer(scenarioPlayer_);
				
				// isFirst is cleared at once, so the prologue plays only once per fetched set of
				// festa data.
				if (backableData_g.isFirst) {
					backableData_g.isFirst = false;
					// The current forced 9x16 setting is saved so it can be restored after the
					// prologue.
					var return9x16 = AutoSafeAreaRectTransform.ForceSet9x16Raw;
					
					var scenaName = Singleton<Festa_ScenarioTableAccessor>.Instance.getScenarioScript(fesTbl.getPrologueScriptName(backableData_g.fesId));
					// When the prologue ends, this restores the BGM, the header, frame visibility,
					// the fade and the 9x16 setting, then begins the body.
					ServiceLocator<ScenarioPlayer>.Instance.request(scenaName, /*onScenaEnd*/()=>{
						scenarioPlayer_.play();
						Sound.Player.playBGM(fesTbl.getBgm(backableData_g.fesId));
						Common.AegisHeader.Root.Instance.IsVisible = true;
						FramePageController.visibleAll();
						Foreground.Instance.UniversalFader.play(0f, 0.25f, null, true);
						AutoSafeAreaRectTransform.setForceSet9x16(return9x16);
						body_.begin();
						mainAnim_.SetBool("IsLoaded", true);
					}, /*fadeToBlackAtScenaEnd_*/true, /*skippable_*/false, /*skipEnd_*/false, /*texManager*/Game.TexManager, /*refPos_*/string.Empty, null, null, null, null, false, 0, Singleton<global::Config.OptionParameters>.Instance.IsForce9x16Mode.Value == /*常時ON*/2);
				}
				else {
					scenarioPlayer_.play();
					body_.begin();
					mainAnim_.SetBool("IsLoaded", true);
				}
				if (ldh != null) {
					ldh.Dispose();
				}
			}).AddTo(gameObject);
		}
		///////////////////////////////////////////////////////////////////////

		public override void hide( bool isImmediate, bool fadeDirSign) {
			// The scenario player object is deactivated before the base hide runs.
			scenarioPlayer_.gameObject.SetActive(false);
			
			base.hide( isImmediate, fadeDirSign);
		}
		
		protected override bool onTappedBackBtnCore() {
			// 閉じられない
			return true;
		}
		
		//////////////////////////////////////////////////////////////////////
		
		protected override bool update( float dt) {
			// When the base update returns false, the body and the player are not updated this
			// frame.
			if ( !base.update(dt)) {
				return false;
			}
			if ( body_ != null) {
				body_.update(dt);
			}
			// The player receives the shared data every frame, so changes to backableData_g reach
			// it without another setup.
			scenarioPlayer_.updateParams( backableData_g.fesId,
								backableData_g.fesData,
								backableData_g.userFesData,
								backableData_g.fesScenarios
			);
			if ( body_ != null) {
				body_.updateScenarioPlayer( scenarioPlayer_);
			}
			return true;
		}
		private IObservable<Unit> nonstopPlayScenaCore(uint scenaId) {
			// Recurses while the server reports a NewUnreadScenarioId, converted with StrId.cnv,
			// so unread scenarios play back to back. An empty id ends the chain with a single
			// Unit.
			return playScenaCore(scenaId)
					.SelectMany(r=> {
						return string.IsNullOrEmpty(r.Result.NewUnreadScenarioId)
								? Observable.ReturnUnit()
								: nonstopPlayScenaCore(StrId.cnv(r.Result.NewUnreadScenarioId));
					});
		}
		private IObservable<ReadScenario> playScenaCore(uint scenaId) {
			var scenaTbl = Singleton<Festa_ScenarioTableAccessor>.Instance;
			// Captured by the Do step, so the final Select can return the API response after
			// playback.
			ReadScenario ret = null;
			var param = new Dictionary<string,object>();
			param.Add("festa_id",	backableData_g.fesData.FestaId);
			param.Add("scenario_id",scenaTbl.getKeyFromHash(scenaId));
			return WebApi.Caller.api_festa_read_scenario(
				param,
				null,//onInternalError_
				false//overrideOnHttpError
			).Do(r=> {
				ret = r;
				// The unread count is updated from the read response before the scenario plays.
				backableData_g.unreadSenaCnt = (int)r.Result.UnreadCount;
			}).SelectMany(_=>Game.gcCollectAsObservable()
			).SelectMany(_=>RxEx.makeFromCB(cb => {
				ServiceLocator<ScenarioPlayer>.Instance.request(scenaTbl.getScenarioScript(scenaId), cb, true, true, false, Game.TexManager, string.Empty, null, null, null, null, true, scenaTbl.getTips(scenaId), Singleton<global::Config.OptionParameters>.Instance.IsForce9x16Mode.Value == /*常時ON*/2);	
			}, null)
			).SelectMany(_=>Game.gcCollectAsObservable()
			).Select(_=>ret);
		}
	}
}
