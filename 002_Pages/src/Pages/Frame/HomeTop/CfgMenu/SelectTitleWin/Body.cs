/*
 * Shows a scrollable window for picking a player title from UserStatus.titleList, with sort and
 * filter settings saved under one save name. create opens the window and hands it to setup, which
 * records the current title, builds the list and wires the buttons. Row taps and long-tap
 * decisions come back through selectInfo, which moves the highlight and sets the pending titleId_.
 * Submit passes that id to onSubmit only if it differs from the stored title, and changeTitleIcon
 * forwards previews to the caller's callback.
 */
using System;
using System.Collections.Generic;
using Sub.UI.SimpleWindow;
using Common.SortFilterWin;
using UnityEngine;
using UnityEngine.UI;
using Holder = Pages.Frame.HomeTop.CfgMenu.SelectTitleWin.Holder;
using UnityEngine.Events;
using TexClusterForImage;

namespace Pages.Frame.HomeTop.CfgMenu.SelectTitleWin
{
	[AddComponentMenu("Pages/Frame/HomeTop/CfgMenu/SelectTitleWin/Body")]public sealed class Body : SimpleWindow.BodyBase {

		[SerializeField]
		private UI.UIButtonEx submitBtn_ = null;

		[SerializeField]
		private UI.UIButtonEx cancelBtn_ = null;

		[SerializeField]
		private Holder.ScrollHolder holder_ = null;

		/// <summary>
		/// Pending choice. It starts as the stored title and is replaced by selectInfo.
		/// </summary>
		private uint titleId_;

		/// <summary>
		/// The previously flagged entry is unflagged before a new one is flagged.
		/// </summary>
		private Holder.ElemInfo lastSelectedElemInfo_;

		private Action<uint> changeTitle_;

		// ソート＆フィルター関係
		[SerializeField]
		private UI.UIFlipButton sort_ = null;
		[SerializeField]
		private UI.UITextEx sortAscDsc_ = null;

		private Common.SortFilterWin.SortList sortList_;

		private const string SORT_SAVE_NAME = "TitleList";

		public static void create(
			ManagerRoot texMngr
		,	Action<uint> onSubmit
		,	Action<uint> changeTitle
		) {
			SimpleWindow.create(
				FramePageController.WindowRoot
			,	"Config_TopMenu_SelTtlWin"
			,	new Vector2(678.5f, 1093.7f)
			,	FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1
			,	(a) => {
					a.close(false);
				}
			,	false
			,	false
			,	(ret) => ((Body)ret).setup(texMngr, onSubmit, changeTitle)
			);
		}

		public void selectInfo(Holder.ElemInfo info) {
			if (lastSelectedElemInfo_ != null) {
				lastSelectedElemInfo_.isSelected = false;
			}
			lastSelectedElemInfo_ = info;
			info.isSelected = true;
			titleId_ = info.id;
		}

		public void changeTitleIcon(uint id) {
			if(changeTitle_ == null) return;
			changeTitle_(id);
		}

		private void setup(
			ManagerRoot texManager
		,	Action<uint> onSubmit, Action<uint> changeTitle
		) {
			UserStatus us = UserStatus.Instance;
			titleId_ = us.userData.Title;
			changeTitle_ = changeTitle;

			sortList_ = new SortList();
			setSortLabel();
			sort_.onClick.AddListener(() => {
				var ss = getSortSaveData();
				Common.SortFilterWin.Body.create(
					FramePageController.WindowRoot,
					texManager,
					(filWin) => {
						ss.sortSetting = filWin.getCurrentSort();
						ss.filterSetting = filWin.getCurrentFilter();
						ss.save();

						// After saving, the list is emptied, scrolled back to the start and
						// rebuilt with the new filter and order, and the label is refreshed.
						holder_.removeAll();
						holder_.resetViewPos(0);
						setHolder();
						setSortLabel();
					},
					null,
					ss.filterSetting,
					ss.sortSetting);
			});

			holder_.setup(texManager, (info) => {
				Sound.Player.playSE("button_positive");
				selectInfo(info);
			});
			// The first build skips filtering, so every owned title is listed, in sorted order,
			// until the sort window is applied.
			setHolder(false);

			submitBtn_.onClick.AddListener(() => {
				// The window closes either way. onSubmit is skipped when the pending id equals the
				// stored title.
				if(us.userData.Title != titleId_){
					onSubmit(titleId_);
				}
				close();
			});

			cancelBtn_.onClick.AddListener(() => {
				close();
			});
		}

		private void setHolder(bool useFilter = true) {
			var ss = getSortSaveData();
			var sort = sortList_.getSortFunc(ss.sortSetting.currentOrder);
			var refInfoList = new List<Holder.ElemInfo>();

			var us = UserStatus.Instance;
			foreach(var l in us.titleList) {
				// カード情報を作る
				var ttl = new Holder.ElemInfo(l);
				// Selection is restored before filtering. A selected title that the filter drops
				// still becomes lastSelectedElemInfo_, though it is not added to the list.
				if(lastSelectedElemInfo_?.id == ttl.id || titleId_ == ttl.id) {
					ttl.isSelected = true;
					lastSelectedElemInfo_ = ttl;
				}
				if(useFilter) {
					// フィルタリング
					if(ss.filterSetting != null && !ss.filterSetting.filterCore(ttl.catalogElemInfo)) continue;
				}
				// 取れたら表に追加する情報のリスト
				refInfoList.Add(ttl);
			}

			// The comparer receives y before x, so the list ends up in the reverse of the order
			// that sort(x, y, asc) defines.
			refInfoList.Sort((x,y) => sort(y.catalogElemInfo, x.catalogElemInfo, ss.sortSetting.currentIsAsc));
			refInfoList.ForEach(x => holder_.push(x));
		}

		private void OnDestroy() {
			lastSelectedElemInfo_ = null;
			changeTitle_ = null;
		}

		// ソート＆フィルター用
		private Common.SortFilterWin.SaveData getSortSaveData() {
			return new Common.SortFilterWin.SaveData(
				SORT_SAVE_NAME,
				sortList_.createFilterSetting("SORT_TITLELIST"),
				sortList_.createSortSetting("SORT_TITLELIST")
			);
		}

		private void setSortLabel() {
			var saveData = getSortSaveData();
			var sortData = saveData.sortSetting;

			sort_.setLabel(Configs.getMessageStr(sortList_.getOrderLabel(sortData.currentOrder)));
			sortAscDsc_.text = Configs.getMessageStr(sortData.currentIsAsc ? "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_ASC" : "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_DSC");
		}
	}
}
