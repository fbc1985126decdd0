/*
 * Shows the player's items in a fullscreen window with four tabs, each backed by its own
 * ItemHolder. create opens the window and runs setup, which prepares the holders and the sort list
 * and shows the first tab. Each tab change sets the view mode and rebuilds that mode's list from
 * UserStatus. It then shows the matching holder and hides the other three. Only the Normal list
 * follows the sort setting; the other lists are ordered by sortPriority.
 */
using System.Linq;

namespace Common.ItemWin
{
	public sealed class ItemWindow : Common.FullscreenWindow.BodyBaseT<ItemWindow, object>
	{
		[UnityEngine.SerializeField] private Common.UI.TabButton.Root tabBtn_;
		[UnityEngine.SerializeField] private Common.ItemWin.ItemHolder normalItemHolder_;
		[UnityEngine.SerializeField] private Common.ItemWin.ItemHolder cosItemHolder_;
		[UnityEngine.SerializeField] private Common.ItemWin.ItemHolder acsItemHolder_;
		[UnityEngine.SerializeField] private Common.ItemWin.ItemHolder otherItemHolder_;

		private ViewMode mode_;

		private Common.SortFilterWin.SortList sortList_;
		private const string SORT_SAVE_NAME = "ItemList";

		public static void create(TexClusterForImage.ManagerRoot texMngr, System.Action<ItemWindow> onClose = null)
		{
			showCore(
				"ItemWindow",
				Configs.getMessageStr("ITEM_WINDOW_MSG_TITLE"),
				null,
				(body, prm) => { body.setup(texMngr, onClose); },
				(body) => { if (null != onClose) { onClose((Common.ItemWin.ItemWindow)body); } }
			);
		}

		public void refresh(float scale)
		{
			resetItemHolder(scale);
		}

		private void setup(TexClusterForImage.ManagerRoot texMngr, System.Action<ItemWindow> onClose)
		{
			otherItemHolder_.setup(texMngr);
			cosItemHolder_.setup(texMngr);
			acsItemHolder_.setup(texMngr);
			normalItemHolder_.setup(texMngr);

			sortList_ = new Common.SortFilterWin.SortList();

			// 初期処理
			tabChanged(-1, 0);
			tabBtn_.onChanged = tabChanged;
		}

		private void resetItemHolder(float scale = 1f)
		{
			var ct = Singleton<CatalogTableAccessor>.InstanceOrNull;

			switch(mode_)
			{
				case ViewMode.Normal: {
					var saveData = getNormalItemSortSaveData();
					var sortOrder = saveData.sortSetting.currentOrder;
					var sortAsc = saveData.sortSetting.currentIsAsc;
					var sortFunc = sortList_.getSortFunc(sortOrder);

					// Materials come from itemList filtered by catalog category, then memocaList
					// entries are appended, each with its held amount.
					var materials = UserStatus.Instance.itemList.Where(x => ct.get(x.id).category == CatalogTableAccessor.Category.Material).Select(x => new Common.CatalogHolder.ElemInfo(x.id, x.amount, -1));
					var memoirs = UserStatus.Instance.memocaList.Select(x => new Common.CatalogHolder.ElemInfo(x.id, x.amount, -1));
					var c = materials.ToList();
					c.AddRange(memoirs);
					// sortFunc gets its operands swapped, so the list ends up in the reverse of
					// the order sortFunc(x, y, asc) gives on its own.
					c.Sort((x, y) => sortFunc(y, x, sortAsc));

					normalItemHolder_.push(c);
				}
				break;

				case ViewMode.Cos: {
					var c = UserStatus.Instance.costumeList.Select(x => new Common.CatalogHolder.ElemInfo(x, -1, -1)).ToList();
					// Sorts ascending by sortPriority: for priorities 5 and 2 the difference is 3,
					// which is positive, so the entry with 2 comes first.
					c.Sort((x, y) => { return (int)(x.sortPriority - y.sortPriority); });
					cosItemHolder_.push(c);
				}
				break;

				case ViewMode.Acs: {
					var c = UserStatus.Instance.accessoryList.Select(x => new Common.CatalogHolder.ElemInfo(x, -1, -1)).ToList();
					c.Sort((x, y) => { return (int)(x.sortPriority - y.sortPriority); });
					acsItemHolder_.push(c);
				}
				break;

				case ViewMode.Other: {
					var cannotUse_battery = StrId.cnv("ticket_010_01");
					var cannotUse_cos2ndAnniv = StrId.cnv("ticket_800_01");
					// Keeps Consume, Ticket, Present and Event items and drops the ids in
					// cannotUse_battery and cannotUse_cos2ndAnniv; exResourceList is appended
					// after.
					var c = UserStatus.Instance.itemList.Where(a => {
						var cat = ct.get(a.id).category;
						return cat == CatalogTableAccessor.Category.Consume || cat == CatalogTableAccessor.Category.Ticket || cat == CatalogTableAccessor.Category.Present || cat == CatalogTableAccessor.Category.Event;
					}).Where(a => (a.id != cannotUse_battery) && (a.id != cannotUse_cos2ndAnniv)).Select(x => new Common.CatalogHolder.ElemInfo(x.id, x.amount, -1)).ToList();

					var exList = UserStatus.Instance.exResourceList.Select(x => new Common.CatalogHolder.ElemInfo(x.id, x.amount, -1));
					c.AddRange(exList);

					c.Sort((x, y) => { return (int)(x.sortPriority - y.sortPriority); });
					otherItemHolder_.push(c);
				}
				break;

				default: Diagnostics.Error.stop(string.Empty, null); break;
			}
		}

		private Common.SortFilterWin.SaveData getNormalItemSortSaveData()
		{
			// Each call makes a new sort setting from the SORT_ITEMLIST key and wraps it in save
			// data named by SORT_SAVE_NAME.
			var setting = sortList_.createSortSetting("SORT_ITEMLIST");
			return new Common.SortFilterWin.SaveData(SORT_SAVE_NAME, null, setting);
		}

		private void tabChanged(int before, int after)
		{
			mode_ = (ViewMode)after;
			// The list is rebuilt before show is called, so the holder that appears already holds
			// its entries and has restored its saved scroll offset.
			resetItemHolder(1.0f);

			// アイテムリストの表示タイプを切り替え
			bool isImmediate = before < 0;
			// Moving to a higher tab index sets fadeDir; e.g. going from tab 1 to tab 3 gives
			// isImmediate false and fadeDir true, which shows Other and hides Cos.
			bool fadeDir = before < after;
			System.Action<Common.ItemWin.ItemHolder, bool> procFn = (holder, vis) =>
			{
				if (vis)
				{
					holder.show(isImmediate, fadeDir);
				}
				else
				{
					holder.hide(isImmediate, fadeDir);
				}
			};
			procFn(normalItemHolder_, ViewMode.Normal == mode_);
			procFn(cosItemHolder_, ViewMode.Cos == mode_);
			procFn(acsItemHolder_, ViewMode.Acs == mode_);
			procFn(otherItemHolder_, ViewMode.Other == mode_);
		}

		private void OnDestroy()
		{
			tabBtn_ = null;
			normalItemHolder_ = null;
			cosItemHolder_ = null;
			acsItemHolder_ = null;
			otherItemHolder_ = null;

			if (null != sortList_) { sortList_.Dispose(); }
			sortList_ = null;
		}

		/// <summary>
		/// Member values equal the tab indexes, which tabChanged casts to this enum directly.
		/// </summary>
		private enum ViewMode : int
		{
			Normal = 0,
			Cos,
			Acs,
			Other,
		}
	}
}
