/*
 * Shows a fixed set of mission rows, each with an on or off check mark and an optional label. The
 * rows are filled either from a quest section's server data for one difficulty or from a mission
 * list given at battle start. Both reset overloads walk every row in lines_ and hide rows that
 * have no mission; for the other rows they pick the check mark and the label color from the
 * cleared flag. empty_ and the labels may be left unassigned, but the check mark objects are
 * dereferenced for every row.
 */
using System;

using UnityEngine;
using Pages.Frame.QuestTop;
using Sub.UI.SimpleWindow;
using UnityEngine.UI;

namespace Pages.Frame.QuestTop {
	//#################################################
	//! 
	//#################################################
	public sealed class StgMsnView : MonoBehaviourEx {
		/// <summary>
		/// One row; chkMarkOn and chkMarkOff are toggled as a pair, and label may be null.
		/// </summary>
		[Serializable]
		private class OneLine {
			public GameObject chkMarkOn;
			public GameObject chkMarkOff;
			public UI.UITextEx label;
		}

		[SerializeField]
		private OneLine[] lines_;
		[SerializeField]
		private GameObject empty_;
		/// <summary>
		/// Label colors for missions that are not cleared and for missions that are cleared; both
		/// default to white.
		/// </summary>
		[SerializeField]
		private Color lineColUnreached_ = Color.white;
		[SerializeField]
		private Color lineColReached_ = Color.white;

		//==============================
		//! 
		//==============================
		//! 
		public void reset(WebApi.Decoder.CommonQuestSectionType secData, Difficulty difficulty) {
			var memTbl = Singleton<Stage_MissionTableAccessor>.Instance;

			// Mission ids come from two lookups. The section id string is hashed with CRC32 (seed
			// 0xffffffff) to find the section row. The level id read from that row for the chosen
			// difficulty is then hashed the same way to find the level's mission list.
			var sectionId = PMath.CRC32.compute(secData.SectionId, 0xffffffff);
			var questType = QuestType.getFromIndex(secData.QuestType);
			uint[] missions = null;
			WebApi.Decoder.CommonQuestLevelType cmonLvInfo;
			switch (difficulty) {
			case Difficulty.Normal:
				cmonLvInfo = secData.Normal;
				missions = questType.LvTbl.getStageMission(PMath.CRC32.compute(questType.SecTbl.getNormal(sectionId), 0xffffffff));
				break;
			case Difficulty.Hard:
				cmonLvInfo = secData.Hard;
				missions = questType.LvTbl.getStageMission(PMath.CRC32.compute(questType.SecTbl.getHard(sectionId), 0xffffffff));
				break;
			// An unknown difficulty is reported through Diagnostics.Error.stop and then handled as
			// Normal.
			default:
				Diagnostics.Error.stop("invalid difficulty:" + difficulty);
				cmonLvInfo = secData.Normal;
				missions = questType.LvTbl.getStageMission(PMath.CRC32.compute(questType.SecTbl.getNormal(sectionId), 0xffffffff));
				break;
			}

			if (null != empty_) {
				// missions may be shorter than lines_; lines past its end are hidden like
				// empty entries.
				empty_.SetActive(0 == missions.Length);
			}
			// empty_ is shown only when the array has no elements; zero ids hide their own rows
			// without turning empty_ on.
			for (var i = 0; i < lines_.Length; ++i) {
				var w = lines_[i];
				// 項目データないよってチェック
				if (missions.Length <= i || 0 == missions[i]) {
					w.chkMarkOn.SetActive(false);
					w.chkMarkOff.SetActive(false);
					if (w.label != null) {
						w.label.gameObject.SetActive(false);
					}
					continue;
				}

				// Cleared flags are read by the same position as the mission ids, so Missions
				// needs an entry at every position that holds a nonzero id.
				var result = cmonLvInfo.Missions[i];
				w.chkMarkOn.SetActive(result);
				w.chkMarkOff.SetActive(!result);
				if (w.label != null) {
					w.label.gameObject.SetActive(true);
					// The label shows the message text for the mission's name key, taken from the
					// mission table.
					w.label.text = Configs.getMessageStr(memTbl.getName(missions[i]));
					w.label.color = result ? lineColReached_ : lineColUnreached_;
				}
			}
		}

		//! 
		public void reset(BattleStartSetting.Mission[] msnLst) {
			// 未指定ならクリアした状況をリセット
			if (null == msnLst) {
				// A null list hides every row but leaves empty_ as it was.
				for (var i = 0; i < lines_.Length; ++i) {
					var w = lines_[i];
					w.chkMarkOn.SetActive(false);
					w.chkMarkOff.SetActive(false);
					if (w.label != null) {
						w.label.gameObject.SetActive(false);
					}
				}
				return;
			}

			if (null != empty_) {
				empty_.SetActive(0 == msnLst.Length);
			}
			for (var i = 0; i < lines_.Length; ++i) {
				var w = lines_[i];
				// 項目データないよってチェック
				if (msnLst.Length <= i || msnLst[i].idHash == 0) {
					w.chkMarkOn.SetActive(false);
					w.chkMarkOff.SetActive(false);
					if (w.label != null) {
						w.label.gameObject.SetActive(false);
					}
					continue;
				}

				w.chkMarkOn.SetActive(msnLst[i].isCleard);
				w.chkMarkOff.SetActive(!msnLst[i].isCleard);
				if (w.label != null) {
					w.label.gameObject.SetActive(true);
					// In this overload the label text comes straight from the list entry, not from
					// the mission table.
					w.label.text = msnLst[i].text;
					w.label.color = msnLst[i].isCleard ? lineColReached_ : lineColUnreached_;
				}
			}
		}
	} //StgMsnView
} //Pages.Frame.QuestTop
