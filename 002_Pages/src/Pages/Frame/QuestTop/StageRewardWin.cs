/*
 * Builds a quest reward window whose body fills two scrolling catalog lists for one quest level,
 * reading from either the story or the update quest level table depending on isStory. create
 * spawns the window and, through its last callback, hands the new Body to setup. setup wires the
 * close button and then fills the stage section and the drop section, in that order. Each section
 * turns its empty marker on first and hides it only once it has found entries. A short tap on an
 * entry in either list opens that entry's detail window.
 */
using System;
using System.Linq;
using System.Collections.Generic;

using UnityEngine;

using Sub.UI.SimpleWindow;
using TexClusterForImage;
using Pages.Frame.QuestTop.StageRewardWin;
using Sub.UI.FastScrollHolder;
using Common.CatalogHolder;
using Pages.Frame.QuestTop.StageRewardWin.Holder;

namespace Pages.Frame.QuestTop {
	namespace StageRewardWin {
		[AddComponentMenu("Pages/Frame/QuestTop/StageRewardWin/Body")]
		public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase {
			[SerializeField]
			private UI.UIButtonEx closeButton_;
			/// <summary>
			/// A serialized section whose emptyObj_ and holder_ are assigned in the inspector;
			/// setup dereferences both, so both must be set.
			/// </summary>
			[Serializable]
			private class StageReawrd {
				[SerializeField]
				private GameObject emptyObj_;
				[SerializeField]
				private ScrollHolder holder_;

				//==============================
				// method
				//==============================
				//! 
				public void setup(ManagerRoot texManager, uint storyQuestLevelId, bool isStory) {
					// The empty marker goes on before any lookup, so an early return for a level
					// with no reward id leaves the section showing as empty.
					emptyObj_.SetActive(true);
					var particularIdxSet = new HashSet<uint>();

					// Story levels take their id from the story table's stage reward column, and
					// update levels from the update table's drop reward column. StrId.cnv turns
					// the table string into a uint, where 0 means there is no reward row.
					var id = StrId.cnv(isStory ? SQLT.getStageReward(storyQuestLevelId) : UQLT.getDropReward(storyQuestLevelId));
					if (id == 0) {
						return;
					}
					// stage_reward_table.xlsxのIndex1にstateCatalogのIDが格納されている
					var stateCatalogsAll = SRT.getCatalogIds(id);
					var indexes1 = SRT.getIndexes1(id);
					var ratio1 = SRT.getRatios1(id);
					// Keeps only the Index1 entries whose Ratio1 at the same position is nonzero,
					// truncated to int positions. For example, indexes1 {0, 2, 3} with ratio1
					// {0.5, 0, 1} gives {0, 3}. Because ratio1 is read by the same position, it
					// must be at least as long as indexes1.
					var stageCatalogIndex = ((IEnumerable<float>)indexes1)
						.Where((n, i) => ((float)0) != ratio1[i])
						.Select(n => (int)n)
						.ToArray();
					// Each position selects an entry of the catalog id list, converts it with
					// StrId.cnv and drops zeros, so every position must lie within
					// stateCatalogsAll.
					var stageCatalogs = (from n in stageCatalogIndex
									let uintValue = StrId.cnv(stateCatalogsAll[n])
									where (uintValue != 0)
									select uintValue).ToArray();
					// The set removes duplicate catalog ids, so an item listed in several slots
					// appears once. HashSet enumeration order is unspecified, so push order need
					// not follow table order.
					foreach (var n in stageCatalogs) { particularIdxSet.Add(n); }

					emptyObj_.SetActive(0 == particularIdxSet.Count);
					// The holder is set up before any element is pushed into it.
					holder_.setup(texManager, null);
					foreach (var idx in particularIdxSet) {
						// Each entry carries only the catalog id; both of its other fields are -1.
						holder_.push(new Common.CatalogHolder.ElemInfo(idx, -1, -1));
					}
				}
			} //StageReawrd
			/// <summary>
			/// A serialized section laid out like StageReawrd; its setup resolves the drop reward
			/// id from the story table or the update table according to isStory.
			/// </summary>
			[Serializable]
			private class DropReawrd {
				[SerializeField]
				private GameObject emptyObj_;
				[SerializeField]
				private ScrollHolder holder_;

				//==============================
				// method
				//==============================
				//! 
				public void setup(ManagerRoot texManager, uint storyQuestLevelId, bool isStory) {
					emptyObj_.SetActive(true);
					var particularIdxSet = new HashSet<uint>();

					var id = (uint)0;
					if (isStory) {
						id = StrId.cnv(SQLT.getDropReward(storyQuestLevelId));
					}
					else {
						id = StrId.cnv(UQLT.getDropReward(storyQuestLevelId));
					}
					if (id == 0) {
						return;
					}

					emptyObj_.SetActive(0 == particularIdxSet.Count);
					holder_.setup(texManager, null);
					foreach (var idx in particularIdxSet) {
						holder_.push(new Common.CatalogHolder.ElemInfo(idx, -1, -1));
					}
				}

				//! 抽出インデックスを取得 
				private int[] getDropRewardIndex(uint id, int idx) {
					if (idx == 0)
						return new int[0];
					float[] indexes = null;
					float[] ratio = null;

					switch (idx) {
					case 1:
						indexes = SDRT.getIndexes1(id).toArray();
						ratio = SDRT.getRatios1(id).toArray();
						break;
					case 2:
						indexes = SDRT.getIndexes2(id).toArray();
						ratio = SDRT.getRatios2(id).toArray();
						break;
					case 3:
						indexes = SDRT.getIndexes3(id).toArray();
						ratio = SDRT.getRatios3(id).toArray();
						break;
					case 4:
						indexes = SDRT.getIndexes4(id).toArray();
						ratio = SDRT.getRatios4(id).toArray();
						break;
					case 5:
						indexes = SDRT.getIndexes5(id).toArray();
						ratio = SDRT.getRatios5(id).toArray();
						break;
					case 6:
						indexes = SDRT.getIndexes6(id).toArray();
						ratio = SDRT.getRatios6(id).toArray();
						break;
					case 7:
						indexes = SDRT.getIndexes7(id).toArray();
						ratio = SDRT.getRatios7(id).toArray();
						break;
					case 8:
						indexes = SDRT.getIndexes8(id).toArray();
						ratio = SDRT.getRatios8(id).toArray();
						break;
					case 9:
						indexes = SDRT.getIndexes9(id).toArray();
						ratio = SDRT.getRatios9(id).toArray();
						break;
					case 10:
						indexes = SDRT.getIndexes10(id).toArray();
						ratio = SDRT.getRatios10(id).toArray();
						break;
					}
					return indexes
						.Where((n, i) => ((float)0) != ratio[i])
						.Select(n => (int)n)
						.ToArray();
				}
			} //DropReawrd
			[SerializeField]
			StageReawrd stageReward_;
			[SerializeField]
			DropReawrd dropReward_;

			//==============================
			// method
			//==============================
			//! 生成
			public static Sub.UI.SimpleWindow.SimpleWindow create(ManagerRoot texManager, uint questLevelId, bool isStory) {
				// Creates the window named "StageRewardWindow" under
				// FramePageController.WindowRoot at 694 x 980, using ZoomOut1 for both the fade in
				// and the fade out. The last callback receives the created body, casts it to Body
				// and runs setup with the captured arguments.
				return Sub.UI.SimpleWindow.SimpleWindow.create(
					FramePageController.WindowRoot,
					"StageRewardWindow",
					new Vector2(694, 980),
					FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1,
					myself         => myself.close(false),
					false, false,
					ret            => (ret as Body).setup(texManager, questLevelId, isStory)
				);
			}


			/// <summary>
			/// These static accessors return the shared singleton table instance on every get; this
			/// class caches nothing itself.
			/// </summary>
			private static Stage_RewardTableAccessor SRT {
				get {
					return Singleton<Stage_RewardTableAccessor>.Instance;
				}
			}
			private static Story_Quest_LevelTableAccessor SQLT {
				get {
					return Singleton<Story_Quest_LevelTableAccessor>.Instance;
				}
			}
			private static Update_Quest_LevelTableAccessor UQLT {
				get {
					return Singleton<Update_Quest_LevelTableAccessor>.Instance;
				}
			}
			private static Stage_Data_StoryTableAccessor SDST {
				get {
					return Singleton<Stage_Data_StoryTableAccessor>.Instance;
				}
			}
			private static Story_Drop_RewardTableAccessor SDRT {
				get {
					return Singleton<Story_Drop_RewardTableAccessor>.Instance;
				}
			}
			/// <summary>
			/// Reached only through create's callback. Each call adds another listener to
			/// closeButton_. Both sections then read the same level id and the same table choice.
			/// </summary>
			private void setup(ManagerRoot texManager, uint questLevelId, bool isStory) {
				closeButton_.onClick.AddListener(() => {
					close();
				});

				stageReward_.setup(texManager, questLevelId, isStory);

				this.dropReward_.setup(texManager, questLevelId, isStory);
			}
		} //Body
	} //StageRewardWin

	namespace StageRewardWin.Holder {
		[AddComponentMenu("Pages/Frame/QuestTop/MutualFollowSearchWin/Holder/ScrollHolder")]
		public class ScrollHolder : Common.CatalogHolder.ScrollHolder_Old {
			/// <summary>
			/// A short tap on an element calls haltControl and then opens that element's detail
			/// window; a tap with no element, or a tap that is not short, goes to the base
			/// handling.
			/// </summary>
			protected override void onTapped(InputSystem.FingerInput.TappedParam param, Sub.UI.FastScrollHolder.HolderBaseT<Common.CatalogHolder.ElemInfo>.InnerElemData elemData) {
				if ((elemData != null) && param.isShortTap) {
					haltControl();
					showElemDetailWin(elemData);
				}
				else {
					base.onTapped(param, elemData);
				}
			}

			/// <summary>
			/// Fixed settings for this holder: pushing is turned off, the element scale is 1 and
			/// the line count is 5.
			/// </summary>
			protected override bool IsEnableToPush { get { return false; } }
			protected override float DefaultElemLocalScale { get { return 1.00f; } }
			protected override float DefaultLineCount { get { return 5; } }

		}
	}
} //Pages.Frame.QuestTop
