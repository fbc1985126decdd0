using System;
using System.Linq;
using System.Collections.Generic;
using Common.PageLayout;
using UnityEngine;
using UniRx;
using WebApi.Decoder;
using WebApi.Decoder.Api.Quest;
using Pages.Frame.QuestTop.SubPages.StoryTop.Holder;

namespace Pages.Frame.QuestTop.SubPages.StoryTop {

	/// <summary>
	/// Story top: the parts of the story, the event parts and the frontiers, one page each. Its
	/// data lives in a static so it survives leaving and returning to the page.
	/// </summary>
	public sealed class Main :
		SubPageBaseT<
			global::Pages.Frame.QuestTop.SubPages.StoryTop.Main,
			global::Pages.Frame.QuestTop.SubPages.StoryTop.Main.StaticParameters,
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
			public override string PrefabName { get { return "QuestSubPageStoryTop"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return "bgm_quest_page"; } }
			public override string Title { get { return null; } }
			/// <summary>
			/// Reuses the cached parts unless forceReload_ is set; otherwise fetches the parts and
			/// frontiers before the page opens.
			/// </summary>
			public override IObservable<object> preLoadingProcess(object prm)
			{
				if (backableData_g.parts != null && !forceReload_) {
					return base.preLoadingProcess(null);
				}
				forceReload_ = false;

				var param = new Dictionary<string, object>();
				param.Add("quest_type", QuestType.SingleQuest.Index);

				return WebApi.Caller.api_quest_get_parts(param).Select(
					(GetParts ret) => {
						backableData_g.parts = ret.Result.Parts.Where(i => i != null).ToArray();
						backableData_g.frontiers = ret.Result.Frontieres == null ? new CommonFrontierType[0] : ret.Result.Frontieres.ToArray();
						return (object)null;
					}
				);
			}
		}

		private class BackableData {
			public CommonQuestPartInfoType[] parts;
			public CommonFrontierType[] frontiers;
			public uint newPartId;
		}

		private static BackableData backableData_g = new BackableData();

		[SerializeField]
		private ScrollHolder holder_;

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public override COPView.Root.Info COPVInfo { get { return null; } }

		/// <summary>
		/// onPartOpened gets a part opened since the last visit; the others open the chosen part,
		/// event part or frontier.
		/// </summary>
		public void setup(Action<uint> onPartOpened, Action<uint> onSelectedPart, Action<uint> onSelectedEventPart, Action<uint> onSelectedFrontier)
		{
			holder_.setup(texManager_, (ElemInfo info) => {
				Sound.Player.playSE("button_positive");
				switch (info.kind) {
				case ElemInfo.Kind.Event:
					onSelectedEventPart(info.id);
					break;
				case ElemInfo.Kind.Frontier:
					onSelectedFrontier(info.id);
					break;
				default:
					onSelectedPart(info.id);
					break;
				}
			});

			holder_.removeAll();
			if (backableData_g.parts != null) {
				var infos = backableData_g.parts
					.Select(p => new ElemInfo(p, p.QuestType == QuestType.SingleEvent.Index ? ElemInfo.Kind.Event : ElemInfo.Kind.Story))
					.Concat(backableData_g.frontiers.Select(f => new ElemInfo(f)))
					.OrderBy(i => i.sortPriority);
				foreach (var info in infos) {
					holder_.pushBack(info);
				}
			}
			holder_.resetViewPos(0.0f);

			// The new-part id is consumed here, so it is reported once per setNewPartOpen call.
			var newPartId = backableData_g.newPartId;
			backableData_g.newPartId = 0;
			if (newPartId != 0) {
				onPartOpened(newPartId);
			}
		}

		public static void setNewPartOpen(uint newPartId)
		{
			backableData_g.newPartId = newPartId;
		}

		protected sealed override bool onTappedBackBtnCore()
		{
			return true;
		}
	}
}
