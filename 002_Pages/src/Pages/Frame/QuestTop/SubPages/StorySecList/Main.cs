/*
 * Shows the section list of one story chapter and starts the scenario or battle for a tapped
 * section. preSetup stores the part and chapter in the static backableData_g.
 * StaticParameters.preLoadingProcess then fetches that chapter's sections and picks the BGM. setup
 * builds the difficulty, view-mode, shop, bingo and festa buttons and fills the scroll holder. A
 * tap goes through onSelect, which checks the section's table rows, may ask before replaying a
 * completed section, and calls playScenario, whose end callback merges the server's modified
 * sections back into backableData_g and refreshes the list. preSetup must run before
 * preLoadingProcess and setup, since both read backableData_g without a null check.
 */
namespace Pages.Frame.QuestTop.SubPages.StorySecList
{
	using Common.TutorialMask;
	using Common.UI;
	using Holder;
	using Pages.Frame.HomeTop.BingoWin;
	using PMath;
	using Scenario;
	using Sub.UI.SimpleWindow;
	using System;
	using System.Collections;
    using System.Collections.Generic;
	using System.Linq;
    using UI;
	using UniRx;
	using UnityEngine;
	using WebApi.Decoder;
	using WebApi.Decoder.Api.Quest;
	using WebApi.Decoder.Api.Singlequest;
	
	// シナリオ本編のSectionリスト.
    public sealed class Main : SubPageBaseT<
		Main, Main.StaticParameters, object, object>
    {
		// --------------------------.
		void OnDestroy()
		{
			if (playScenarioHandle_ != null)
			{
				playScenarioHandle_.Dispose();
				playScenarioHandle_ = null;
			}
		}

		public override bool IsVisibleSubmitBtn{ get{ return false; }}

		[SerializeField] private UITextEx		title_;
		[SerializeField] private TexClusterForImage.ImageWithTexCluster 	banner_;
		[SerializeField] private Holder.ScrollHolder holder_;

		[SerializeField] DifficultyBtn			difficultyBtn_;
		[SerializeField] bool					showDifficultyBtn_;

		[SerializeField] VisModeBtn				visModeBtn_;

		/// <summary>
		/// One entry per difficulty index: setup shows only the entry whose index equals the chosen
		/// difficulty, so entry 0 goes with difficulty 0 and entry 1 with difficulty 1.
		/// </summary>
		[SerializeField] ToggleVisObj[]			onlyDfcObj_;

		[Serializable]
		class ToggleVisObj
		{
			public GameObject[] obj;
			public void setVis(bool vis)
			{ foreach(var o in obj) o.SetActive(vis); }
		}

		[SerializeField] UIFlipButton			shopBtn_; 
		[SerializeField] UIFlipButton			bingoBtn_; 
		[SerializeField] FestaBtn.Handle		festaHndl_;

		// PreSetup.
		private class BackableData
		{
			public QuestType			questType;
			public uint					partId;
			public uint					chapterId;
			/// <summary>
			/// Cached section list from the server; null until preLoadingProcess fetches it, then
			/// replaced or extended by playScenario's end callback.
			/// </summary>
			public CommonQuestSectionType[]		sections;
			public int 	festaUnreadCnt;
		}
		/// <summary>
		/// Static so the chosen chapter and its sections survive leaving and re-entering this page.
		/// </summary>
		private static BackableData backableData_g;
		public static void	preSetup(uint partId , uint chapterId)
		{
			// A zero part id keeps the previous record, so re-entering with 0 reuses the cached
			// chapter; any other id replaces the whole record and leaves sections null, which
			// forces a fetch.
			if(partId != 0)
			{
				backableData_g = new BackableData{
					questType = QuestType.SingleQuest,
					partId = partId,
					chapterId = chapterId,
				};
			}

		}

		public class StaticParameters : Common.PageLayout.SubPageBaseT<Main, StaticParameters, object, object>.StaticParametersBase
		{
			public override string PrefabName { get { return "QuestSubPageStorySecList"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return bgmName_; } }
			public override string Title { get { return null; } }

			string bgmName_;

			public override IObservable<object> preLoadingProcess(object prm)
			{
				// Reuses the cached sections unless a reload was requested; the flag is cleared
				// before fetching so the next entry uses the cache again.
				if(backableData_g.sections != null && !forceReload_)
				{
					return base.preLoadingProcess(null);
				}
				forceReload_ = false;

				// BGMを設定.
				bgmName_ = backableData_g.questType.ChapTbl.getBgm(backableData_g.chapterId);
				if(string.IsNullOrEmpty(bgmName_))
				{
					bgmName_ = "bgm_quest_page";
				}

				var conditions = new List<Dictionary<string, object>>();
				var cond = new Dictionary<string, object>();
				// The server takes string keys, so the hashed part and chapter ids are turned back
				// into table keys; the single condition selects exactly this quest type, part and
				// chapter.
				cond.Add("quest_type" , backableData_g.questType.Index);
				cond.Add("part_id" , Singleton<Story_Quest_PartTableAccessor>.Instance.getKeyFromHash(backableData_g.partId));
				cond.Add("chapter_id" , Singleton<Story_Quest_ChapterTableAccessor>.Instance.getKeyFromHash(backableData_g.chapterId));
				conditions.Add(cond);

				var prms = new Dictionary<string, object>();
				prms.Add("conditions" , conditions);

				return WebApi.Caller.api_quest_get_sections(prms)
								.Select<GetSections, object>(ret =>
								{
									// The result goes into the shared static record rather than
									// down the stream, which is why the stream emits null.
									backableData_g.sections = ret.Result.Sections.ToArray();
									// A missing unread count is shown as 0.
									backableData_g.festaUnreadCnt = ret.Result.FestaUnreadCount.HasValue ? (int)ret.Result.FestaUnreadCount.Value : 0;
									return null;
								});
			}
		}

		//------------.
		public void setup(
			Action<CommonQuestSectionType, Difficulty> onSelected,
			Action<uint, uint> gotoNewChapList)
		{
			gotoNewChapList_ = gotoNewChapList;

			{
				int minDfc = 1;
				// Clamps the saved difficulty to 0..1: a stored 5 becomes 1 and a stored -1
				// becomes 0, so it stays within the two difficulties the page handles.
				Difficulty		dfc = (Difficulty)Mathf.Clamp(
					AppInfo.loadInteger("QuestDifficulty" , 0) ,
					0, minDfc);

				var RefreshDfcObjVis = new Action<Difficulty>((d) => {
					for(int i = 0; i < onlyDfcObj_.Length; ++i)
					{
						onlyDfcObj_[i].setVis((int)d == i);
					}
				});
				RefreshDfcObjVis(dfc);
				difficultyBtn_.setup(dfc ,  
					(d) => {
						AppInfo.saveInteger("QuestDifficulty" , (int)d);
						// Rebuilds the list at the current scroll position, because each element
						// info is created with the difficulty in effect.
						refreshList(holder_.ViewPos);
						holder_.beginFadeIn();
						RefreshDfcObjVis(d);
					});
			}
			difficultyBtn_.setActive(showDifficultyBtn_ , fast:true);//情報の読み込みが終わってから見えるように.
			visModeBtn_.setup(VisMode.Normal,
				(vm) => {
					holder_.visMode = vm;
				});

			// Titleを設定.
			title_.text = Configs.getMessageStr(backableData_g.questType.ChapTbl.getName(backableData_g.chapterId));

			// バナーを設定.
			var bannerStr = backableData_g.questType.ChapTbl.getTopBanner(backableData_g.chapterId);
			// The banner must get the texture manager before load is called.
			banner_.setup(texManager_);
			banner_.load(bannerStr , bannerStr);

			if (backableData_g.questType.ChapTbl.getShowShopBtn(backableData_g.chapterId))
			{
				// ショップを設定
				shopBtn_.onClick.AddListener(() =>
				{
					Common.ItemShop.Body.show(Game.TexManager);
				});
			}
			else
			{
				shopBtn_.gameObject.SetActive(false);
			}

			// ビンゴの開放状態を反映
			bingoBtn_.gameObject.SetActive(UserStatus.Instance.IsBingoOpen);
			// When the bingo window reports it closed, the button is hidden and bingo is recorded
			// as not open, so the next setup keeps it hidden too.
			bingoBtn_.onClick.AddListener(() =>
			{
				HomeTop.BingoWin.Body.create(texManager_, (bingoWin, isBingoClose) =>
				{
					bingoBtn_.gameObject.SetActive(!isBingoClose);
					UserStatus.Instance.setBingoOpen(!isBingoClose);
				});
			});

			// ぴよとくの数設定.
			festaHndl_.setup(texManager_, backableData_g.festaUnreadCnt);
			
			// Holder
			holder_.setup(texManager_, (info)=>
			{
				// The returned stream does nothing until subscribed, so each tap subscribes it
				// here.
				onSelect(info, onSelected).Subscribe();
			});

			// クエストTOPチュートリアルが指定されていたら表示する.
			uint tutorialId = backableData_g.questType.ChapTbl.getTutoTipsId(backableData_g.chapterId);

			if(tutorialId != 0)
			{
				Common.TutorialTipsWin.Handler.tryOpen(tutorialId);
			}

			// リスト表示.
			refreshList(0f);

			{
				var tutoDt = UserStatus.Instance.tutorialData as UserData.TutorialData;
				Func<string, uint>	secId = (string id) => { return Singleton<Tutorial_ProgressTableAccessor>.Instance.getSectionId(id); };

				// Only the first-quest and third-battle main tutorial steps drive a guided tap on
				// this page.
				bool isMain1st = tutoDt.CurMainProg.compare("main_1stQuest") == 0;
				bool isMain3rd = tutoDt.CurMainProg.compare("main_3rdBtl") == 0;

				var tutoM = Root.Instance;
				IObservable<Unit>	ttlTutoMain = Observable.ReturnUnit();
					if(isMain1st || isMain3rd) 
					{
						uint id = 0;
						if(isMain1st) id = secId("main_1stQuest");
						if(isMain3rd) id = secId("main_3rdBtl");

						// The arrow targets the first Elem object under the holder, but the tap is
						// simulated with the element info whose id matches the tutorial step's
						// section; First throws if no element has that id.
						var elem = holder_.GetComponentsInChildren<Elem>().First();
						var elemInfo = holder_.Elements.First(a => a.id == id);

						// After a one-unit blocking wait, shows a blocking arrow, then runs the
						// same selection a user tap would; for the first-quest step it then
						// returns to the home page.
						ttlTutoMain = tutoM.blockWaitSt(1 , ()=>
							tutoM.showArrow(elem
									, "MAIN_QUEST_SELECT_SEC"
									, true
									, Arrow.Mode.BlockAndNotTellTgt))(Unit.Default)
							.SelectMany(_ => onSelect(elemInfo, onSelected))
							.Do(_ =>
							{
								if(isMain1st)
								{
									FramePageController.transHomePage(false);
								}
							});
					}

				// Tied to the page object so the tutorial chain is disposed when the page is
				// destroyed.
				ttlTutoMain.Subscribe().AddTo(gameObject);
			}
		}

		// ----------.

		protected override bool onTappedBackBtnCore()
		{
			return true;
		}

		/// <summary>
		/// Clears and refills the holder from the cached sections with the current difficulty,
		/// skipping any section whose table rows fail battleIdTableCheck, then restores the given
		/// scroll position.
		/// </summary>
		void refreshList(float viewPos)
		{
			holder_.removeAll();
			foreach(var sec in backableData_g.sections)
			{
				if(!battleIdTableCheck(StrId.cnv(sec.SectionId)))
				{
					Diagnostics.Error.warn(string.Empty);
					continue;
				}
				holder_.push(new Holder.ElemInfo(sec , difficultyBtn_.Difficulty));
			}
			holder_.resetViewPos(viewPos);
		}

		/// <summary>
		/// Accepts only these row shapes (scenario, normal, hard): scenario only (s,0,0), scenario
		/// with one of normal or hard (s,n,0 or s,0,h), or normal and hard without scenario
		/// (0,n,h). All three set, none set, or only one of normal or hard without scenario fails.
		/// Each id that is set must also resolve to a quest id in the level table.
		/// </summary>
		bool battleIdTableCheck(uint secId)
		{
			uint sceId = StrId.cnv(backableData_g.questType.SecTbl.getScenario(secId));
			uint norId = StrId.cnv(backableData_g.questType.SecTbl.getNormal(secId));
			uint hrdId = StrId.cnv(backableData_g.questType.SecTbl.getHard(secId));

			// table errorチェック １：いずれかの値が未設定のとき.
			if( (sceId == 0) && (norId == 0) && (hrdId == 0))
			{
				Diagnostics.Error.warn("Table error : Scenario, Normal, Hardの値が全てnoneが設定されています。");
				return false;
			}
			if( (sceId != 0) && (norId != 0) && (hrdId != 0))
			{
				Diagnostics.Error.warn("Table error : Scenario, Normal, Hardの値が全て設定されています。");
				return false;
			}
			if(sceId == 0 && (norId == 0 || hrdId == 0))
			{
				Diagnostics.Error.warn("Table error : Normal, Hardの値が足りません。");
				return false;
			}

			// table errorチェック : ２ＳＱ側のテーブルに不正な値があるとき.
			if(sceId != 0)
			{
				if(!battleIdLevelTableCheck(sceId))
				{
					return false;
				}
			}
			if(norId != 0)
			{
				if(!battleIdLevelTableCheck(norId))
				{
					return false;
				}
			}
			if(hrdId != 0)
			{
				if(!battleIdLevelTableCheck(hrdId))
				{
					return false;
				}
			}
			return true;		
		}

		/// <summary>
		/// Fails when the level table gives no quest id for the id; playScenario later sends that
		/// quest id as the quest to play.
		/// </summary>
		bool battleIdLevelTableCheck(uint id)
		{
			string sqId = backableData_g.questType.LvTbl.getQuestId(id);
			if(string.IsNullOrEmpty(sqId))
			{
				Diagnostics.Error.warn("Table error : " + id + "のQuestIdが不正です。");
				return false;
			}
			return true;
		}

		IObservable<Unit> onSelect(Holder.ElemInfo info , Action<CommonQuestSectionType,Difficulty> onSelected , Action onPlay = null)
		{
			// SE再生.
            Sound.Player.playSE("button_positive");


			// table errorチェック.
			if(!battleIdTableCheck(info.id))
			{
				Diagnostics.Error.stop();
			}

			// シーン未開放の場合はトースト表示して処理を抜ける.
			if(info.IsNotStart)
			{
				// An unstarted section only shows a toast and completes at once.
				Common.Toast.Root.show(Common.Toast.Mode.Normal
					, Configs.getMessageStr("P_QUESTTOP_MSG_SSEC_NOT_START")
					, false);
				return Observable.ReturnUnit();
			}

			// バトルが無い場合は直接遷移.
			if (info.scenarioId == 0)
			{
				// A section without a scenario id skips playback and hands the raw section and the
				// current difficulty straight to the caller's onSelected.
				return Observable.ReturnUnit().Do(_ =>
				{
					onSelected(info.rawData, difficultyBtn_.Difficulty);
				});
			}

			// [Clear]の場合は追加のダイアログ.
			if( (info.SecType != Holder.ElemInfo.SectionType.SubGame) 
			 && (info.playStatus == Holder.ElemInfo.PlayStatus.Complete) )
			{
				// Asks before replaying a completed section that is not a minigame. The stream
				// emits once and completes whichever callback closes the dialog, and only the
				// first one plays the scenario.
				return Observable.Create<Unit>(obs => {
					var disp = new MultipleAssignmentDisposable();

					SimpleDialog.createYesNo(FramePageController.WindowRoot, null, string.Format(Configs.getMessageStr("P_QUESTTOP_MSG_SSEC_SENA_REPLAY"), info.title),
						(a) =>
						{
							// If the subscriber has already disposed, the yes button does nothing.
							if(disp.IsDisposed){ return true; }

							// 再生終了後はScenarioToken上書きファイルがないのでセーブ処理してはいけない(終了時に削除している).
							onPlay?.Invoke();

							// Keeping the playback subscription in disp lets disposing the outer
							// stream cancel the playback too.
							disp.Disposable = playScenario(info).Subscribe(_ =>
								{
									obs.OnNext(Unit.Default);
									obs.OnCompleted();
								});

							return true;
						},
						(a) =>
						{
							obs.OnNext(Unit.Default);
							obs.OnCompleted();
							return true;
						},
						(a) =>
						{
							obs.OnNext(Unit.Default);
							obs.OnCompleted();
							return true;
						});

					return disp;
				});
			}
			else
			{
				// 再生終了後はScenarioToken上書きファイルがないのでセーブ処理してはいけない(終了時に削除している).
				onPlay?.Invoke();
				return playScenario(info);
			}
		}

		/// <summary>
		/// Wraps the parent page's scenario flow. It passes whether the section was already cleared
		/// or completed, plus three callbacks: the start call records gameId and reports whether
		/// there is a trailer, the end call updates state, and the last builds quiz parameters.
		/// gameId is shared through the closure, so the start callback has to run before the end
		/// and quiz callbacks.
		/// </summary>
		IObservable<Unit> playScenario(Holder.ElemInfo info)
		{
			string gameId = null;
			uint newChapId = 0;

			return Observable.Create<Unit>(obs => 
					Parent.ParentPage
						.playScenarioStream(
								backableData_g.questType.LvTbl.getQuestId(info.scenarioId) , 
								info.playStatus == Holder.ElemInfo.PlayStatus.Clear
							 || info.playStatus == Holder.ElemInfo.PlayStatus.Complete ,
								backableData_g.questType.SecTbl.getTips(info.id) , 
								() => {
									var prms = new Dictionary<string, object>();
									prms.Add("quest_type" , backableData_g.questType.Index);
									prms.Add("section_id" , backableData_g.questType.SecTbl.getKeyFromHash(info.id));
									return WebApi.Caller.api_singlequest_start_scenario(prms)
													.Select(r =>
													{
														gameId = r.Result.Detail.GameId;
														return r.Result.Detail.HasTrailer == true;
													});
								} , () =>
								{
									var prms = new Dictionary<string, object>();
									prms.Add("quest_type" , backableData_g.questType.Index);
									prms.Add("section_id" , backableData_g.questType.SecTbl.getKeyFromHash(info.id));
									prms.Add("game_id" , gameId);

									return WebApi.Caller.api_singlequest_end_scenario(prms)
													.Select(r => {
												
														// Applies the server's inventory and resources and
														// clears the pending battle result before the list
														// is rebuilt.
														UserStatus.Instance.updateUserParams(r.Result.Detail.Inventory , r.Result.Detail.Resource , null);
														UserStatus.Instance.btlResult.endBattle = null;

														var rewards = r.Result.Detail.ClearRewards.ToArray();

														// 各値を更新.
														bool resetViewPos = false;
														IList<string>		openChapIds = r.Result.Detail.OpenChapterIds;
														// Only the last opened chapter id is kept; newChapId
														// stays 0 when none opened, and that value later
														// decides whether to jump to a new chapter list.
														foreach(var openChapId in openChapIds)
														{
															newChapId = StrId.cnv(openChapId);
														}
														
														var modSections = r.Result.Detail.ModifiedSections;
														foreach(var modSec in modSections)
														{
															// Stops at the first modified section from another
															// part or chapter; entries after it are not merged.
															uint partId = StrId.cnv(modSec.PartId);
															if(partId != backableData_g.partId)
															{
																break;
															}
															uint chapId = StrId.cnv(modSec.ChapterId);
															if(chapId != backableData_g.chapterId)
															{
																break;
															}

															var secs = backableData_g.sections;
															// Replaces the matching cached section in place and
															// nulls secs to mark it found; if no id matches, the
															// section is appended. resetViewPos becomes true as
															// soon as the scan passes an entry with another id,
															// so the view keeps its position only when each
															// match is the first cached section.
															for(int i = 0 ; i < secs.Length ; ++i)
															{
																if(secs[i].SectionId != modSec.SectionId)
																{
																	resetViewPos = true;
																	continue;
																}
																secs[i] = modSec;
																secs = null;
																break;
															}
															if(secs != null)
															{
																backableData_g.sections = secs.Concat(new CommonQuestSectionType[]{modSec}).ToArray();
															}
														}
														refreshList(resetViewPos ? 0f : holder_.ViewPos);

														// いったんTOP侵入時の処理を通すことにした(再利用したいのでsectionListを空にする).
														(parent_ as SubPageRoot).markForceReload();

														return r.Result;
													})
													.Delay(TimeSpan.FromSeconds(newChapId != 0 ? 1:0))//演出上挟んでるが、この１秒がサーバー上で引っかかると嫌すぎるので、ローカルで待つ.
													;
								} , () => 
								{
									// ダイアログコール.
									if(info.rawData.Quiz != null)
									{
										// Sections without a quiz return null here.
										return new Scenario.MiniGame.Quiz.QuizParam(gameId , info.rawData.Quiz.QuestQuizRecipeId);
									}
									return null;
								})
							.SelectMany(result => 
								{
									var parent = Parent.ParentPage;

									// Clear rewards are used as non-null, while other rewards may
									// be missing and are then passed as null.
									var clearRewards = result.Detail.ClearRewards.ToArray();	// 非null.
									var otherRewardsF = result.Detail.OtherRewards;
									var otherRewards = (otherRewardsF != null) ? otherRewardsF.ToArray() : null;
									
									return parent.showRewards(
										clearRewards, true,
										null, false, null, null, otherRewards);
								})
							.SelectMany(_ => 
							{
								bool isOpenGooMoReviewSection = false;

								ReviewTableAccessor reviewTableAccess = Singleton<ReviewTableAccessor>.Instance;
								List<uint> saveIndexes = reviewTableAccess.HashKeys.ToList();

								// Scans every review table entry for one whose Android target id
								// equals this section; a match launches the store review,
								// otherwise the chain continues at once.
								foreach (var saveKey in saveIndexes)
								{
									uint sectionKey = reviewTableAccess.getTargetIdAndroid(saveKey);
									if (info.id == sectionKey)
									{
										isOpenGooMoReviewSection = true;
										break;
									}
								}

								// もしレビュー開放セクションだったら、ストアのレビュー表示（インターナルでストア側がどう振舞うかは検証不可）
								if (isOpenGooMoReviewSection == true)
								{
									return Common.SocialServiceUpdater.launchReview(true);
								}
								else
								{
									return Observable.ReturnUnit();
								}
							})
							.Do(_ =>
							{
								var tutoRoot = UserStatus.Instance.tutorialData as UserData.TutorialData;
								var tutoM = Common.TutorialMask.Root.Instance;

								// ＜レイド解禁直後チュートリアル＞.
								if(tutoRoot.CurFroProg.compare("fro_open") == 0 && Common.Suppression.Instance.isEnable(Common.Suppression.Mode.Frontier))
								{
									tutoM.blockWaitSt(1 , ()=>
													tutoM.showHitokoe_OLD("cbase_006_04" , new []{"FRONTIER_KOE_10_1","FRONTIER_KOE_10_2"}))(Unit.Default)
											.SelectMany(tutoM.blockWaitSt(0.5))
											.SelectMany(tutoM.blockWaitSt<Common.PageLayout.PageFooter>(
													() => Common.TutorialMask.Root.Instance.showArrow(
															Common.TutorialMask.Target.find<Common.PageLayout.PageFooter>().get<UIFlipButton>("backBtn"), 
															"FRONTIER_ARW_20_1", true , Arrow.Mode.Block))
											)
											.Subscribe().AddTo(gameObject);
								}
								// ＜メンテナンス機能解禁＞.
								else if(tutoRoot.isFinishedFlag("labo_top_unlock") && !tutoRoot.isFinishedFlag("labo_top_welcome") && Common.Suppression.Instance.isEnable(Common.Suppression.Mode.Party) && Common.Suppression.Instance.isEnable(Common.Suppression.Mode.Laboratory))
								{
									tutoM.blockWaitSt(1 , ()=>
													tutoM.showHitokoe_OLD("cbase_004_01" , "MAINTENANCE_KOE_10_1"))(Unit.Default)
											.SelectMany(tutoM.blockWaitSt(0.5))
											.SelectMany(tutoM.blockWaitSt<Common.PageLayout.PageFooter>(
													() => Common.TutorialMask.Root.Instance.showArrow(
															Common.TutorialMask.Target.find<Common.PageLayout.PageFooter>().get<UIFlipButton>("homeBtn"), 
															"MAINTENANCE_ARW_20_1", true , Arrow.Mode.Block))
											)
											.Subscribe().AddTo(gameObject);
								}
								else if(newChapId != 0)
								{
									// Looks up the new chapter's part so the caller can open that
									// part's chapter list.
									gotoNewChapList_(backableData_g.questType.ChapTbl.getPartId(newChapId) , newChapId);
								}
							})
							.Subscribe(obs).AddTo(gameObject)
			);
		}

		System.IDisposable playScenarioHandle_;
		System.Action<uint,uint>	gotoNewChapList_;
	}


    // 表示タイプ押下.
    public sealed class VisModeBtn : SelectBtnBase
	{
		/// <summary>
		/// Reads the selected index from the base class as a VisMode.
		/// </summary>
		public VisMode VisMode { get { return (VisMode)selIndex_; } }

		[SerializeField] GameObject[]	modeObj_;

		public void setup(VisMode visMode , Action<VisMode> onChanged)
		{
			setupCore((int)visMode , i => onChanged((VisMode)i));
		}

		/// <summary>
		/// Shows only the mode object whose index equals the selected index.
		/// </summary>
		protected override void refreshVis()
		{
			base.refreshVis();
			for(int i = 0 ; i < modeObj_.Length ; ++i)
			{
				modeObj_[i].SetActive(i == selIndex_);
			}
		}
	}

}
