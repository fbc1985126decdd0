/*
 * Drives the briefing screen shown before a quest or frontier battle. A caller runs preSetup to
 * store the open parameters in a static shared record. The page's preloading process then fetches
 * stage info from the web API and fills that record with advantage units, supporters, preset
 * party, march data and perfect-bonus info. setup reads the record to configure the title, score,
 * difficulty markers, area list, party carousel or march squad, supporter picker and advantage
 * window, and wires callbacks that refresh the party and readiness checks when the player changes
 * a choice. The submit button checks playability, expiry and readiness before transBattle builds
 * the battle start setting and starts the battle, or plays a pre-battle scenario first.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;
using UniRx;
using Common.PageLayout;
using UI;
using UI.NumericText;
using Pages.Frame.QuestTop;
using Pages.Frame.QuestTop.SubPages.FrontierMap.March;
using Pages.Frame.PartyTop;
using Sub.UI.FastScrollHolder;
using Common.TutorialMask;
using Sound;
using Common.FullscreenWindow;
using PMath;
using QuestType = Pages.Frame.QuestTop.QuestType;
using Party = UserData.Party;
using Player = Sound.Player;
using static Common.TimeG;
using TexClusterForImage;
using Scenario;

namespace Pages.Frame.QuestTop.SubPages.StoryBriefing
{
	/// <summary>
	/// Sub-page that keeps its quest data in the static backableData_g rather than in instance
	/// state, so preSetup and the preloading step must run before setup. The base submit button is
	/// hidden because IsVisibleSubmitBtn returns false, and the page's own submitButton_ is used
	/// instead.
	/// </summary>
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		/// <summary>
		/// Groups indexed by difficulty. setup shows only the group whose index equals the quest
		/// difficulty, or group 0 for frontier stages.
		/// </summary>
		[SerializeField]
		private ToggleVisObj[] onlyDfcObj_ = null;

		/// <summary>
		/// Groups shown only when the quest type is SingleQuest.
		/// </summary>
		[FormerlySerializedAs("onlyTypeObj_"), SerializeField]
		private ToggleVisObj[] onlyStoryObj_ = null;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		[SerializeField]
		private UITextEx title_ = null;

		[SerializeField]
		private CountUpFx scoreLbl_ = null;

		[SerializeField]
		private StgMsnView stgMsnView_ = null;

		[SerializeField]
		private AreaHolder.ScrollHolder areaHolder_ = null;

		/// <summary>
		/// Stagger in seconds for each area: area i gets i times this value as its image delay, so
		/// with 0.15 the third area (i = 2) waits 0.3 seconds.
		/// </summary>
		[SerializeField]
		private float areaHldImgDelay_ = 0.15f;

		[SerializeField]
		private GameObject perfectObj_;

		[SerializeField]
		private UI.NumericText.Root perfectValue_;

		[SerializeField]
		private GameObject partyHolderRoot_;

		[SerializeField]
		private PartyHolder.ScrollHolder partyHolder_ = null;

		[SerializeField]
		private UIButtonEx partyEditBtn_ = null;

		[SerializeField]
		private UIButtonEx partyPrevBtn_ = null;

		[SerializeField]
		private UIButtonEx partyNextBtn_ = null;

		[SerializeField]
		private GameObject marchSquadRoot_;

		[SerializeField]
		private MarchSquad.Handler marchSquad_;

		[SerializeField]
		private Common.UI.TwoStateBtn fesAdvButton_ = null;

		[SerializeField]
		private AdvWin.Body fesAdv_ = null;

		[SerializeField]
		private Supporter.Body supporter_ = null;

		[SerializeField]
		private UIButtonEx submitButton_ = null;

		[SerializeField]
		private Common.AnalyzeButton.Handler analyzeBtn_;

		[SerializeField]
		private SubmitFx.Handler submitFx_ = null;

		/// <summary>
		/// Static so the data survives from preSetup, through the static preloading process, to
		/// setup. setup and the other members assume preSetup has already filled it.
		/// </summary>
		private static BackableData backableData_g = null;

		/// <summary>
		/// Non-null while the party edit window is open. update checks it so the shown party index
		/// is not synced during an edit.
		/// </summary>
		private RootFrame partyEdit_ = null;

		/// <summary>
		/// Supporter picked in the picker, or null when none is chosen. transBattle puts its unit
		/// into the battle lineup.
		/// </summary>
		private Supporter.SupportData supporterData_ = null;

		/// <summary>
		/// Latest readiness result. It is refreshed when the shown party changes and is read by the
		/// submit button.
		/// </summary>
		private BattleReadyCheck.Result readyCheck_;

		/// <summary>
		/// Wires each widget from backableData_g. backToPartList runs when the stage proves
		/// unplayable or expired at submit time.
		/// </summary>
		public void setup(Action backToPartList)
		{
			OpenParam openPrm = backableData_g.openPrm;
			// The advantage table is primed with this quest's advantage units here and cleared in
			// OnDestroy.
			Singleton<Advantage_CharaTableAccessor>.Instance.setupQuestData(backableData_g.advUnits);
			if (openPrm is OpenParamQuest) {
				for (var i = 0; i < onlyDfcObj_.Length; ++i) {
					// The difficulty enum value is used as an index, so a difficulty of 1 shows
					// only onlyDfcObj_[1].
					onlyDfcObj_[i].setVis(i == (int)((OpenParamQuest)openPrm).difficulty);
				}
			} else {
				for (var i = 0; i < onlyDfcObj_.Length; ++i) {
					onlyDfcObj_[i].setVis(i == 0);
				}
			}
			for (var i = 0; i < onlyStoryObj_.Length; ++i) {
				onlyStoryObj_[i].setVis(openPrm.questType == QuestType.SingleQuest);
			}
			title_.text = openPrm.secTitle;

			if (openPrm is OpenParamQuest) {
				scoreLbl_.setTargetValue(((OpenParamQuest)openPrm).lvData.HighScore);
			} else {
				// Frontier stages have no high score, so the label's whole parent container is
				// hidden.
				scoreLbl_.transform.parent.gameObject.SetActive(false);
			}

			stgMsnView_.reset(openPrm.stageMission);

			// Only frontier quests that carry perfect-bonus info show the counter.
			if (backableData_g.openPrm.questType == QuestType.FrontierQuest && backableData_g.perfectInfo != null) {
				perfectObj_.SetActive(true);
				// Shows the successes still needed for the next gacha point, clamped at zero. With
				// 10 needed and 7 done it shows 3; with 12 done it shows 0 rather than -2.
				var toNextPerfectPoint = Math.Max(backableData_g.perfectInfo.SuccessNumberToGachapoint - backableData_g.perfectInfo.SuccessNumber, 0);
				perfectValue_.setValue(toNextPerfectPoint);
			} else {
				perfectObj_.SetActive(false);
				perfectValue_.setValue(0);
			}

			// Shared supporter handler, used by the picker and by the tutorial. It sets the
			// carousel's supporter slot (a null unit when none is chosen), rebuilds the party list
			// and closes the picker.
			Action<Supporter.SupportData> setSupporter = (data) =>
			{
				supporterData_ = data;
				partyHolder_.setSupporter(
					data != null ? data.Unit : null,
					data != null && data.isNpc);
				updatePartyList();
				supporter_.hide();
			};
			supporter_.setup(texManager_, backableData_g.supporters, setSupporter);
			// A list holding only a single null entry offers nothing but the empty choice, and
			// march battles use their own squad, so the picker is hidden in both cases. Because &&
			// binds tighter than ||, the march check stands on its own.
			if (backableData_g.supporters.Count == 1 && backableData_g.supporters.FirstOrDefault() == null
			 || backableData_g.marchData != null) {
				supporter_.hide();
			} else {
				supporter_.show();
			}

			// The first callback runs on a page change and refreshes the page buttons, readiness
			// and advantages for the party now centred. The second reopens the supporter picker,
			// except in a march or while the advantage window is toggled on. The third shows the
			// no-edit toast.
			partyHolder_.setup(
				texManager_,
				() =>
				{
					checkPageChangeBtn(partyHolder_.CurrentPageInfo.index, partyHolder_.ElemNum - 1);
					checkBattleReady(partyHolder_.CurrentPageInfo.index);
					updateAdvList(partyHolder_.CurrentPageInfo.index);
				},
				() =>
				{
					if (backableData_g.marchData != null) {
						return;
					}
					if (!fesAdvButton_.Current) {
						supporter_.show();
					}
				},
				() => {
					Common.Toast.Root.show(
						Common.Toast.Mode.Normal,
						Configs.getMessageStr("P_QUESTTOP_MSG_NO_EDIT_TST"),
						false);
				});
			updatePartyList();
			// Opening the editor sets NowEditting and partyEdit_. The close callback rebuilds the
			// list and clears both, which lets update resume syncing the party index.
			partyEditBtn_.onClick.AddListener(() =>
			{
				partyHolder_.NowEditting = true;
				partyEdit_ = PartyEditFullWindow.show(
					texManager_,
					UserData.PlayerParty.Mode.Normal,
					PartyEditManager.Instance.showingNormalPartyIdx,
					true,
					() =>
					{
						updatePartyList();
						updateAdvList(partyHolder_.CurrentPageInfo.index);
						partyHolder_.NowEditting = false;
						partyEdit_ = null;
					});
			});
			// Editing is blocked for preset and march battles. Tapping the disabled button shows a
			// toast whose message depends on whether a march is active.
			partyEditBtn_.interactable = !backableData_g.presetData.IsEnabled && null == backableData_g.marchData;
			partyEditBtn_.OnClickDisabled.AddListener(() =>
			{
				Common.Toast.Root.show(
					Common.Toast.Mode.Normal,
					Configs.getMessageStr(backableData_g.marchData == null ?
						"P_QUESTTOP_MSG_NO_EDIT_TST" : "P_QUESTTOP_MSG_MARCH_NO_EDIT_TST"),
					false);
			});

			partyPrevBtn_.onClick.AddListener(() => partyHolder_.snapNext());
			partyNextBtn_.onClick.AddListener(() => partyHolder_.snapPrev());

			// In march mode the squad handler replaces the party carousel. Its busy flag disables
			// submit, and its third callback saves stocks through the API behind a connecting
			// indicator that is disposed on completion. readyCheck_ is evaluated here without a
			// unit list because updatePartyList returns early in march mode.
			if (backableData_g.marchData != null) {
				marchSquad_.setup(
					texManager_,
					() => {
						return backableData_g.marchData;
					},
					(b) =>
					{
						submitButton_.interactable = !b;
					},
					() =>
					{
						var ldHdl = Common.LoadingEffect.play(Common.LoadingEffect.Type.Connecting);

						backableData_g.marchData.apiModifyStocks(
							backableData_g.marchData.frontierId,
							backableData_g.marchData.mapId)
							.TakeUntilDestroy(gameObject).Subscribe(_ => {}, () => {
								ldHdl.Dispose();
								ldHdl = null;
							});
					});
				marchSquad_.show();
				readyCheck_ = BattleReadyCheck.evaluate();
				partyHolderRoot_.SetActive(false);
			} else {
				marchSquadRoot_.SetActive(false);
			}

			// Choosing a weak attribute in the area list passes it to the party carousel, the
			// march squad and the supporter picker.
			areaHolder_.setup(
				texManager_,
				selWeakAttr =>
				{
					partyHolder_.tgtWeakAttr = selWeakAttr;
					marchSquad_.setTgtWeakAttr(selWeakAttr);
					supporter_.setTgtWeakAttr(selWeakAttr);
				});
			var stageTbl = openPrm.questType.StgTbl.get(openPrm.stageId);
			var areaEaId = 0u;
			var bossEaId = 0u;
			var lv = -1;
			// Frontier stages supply enemy-ability table ids and a level. Other quests keep the
			// ids at 0 and the level at -1.
			if (openPrm is OpenParamFrontier) {
				var openPrmF = (OpenParamFrontier)openPrm;
				areaEaId = openPrmF.areaEATblId;
				bossEaId = openPrmF.bossEATblId;
				var hexTbl = new Frontier_HexTableAccessor(openPrmF.mapId + "_hex");
				// Level is the hex's recommended level plus the buff delta plus the march boss
				// bonus for the march level, with a floor of 1. Recommended 5, buff -6 and no
				// march give max(1, -1) = 1.
				lv = Math.Max(1, hexTbl.getRecomLv(openPrmF.hexId) + openPrmF.buff.getDeltaStgLv()
					+ (int)(openPrmF.marchData != null
						? Singleton<March_MapTableAccessor>.Instance.getAddBossLvs(openPrmF.froId)[openPrmF.marchData.Level]
						: 0));
				// The hex table accessor is disposed straight after its single lookup.
				hexTbl.Dispose();
			}
			for (var i = 0; i < stageTbl.areas.Count; ++i) {
				// pushFront adds each area at the front, so the list ends up in reverse order of
				// i. Every area gets the same stage id hash.
				areaHolder_.pushFront(new AreaHolder.ElemInfo(
					openPrm.questType,
					openPrm.playStatus,
					i,
					CRC32.compute(openPrm.stageId, uint.MaxValue),
					i * areaHldImgDelay_,
					areaEaId,
					bossEaId,
					lv));
			}
			areaHolder_.resetViewPos(1f);
			areaHolder_.firstSelect();

			fesAdv_.setup(texManager_);
			fesAdv_.hide();
			// The toggle starts off and shows or hides the advantage window.
			fesAdvButton_.setup(false, (b) =>
			{
				if (b) {
					fesAdv_.show();
				} else {
					fesAdv_.hide();
				}
			});

			// Advantages are first built for the stored party index, before any carousel page
			// change fires.
			updateAdvList(PartyEditManager.Instance.showingNormalPartyIdx);

			// After the analyze window closes, readiness is evaluated again for the shown party.
			// In march mode readyCheck_ keeps the value set during setup.
			analyzeBtn_.OnWindowClose = () =>
			{
				if (backableData_g.marchData == null) {
					checkBattleReady(partyHolder_.CurrentPageInfo.index);
				}
			};

			submitButton_.setTappedSE();
			// Submit checks three things in order: the stage is playable, it has not expired, and
			// the party is ready. The first two failures send the player back through
			// backToPartList. A ready party may still get a toast before the battle starts.
			submitButton_.onClick.AddListener(() =>
			{
				bool playable = openPrm.questType.StgTbl.isPlayable(openPrm.stageId);
				if (!playable) {
					Player.playSE("button_positive");
					PlayableCheck.openErrorWin(backToPartList);
				} else if (ExpireChecker.isExpire(openPrm.expireAt)) {
					Player.playSE("button_positive");
					ExpireChecker.openEndedDiag(backToPartList);
				} else {
					// Preset battles first show an OK dialog. Its handler starts the battle and
					// returns true.
					var transBattle_ = new Action(() =>
					{
						if (backableData_g.presetData.IsEnabled) {
							var dlg = Sub.UI.SimpleWindow.SimpleDialog.createOk(
								FramePageController.WindowRoot,
								Configs.getMessageStr("P_QUESTTOP_MSG_PRESET_BTL_WARN_DLG_TTL"),
								Configs.getMessageStr("P_QUESTTOP_MSG_PRESET_BTL_WARN_DLG_BODY"),
								a => {
									transBattle();
									return true;
								});
						} else {
							transBattle();
						}
					});

					if (readyCheck_.isReady) {
						readyCheck_.tryShowToast();
						transBattle_();
					} else {
						Player.playSE("button_positive");
						// An arm capacity overflow opens the gear-over window instead of the
						// generic error window.
						if (readyCheck_.errorArmCapOver) {
							SubPages.GearOverWin.Body.create(FramePageController.WindowRoot);
						} else {
							readyCheck_.requestErrorWindow(transBattle_, null);
						}
					}
				}
			});

			var tutData = UserStatus.Instance.tutorialData;
			// The tutorial plays only when compare returns 0 for this main-progress key.
			var doTutorial = tutData.CurMainProg.compare("main_3rdBtl") == 0;
			if (doTutorial) {
				// Both targets are the first supporter element, so First throws if the picker
				// holds none.
				var tgtElem = supporter_.Holder.GetComponentsInChildren<Supporter.Holder.Elem>().First();
				var tgtElemInfo = supporter_.Holder.Elements.First();

				var tutoM = Common.TutorialMask.Root.Instance;
				// The tutorial steps run in order: a voice line, an arrow on the supporter,
				// automatic selection of the first supporter through setSupporter, a second voice
				// line, then an arrow on the submit button. Each step waits its delay, and AddTo
				// ties the chain to the page's lifetime.
				Observable.ReturnUnit()
				.SelectMany(tutoM.blockWaitSt(1.0, () => {
					return tutoM.showHitokoe_OLD(
						"cbase_006_01", new string[]{"MAIN_KOE_400_25_1","MAIN_KOE_400_25_2"});
				})).SelectMany(tutoM.blockWaitSt(0.5, () => {
					return tutoM.showArrow(
						tgtElem,
						"MAIN_QUEST_SELECT_SUP",
						true,
						Arrow.Mode.BlockAndNotTellTgt);
				})).Do(_ => {
					Player.playSE("button_positive");
					setSupporter(backableData_g.supporters.First());
				}).SelectMany(tutoM.blockWaitSt(1.0, () => {
					return tutoM.showHitokoe_OLD(
						"cbase_005_01", new string[]{"MAIN_KOE_400_30_1","MAIN_KOE_400_30_2"});
				})).SelectMany(tutoM.blockWaitSt(0.5, () => {
					return tutoM.showArrow(
						new TargetComp<UIButtonEx>(submitButton_),
						"MAIN_QUEST_SELECT_SALLY",
						true,
						Arrow.Mode.Block);
				})).Subscribe()
				.AddTo(gameObject);
			}
		}

		/// <summary>
		/// Must run before the page opens. It resets supporters to null so the preloading process
		/// fetches fresh stage info. A null openPrm leaves the previous data in place.
		/// </summary>
		public static void preSetup(OpenParam openPrm)
		{
			if (openPrm == null) {
				return;
			}

			backableData_g = new BackableData()
			{
				openPrm = openPrm,
				supporters = null,
			};
		}

		protected override bool onTappedBackBtnCore()
		{
			return true;
		}

		/// <summary>
		/// Keeps PartyEditManager's shown normal party index in step with the carousel page, except
		/// in march mode or while the editor is open.
		/// </summary>
		protected override bool update(float dt)
		{
			if (!base.update(dt)) {
				return false;
			}

			if (backableData_g.marchData == null && partyEdit_ == null && PartyEditManager.Instance.showingNormalPartyIdx != partyHolder_.CurrentPageInfo.index) {
				PartyEditManager.Instance.showingNormalPartyIdx = partyHolder_.CurrentPageInfo.index;
			}

			return true;
		}

		/// <summary>
		/// Clears the quest advantage data primed in setup and drops the analyze callback, which
		/// captures this page.
		/// </summary>
		private void OnDestroy()
		{
			Singleton<Advantage_CharaTableAccessor>.Instance.clearQuestData();
			analyzeBtn_.OnWindowClose = null;
		}

		/// <summary>
		/// Rebuilds the carousel centred on the stored party index. The view position runs from 1
		/// at the first party to 0 at the last: with 5 parties and index 1 it is 1 - 1/4 = 0.75.
		/// Preset and frontier-march quests show a single entry, so both page buttons are hidden.
		/// </summary>
		private void updatePartyList()
		{
			if (backableData_g.marchData != null) {
				return;
			}

			var partyCnt = PartyEditManager.Instance.PartySetting.getPartyCount(UserData.PlayerParty.Mode.Normal);
			var centeringIdx = PartyEditManager.Instance.showingNormalPartyIdx;
			var viewPos = 1f - (float)centeringIdx / (float)(partyCnt - 1);
			resetupPartyList(viewPos);
			if (backableData_g.presetData.IsEnabled) {
				checkPageChangeBtn(0, 0);
			} else if (backableData_g.openPrm.questType == QuestType.FrontierMarch){
				checkPageChangeBtn(0, 0);
			} else {
				checkPageChangeBtn(centeringIdx, partyCnt - 1);
			}
			checkBattleReady(centeringIdx);
		}

		/// <summary>
		/// Builds the advantage window rows for one party. The button stays hidden unless the
		/// festival calls for it and advantage units exist. Ratio items build up in target and
		/// count items in category, keyed by catalog id, plus a row for each matching party
		/// character.
		/// </summary>
		private void updateAdvList(int partyIdx)
		{
			fesAdvButton_.gameObject.SetActive(false);
			if (!UserStatus.Instance.festa.needShowAdvCharaNow) {
				return;
			}
			if (backableData_g.advUnits == null) {
				return;
			}
			if (backableData_g.advUnits.Count == 0) {
				return;
			}
			fesAdvButton_.gameObject.SetActive(true);
			var party = PartyEditManager.Instance.getParty(UserData.PlayerParty.Mode.Normal, partyIdx);
			var target = new Dictionary<uint, AdvCoreArg>();
			var category = new Dictionary<uint, AdvCoreArg>();
			var list = new List<AdvWin.Holder.ElemInfo>();
			// Merges entries by id. A repeated id adds its points to the first entry, which keeps
			// its kind and priority; ratios 10 and 5 for one catalog id sum to 15.
			Action<Dictionary<uint, AdvCoreArg>, uint, AdvCoreArg> addAdvCore = (dict, id, advCoreArg) => {
				if (dict.ContainsKey(id)) {
					dict[id].addPoint(advCoreArg.Pts);
				} else {
					dict[id] = advCoreArg;
				}
			};
			// A catalog row gets priority sortPriority * 10, and points only when the party holds
			// the advantaged unit; otherwise the catalog still appears with 0. A character row
			// uses that priority plus slot + 1, so sortPriority 3 gives 30 for the catalog and 31
			// for a unit in slot 0.
			var addAdv = new Action<Dictionary<uint, AdvCoreArg>, UserData.Unit, AdvArg, int>((dict, unit, arg, pri) => {
				var catId = StrId.cnv(arg.catId);
				var advCoreArg = new AdvCoreArg(
					AdvWin.Holder.ElemInfo.Kind.Target,
					Singleton<CatalogTableAccessor>.Instance.get(catId).sortPriority * 10d,
					unit != null ? arg.pts : 0);
				addAdvCore(dict, catId, advCoreArg);
				if (unit != null) {
					addAdvCore(dict, unit.Character.Id, new AdvCoreArg(
						AdvWin.Holder.ElemInfo.Kind.Chara,
						advCoreArg.pri + pri,
						arg.pts));
				}
			});
			foreach (var adv in backableData_g.advUnits) {
				// Finds the party unit whose base character matches. No match yields the default
				// pair, which leaves unit null and pri -1.
				var item = party.Units.FirstOrDefault(x => x.Value?.Character?.CharaBaseId == adv.UnitId);
				var unit = (UserData.Unit)null;
				var pri = -1;
				if (!item.Equals(default(KeyValuePair<int, UserData.Unit>))) {
					unit = item.Value;
					pri = item.Key + 1;
				}
				foreach (var rItem in adv.RatioItems) {
					addAdv(target, unit, new AdvArg(rItem.CatalogId, rItem.Ratio), pri);
				}
				foreach (var cItem in adv.CountItems) {
					addAdv(category, unit, new AdvArg(cItem.CatalogId, cItem.Count), pri);
				}
			}
			var message = Singleton<MessageTableAccessor>.Instance;
			var rateMsg = message.getMessage("FESTA_MSG_ADVCHR_RATE_TTL");
			var countMsg = message.getMessage("FESTA_MSG_ADVCHR_CNT_TTL");
			foreach (var tItem in target) {
				// Each row's label formats its summed points into the rate or count message.
				list.Add(new AdvWin.Holder.ElemInfo(tItem.Value.pri, tItem.Value.kind, tItem.Key, string.Format(rateMsg, tItem.Value.Pts)));
			}
			foreach (var cItem in category) {
				list.Add(new AdvWin.Holder.ElemInfo(cItem.Value.pri, cItem.Value.kind, cItem.Key, string.Format(countMsg, cItem.Value.Pts)));
			}
			fesAdv_.resetupList(1f, list);
		}

		/// <summary>
		/// Row accumulator: kind and priority are fixed at creation, and only the points grow
		/// through addPoint.
		/// </summary>
		private class AdvCoreArg
		{
			public readonly AdvWin.Holder.ElemInfo.Kind kind;
			public readonly double pri;

			public AdvCoreArg(AdvWin.Holder.ElemInfo.Kind kind, double pri, int pts)
			{
				this.kind = kind;
				this.pri = pri;
				Pts = pts;
			}

			public int Pts { get; private set; }

			public int addPoint(int pts)
			{
				Pts += pts;
				return Pts;
			}
		}

		/// <summary>
		/// Holds a catalog id string and its points, cast from long to int.
		/// </summary>
		private class AdvArg
		{
			public readonly string catId;
			public readonly int pts;

			public AdvArg(string catId, long pts)
			{
				this.catId = catId;
				this.pts = (int)pts;
			}
		}

		/// <summary>
		/// Evaluates readiness for one normal party's units. The party is read from UserStatus
		/// rather than from PartyEditManager.
		/// </summary>
		private void checkBattleReady(int partyIndex)
		{
			var partySetting = UserStatus.Instance.partySetting;
			var units = partySetting.getParty(UserData.PlayerParty.Mode.Normal, partyIndex).Units;
			readyCheck_ = BattleReadyCheck.evaluate(units.Select(a => a.Value).ToArray());
		}

		/// <summary>
		/// Clears the carousel and refills it with one preset or march entry, or with one entry for
		/// each normal party, then positions the view.
		/// </summary>
		private void resetupPartyList(float viewPos)
		{
			partyHolder_.removeAll();

			if (backableData_g.presetData.IsEnabled) {
				partyHolder_.push(new PartyHolder.ElemInfo(0, backableData_g.presetData));
			} else if (backableData_g.marchData != null) {
				partyHolder_.push(new PartyHolder.ElemInfo(0, backableData_g.marchData));
			} else {
				var partyCnt = PartyEditManager.Instance.PartySetting.getPartyCount(UserData.PlayerParty.Mode.Normal);
				for (var i = 0; i < partyCnt; ++i) {
					partyHolder_.push(new PartyHolder.ElemInfo(i, UserData.PlayerParty.Mode.Normal));
				}
			}
			partyHolder_.resetViewPos(viewPos);
		}

		/// <summary>
		/// The prev button hides on the first page and the next button on the last; passing (0, 0)
		/// hides both.
		/// </summary>
		private void checkPageChangeBtn(int current, int max)
		{
			partyPrevBtn_.gameObject.SetActive(current != 0);
			partyNextBtn_.gameObject.SetActive(current != max);
		}

		/// <summary>
		/// Plays the submit effect, then fades the BGM out over one second and runs the screen
		/// fader. When the fader emits, the lineup and battle setting are built and the battle
		/// starts, after the stage's before-script if it has one.
		/// </summary>
		private void transBattle()
		{
			RxEx.makeFromCB(cb => submitFx_.show(cb), null)
				.SelectMany(_ =>
				{
					Player.stopBGM(1f);
					return Foreground.Instance.UniversalFader.playAsStream(true);
				})
				.Subscribe(_ =>
				{
					Dictionary<int, UserData.Unit> units = null;
					Btl.March.ContinuousParam[] continuousParams = null;
					if (backableData_g.presetData.IsEnabled) {
						units = backableData_g.presetData.Units;
					} else if (backableData_g.marchData != null) {
						var stocks = backableData_g.marchData.getBattleStocks();
						units = stocks.ToDictionary(db => db.Key, ei => new UserData.Unit(ei.Value.chara));
						continuousParams = stocks.Select(er => er.Value.continuousParam).ToArray();
					} else {
						var partySetting = UserStatus.Instance.partySetting;
						units = partySetting.getParty(
							UserData.PlayerParty.Mode.Normal,
							PartyEditManager.Instance.showingNormalPartyIdx).Units;
					}
					// Lineup of four slots indexed by each unit's party slot key. Units without a
					// character are skipped, and i counts the members placed.
					var battleUnits = new UserData.Unit[4];
					var i = 0;
					foreach (var u in units) {
						if (u.Value.Character == null) {
							continue;
						}
						// Party members are tagged with the local player's id.
						u.Value.playerId = Synchronizer2.Instance.UserNameId;
						battleUnits[u.Key] = u.Value;
						++i;
					}
					// The supporter takes the first empty slot, with the member count as playerId.
					// With three members in slots 0 to 2, it goes to slot 3 with playerId 3.
					if (supporterData_?.Unit != null) {
						var slot = Array.IndexOf(battleUnits, null);
						supporterData_.Unit.playerId = i;
						battleUnits[slot] = supporterData_.Unit;
					}

					BattleStartSetting.QuestInfo questInfo = null;

					// The four frontier quest types carry frontier parameters. Every other type is
					// treated as a normal quest, with difficulty + 1 as its level, the same level
					// sent during preloading.
					if (backableData_g.openPrm.questType == QuestType.FrontierQuest
					 || backableData_g.openPrm.questType == QuestType.FrontierEvent
					 || backableData_g.openPrm.questType == QuestType.FrontierStory
					 || backableData_g.openPrm.questType == QuestType.FrontierMarch) {
						var openPrmF = (OpenParamFrontier)backableData_g.openPrm;
						questInfo = new BattleStartSetting.QuestFroInfo(
							openPrmF.froId, openPrmF.mapId, openPrmF.hexIdIndex, openPrmF.buff);
					} else {
						var openPrmQ = (OpenParamQuest)backableData_g.openPrm;
						questInfo = new BattleStartSetting.QuestNmlInfo(
							openPrmQ.data.SectionId, (int)openPrmQ.difficulty + 1);
					}

					// perfectNum receives the goal count, not the remaining count shown on the
					// page. isCleared is true for playStatus values of 2 and up.
					UserStatus.Instance.battleSetting = new BattleStartSetting(
						false, // sugorokuEnable
						false, // merchantEnable
						backableData_g.openPrm.questType.Index,
						questInfo,
						PartyEditManager.Instance.showingNormalPartyIdx,
						supporterData_?.playerInfo?.UserId,
						supporterData_?.playerInfo?.Name,
						backableData_g.openPrm.stageId,
						0, // difficulty, 使用不能
						battleUnits,
						null, // visitor
						backableData_g.openPrm.stageMission,
						backableData_g.openPrm.chapTitle,
						backableData_g.openPrm.secTitle,
						backableData_g.openPrm.questType.StgTbl,
						2, // playable
						-1, // pts
						perfectNum: backableData_g.perfectInfo != null ? (int)backableData_g.perfectInfo.SuccessNumberToGachapoint : 0,
						isCleared: (int)backableData_g.openPrm.playStatus >= 2,
						isPresetBattle: backableData_g.presetData.IsEnabled,
						marchParams: continuousParams);

					var beforeScript = backableData_g.openPrm.beforeScript;
					// Without a before-script, the battle is created at once.
					if (string.IsNullOrEmpty(beforeScript)) {
						Game.Instance.createBattle();
					} else {
						var setting = UserStatus.Instance.battleSetting;
						uint tipsKeyHash = 0;
						// A loading tip id is looked up from the section table for normal quests
						// or from the hex table for frontier ones, then passed to the scenario
						// player.
						if (setting.questInfo is BattleStartSetting.QuestNmlInfo) {
							var nmlInfo = (BattleStartSetting.QuestNmlInfo)setting.questInfo;
							var secIdHash = PMath.CRC32.compute(nmlInfo.secId, uint.MaxValue);
							var questType = QuestType.getFromIndex(setting.questType);
							tipsKeyHash = questType.SecTbl.getTips(secIdHash);
						} else {
							var froInfo = (BattleStartSetting.QuestFroInfo)setting.questInfo;
							var hexTbl = new Frontier_HexTableAccessor(
								froInfo.mapId + "_hex");
							tipsKeyHash = hexTbl.getTips(froInfo.hexIdx.ToString());
							hexTbl.Dispose();
						}
						// The script's clear flag is 1 when the stage status is Clear or Complete.
						var isClear = backableData_g.openPrm.playStatus == OpenParam.PlayStatus.Clear
							|| backableData_g.openPrm.playStatus == OpenParam.PlayStatus.Complete;
						Dictionary<string, Kite.BCInterpreterBuilder.ConstValue> outVars = new Dictionary<string, Kite.BCInterpreterBuilder.ConstValue>{
							{
								"Scenario_Clear_Flag",
								 new Kite.BCInterpreterBuilder.ConstValue(isClear ? 1 : 0)
							},
						};

						// The battle is created only in the scenario's completion callback.
						// withForce9x16 is true only when the option value equals 2.
						ServiceLocator<ScenarioPlayer>.Instance.request(
							beforeScript,
							() =>
							{
								Game.Instance.createBattle();
							},
							texManager:texManager_,
							constValue:outVars,
							tipsId:tipsKeyHash,
							withForce9x16:Singleton<global::Config.OptionParameters>.Instance.IsForce9x16Mode.Value == 2);
					}
				})
				.AddTo(gameObject);
		}

		/// <summary>
		/// Static lookup by user id among the cached supporters, skipping the null empty-choice
		/// entry. It returns null when preSetup has not run.
		/// </summary>
		public static Supporter.SupportData getSupporter(uint supporterId)
		{
			if (backableData_g == null) {
				return null;
			}
			return backableData_g.supporters.Find(x => x != null && (uint)x.playerInfo.UserId == supporterId);
		}

		/// <summary>
		/// Serialized group of objects that are switched on or off together.
		/// </summary>
		[Serializable]
		private class ToggleVisObj
		{
			public GameObject[] obj;

			public void setVis(bool vis)
			{
				foreach (var o in obj) {
					o.SetActive(vis);
				}
			}
		}

		/// <summary>
		/// Shared data the page rebuilds itself from. supporters stays null until the preloading
		/// process fills it together with the other fields.
		/// </summary>
		private class BackableData
		{
			public OpenParam openPrm;
			public List<WebApi.Decoder.CommonAdvantageUnitType> advUnits;
			public List<Supporter.SupportData> supporters;
			public PresetData presetData;
			public WebApi.Decoder.CommonPerfectBonusInfo perfectInfo;
			public Pages.Frame.QuestTop.SubPages.FrontierMap.March.Data marchData;
		}

		/// <summary>
		/// Page metadata; only the prefab name is set.
		/// </summary>
		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName
			{
				get { return "QuestSubPageStoryBriefing"; }
			}

			public override string BgPrefabName
			{
				get { return null; }
			}

			public override string BgmName
			{
				get { return null; }
			}

			public override string Title
			{
				get { return null; }
			}

			/// <summary>
			/// Wraps the stage-info fetch in a connecting indicator.
			/// </summary>
			public override UniRx.IObservable<object> preLoadingProcess(object prm)
			{
				return Common.LoadingEffect.playWithStream(preLoadingProcessImpl(prm), Common.LoadingEffect.Type.Connecting);
			}

			private UniRx.IObservable<object> preLoadingProcessImpl(object prm)
			{
				// A non-null supporters list means the data is already loaded, so the API call is
				// skipped. preSetup clears the list to force a reload.
				if (backableData_g.supporters != null) {
					return base.preLoadingProcess(null);
				}

				if (backableData_g.openPrm is OpenParamQuest) {
					var openPrm = (OpenParamQuest)backableData_g.openPrm;
					// The level sent is difficulty + 1, the same value transBattle uses as the
					// quest level.
					var apiParams = new Dictionary<string, object>{
						{ "quest_type", openPrm.questType.Index },
						{ "section_id", openPrm.data.SectionId },
						{ "level", ((int)openPrm.difficulty + 1) },
					};
					return WebApi.Caller.api_singlequest_get_stage_info(apiParams)
						.Select<WebApi.Decoder.Api.Singlequest.GetStageInfo, object>(r =>
						{
							backableData_g.advUnits = r.Result.AdvantageUnits.ToList();
							backableData_g.supporters = new List<Supporter.SupportData>();
							string supporterType;
							// The supporter type comes from the section table entry for Normal or
							// Hard. Any other difficulty stops with an error and returns null.
							switch (openPrm.difficulty) {
							case Difficulty.Normal: supporterType = openPrm.questType.SecTbl.getNormal(openPrm.data.SectionId); break;
							case Difficulty.Hard: supporterType = openPrm.questType.SecTbl.getHard(openPrm.data.SectionId); break;
							default: Diagnostics.Error.stop("invalid difficulty:" + openPrm.difficulty); return null;
							}
							var setSupporter = openPrm.questType.LvTbl.getSupportType(supporterType);
							foreach (var s in r.Result.Supporters) {
								backableData_g.supporters.Add(new Supporter.SupportData(s));
							}
							// Unless the stage forces an NPC, a null entry is appended as the
							// empty choice in the picker.
							if (setSupporter != Quest_LevelTableAccessor.SupportType.ForceNPC) {
								backableData_g.supporters.Add(null);
							}
							backableData_g.presetData = new PresetData(r.Result.PresetUnits);
							// Normal quests clear the march data and perfect info, which only the
							// frontier branch sets.
							backableData_g.marchData = null;
							backableData_g.perfectInfo = null;
							return null;
						});
				} else {
					// The frontier API takes the frontier key looked up from its hash.
					var openPrm = (OpenParamFrontier)backableData_g.openPrm;
					var apiParams = new Dictionary<string, object>{
						{ "frontier_id", Singleton<FrontierTableAccessor>.Instance.getKeyFromHash(openPrm.froId) },
						{ "map_id", openPrm.mapId },
						{ "hex_id", openPrm.hexIdIndex },
					};
					return WebApi.Caller.api_frontier_get_stage_info(apiParams)
						.Select<WebApi.Decoder.Api.Frontier.GetStageInfo, object>(r =>
						{
							backableData_g.advUnits = r.Result.AdvantageUnits.ToList();
							backableData_g.supporters = new List<Supporter.SupportData>();
							foreach (var s in r.Result.Supporters) {
								backableData_g.supporters.Add(new Supporter.SupportData(s));
							}
							// Frontier stages read the support type from the open parameters
							// instead of from the level table.
							if (openPrm.supType != Quest_LevelTableAccessor.SupportType.ForceNPC) {
								backableData_g.supporters.Add(null);
							}
							backableData_g.presetData = new PresetData(r.Result.PresetUnits);
							backableData_g.marchData = openPrm.marchData;
							backableData_g.perfectInfo = r.Result.PerfectBonusInfo;
							return null;
						});
				}
			}
		}
	}
}
