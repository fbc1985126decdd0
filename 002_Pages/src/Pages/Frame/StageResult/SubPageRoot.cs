/*
 * Root of the stage-result screen. setup picks the first result sub-page from FirstPageType and
 * registers back handlers that reopen each result page by its type. It also starts a countdown
 * that ends in exit, but only in online mode, and plays the stage's result BGM. The single and
 * multi pages lead on to the reward page, and the reward and march pages cancel the countdown and
 * run exit. exit calls the current page's stored onExit and fades, plays the after-scenario when
 * there is one, and lets trans route to the tutorial, the battle room or the quest top.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Common.PageLayout;
using Common.UniversalFader;
using UniRx;
using Pages.Frame.QuestTop;
using Config;
using Scenario;
using Kite;
using WebApi.Decoder;
using ConstValue = Kite.BCInterpreterBuilder.ConstValue;

namespace Pages.Frame.StageResult
{
	/// <summary>
	/// 配下ページのルート。
	/// </summary>
	[AddComponentMenu("Pages/Frame/StageResult/SubPageRoot")]
	public sealed class SubPageRoot : SubPageRootBase
	{
		public enum FirstPageType
		{
			SingleResult,
			MultiResult,
			RewardResult,
			MarchResult,
		}

		public enum FirstPageBackType
		{
			None = 0,
		}


		protected override Action BackFirstPageProcess{get{ return backFirstPageProc_;}}

		protected override Dictionary<Type, Action> BackSubPageProcesses{get{ return backSubPageProc_;}}

		[SerializeField]
		private GameObject timeLimitBase_;

		[SerializeField]
		private UI.NumericText.Root timeLimit_;

		Action backFirstPageProc_ = null;
		Dictionary<Type, Action> backSubPageProc_;
		Action onExit_;

		IDisposable retDisp_;

		public void setup(PageBase parentPage, FirstPageType firstSubPageType, FirstPageBackType firstPageBackType, TexClusterForImage.ManagerRoot texManager)
		{
			setupCore(parentPage, texManager);

			//最初の画面を決める。
			backFirstPageProc_ = () =>
			{
				switch(firstPageBackType)
				{
				case FirstPageBackType.None:
					break;

				default:
					Diagnostics.Error.warn(string.Empty);
					break;
				}
			};


			//backSubPageProc_を決める
			backSubPageProc_ = new Dictionary<Type, Action>
			{
				{ typeof(SubPages.Single.Main), () => {
						showSingle();
					}
				}
				,{ typeof(SubPages.Multi.Main), () => {
						showMulti();
					}
				}
				,{ typeof(SubPages.Reward.Main), () => {
						showReward();
					}
				}
				,{ typeof(SubPages.March.Main), () => {
						showMarch();
					}
				}
			};

			// Any value not listed here logs a warning and falls back to the single result page.
			switch(firstSubPageType)
			{
			case FirstPageType.SingleResult:
				showSingle(forceReload:true);
				break;
			case FirstPageType.MultiResult:
				showMulti(forceReload:true);
				break;
			case FirstPageType.RewardResult:
				showReward(forceReload:true);
				break;
			case FirstPageType.MarchResult:
				showMarch(forceReload:true);
				break;
			default:
				Diagnostics.Error.warn(string.Empty);
				showSingle(forceReload:true);
				break;
			}

			//タイムリミットを表示するかどうか
			bool isTimeLimts = UserStatus.Instance.battleSetting?.isOnlineMode == true;
			// A null battleSetting counts as offline here, so the countdown panel stays hidden.
			timeLimitBase_.SetActive(isTimeLimts);
			//タイムリミット処理
			if (isTimeLimts) {
				// Disposes a countdown left from an earlier setup call, so that two timers never
				// run together.
				if (retDisp_ != null) {
					retDisp_.Dispose();
					retDisp_ = null;
				}
				// Runs the timeLimit coroutine for multiResultTimeLimit seconds and then the exit
				// coroutine. AddTo disposes the subscription when this GameObject is destroyed.
				retDisp_ = Observable.ReturnUnit()
					.SelectMany(timeLimit(Singleton<DefinesTableAccessor>.Instance.multiResultTimeLimit))
					.SelectMany( ()=>exit() )
					.Subscribe( _ => {
						retDisp_ = null;
					})
					.AddTo(this.gameObject);
			}

			var btlSetting = UserStatus.Instance.battleSetting;
			var quest = QuestType.getFromIndex(btlSetting.questType);
			var resultBgm = quest.StgTbl.getResultBgm(btlSetting.stageCode);
			// Falls back to bgm_result_page when the stage table gives a null or empty result BGM.
			Sound.Player.playBGM(!string.IsNullOrEmpty(resultBgm) ? resultBgm : "bgm_result_page");
		}

		void showSingle(bool forceReload = false)
		{
			// The showPage callback makes the page's next action open the reward page. It also
			// stores the page's onExit in onExit_, which exit calls before it fades.
			SubPageBaseT<SubPages.Single.Main, SubPages.Single.Main.StaticParameters, object, object>.showPage(this, null, (i, p) => {
				i.setup(()=>{
					showReward();
				});
				onExit_ = () => {
					i.onExit();
				};
			}, null, true);


		}

		void showMulti(bool forceReload = false)
		{
			// Same wiring as showSingle, here for the multi-player result page.
			SubPageBaseT<SubPages.Multi.Main, SubPages.Multi.Main.StaticParameters, object, object>.showPage(this, null, (i, p) => {
				i.setup(()=>{
					showReward();
				});
				onExit_ = () => {
					i.onExit();
				};
			}, null, true);


		}

		void showReward(bool forceReload = false)
		{
			SubPageBaseT<SubPages.Reward.Main, SubPages.Reward.Main.StaticParameters, object, object>.showPage(this, null, (i, p) => {
				i.setup(()=>{
					// Cancels the pending countdown before exiting, so that its own chain cannot
					// run exit a second time.
					retDisp_?.Dispose(); retDisp_ = null;
					StartCoroutine(exit());
				});
				onExit_ = () => {
					i.onExit();
				};
			}, null, true);
		}

		void showMarch(bool forceReload = false)
		{
			SubPageBaseT<SubPages.March.Main, SubPages.March.Main.StaticParameters, object, object>.showPage(this, null, (i, p) => {
				// Ends the same way as the reward page: cancel the countdown, then run exit.
				i.setup(()=>{
					retDisp_?.Dispose(); retDisp_ = null;
					StartCoroutine(exit());
				});
				onExit_ = () => {
					i.onExit();
				};
			}, null, true);
		}

		/// <summary>
		/// Starts the universal fader and then waits, frame by frame, until TransitionFade's fader
		/// stops running.
		/// </summary>
		IEnumerator fading()
		{
			//フェード処理
			Foreground.Instance.UniversalFader.play(1, 0.25f);
			while(TransitionFade.Instance.Fader.IsRunning) yield return null;
		}

		IEnumerator exit()
		{
			// onExit_ holds the onExit of the page shown most recently, and stays null if no page
			// has set it.
			if(onExit_ != null)
			{
				onExit_();
			}		                          

			yield return fading();

			var result = UserStatus.Instance.btlResult;
			uint tipsId = 0;
			string scenarioId ;
			// Normal quests read the after-script id and tips from the section table by secId. Any
			// other questInfo is cast to the frontier info and read from the hex table named mapId
			// plus "_hex", by hex index.
			if(UserStatus.Instance.battleSetting.questInfo is BattleStartSetting.QuestNmlInfo){
				var info = (BattleStartSetting.QuestNmlInfo)UserStatus.Instance.battleSetting.questInfo;
				var type = QuestType.getFromIndex(result.questType);
				scenarioId = type.SecTbl.getAfterScriptId(info.secId);
				tipsId = type.SecTbl.getTips(info.secId);
			}else{
				var info = (BattleStartSetting.QuestFroInfo)UserStatus.Instance.battleSetting.questInfo;
				Frontier_HexTableAccessor hexTbl = new Frontier_HexTableAccessor (info.mapId+"_hex");
				scenarioId = hexTbl.getAfterScriptId(info.hexIdx.ToString());
				tipsId = hexTbl.getTips(info.hexIdx.ToString());
				// Releases the hex table once both lookups are done.
				hexTbl.Dispose();
			}
								
			//シナリオがあったらシナリオを起動
			if (result.isCleared && !result.isScenarioSkip && !string.IsNullOrEmpty(scenarioId)) { 
			
				// Inside this branch isCleared is true, so Scenario_Clear_Flag is always passed as
				// 1.
				var args = new Dictionary<string, ConstValue> {
					{ "Scenario_Clear_Flag", new ConstValue( result.isCleared ? 1L : 0L) },
				};

				//シナリオがある場合には、先に開始
				ServiceLocator<ScenarioPlayer>.Instance.request(scenarioId, ()=>{trans();}, true, true, false, this.texManager_, string.Empty, null, null, null, args, true
					,tipsId, Singleton<OptionParameters>.Instance.IsForce9x16Mode.Value == (int)Constants.Option.Force9x16Mode.On
				);
			}else{   
				// With no playable scenario the transition happens at once; otherwise the scenario
				// request's callback calls trans.
				trans();
			}

		}


		/// <summary>
		///戻り先へ遷移する
		/// </summary>
		void trans()
		{
			var battleResult = UserStatus.Instance.btlResult;
			var tutorial = UserStatus.Instance.tutorialData;
			// Until tutorial progress is past main_endScenario (compare returns zero or less), the
			// header title is cleared and the tutorial page opens.
			if(tutorial.CurMainProg.compare("main_endScenario") <= 0)
			{

				Common.AegisHeader.Root.Instance.setTitle(null);
				FramePageController.transTutorialPage();
			}
			else if(UserStatus.Instance.battleSetting.isOnlineMode)
			{
				// Online battles go back to the battle room for the same quest type and section,
				// marked as already joined. questInfo is cast to the normal-quest info here.
				ParentPage.trans<BattleRoomPage>(false, new BattleRoom.MainPage.MainPageOpenParam(
					QuestType.getFromIndex(battleResult.questType),
					StrId.cnv( ((BattleStartSetting.QuestNmlInfo)battleResult.questInfo).secId),
					null, null, true
				) { isAlreadyJoined = true } );
			}
			else
			{
				var quest = QuestType.getFromIndex(UserStatus.Instance.battleSetting.questType);
				// Offline routing by quest type: story and event quests reopen their section list
				// with fromBtl true, and the four frontier types open the frontier map with
				// fromBtl false.
				if(quest == QuestType.SingleQuest)
				{
					ParentPage.trans<QuestTopPage>(false, new QuestTop.BootupPage.BootupPageOpenParam(
						QuestTop.SubPageRoot.FirstPageType.StorySecList, 
						true,
						fromBtl:true
					));
				}
				else if(quest == QuestType.SingleEvent)
				{
					ParentPage.trans<QuestTopPage>(false, new QuestTop.BootupPage.BootupPageOpenParam(
						QuestTop.SubPageRoot.FirstPageType.EventSecList, 
						true,
						fromBtl:true
					));
				}
				else if(quest == QuestType.FrontierQuest || quest == QuestType.FrontierEvent
					         || quest == QuestType.FrontierStory || quest == QuestType.FrontierMarch)
				{
					ParentPage.trans<QuestTopPage>(false, new QuestTop.BootupPage.BootupPageOpenParam(
						QuestTop.SubPageRoot.FirstPageType.FrontierMap, 
						true, 
						fromBtl:false
					));
				}
				else
				{

					// Unknown quest types log a warning and fall back to the story top page.
					Diagnostics.Error.warn("invalid quest type:" + quest);
					ParentPage.trans<QuestTopPage>(false, new QuestTop.BootupPage.BootupPageOpenParam(
						QuestTop.SubPageRoot.FirstPageType.StoryTop, 
						true
					));

				}
			}
		}


		/// <summary>
		/// Counts down from sec, adding Timer.Statics.fixedDeltaT per frame and showing the
		/// remaining time, clamped at zero. It ends once the elapsed time reaches sec; with sec 30
		/// it ends after t reaches 30. If sec is zero or less, the loop never runs.
		/// </summary>
		IEnumerator timeLimit(float sec)
		{
			timeLimit_.setValue(sec);
			var t = 0f;
			while(0f < sec)
			{
				t += Timer.Statics.fixedDeltaT();
				timeLimit_.setValue(Mathf.Max(sec - t, 0f));
				if(1f <= (t/sec))
					break;

				yield return null;
			}
		}

	}
}
