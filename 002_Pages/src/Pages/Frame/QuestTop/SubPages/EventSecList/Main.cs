/*
 * Event section list. preLoadingProcess picks the event part and chapter, fetches that chapter's
 * sections from the server unless they are cached, and stores them in a static so returning to the
 * page reuses them. setup then sets the page title and banner from the event chapter table and
 * fills the shared section holder, every row at Normal difficulty. A tap shows a toast for a
 * section not yet started, the ended dialog for an expired one, and otherwise passes the section
 * on.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using UniRx;
using UI;
using WebApi.Decoder;
using WebApi.Decoder.Api.Quest;
using SecList = Pages.Frame.QuestTop.SubPages.StorySecList;

namespace Pages.Frame.QuestTop.SubPages.EventSecList {

	/// <summary>
	/// Section list of one event chapter, in the story section list's holder; an event section has
	/// the Normal level only, and an ended event sends the player back.
	/// </summary>
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, Main.OpenParam, object>
	{
		/// <summary>part 0 reopens the chapter shown last.</summary>
		public sealed class OpenParam
		{
			public readonly uint partId;
			public readonly uint chapterId;

			public OpenParam(uint partId, uint chapterId)
			{
				this.partId = partId;
				this.chapterId = chapterId;
			}
		}

		public class StaticParameters : StaticParametersBase
		{
			public override string PrefabName { get { return "QuestSubPageEventSecList"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return "bgm_quest_page"; } }
			public override string Title { get { return null; } }

			public override IObservable<object> preLoadingProcess(OpenParam prm)
			{
				// A null param or a part of 0 keeps the previous part, chapter and cached
				// sections. Any other part starts a fresh cache with sections null, which forces
				// the fetch below.
				if (prm != null && prm.partId != 0) {
					backableData_g = new BackableData { partId = prm.partId, chapterId = prm.chapterId };
				}
				if (backableData_g.sections != null && !forceReload_) {
					return base.preLoadingProcess(prm);
				}
				// Cleared once used, so a forced reload causes exactly one fetch.
				forceReload_ = false;

				// The ids are kept as hashes and turned back into table keys for the request,
				// which takes a list holding this one condition.
				var cond = new Dictionary<string, object> {
					{ "quest_type", QuestType.SingleEvent.Index },
					{ "part_id", Story_Quest_PartTableAccessor.Instance.getKeyFromHash(backableData_g.partId) },
					{ "chapter_id", QuestType.SingleEvent.ChapTbl.getKeyFromHash(backableData_g.chapterId) },
				};
				var prms = new Dictionary<string, object> {
					{ "conditions", new List<Dictionary<string, object>> { cond } },
				};
				return WebApi.Caller.api_quest_get_sections(prms).Select(
					(GetSections ret) => {
						// Null entries from the response are dropped before caching.
						backableData_g.sections = ret.Result.Sections.Where(i => i != null).ToArray();
						return (object)null;
					}
				);
			}
		}

		private class BackableData {
			public uint partId;
			public uint chapterId;
			public CommonQuestSectionType[] sections;
		}

		private static BackableData backableData_g = new BackableData();

		[SerializeField] private UITextEx title_ = null;
		[SerializeField] private TexClusterForImage.ImageWithTexCluster banner_ = null;
		[SerializeField] private SecList.Holder.ScrollHolder holder_ = null;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public override COPView.Root.Info COPVInfo
		{
			// The location view looks this id up in the chapter table for its label.
			get { return new COPView.Root.Info(backableData_g.chapterId, COPView.Root.Info.State.Chapter); }
		}

		/// <summary>
		/// onSelected gets the tapped section; onExpired runs when the event has ended; onNewChap
		/// is kept for a chapter that a section opens.
		/// </summary>
		public void setup(Action<CommonQuestSectionType, Difficulty> onSelected, Action onExpired, Action<uint> onNewChap)
		{
			var chapTbl = QuestType.SingleEvent.ChapTbl;
			title_.text = Configs.getMessageStr(chapTbl.getName(backableData_g.chapterId));
			var bannerStr = chapTbl.getTopBanner(backableData_g.chapterId);
			banner_.setup(texManager_);
			banner_.load(bannerStr, bannerStr);

			holder_.setup(texManager_, info => {
				Sound.Player.playSE("button_positive");
				if (info.IsNotStart) {
					Common.Toast.Root.show(Common.Toast.Mode.Normal, Configs.getMessageStr("P_QUESTTOP_MSG_SSEC_NOT_START"));
				} else if (Common.TimeG.ExpireChecker.isExpire(info.rawData.ExpireAt ?? 0)) {
					Common.TimeG.ExpireChecker.openEndedDiag(onExpired);
				} else {
					onSelected(info.rawData, Difficulty.Normal);
				}
			});
			holder_.removeAll();
			// Relies on preLoadingProcess having filled sections before setup runs.
			foreach (var sec in backableData_g.sections) {
				holder_.push(new SecList.Holder.ElemInfo(sec, Difficulty.Normal));
			}
			holder_.resetViewPos(0f);
		}

		protected override bool onTappedBackBtnCore()
		{
			return true;
		}
	}
}
