/*
 * Shows the chapter list for one story part and routes taps to quest or frontier selection.
 * Chapter and frontier data sit in the static backableData_g, so they outlive the page instance.
 * preLoadingProcess requests them from the server only when nothing is cached or a forced reload
 * is pending. preSetup with a new part id clears that cache first. setup builds the list from the
 * cache and starts any pending tutorial step. setNewChapOpen stores a chapter id that the next
 * list rebuild uses once to play the "New" marker animation.
 */
using System.Linq;
using System.Collections.Generic;
using Sub.UI.FastScrollHolder;
using Common.PageLayout;
using Pages.Frame.QuestTop.COPView;
using UnityEngine;
using UnityEngine.UI;
using UniRx;
using Common;
using UI;
using WebApi.Decoder;
using WebApi.Decoder.Api.Quest;

namespace Pages.Frame.QuestTop.SubPages.StoryChapList {

	public sealed class Main :
		SubPageBaseT<
			global::Pages.Frame.QuestTop.SubPages.StoryChapList.Main,
			global::Pages.Frame.QuestTop.SubPages.StoryChapList.Main.StaticParameters,
			object,
			object
		>
	{
		#region constants & types

		/// <summary>静的情報。</summary>
		public class StaticParameters :
					SubPageBaseT<
						Main,
						Main.StaticParameters,
						object,
						object
					>.StaticParametersBase
		{
			public override string PrefabName { get { return "QuestSubPageStoryChapList"; } }
			public override string BgPrefabName { get { return null; } }
			public override string BgmName { get { return "bgm_quest_page"; } }
			public override string Title { get { return null; } }
			public override IObservable<object> preLoadingProcess(object prm)
			{
				// When data is already cached and no forced reload is pending, the request is
				// skipped and the cached arrays are reused.
				if (backableData_g.chapters != null && !forceReload_) {
					return base.preLoadingProcess(null);
				}

				// The flag is cleared before the request, so a single forced reload causes exactly
				// one fetch.
				forceReload_ = false;

				var param = new Dictionary<string, object>();
				param.Add("quest_type", backableData_g.questType.Index);
				// partId is kept as a hash, so it is turned back into its table key for the
				// request.
				param.Add("part_id", Story_Quest_PartTableAccessor.Instance.getKeyFromHash(backableData_g.partId));

				return WebApi.Caller.api_quest_get_chapters(param).Select(
					(GetChapters ret) => {
						// Chapters and frontiers are always stored together, so when chapters is
						// non-null, frontiers is non-null as well.
						backableData_g.chapters = ret.Result.Chapters.ToArray();
						backableData_g.frontiers = ret.Result.Frontieres.ToArray();
						return (object)null;
					}
				);
			}
		}

		/// <summary>
		/// Lives in a static field, so it survives page recreation, for example when the player
		/// comes back to this page.
		/// </summary>
		private class BackableData {
			public QuestType questType;

			public uint partId;

			public CommonQuestChapterType[] chapters;

			public CommonFrontierType[] frontiers;

			/// <summary>
			/// 0 means no newly opened chapter is pending.
			/// </summary>
			public uint newChapId;
		}
		#endregion

		#region variables

		private static BackableData backableData_g = new BackableData();

		/// <summary>保持される表示データの一覧です。</summary>
		[SerializeField]
		private ScrollHolder holder_;

		/// <summary>追加時の場所指示アニメーター。</summary>
		[SerializeField]
		private Animator newOpenAnim_;

		/// <summary>追加時の場所指示画像。</summary>
		[SerializeField]
		private RectTransform newOpenRT_;

		/// <summary>
		/// Cached animator hash for the "New" trigger; 0 means it has not been computed yet.
		/// </summary>
		private static int newAnimH_g = 0;
		#endregion

		#region properties

		public override bool IsVisibleSubmitBtn { get { return false; } }

		public override COPView.Root.Info COPVInfo
		{
			get {
				return new COPView.Root.Info(backableData_g.partId, COPView.Root.Info.State.Chapter);
			}
		}
		#endregion

		#region methods

		/// <summary>
		/// Not-started entries only show a toast. Frontier entries go to onSelectedFrontier and
		/// others to onSelectedQuest, each with the part id and the tapped element id.
		/// </summary>
		public void setup(System.Action<uint,uint> onSelectedQuest, System.Action<uint, uint> onSelectedFrontier)
		{
			holder_.setup(
				texManager_,
				(ElemInfo info) => {
					Sound.Player.playSE("button_positive");
					if (info.IsNotStart) {
						Common.Toast.Root.show(
							Common.Toast.Mode.Normal,
							Configs.getMessageStr("P_QUESTTOP_MSG_SCHAP_NOT_START")
						);
					}
					else if (info.isFrontire) {
						onSelectedFrontier(backableData_g.partId, info.id);
					} else {
						onSelectedQuest(backableData_g.partId, info.id);
					}
				}
			);
			// Rebuilds the list scrolled to the top.
			resetupList(0.0f);
			{
				var td = UserStatus.Instance.tutorialData;
				System.Func<string, uint> getSecId = (string id) => Tutorial_ProgressTableAccessor.Instance.getSectionId(id);
				var   isStMainLv8 = (td.CurMainProg.compare("main_1stQuest") == 0);
				var isStMainBtl03 = (td.CurMainProg.compare("main_3rdBtl"  ) == 0);

				var tutoM = Common.TutorialMask.Root.Instance;
				// The chain starts with a single Unit so that each tutorial branch below can
				// append its steps. When no branch matches, nothing happens.
				IObservable<Unit> obs = Observable.ReturnUnit();

				// At either of these main-tutorial points, an arrow is shown on the first list
				// element, and then the chapter for that tutorial section is selected
				// automatically. If both checks held, the second id would win.
				if (isStMainLv8 || isStMainBtl03) {

					uint id = 0;
					if (isStMainLv8) {
						id = backableData_g.questType.SecTbl.getChapterId(getSecId("main_1stQuest"));
					}
					if (isStMainBtl03) {
						id = backableData_g.questType.SecTbl.getChapterId(getSecId("main_3rdBtl"));
					}

					// First() throws when the holder has no Elem children, so this branch needs a
					// non-empty list.
					var elem	= holder_.GetComponentsInChildren<Elem>().First();
					obs			= obs
						.SelectMany(tutoM.blockWaitSt(1.0d,
							() => tutoM.showArrow(elem, "MAIN_QUEST_SELECT_CHAP", true, Common.TutorialMask.Arrow.Mode.BlockAndNotTellTgt)))
						.Do(
							(_) => {
								onSelectedQuest(backableData_g.partId, id);
							}
						);
				}
				else if (
						td.CurFroProg.compare("fro_open") == 0 &&
						Suppression.Instance.isEnable(Suppression.Mode.Frontier)
				) {
					// Frontier tutorial step: after a wait, points the arrow at the back button of
					// the page footer.
					obs = obs
						.SelectMany(tutoM.blockWaitSt(1.0d))
						.SelectMany(tutoM.blockWaitSt<PageFooter>(
							() => tutoM.showArrow(Common.TutorialMask.Target.find<PageFooter>().get<UIFlipButton>("backBtn"), "FRONTIER_ARW_30_1", true, Common.TutorialMask.Arrow.Mode.Block)
						));
				}
				else if (
						td.isFinishedFlag("multi_unlock") &&
						!td.isFinishedFlag("multi_welcome")
				) {
					// Plays the multiplayer welcome lines, then marks the flag so the lines play
					// only once.
					obs = obs
						.SelectMany(tutoM.blockWaitSt(1.0d,
							() => tutoM.showHitokoe_OLD("cbase_006_04",
								new string[] {
									"MULTI_UNLOCK_KOE_10_1",
									"MULTI_UNLOCK_KOE_10_2",
									"MULTI_UNLOCK_KOE_10_3",
									"MULTI_UNLOCK_KOE_10_4"
								}
							))
						)
						.Do(
							(_) => {
								td.finishFlag("multi_welcome");
							}
						);
				}

				// Tying the subscription to gameObject disposes it when the page object is
				// destroyed.
				obs.Subscribe().AddTo(gameObject);
			}
		}

		public static void preSetup(
			uint partId
		) {
			// A partId of 0 keeps the previous part and its cached data. Any other value switches
			// to single quest and clears the cache, so the next preLoadingProcess fetches again.
			if (partId != 0) {
				backableData_g.questType	= QuestType.SingleQuest;
				backableData_g.partId		= partId;
				backableData_g.chapters		= null;
				backableData_g.frontiers	= null;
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

		/// <summary>
		/// Clears and refills the holder from the cache. Chapters are pushed before frontiers, and
		/// the holder's own push rules decide the final order.
		/// </summary>
		private void resetupList(float viewPos)
		{
			holder_.removeAll();

			// If nothing is loaded yet, the list is left empty.
			if (backableData_g.chapters == null) {
				return;
			}

			foreach (var chapter in backableData_g.chapters) {
				holder_.push(new ElemInfo(chapter));
			}

			foreach (var chapter in backableData_g.frontiers) {
				holder_.push(new ElemInfo(chapter));
			}

			holder_.resetViewPos(viewPos);

			{
				var secId = backableData_g.newChapId;
				// The pending id is reset before it is used, so the animation is tried once even
				// when no element matches.
				backableData_g.newChapId = 0;
				if (secId != 0) {
					if (newAnimH_g == 0) {
						newAnimH_g = Animator.StringToHash("New");
					}
					var elem = holder_.findElem(secId);
					if (null != elem) {
						// Moves the marker onto the element's position before triggering its
						// animation.
						newOpenRT_.anchoredPosition = elem.rectTransform.anchoredPosition;
						newOpenAnim_.SetTrigger(newAnimH_g);
					}
				}
			}
		}
		#endregion
	}
}
