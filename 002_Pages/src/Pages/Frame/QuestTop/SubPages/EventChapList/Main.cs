/*
 * Lists the chapters and then the frontiers of one event part, and sends a tap to the caller's
 * quest, frontier or expiry action. The part and its fetched lists live in the static
 * backableData_g. preSetup picks the part before the page loads, preLoadingProcess fills the
 * lists, and setup builds the list from them. A cached list is reused when the page is entered
 * again.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Common.PageLayout;
using UnityEngine;
using UniRx;
using WebApi.Decoder;
using WebApi.Decoder.Api.Quest;
using ChapList = Pages.Frame.QuestTop.SubPages.StoryChapList;

namespace Pages.Frame.QuestTop.SubPages.EventChapList {

	/// <summary>
	/// Chapter list of one event part, in the story chapter list's holder; its data lives in a
	/// static so it survives leaving and returning to the page.
	/// </summary>
	public sealed class Main :
		SubPageBaseT<
			global::Pages.Frame.QuestTop.SubPages.EventChapList.Main,
			global::Pages.Frame.QuestTop.SubPages.EventChapList.Main.StaticParameters,
			object,
			object
		>
	{
		/// <summary>静的情報。</summary>
		public class StaticParameters :
					SubPageBaseT<
						Main,
						Main.StaticParameters,
						object,
						object
					>.StaticParametersBase
		{
			public override string PrefabName { get { return "QuestSubPageEventChapList"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return "bgm_quest_page"; } }
			public override string Title { get { return null; } }
			/// <summary>
			/// Reuses the cached chapters unless forceReload_ is set; otherwise fetches the event
			/// part's chapters and frontiers before the page opens.
			/// </summary>
			public override IObservable<object> preLoadingProcess(object prm)
			{
				// The cached lists are reused unless a reload is forced; preSetup with a new part
				// id clears chapters, so a different part always triggers a fetch.
				if (backableData_g.chapters != null && !forceReload_) {
					return base.preLoadingProcess(null);
				}
				forceReload_ = false;

				var param = new Dictionary<string, object>();
				param.Add("quest_type", QuestType.SingleEvent.Index);
				// The server takes the part's table key, so the stored hash is converted back to
				// that key here.
				param.Add("part_id", Story_Quest_PartTableAccessor.Instance.getKeyFromHash(backableData_g.partId));

				return WebApi.Caller.api_quest_get_chapters(param).Select(
					(GetChapters ret) => {
						// Null chapter entries are dropped, and a missing frontier list becomes an
						// empty array, so setup can loop over both without null checks.
						backableData_g.chapters = ret.Result.Chapters.Where(i => i != null).ToArray();
						backableData_g.frontiers = ret.Result.Frontieres == null ? new CommonFrontierType[0] : ret.Result.Frontieres.ToArray();
						return (object)null;
					}
				);
			}
		}

		private class BackableData {
			public uint partId;
			public CommonQuestChapterType[] chapters;
			public CommonFrontierType[] frontiers;
			public uint newChapId;
		}

		/// <summary>
		/// Static, so the part and its lists outlive the page instance and survive leaving and
		/// returning.
		/// </summary>
		private static BackableData backableData_g = new BackableData();

		[SerializeField]
		private ChapList.ScrollHolder holder_;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public override COPView.Root.Info COPVInfo
		{
			get { return new COPView.Root.Info(backableData_g.partId, COPView.Root.Info.State.Part); }
		}

		/// <summary>
		/// onExpired runs, after the ended-event notice, when a chapter of an event that has ended
		/// is tapped.
		/// </summary>
		public void setup(Action<uint, uint> onSelectedQuest, Action<uint, QuestType> onSelectedFrontier, Action onExpired)
		{
			holder_.setup(
				texManager_,
				(ChapList.ElemInfo info) => {
					Sound.Player.playSE("button_positive");
					// The checks run in this order: a chapter that has not started only shows the
					// toast and never reaches the expiry check. Only a chapter that is started and
					// not expired goes to the frontier or quest action.
					if (info.IsNotStart) {
						Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_SCHAP_NOT_START"));
					}
					else if (Common.TimeG.ExpireChecker.isExpire(info.expireAt)) {
						Common.TimeG.ExpireChecker.openEndedDiag(onExpired);
					}
					else if (info.isFrontire) {
						onSelectedFrontier(info.id, info.questType);
					}
					else {
						onSelectedQuest(backableData_g.partId, info.id);
					}
				}
			);

			// Clearing first keeps a repeated setup from listing every chapter twice.
			holder_.removeAll();
			// The fetch sets chapters and frontiers together, so a non-null chapters array means
			// frontiers is set too.
			if (backableData_g.chapters != null) {
				foreach (var chapter in backableData_g.chapters) {
					holder_.push(new ChapList.ElemInfo(chapter));
				}
				foreach (var frontier in backableData_g.frontiers) {
					holder_.push(new ChapList.ElemInfo(frontier));
				}
			}
			holder_.resetViewPos(0.0f);
		}

		public static void preSetup(uint partId)
		{
			// A part id of 0 keeps the current part and its cached lists, for example when coming
			// back to the page.
			if (partId != 0) {
				backableData_g.partId = partId;
				backableData_g.chapters = null;
				backableData_g.frontiers = null;
			}
		}

		public static void setNewChapOpen(uint newChapId)
		{
			backableData_g.newChapId = newChapId;
		}

		protected sealed override bool onTappedBackBtnCore()
		{
			return true;
		}
	}
}
