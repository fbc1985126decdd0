/*
 * Shows the sections of one chapter as a tappable list, together with a banner, a remaining-time
 * label, an optional shop button, a refresh button and a chapter-limited recommended-match button.
 * Before the page loads, preLoadingProcess fetches the chapter and its sections into the static
 * backableData_g. setup then builds the UI from that cache, and resetupList fills the holder from
 * its sections. The cache outlives the page, so reopening with a null quest type reuses the stored
 * quest, part and chapter. The refresh and matching requests sit in SerialDisposables that
 * OnDestroy releases.
 */
namespace Pages.Frame.QuestTop.SubPages.UpdateSecList
{
	using Common.PageLayout;
	using Config;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using UI;
	using UniRx;
	using UnityEngine;
	using UnityEngine.UI;
	using WebApi.Decoder.Api.Matching;
	using WebApi.Decoder.Api.Quest;
	using WebApi.Decoder;
	using Caller = WebApi.Caller;
	using ChapSecData = WebApi.Decoder.Api.Quest.GetSections.ResultType;
	using TexCls = TexClusterForImage.ManagerRoot;
	
	/// <summary>
	/// メインクラス.
	/// </summary>
	public sealed class Main : SubPages.SubPageBaseT<Main, Main.StaticParameters, object, object>
	{
		[SerializeField]
		private TexClusterForImage.ImageWithTexCluster banner_ = null;
		[SerializeField]
		private Holder.ScrollHolder holder_ = null;
		[SerializeField]
		private UIButtonEx updateBtn_ = null;
		[SerializeField]
		private GameObject durationRoot_ = null;
		[SerializeField]
		private UITextEx durationLbl_ = null;
		[SerializeField]
		private UIButtonEx recommendBtn_ = null;
		[SerializeField]
		private UIFlipButton shopBtn_ = null;

		/// <summary>
		/// BackableData.
		/// </summary>
		private class BackableData
		{
			/// <summary>
			/// questType and partId come from the last OpenParam that had a quest type; chapter and
			/// sections are filled from the get_sections response.
			/// </summary>
			public QuestType questType;
			public uint partId = 0U;
			public CommonQuestChapterType chapter;
			public CommonQuestSectionType[] sections;	// 要素順.
		}
		/// <summary>
		/// backableData.
		/// </summary>
		private static BackableData backableData_g = null;
		

		/// <summary>
		/// StaticParameters.
		/// </summary>
		public class StaticParameters : StaticParametersBase
		{
			/// <summary>
			/// Chapter BGM picked in preLoadingProcess; it falls back to "bgm_quest_page" when the
			/// chapter table returns null or empty.
			/// </summary>
			private string bgmName_;

			/// <summary>
			/// Prefab名.
			/// </summary>
			public override string PrefabName { get { return "QuestSubPageUpdateSecList"; } }
			/// <summary>
			/// BG-Prefab名.
			/// </summary>
			public override string BgPrefabName { get { return null; } }
			/// <summary>
			/// BGM名.
			/// </summary>
			public override string BgmName { get { return this.bgmName_; } }
			/// <summary>
			/// タイトル名.
			/// </summary>
			public override string Title { get { return null; } }

			/// <summary>
			/// ロード前処理.
			/// </summary>
			/// <param name="prm">パラメータ.</param>
			public override UniRx.IObservable<object> preLoadingProcess(object prm)
			{
				// A non-null questType marks a fresh opening. A null one means reopening from
				// backableData_g, which must then already hold a loaded chapter. chapId is read
				// before the cache is replaced, because the reopen case takes it from the stored
				// chapter.
				var openParam = (OpenParam)prm;

				// バックアップ生成チェック.
				var chapId = openParam.questType != null ? openParam.chapId : StrId.cnv(backableData_g.chapter.ChapterId);
				if (openParam.questType != null) {
					// A fresh cache has null sections, so the check below always fetches for a new
					// opening.
					backableData_g = new BackableData();
					backableData_g.questType = openParam.questType;
					backableData_g.partId = openParam.partId;
				}

				// Skips the request when sections are cached and no reload was forced;
				// forceReload_ is cleared only on the fetching path.
				if (null != backableData_g.sections && !this.forceReload_) {
					// 既にロード済み.
					return base.preLoadingProcess(null);
				}
				this.forceReload_ = false;
				// リセット.

				this.bgmName_ = backableData_g.questType.ChapTbl.getBgm(chapId);
				if (String.IsNullOrEmpty(this.bgmName_)) {
					this.bgmName_ = "bgm_quest_page";
				}
				
				// Web通信生成.
				List<Dictionary<string, object>> conds = new List<Dictionary<string, object>>();
				// part_id and chapter_id are sent as table keys looked up from their hashes.
				conds.Add(new Dictionary<string, object>{
					{ "quest_type", backableData_g.questType.Index },
					{ "part_id", Update_Quest_PartTableAccessor.Instance.getKeyFromHash(backableData_g.partId) },
					{ "chapter_id", backableData_g.questType.ChapTbl.getKeyFromHash(chapId) }
				});
				var param = new Dictionary<string, object>{
					{ "conditions", conds }
				};
				
				// Observableを返す.
				return Caller
					.api_quest_get_sections(param)
					.Select(ret => {
						// Only the first chapter is kept, and First() throws if the response holds
						// no chapters. The emitted value is null; the data lives in
						// backableData_g.
						backableData_g.chapter = ret.Result.Chapters.First();
						backableData_g.sections = ret.Result.Sections.ToArray();
						return null as object;
					});
			}
		}



		
		/// <summary>
		/// OpenParam.
		/// </summary>
		public class OpenParam
		{
			/// <summary>
			/// A null questType makes preLoadingProcess reuse the cached quest, part and chapter
			/// and ignore partId and chapId.
			/// </summary>
			public readonly QuestType questType;
			public readonly uint partId;
			public readonly uint chapId;

			/// <summary>
			/// コンストラクタ.
			/// </summary>
			public OpenParam(QuestType questType, uint partId, uint chapId)
			{
				this.questType = questType;
				this.partId = partId;
				this.chapId = chapId;
			}
		}
		
		

		/// <summary>
		/// タブキーの有無.
		/// </summary>
		public override bool IsVisibleSubmitBtn { get { return false; } }



		/// <summary>
		/// 戻るパーツ.
		/// </summary>
		private Action backToPartList_ = null;
		/// <summary>
		/// 破棄管理.
		/// </summary>
		private UniRx.SerialDisposable getSectionDisp_ = new UniRx.SerialDisposable();
		/// <summary>
		/// Battle readiness is captured once in setup; the recommend button reads this stored
		/// result.
		/// </summary>
		private BattleReadyCheck.Result readyCheck_ = null;
		/// <summary>
		/// Holds the recommended-join subscription. Assigning a new one disposes the previous one,
		/// so a repeated tap cancels the earlier request.
		/// </summary>
		private UniRx.SerialDisposable chapRandomDisp_ = new UniRx.SerialDisposable();

		/// <summary>
		/// セットアップ.
		/// </summary>
		/// <param name="onSelected">onSelected.</param>
		/// <param name="backToPartList">backToPartList.</param>
		public void setup(
			Action<QuestType, uint, long> onSelected,
			Action backToPartList
		)
		{
			// Handed to the expiry dialogs so that closing them leads back to the part list.
			this.backToPartList_ = backToPartList;
			this.banner_.setup(this.texManager_);
			{
				var url = backableData_g.questType.ChapTbl.getTopBanner(
					backableData_g.chapter.ChapterId);
				this.banner_.load(url, url);
			}
			{
				// A missing chapter or a zero ExpireAt hides the duration row.
				var expireAt = backableData_g.chapter?.ExpireAt ?? 0L;
				this.durationRoot_.SetActive(0L != expireAt);
				this.durationLbl_.text = Common.TimeG.ExpireChecker.getRemDuraStr(expireAt);
			}
			{
				if (backableData_g.questType.ChapTbl.getShowShopBtn(backableData_g.chapter.ChapterId)) {
					this.shopBtn_.onClick.AddListener(() => {
						Common.ItemShop.Body.show(Game.TexManager, null);
					});
				} else {
					this.shopBtn_.gameObject.SetActive(false);
				}
			}
			
			this.readyCheck_ = BattleReadyCheck.evaluate();
			this.holder_.setup(
				null,
				(info) => {
					Sound.Player.playSE("button_positive");

					// The checks run in order, and the first failure ends the tap. Missing battle
					// data stops with an error, a section that hasn't started shows a toast, an
					// unplayable one opens the playable error window, and an expired one opens the
					// ended dialog. Only a row that passes all four reaches onSelected with the
					// quest type, section id and expiry.
					if (!this.battleIdTableCheck(info.id)) {
						Diagnostics.Error.stop(null);
						return;
					} else
					if (info.IsNotStart) {
						// 開始前のクエストは開始しない.
						Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_MULTI_NOT_START"));
						return;
					} else
					if (!info.isPlayable) {
						PlayableCheck.openErrorWin(null);
						return;
					} else
					if (Common.TimeG.ExpireChecker.isExpire(info.expireAt)) {
						Common.TimeG.ExpireChecker.openEndedDiag(this.backToPartList_);
						return;
					} else {
						onSelected(
							backableData_g.questType,
							info.id,
							info.expireAt);
					}
				});
			// The first build uses view position 1.0f; later refreshes restore the user's own
			// position instead.
			this.resetupList(1.0f);

			this.updateBtn_.onClick.AddListener(() => {
				this.updateSectionList();
			});

			this.recommendBtn_.onClick.AddListener(() => {
				// Does nothing further when multiplayer is suppressed.
				if (!this.Parent.checkSuppression(Common.Suppression.Mode.Multi, "SYSTEM_MSG_SPR_QUE_MLT")) {
					return;
				}

				// When gear capacity is exceeded, only the gear-over window opens and no request
				// is sent.
				if (this.readyCheck_.errorArmCapOver) {
					// ギアオーバー.
					SubPages.GearOverWin.Body.create(
						FramePageController.WindowRoot);
				} else {
					var lfx = Common.LoadingEffect.play(
						Common.LoadingEffect.Type.Connecting);
					// This request is limited to the cached quest type, part and chapter, plus the
					// shown party.
					this.chapRandomDisp_.Disposable = Caller
						.api_matching_chapter_recommended_join_lobby(new Dictionary<string, object>{
							{ "quest_type", backableData_g.questType.Index },
							{ "party_number", Pages.Frame.PartyTop.PartyEditManager.Instance.showingNormalPartyIdx },
							{ "part_id", Update_Quest_PartTableAccessor.Instance.getId(backableData_g.partId) },
							{ "chapter_id", backableData_g.chapter.ChapterId }
						})
						.Subscribe((r) => {
							// Releases the finished subscription and hides the connecting effect
							// before branching on the result.
							this.chapRandomDisp_.Disposable = null;
							lfx.Dispose();
							// On success, the lobby's quest type and section id open the battle
							// room; otherwise the join state is passed to the error window.
							if (RandomJoinStatus.isSucress(r.Result.State)) {
								// 成功.
								this.parent_.ParentPage.transWithFading<BattleRoomPage>(
									new Pages.Frame.BattleRoom.MainPage.MainPageOpenParam(
										QuestType.getFromIndex(r.Result.Lobby.QuestType),
										StrId.cnv(r.Result.Lobby.SectionId),
										r.Result.Lobby,
										null,
										false));
							} else {
								// 失敗.
								RandomJoinStatus.openErrorWin(r.Result.State);
							}
						});
				}
			});
		}

		/// <summary>
		/// BackBtn操作.
		/// </summary>
		protected override bool onTappedBackBtnCore()
		{
			// Calls UpdateTop.Main.markForceReload before allowing back navigation. UpdateTop's
			// preLoadingProcess refetches whenever its forceReload_ flag is set.
			UpdateTop.Main.markForceReload();
			return true;
		}
		

		/// <summary>
		/// 破棄.
		/// </summary>
		private void OnDestroy()
		{
			// Disposing both serials cancels any pending request, so its callback won't run
			// against this destroyed page.
			this.getSectionDisp_.Disposable = null;
			this.chapRandomDisp_.Disposable = null;
		}

		/// <summary>
		/// リスト再構成.
		/// </summary>
		/// <param name="viewPos">進みを合わせるか.</param>
		private void resetupList(float viewPos)
		{
			// Clearing first keeps a rebuild from duplicating rows.
			this.holder_.removeAll();

			foreach (var chapter in backableData_g.sections) {
				// Sections with no stage in the battle tables are skipped with a warning. push
				// orders the rest by sortPriority, so the server's order doesn't decide the
				// display order.
				if (!this.battleIdTableCheck(StrId.cnv(chapter.SectionId))) {
					Diagnostics.Error.warn(null);
					continue;
				} else {
					this.holder_.push(new Holder.ElemInfo(chapter));
				}
			}

			this.holder_.resetViewPos(viewPos);
		}

		/// <summary>
		/// Http通信.
		/// </summary>
		private void updateSectionList()
		{
			var lfxHndl = Common.LoadingEffect.play(
				Common.LoadingEffect.Type.Loading);

			// Captured before the request so that the rebuilt list returns to the same scroll
			// position.
			var viewPos = this.holder_.ViewPos;
			
			List<Dictionary<string, object>> conds = new List<Dictionary<string, object>>();
			conds.Add(new Dictionary<string, object>{
				{ "quest_type", backableData_g.questType.Index },
				{ "part_id", Update_Quest_PartTableAccessor.Instance.getKeyFromHash(backableData_g.partId) },
				{ "chapter_id", backableData_g.chapter.ChapterId }
			});
			var param = new Dictionary<string, object>{
				{ "conditions", conds }
			};
			
			// 送信実行.
			this.getSectionDisp_.Disposable = Caller
				.api_quest_get_sections(param)
				.Subscribe((ret) => {
					this.getSectionDisp_.Disposable = null;
					lfxHndl.Dispose();
					{
						// The cache is replaced before the expiry check, so even an expired
						// response updates sections; the list is rebuilt only when the response
						// hasn't expired.
						backableData_g.sections = ret.Result.Sections.ToArray();
						
						if (Common.TimeG.ExpireChecker.isExpire(ret.ExpireAt)) {
							Common.TimeG.ExpireChecker.openEndedDiag(this.backToPartList_);
							return;
						} else {
							this.resetupList(viewPos);
						}
					}
				});
		}

		/// <summary>
		/// Battle.ID.Tableの存在チェック.
		/// </summary>
		private bool battleIdTableCheck(uint secId)
		{
			// Maps the section id to its normal id, then to a quest id through the level table,
			// then to a stage in the stage table. Returns true only when a stage is found.
			var secTbl = backableData_g.questType.SecTbl;
			var normalId = secTbl.getNormal(secId);
			var lvTbl = backableData_g.questType.LvTbl;
			var questId = lvTbl.getQuestId(normalId);
			var stgTbl = backableData_g.questType.StgTbl;
			var stage = stgTbl.get(questId);
			return null != stage;
		}
	}
}
