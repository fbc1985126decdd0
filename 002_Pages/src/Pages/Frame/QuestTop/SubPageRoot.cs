/*
 * Runs the quest-top frame: setup picks the first sub-page from FirstPageType, can rebuild a back
 * history for it, and fills a table of actions that reopen each sub-page type. Each show method
 * can force a reload when its page is the first one, passes ids to the page, and calls showPage
 * with a setup lambda. That lambda's callbacks call other show methods or backOneSubPage, so all
 * navigation between quest sub-pages passes through this class. The showPageCore override gives
 * each loaded page's COPVInfo to the resource view before that page's own setup. After the first
 * page is shown, setup can play reward popups from the last battle result, and Update drives the
 * story background animator and the resource view every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using System;
using Common.PageLayout;
using Pages.Frame.QuestTop.SubPages.StoryBriefing;
using Pages.Frame.QuestTop.SubPages.StoryChapList;
using Pages.Frame.QuestTop.SubPages.StorySecList;
using Pages.Frame.QuestTop.SubPages.StoryTop;
using Pages.Frame.QuestTop.SubPages.FrontierMap;
using Common;
using Pages.Frame.QuestTop.SubPages.UpdateSecList;
using Pages.Frame.BattleRoom;
using Pages.Frame.QuestTop.SubPages.EventChapList;
using Pages.Frame.QuestTop.SubPages.EventSecList;
using UniRx;
using Common.UniversalFader;
using Common.TutorialMask;
using WebApi.Decoder;
using Pages.Frame.QuestTop.SubPages.UpdateTop;
using Pages.Frame.QuestTop.SubPages.FestaTop;
using Pages.Frame.QuestTop.SubPages.FestaScenaList;
using Pages.Frame.QuestTop.SubPages.FestaChapList;
using static WebApi.Decoder.Api.Frontier.Top;

namespace Pages.Frame.QuestTop {
	/// <summary>
	/// Quest-top sub-page root. Every show method below passes this instance to showPage, so
	/// sub-pages report back through the callbacks that this class registers.
	/// </summary>
	[AddComponentMenu("Pages/Frame/QuestTop/SubPageRoot")]
	public sealed class SubPageRoot : SubPageRootBaseT<SubPageRoot>{
		// = Unity Editor Attach =
		#pragma warning disable 0649
		/// <summary> 話数履歴のビューハンドラ </summary>
		[SerializeField] private PageChainView pageChainView_;
		/// <summary> リソースエビューハンドラ </summary>
		[SerializeField] private COPView.Root copView_;
		/// <summary> ストーリー背景のアニメーション </summary>
		[SerializeField] private Animator storyBgAnim_;
		#pragma warning restore 0649

		/// <summary>
		/// Built in setup and handed to the base class through BackFirstPageProcess. It stays null
		/// until setup has run.
		/// </summary>
		private Action backFirstPageProc_;
		/// <summary>
		/// Keyed by a sub-page's Main type. Each action reopens that page as a non-first page with
		/// zero or null ids, so a page reopened from history does not get the ids it was first
		/// opened with.
		/// </summary>
		private Dictionary<Type, Action> backSubPageProc_;
		private SubPageHistory2PCV history2PCV_;
		
		// 最初だけ初期化する
		public void setup(PageBase parentPage,
			FirstPageType firstSubPageType, FirstPageBackType firstPageBackType,
			bool recycleHistory,
			TexClusterForImage.ManagerRoot texManager,
			bool isViewReward,
			bool fromBtl,
			uint partId = 0, uint chapId = 0)
		{
			
			// Runs before any show call below, so the base root already has the parent page and
			// the texture manager when the first sub-page loads.
			this.setupCore(parentPage, texManager, null);
			
			// = 子ページ復元処理を登録 =
			// 初回ページ(バック先)処理
			this.backFirstPageProc_ = () => {
				// FirstPageBackType has only Home. The else branch is reached only by a value
				// outside the enum, and it still goes home after the warning.
				if(firstPageBackType == FirstPageBackType.Home){
					// ホームに戻る
					FramePageController.transHomePage(false);
				}else{
					Diagnostics.Error.warn("とおらん");
					// とりあえずホームに戻るかね
					FramePageController.transHomePage(false);
				}
			};
			// サブページ処理
			this.backSubPageProc_ = new Dictionary<Type,Action>(){
				// 物語トップ
				{typeof(Pages.Frame.QuestTop.SubPages.StoryTop.Main), 		() => this.showStoryTop(false)},
				// 物語話数一覧
				{typeof(Pages.Frame.QuestTop.SubPages.StoryChapList.Main), 	() => this.showStoryChapList(0, false)},
				// 物語章一覧
				{typeof(Pages.Frame.QuestTop.SubPages.StorySecList.Main), 	() => this.showStorySecList(0, 0, false)},
				// 特別話数一覧
				{typeof(Pages.Frame.QuestTop.SubPages.EventChapList.Main), 	() => this.showEventChapList(0, false)},
				// 特別章一覧
				{typeof(Pages.Frame.QuestTop.SubPages.EventSecList.Main), 	() => this.showEventSecList(0, 0, false)},
				// マルチトップ
				{typeof(Pages.Frame.QuestTop.SubPages.UpdateTop.Main), () => this.showUpdateTop(false)},
				//マルチ章一覧
				{typeof(Pages.Frame.QuestTop.SubPages.UpdateSecList.Main), () => this.showUpdateSecList(null, 0, 0, false)},
				//祭TOP
				{typeof(Pages.Frame.QuestTop.SubPages.FestaTop.Main_old), () => this.showFestaTop_old(0, false)},
				//祭TOP
				{typeof(Pages.Frame.QuestTop.SubPages.FestaTop.Main), () => this.showFestaTop(0, false)},
				//祭話数一覧
				{typeof(Pages.Frame.QuestTop.SubPages.FestaChapList.Main), () => this.showFestaChapList(0, false)},
				//開拓一覧(フロンティアQuestTop)
				{typeof(Pages.Frame.QuestTop.SubPages.FrontierMap.Main), () => this.showFrontierMap(null, 0, 0, false)},
			};

			// == 最初のページを決定 ==
			Action<Type[]> recycleProc = (Type[] hist) => {
				// When recycleHistory is false, the history arrays are ignored and the first page
				// has nothing to go back to. Each array lists the pages from the top-level page
				// down to the page shown now.
				if(recycleHistory == true){
					this.recycleAndRemakeHistory(hist);
				}
			};
			// The cases that never rebuild history are UpdateTop (unless the festa branch runs),
			// UpdateSecList, UpdateBriefing, FestaTop and default.
			switch (firstSubPageType){
				// 物語トップ
				case FirstPageType.StoryTop:
					// 表示を指定
					this.showStoryTop(true);
					// 復帰履歴をセット
					recycleProc.Invoke(new Type[] {
						typeof(Pages.Frame.QuestTop.SubPages.StoryTop.Main)
					});
					break;
				// 単話章一覧
				case FirstPageType.StorySecList:
					// partId and chapId are the optional setup arguments, so both are 0 unless the
					// caller passed values.
					this.showStorySecList(partId, chapId, true);
					// 復帰履歴をセット
					recycleProc.Invoke(new Type[] {
						typeof(Pages.Frame.QuestTop.SubPages.StoryTop.Main),
						typeof(Pages.Frame.QuestTop.SubPages.StoryChapList.Main),
						typeof(Pages.Frame.QuestTop.SubPages.StorySecList.Main)
					});
					break;
				// イベント話数一覧
				case FirstPageType.EventChapList:
					this.showEventChapList(partId, true);
					// 復帰履歴をセット
					recycleProc.Invoke(new Type[] {
						typeof(Pages.Frame.QuestTop.SubPages.StoryTop.Main),
						typeof(Pages.Frame.QuestTop.SubPages.EventChapList.Main)
					});
					break;
				// 特別章一覧
				case FirstPageType.EventSecList:
					this.showEventSecList(partId, chapId, true);
					// 復帰履歴をセット
					Pages.Frame.QuestTop.SubPages.EventChapList.Main.preSetup(partId);
					recycleProc.Invoke(new Type[] {
						typeof(Pages.Frame.QuestTop.SubPages.StoryTop.Main),
						typeof(Pages.Frame.QuestTop.SubPages.EventChapList.Main),
						typeof(Pages.Frame.QuestTop.SubPages.EventSecList.Main)
					});
					break;
				// 指定あり:ものがたり関連
				case FirstPageType.StoryBriefing:
					// Logs a warning, switches the root to its back fade, and then opens the
					// briefing with a null open parameter.
					Diagnostics.Error.warn("ない");
					this.forceSetBackFade();
					this.showStoryBriefing(null);
					recycleProc.Invoke(new Type[] {
						typeof(Pages.Frame.QuestTop.SubPages.StoryTop.Main),
						typeof(Pages.Frame.QuestTop.SubPages.StoryChapList.Main),
						typeof(Pages.Frame.QuestTop.SubPages.StorySecList.Main),
						typeof(Pages.Frame.QuestTop.SubPages.StoryBriefing.Main)
					});
					break;
				// マルチトップ
				case FirstPageType.UpdateTop:
					{
						// The festa chapter list with id 0 and a two-step history is shown only
						// when the player returns from battle and isLastOpened reports the old
						// festa top. Every other entry shows UpdateTop as the first page with no
						// history.
						if(fromBtl == true && isLastOpened<Pages.Frame.QuestTop.SubPages.FestaTop.Main_old>()){
							this.showFestaChapList(0, true);
							recycleProc.Invoke(new Type[] {
								typeof(Pages.Frame.QuestTop.SubPages.FestaTop.Main_old),
								typeof(Pages.Frame.QuestTop.SubPages.FestaChapList.Main),
							});
						}else{						
							this.showUpdateTop(true);
						}
					}
					break;
				//マルチ章一覧
				case FirstPageType.UpdateSecList:
					// UpdateSecList and UpdateBriefing are not handled as pages of their own: each
					// logs a warning and opens StoryTop as the first page.
					Diagnostics.Error.warn("謎のコード");
					this.showStoryTop(true);
					break;
				// マルチ簡易説明
				case FirstPageType.UpdateBriefing:
					Diagnostics.Error.warn("謎のコード");
					this.showStoryTop(true);
					break;
				//フロンティア
				case FirstPageType.FrontierMap:
					// This is the only case that forwards fromBtl. When fromBtl is true,
					// showFrontierMap skips its forced reload. The history runs StoryTop, then
					// EventChapList, then FrontierMap.
					this.showFrontierMap(null, 0, 0, true, fromBtl);
					recycleProc.Invoke(new Type[] {
						typeof(Pages.Frame.QuestTop.SubPages.StoryTop.Main),
						typeof(Pages.Frame.QuestTop.SubPages.EventChapList.Main),
						typeof(Pages.Frame.QuestTop.SubPages.FrontierMap.Main),
					});
					break;
				//祭TOP
				case FirstPageType.FestaTop:
					// partId is passed as the festa id, and no history is rebuilt.
					this.showFestaTop(partId, true);
					break;
				// 床
				default:
					Diagnostics.Error.warn("とおっちゃだめでしょ");
					this.showStoryTop(true);
					break;
			}

			// Called after the first page and its history are in place, whichever case ran.
			this.markForceReload(false);

			// == 報酬獲得ポップアップ表示 ==
			UserData.TutorialData tutorialData = UserStatus.Instance.tutorialData;
			// The reward chain is built first and started only by the Subscribe call at its end.
			if (isViewReward){
				// チュートリアルマスクハンドラを取得
				Common.TutorialMask.Root tutMask = Common.TutorialMask.Root.Instance;

				// 報酬表示時は戦闘結果データから処理
				BattleResult battleResult = UserStatus.Instance.btlResult;
				// The clear rewards and the stage mission rewards both come from the stored battle
				// result, so this block assumes btlResult holds the battle that just ended.
				IObservable<Unit> showReward = ParentPage.showRewards(
					battleResult.endBattle.clearRewardList,
					true, null, true, battleResult.endBattle.stgMisReward, null, null
				);
				
				// フラグによる表示終了後の追加処理			
				if(tutorialData.CurMainProg.compare("main_armamentEnhance") == 0){
					// Only while the main tutorial step equals "main_armamentEnhance": after the
					// reward popup ends, the tutorial mask waits 0.1 and then goes to the home
					// page.
					showReward = showReward.SelectMany( // 報酬表示終了時処理
						tutMask.blockWaitSt( // 待機
							0.1,
							() => { // 待機後行う処理
								FramePageController.transHomePage(false);
							}
						)
					);
				}
				
				// 報酬獲得ポップアップ表示開始
				showReward.Subscribe();
			}
		}
		
		/// <summary>
		/// Wraps the caller's setup so the resource view is set up before the page's own setup. The
		/// cast means every page shown through this root must implement ISubPageBase, or the cast
		/// throws InvalidCastException.
		/// </summary>
		public override void showPageCore<PageType, PreSetupPrm, PreLoadPrm>(PreSetupPrm preSetupPrm, Action<PageType, PreLoadPrm> pageSetupProc, Action onLoaded, bool withFade){
			base.showPageCore<PageType, PreSetupPrm, PreLoadPrm>(preSetupPrm, (page, prm) => {
				this.copView_.setup(((SubPages.ISubPageBase)page).COPVInfo);
				pageSetupProc(page, prm);
			}, onLoaded, withFade);
		}
		
		/// <summary>
		/// Hard cast, so the parent page must be a BootupPage or this getter throws.
		/// </summary>
		public BootupPage ParentPage{
			get{ return (BootupPage) base.ParentPage; }
		}
		
		// 抑止チェック(true:可能)
		public bool checkSuppression(Suppression.Mode mode, string defMsgId){
			// メンテナンス抑止情報取得
			Suppression suppression = Suppression.Instance;
			MessageTableAccessor messageTableAccessor = Singleton<MessageTableAccessor>.Instance;
			
			// A disabled mode shows a popup toast and returns false, and callers return early
			// without opening their page. The text comes from the suppression parameter's Message,
			// or from the message table under defMsgId when the parameter or its message is null.
			if (suppression.isEnable(mode) == false){
				// 指定モードが抑止中なら
				Common.Toast.Root.show(Common.Toast.Mode.PopupOnly, suppression.getParam(mode)?.Message ?? messageTableAccessor.getMessage(defMsgId), false);
				return false;
			}
			// 表示可能
			return true;
		}

		/// <summary>
		/// Hands the base class the back action that setup built.
		/// </summary>
		protected override Action BackFirstPageProcess{
			get{ return this.backFirstPageProc_; }
		}

		/// <summary>
		/// Hands the base class the per-type back table that setup built.
		/// </summary>
		protected override Dictionary<Type, Action> BackSubPageProcesses{
			get{ return this.backSubPageProc_; }
		}
		
		
		/// <summary>
		/// Home is the only value, so backFirstPageProc_ always ends on the home page.
		/// </summary>
		public enum FirstPageBackType{
			Home,
		}

		/// <summary>
		/// setup switches on these values. StoryBriefing, UpdateSecList and UpdateBriefing only log
		/// a warning and open a fallback page.
		/// </summary>
		public enum FirstPageType{
			// 物語トップ
			StoryTop,
			// 単話章一覧
			StorySecList,
			// イベント話数一覧
			EventChapList,
			// 特別章一覧
			EventSecList,
			// マルチトップ
			UpdateTop,
			// 指定あり:ものがたり関連
			StoryBriefing,
			// マルチ章一覧
			UpdateSecList,
			// マルチ簡易説明
			UpdateBriefing,
			// フロンティア
			FrontierMap,
			//祭TOP
			FestaTop,
		}
		
		// = class function =

		// = Update Stack Operation =
		/// <summary>
		/// 現在のサブページを非表示にする
		/// </summary>
		override protected void hideCurrentSubPage(bool isImmediate){
			// Only forwards to the base class.
			base.hideCurrentSubPage(isImmediate);
	    }
		
		// ----
		
		/// <summary>
		/// 歴史を表示
		/// </summary>
		private void showStoryTop(bool isFirstPage = false){
			// ギブスの取り外し
			if(isFirstPage == true){
				// Forces a reload only when StoryTop is the first page. A page reopened as a later
				// page keeps whatever it loaded before.
				Pages.Frame.QuestTop.SubPages.StoryTop.Main.markForceReload();
			}
			
			// This pattern repeats in most show methods. The onLoaded argument opens the universal
			// fade only for a first page, and the last argument asks for a fade only when the page
			// is not the first one.
			Pages.Frame.QuestTop.SubPages.StoryTop.Main.showPage(this, null, (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					/* 開放されている部のIDの設定要求 */
					(id) => {
						// The first callback switches the resource view to Part state for the id
						// it receives, outside the COPVInfo path in showPageCore.
						this.copView_.setup(new COPView.Root.Info(id, COPView.Root.Info.State.Part));
					},
					/* 話数一覧開始要求 */
					(id) => {					
						// The callbacks open the story chapter list, the event chapter list, or
						// the frontier map as FrontierQuest with part 0.
						this.showStoryChapList(id);
					},
					/* 特別話数一覧開始要求 */
					(id) => {
						this.showEventChapList(id);
					},
					/* フロンティア開始要求*/
					(id) => {
						this.showFrontierMap(QuestType.FrontierQuest, id, 0);
					}
					
				);
			}, isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			,isFirstPage == false);
		}
		
		/// <summary>
		/// 指定されたPartの内容を表示する
		/// </summary>
		/// <param name="partId">Part I.</param>
		private void showStoryChapList(uint partId, bool isFirstPage = false){
			// Returns without showing anything while quest mode is suppressed.
			if (this.checkSuppression(Suppression.Mode.Quest, "SYSTEM_MSG_SPR_QUE_SGL") == false){return;}

			// ギブスの取り外し
			if(isFirstPage == true){
				// Forces a reload only when this chapter list is the first page.
				Pages.Frame.QuestTop.SubPages.StoryChapList.Main.markForceReload();
			}
			
			// 呼出時更新指定ページIDをセット
			Pages.Frame.QuestTop.SubPages.StoryChapList.Main.preSetup(partId);
			// preSetup has just registered partId. onLoaded is null and withFade is always true,
			// so this page never opens the universal fade, even as a first page.
			Pages.Frame.QuestTop.SubPages.StoryChapList.Main.showPage(this, null, (sub, prm) => {
				// 話数一覧の生成は上が作る
				sub.setup(
					/* 章の内容一覧開始要求 */
					(newPartId, newChapId) => {
						this.showStorySecList(newPartId, newChapId);
					},
					/* フロンティア開始要求*/
					(newPartId, newChapId) => {
						// The chapter id is passed in showFrontierMap's id slot and the part id in
						// its partId slot.
						this.showFrontierMap(QuestType.FrontierStory, newChapId, newPartId);
					}
				);
			}, null, true);
		}
		
		/// <summary>
		/// 指定された章の内容を表示する
		/// </summary>
		/// <param name="partId">Part I.</param>
		/// <param name="chapterId">Chapter I.</param>
		private void showStorySecList(uint partId, uint chapterId, bool isFirstPage = false){
			// Uses the same quest-mode suppression check and message id as the chapter list.
			if (this.checkSuppression(Suppression.Mode.Quest, "SYSTEM_MSG_SPR_QUE_SGL") == false){return;}

			// ギブスの取り外し
			if(isFirstPage == true){
				Pages.Frame.QuestTop.SubPages.StorySecList.Main.markForceReload();
			}
			
			// 呼出時更新指定ページIDをセット
			Pages.Frame.QuestTop.SubPages.StorySecList.Main.preSetup(partId, chapterId);
			// In the second callback, a newly opened chapter in the same part flags StoryChapList
			// and goes back one page. A new part flags StoryTop and goes back two pages. For
			// example, with partId 3, a callback of (3,5) calls setNewChapOpen(5) and goes back 1
			// to the chapter list, while (4,1) calls setNewPartOpen(4) and goes back 2 to
			// StoryTop.
			Pages.Frame.QuestTop.SubPages.StorySecList.Main.showPage(this, null, (sub, prm) => {
				// 章の内容一覧の生成は上が作る
				sub.setup(
					/* 話数リストで選択した話数の説明の開始要求 */
					(secData, newDif) => {
						// 説明情報を作成
						OpenParam openPrm = OpenParamQuest.create(QuestType.SingleQuest, secData, newDif);
						
						// 表示指定
						this.showStoryBriefing(openPrm);
					},
					/* 指定されたPartに開放されたPartのID受け取って周る */
					(newPartId, newChapId) => {
						// 書き込み強制終わり
						this.markForceReload(false);

						// トップの時は1つしか動かないので戻る場所が変わる
						if(newPartId == partId){
							// ちょっと色々しないといけないことがある棚にしまう準備
							Pages.Frame.QuestTop.SubPages.StoryChapList.Main.setNewChapOpen(newChapId);
							
							// 表示を戻して、新規パートオープン情報のつまつ聞く
							this.backOneSubPage(1);
						}else{
							// ちょっとだけ色々しないといけないことがある棚にしまう準備
							Pages.Frame.QuestTop.SubPages.StoryTop.Main.setNewPartOpen(newPartId);
							
							// 表示を戻して、新規パートオープン情報のつまつ聞く
							this.backOneSubPage(2);
						}
					}
				);
			}, isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null,
			isFirstPage == false);
		}
		
		/// <summary>
		/// 指定された話数の内容を表示する
		/// </summary>
		/// <param name="partId">Part I.</param>
		private void showFrontierMap(QuestType questType, uint id, uint partId, bool isFirstPage = false, bool fromBtl = false){
			// Frontier uses its own suppression mode and message id.
			if (this.checkSuppression(Suppression.Mode.Frontier, "SYSTEM_MSG_SPR_FRO") == false){return;}

			// ギブスの取り外し
			if(isFirstPage == true && fromBtl == false){
				// A return from battle skips the forced reload, so the page keeps what it loaded
				// before.
				Pages.Frame.QuestTop.SubPages.FrontierMap.Main.markForceReload();
			}
			
			// The ids travel as a preload parameter. The prm received in setup is converted with
			// as, so a result of any other type reaches sub.setup as null.
			Pages.Frame.QuestTop.SubPages.FrontierMap.Main.showPage(this, new Pages.Frame.QuestTop.SubPages.FrontierMap.Main.PreLoadingPrm{
					questType = questType,
					id = id,
					partId = partId,
				}, (sub, prm) => {
					// This page opens the universal fade inside its setup lambda instead of
					// through onLoaded, which is null here.
					if(isFirstPage == true){
						this.openUnivFade();
					}
					
					// 章の内容一覧の生成は上が作る
					sub.setup(
						/* 受け取った */
						prm as WebApi.Decoder.Api.Frontier.Top.ResultType,
						/* 話数変わりました */
						(openPrm) => {
							this.showStoryBriefing(openPrm);
						},
						fromBtl,
						() => {
							// 書き込み強制終わり
							this.markForceReload(false);
							
							// 表示を戻して、新規パートオープン情報のつまつ聞く
							this.backOneSubPage(1);
							
						},
						(oldPartId, newPartId, newChapId, questTypeIdx) => {
							// questTypeIdx 150 is checked first: it flags the event chapter list
							// and goes back one page. Otherwise the same part flags StoryChapList
							// and goes back 1, and a new part flags StoryTop and goes back 2.
							Debug.Log("backOneSubPage");
							// 書き込み強制終わり
							this.markForceReload(false);
							
							// トップの時は1つしか動かないので戻る場所が変わる
							if(questTypeIdx == 150){
								// ちょっと色々しないといけないことがある棚にしまう準備
								Pages.Frame.QuestTop.SubPages.EventChapList.Main.setNewChapOpen(newChapId);
								
								// 表示を戻して、新規パートオープン情報のつまつ聞く
								this.backOneSubPage(1);
							}else
							if(newPartId == oldPartId){
								// ちょっと色々しないといけないことがある棚にしまう準備
								Pages.Frame.QuestTop.SubPages.StoryChapList.Main.setNewChapOpen(newChapId);
								
								// 表示を戻して、新規パートオープン情報のつまつ聞く
								this.backOneSubPage(1);
							}else{
								// ちょっとだけ色々しないといけないことがある棚にしまう準備
								Pages.Frame.QuestTop.SubPages.StoryTop.Main.setNewPartOpen(newPartId);
								
								// 表示を戻して、新規パートオープン情報のつまつ聞く
								this.backOneSubPage(2);
							}
						}
					);
				}
				, null // 読み込み中はフェードしてるのでおやすみ
				, true
			);
		}
		
		/// <summary>
		/// 歴史を表示
		/// </summary>
		private void showEventChapList(uint partId, bool isFirstPage = false){
			// Event pages check event-mode suppression.
			if (this.checkSuppression(Suppression.Mode.Event, "SYSTEM_MSG_SPR_QUE_EVENT") == false){return;}

			// ギブスの取り外し
			if(isFirstPage == true){
				// Forces a reload only when the event chapter list is the first page.
				Pages.Frame.QuestTop.SubPages.EventChapList.Main.markForceReload();
			}
			
			// Stores partId before showing the page, in the same way as the story chapter list.
			Pages.Frame.QuestTop.SubPages.EventChapList.Main.preSetup(partId);
			// The third callback ends the forced reload and goes back one page.
			Pages.Frame.QuestTop.SubPages.EventChapList.Main.showPage(this, null, (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					/* 話数リストで選択した話数の説明の開始要求 */
					(newPartId, newChapId) => {					
						this.showEventSecList(newPartId, newChapId);
					},
					// 開拓処理
					(id, questType) => {
						// The page itself supplies the quest type, and the part is always 0.
						this.showFrontierMap(questType, id, 0);
					},
					() => {
						// 書き込み強制終わり
						this.markForceReload(false);
						// 表示を戻して、新規パートオープン情報のつまつ聞く
						this.backOneSubPage(1);
					}
				);
			},isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			,isFirstPage == false);
		}
		
		/// <summary>
		/// 歴史を表示
		/// </summary>
		private void showEventSecList(uint partId, uint chapterId, bool isFirstPage = false){
			// Uses the same event suppression check as the event chapter list.
			if (this.checkSuppression(Suppression.Mode.Event, "SYSTEM_MSG_SPR_QUE_EVENT") == false){return;}

			// ギブスの取り外し
			if(isFirstPage == true){
				// Forces a reload only when the event section list is the first page.
				Pages.Frame.QuestTop.SubPages.EventSecList.Main.markForceReload();
			}
			
			// The ids travel in an OpenParam given to showPage, not through preSetup.
			Pages.Frame.QuestTop.SubPages.EventSecList.Main.showPage(this, new Pages.Frame.QuestTop.SubPages.EventSecList.Main.OpenParam(partId, chapterId), (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					/* 話数リストで選択した話数の説明の開始要求 */
					(secData, newDif) => {
						// 話数リストで選択した話数の説明の開始要求
						OpenParam openPrm = OpenParamQuest.create(QuestType.SingleEvent, secData, newDif);
						
						// 表示指定
						this.showStoryBriefing(openPrm);
					},
					/* 書き込み強制終わり、表示を戻す */
					() => {
						// This back path goes two pages up.
						this.markForceReload(false);
						this.backOneSubPage(2);
					},
					/* クエ選択からチャプ選択の操作系 */
					(newChapId) => {
						
						// ちょっと色々しないといけないことがある棚にしまう準備
						Pages.Frame.QuestTop.SubPages.StoryChapList.Main.setNewChapOpen(newChapId);
						
						// 書き込み強制終わり
						this.markForceReload(false);
						
						// 表示を戻して、新規パートオープン情報のつまつ聞く
						this.backOneSubPage(1);
					}
				);
			},isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			,isFirstPage == false);
		}
		
		/// <summary>
		/// 歴史を表示
		/// </summary>
		private void showUpdateTop(bool isFirstPage = false){
			// ギブスの取り外し
			if(isFirstPage == true){
				// No suppression check runs before UpdateTop.
				Pages.Frame.QuestTop.SubPages.UpdateTop.Main.markForceReload();
			}
			
			// Its only callback opens the multi section list with the quest type and ids chosen on
			// the page.
			Pages.Frame.QuestTop.SubPages.UpdateTop.Main.showPage(this, null, (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					(questType, partId, chapterId) => {
						this.showUpdateSecList(questType, partId, chapterId);
					}
				);
			}, isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			,isFirstPage == false);
		}
		
		/// <summary>
		/// 歴史を表示
		/// </summary>
		private void showUpdateSecList(QuestType questType, uint partId, uint chapterId, bool isFirstPage = false){
			// Returns without showing anything while multi mode is suppressed.
			if (this.checkSuppression(Suppression.Mode.Multi, "SYSTEM_MSG_SPR_QUE_MLT") == false){return;}

			// ギブスの取り外し
			if(isFirstPage == true){
				// Forces a reload only when the multi section list is the first page.
				Pages.Frame.QuestTop.SubPages.UpdateSecList.Main.markForceReload();
			}
			
			// Called with a null quest type as the back action in setup. onLoaded is null and
			// withFade is always true, so this page does not open the universal fade.
			Pages.Frame.QuestTop.SubPages.UpdateSecList.Main.showPage(this, new Pages.Frame.QuestTop.SubPages.UpdateSecList.Main.OpenParam(questType, partId, chapterId), (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					// 募集一覧
					(newQuestType, newSecId, newExpireAt) => {
						// The room list gets the outer questType's Index, while BattleRoom gets
						// newQuestType. All three outcomes fade into BattleRoomPage over 0.25, and
						// only the join outcome passes a room setting. The callbacks are for a
						// prepared room, a posted recruitment, and joining a room.
						Common.RoomListWin.Body.showMultiQuest(this.texManager_, questType.Index, newSecId,
							// 部屋かまえた
							(lobbyInfo) => {
								// トランジッション
								this.ParentPage.transWithFading<BattleRoomPage>(
									new Pages.Frame.BattleRoom.MainPage.MainPageOpenParam(newQuestType, newSecId, lobbyInfo, null, false),
									0.25f
								);
							},
							// 募集出ました
							(lobbyInfo) => {
								// トランジッション
								this.ParentPage.transWithFading<BattleRoomPage>(
									new Pages.Frame.BattleRoom.MainPage.MainPageOpenParam(newQuestType, newSecId, lobbyInfo, null, false),
									0.25f
								);
							},
							// 参加した
							(lobbyInfo, roomSetting) => {
								// トランジッション
								this.ParentPage.transWithFading<BattleRoomPage>(
									new Pages.Frame.BattleRoom.MainPage.MainPageOpenParam(newQuestType, newSecId, lobbyInfo, roomSetting, false),
									0.25f
								);
							},
							// エクスパイア
							newExpireAt,
							// 帰還
							() => {
								// Returning from the room list reopens UpdateTop as a first page,
								// which forces its reload and opens the fade.
								this.showUpdateTop(true);
							}
						);
					},
					() => {
						// The second callback ends the forced reload and goes back one page.
						this.markForceReload(false);
						this.backOneSubPage(1);
					}
				);
			}, null, true);
		}
		/// <summary>
		/// 歴史を表示
		/// </summary>
		private void showFestaTop_old(uint id, bool isFirstPage = false)
		{
			// ギブスの取り外し
			if (isFirstPage == true)
			{
				// Forces a reload only when the old festa top is the first page.
				Pages.Frame.QuestTop.SubPages.FestaTop.Main_old.markForceReload();
			}

			// The festa id travels as a preload parameter. Unlike the newer top, this setup does
			// not receive prm.
			Pages.Frame.QuestTop.SubPages.FestaTop.Main_old.showPage(this, new Pages.Frame.QuestTop.SubPages.FestaTop.Main_old.PreLoadingPrm
			{
				fesId = id,
			}, (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					/* 話数一覧開始要求 */
					(newId) => {
						// Each callback passes on the id it receives, to the chapter list or to
						// the scenario list.
						this.showFestaChapList(newId);
					},
					/* クエ画面開始要求 */
					(newId) => {
						this.showFestaScenaList(newId);
					}
				);
			}, isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			, isFirstPage == false);
		}

		/// <summary>
		/// 歴史を表示
		/// </summary>
		private void showFestaTop(uint id, bool isFirstPage = false)
		{
			// ギブスの取り外し
			if (isFirstPage == true)
			{
				// Forces a reload only when the newer festa top is the first page.
				Pages.Frame.QuestTop.SubPages.FestaTop.Main.markForceReload();
			}

			// prm is hard-cast to GetInfo before setup, so a result of any other type throws
			// there.
			Pages.Frame.QuestTop.SubPages.FestaTop.Main.showPage(this, new Pages.Frame.QuestTop.SubPages.FestaTop.Main.PreLoadingPrm
			{
				fesId = id,
			}, (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					(WebApi.Decoder.Api.Festa.GetInfo)prm,
					/* 話数一覧開始要求 */
					(newId) => {
						// Opens the festa chapter list with the id the page reports.
						this.showFestaChapList(newId);
					},
					/* クエ画面開始要求 */
					(newId) => {
						// Opens the festa scenario list with the id the page reports.
						this.showFestaScenaList(newId);
					}
				);
			}, isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			, isFirstPage == false);
		}

		/// <summary>
		/// The scenario list has no callbacks, so it cannot open another page through this root.
		/// </summary>
		private void showFestaScenaList(uint id, bool isFirstPage = false)
		{
			// ギブスの取り外し
			if (isFirstPage == true)
			{
				// Forces a reload only when the scenario list is the first page.
				Pages.Frame.QuestTop.SubPages.FestaScenaList.Main.markForceReload();
			}

			// Sends the festa id as a preload parameter.
			Pages.Frame.QuestTop.SubPages.FestaScenaList.Main.showPage(this, new Pages.Frame.QuestTop.SubPages.FestaScenaList.Main.PreLoadingPrm
			{
				fesId = id,
			}, (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup();
			}, isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			, isFirstPage == false);
		}

		/// <summary>
		/// Festa chapters open pages from several families: event sections, frontier maps as quest
		/// or event, multi sections as MultiEvent, and StoryTop.
		/// </summary>
		private void showFestaChapList(uint id, bool isFirstPage = false)
		{
			// ギブスの取り外し
			if (isFirstPage == true)
			{
				// Forces a reload only when the festa chapter list is the first page.
				Pages.Frame.QuestTop.SubPages.FestaChapList.Main.markForceReload();
			}

			// Sends the festa id as a preload parameter.
			Pages.Frame.QuestTop.SubPages.FestaChapList.Main.showPage(this, new Pages.Frame.QuestTop.SubPages.FestaChapList.Main.PreLoadingPrm
			{
				fesId = id,
			}, (sub, prm) => {
				// 上からアンロックIDにセットされなければならない
				sub.setup(
					/* 話数一覧開始要求 */
					(pid, cid) => {
						// Festa chapters reuse the event section list, with the part and chapter
						// ids from the page.
						this.showEventSecList(pid, cid);
					},
					/* 話数一覧開始要求 */
					(froId) => {
						// The two frontier callbacks differ only in quest type, FrontierQuest here
						// and FrontierEvent below, and both use part 0.
						this.showFrontierMap(QuestType.FrontierQuest, froId, 0);
					},
					/* 話数一覧開始要求 */
					(froId) => {
						// Opens the frontier map as FrontierEvent with part 0.
						this.showFrontierMap(QuestType.FrontierEvent, froId, 0);
					},
					/* クエ画面開始要求 */
					(pid, cid) => {
						// Opens the multi section list as MultiEvent with the part and chapter ids
						// from the page.
						this.showUpdateSecList(QuestType.MultiEvent, pid, cid);
					},
					/* ストーリートップ画面開始要求 */
					() => {
						// Opens StoryTop as a non-first page, so it is not force-reloaded.
						this.showStoryTop();
					}
					,() => {
						// Ends the forced reload and goes back one page.
						this.markForceReload(false);
						this.backOneSubPage(1);
					}
				);
			}, isFirstPage == true ? new Action(() => {
				// 下げられた幕を上げる演出
				this.openUnivFade();
			}) : null
			, isFirstPage == false);
		}
		
		/// <summary>
		/// 指定条件で物語関連アイテム画面を開く
		/// </summary>
		/// <param name="openPrm">Open parameter.</param>
		private void showStoryBriefing(OpenParam openPrm){
			// 突入データを登録
			Pages.Frame.QuestTop.SubPages.StoryBriefing.Main.preSetup(openPrm);
			
			// サブページ表示運転
			Pages.Frame.QuestTop.SubPages.StoryBriefing.Main.showPage(this, null, (sub, prm) => {
				// 詳しくは上で決めることにしよう
				sub.setup(() => {
					// メインページを変更
					FramePageController.transQuestPage(false, false);
				});
			}, null // 読み込み中はフェードしてるのでおやすみ
			, true
			);
		}
		
		
		
		// ** Update **
		override protected void Update(){
			// The base update runs first, and the checks below return early when this object is
			// gone.
			base.Update();

			// A destroyed Unity object compares equal to false, so this stops the frame's work on
			// a destroyed component or GameObject.
			if(false == this || false == this.gameObject){ return; }
			// The background state is updated only while a current sub-page exists.
			if(this.currentSubPage_){
				// アニメーションの引数決める
				bool tgStoryBg = ((SubPages.ISubPageBase)this.currentSubPage_).VisStoryBG;
				// The story background stays visible while the current page or the previous page
				// asks for it.
				if(this.lastSubPage_){
					tgStoryBg = tgStoryBg || ((SubPages.ISubPageBase)this.lastSubPage_).VisStoryBG;
				}
				this.storyBgAnim_.SetBool(AnimNHash.Visible, tgStoryBg);
			}
			// Runs every frame, even when no sub-page is current.
			this.copView_.update();
		}
		
		/// <summary>
		/// Fades in only when the fader's CurrentTarget is true. Otherwise it does nothing.
		/// </summary>
		private void openUnivFade(){
			// フェードを取得
			TransitionFade transFade = TransitionFade.Instance;
			UniversalFader uniFader = transFade.Fader;
			
			// 表示を、を、
			if(uniFader.CurrentTarget == true){
				// フェード表示
				transFade.fadeIn();
			}
		}
		
	}
}
