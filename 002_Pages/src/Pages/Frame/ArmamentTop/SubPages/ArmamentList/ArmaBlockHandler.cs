/*
 * Owns two list blocks made from one prefab and routes every list operation to the current one. On
 * a tab switch, hide fades out the current block and showNext makes the other one current and
 * fades it in. Gear arrays are gathered in setup or updateGearCash and given to both blocks. setup
 * must run before any other call, because blocks_ is null until then.
 */
namespace Pages.Frame.ArmamentTop.SubPages.ArmamentList
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using Common.PageLayout;
	using Common.SortFilterWin;
	using TexClusterForImage;
	using UnityEngine;

	/// <summary>
	/// 兵装一覧ブロックを2つ交互に使い、タブ切替で出る側と消える側を同時にフェードさせる.
	/// </summary>
	[AddComponentMenu("Pages/Frame/ArmamentTop/SubPages/ArmamentList/ArmaBlockHandler")]
	public sealed class ArmaBlockHandler : MonoBehaviourEx
	{
		private const int BLOCK_NUM = 2;

		[SerializeField]
		private ArmaBlock blockPrefab_ = null;

		private ArmaBlock[] blocks_;
		private int curIdx_;

		private ArmaBlock CurBlock { get { return blocks_[curIdx_]; } }

		public int GetItemNum { get { return CurBlock.GetItemNum; } }

		public void setup(ManagerRoot texManager, SubPageBase main, RectTransform root, Action<Common.CatalogHolder.ElemInfo, bool> onSelect)
		{
			// 合成・改修の対象になる兵装ID (レシピの素材側と作成側). BinarySearch するので昇順.
			List<uint> srcIds = null, dstIds = null;
			// Only the strengthen and remodel page gets id lists; for every other page both stay
			// null.
			if (main is Laboratory.SubPages.StrengthenRemodel.Main)
			{
				srcIds = new List<uint>();
				dstIds = new List<uint>();
				var wr = Weapon_RecipeTableAccessor.Instance;
				// Each recipe row adds its catalog id to the source list and its remodel id to the
				// destination list; duplicates are kept.
				foreach (var key in wr.Keys) { srcIds.Add(wr.getCatalogId(key)); dstIds.Add(wr.getRemodelId(key)); }
				var er = Equipment_RecipeTableAccessor.Instance;
				foreach (var key in er.Keys) { srcIds.Add(er.getCatalogId(key)); dstIds.Add(er.getRemodelId(key)); }
				srcIds.Sort();
				dstIds.Sort();
			}

			UserData.Wep[] lWep, sWep;
			UserData.Equip[] aEqu, lEqu;
			getGears(out lWep, out sWep, out aEqu, out lEqu);
			// Both blocks are built and hidden with the same arguments; only block 0 is then
			// shown, and curIdx_ is reset so that CurBlock refers to it.
			blocks_ = new ArmaBlock[BLOCK_NUM];
			for (int i = 0; i < BLOCK_NUM; ++i)
			{
				blocks_[i] = Instantiate(blockPrefab_, root, false);
				blocks_[i].setup(texManager, main, srcIds, dstIds, onSelect, lWep, sWep, aEqu, lEqu);
				blocks_[i].hide(true, true);
			}
			curIdx_ = 0;
			CurBlock.show(true, true);
		}

		/// <summary>所持兵装をカテゴリ別に取り直して各ブロックへ渡す.</summary>
		public void updateGearCash()
		{
			UserData.Wep[] lWep, sWep;
			UserData.Equip[] aEqu, lEqu;
			getGears(out lWep, out sWep, out aEqu, out lEqu);
			foreach (var b in blocks_)
			{
				b.updateGearCash(lWep, sWep, aEqu, lEqu);
			}
		}

		private static void getGears(out UserData.Wep[] lWep, out UserData.Wep[] sWep, out UserData.Equip[] aEqu, out UserData.Equip[] lEqu)
		{
			var ct = CatalogTableAccessor.Instance;
			var weps = UserStatus.Instance.weaponList;
			var equs = UserStatus.Instance.equipmentList;
			// Keeps entries whose catalog category matches and whose UniqueId is not 0.
			Func<CatalogTableAccessor.Category, UserData.Wep[]> wep = cat => weps.findAll(x => ct.get(x.Value.Id).category == cat && x.Value.UniqueId != 0);
			Func<CatalogTableAccessor.Category, UserData.Equip[]> equ = cat => equs.findAll(x => ct.get(x.Value.Id).category == cat && x.Value.UniqueId != 0);
			lWep = wep(CatalogTableAccessor.Category.WeaponL);
			sWep = wep(CatalogTableAccessor.Category.WeaponS);
			aEqu = equ(CatalogTableAccessor.Category.EquipA);
			lEqu = equ(CatalogTableAccessor.Category.EquipL);
		}

		public void hide(bool fadeDirSign)
		{
			CurBlock.hide(false, fadeDirSign);
		}

		/// <summary>もう一方のブロックに今のタブの一覧を出す.</summary>
		public void showNext(bool fadeDirSign)
		{
			// With BLOCK_NUM 2 this flips 0 to 1 and 1 back to 0. Call hide first, because after
			// this CurBlock no longer refers to the old block.
			curIdx_ = (curIdx_ + 1) % BLOCK_NUM;
			CurBlock.show(false, fadeDirSign);
		}

		public SaveData getActiveSortSaveData()
		{
			return CurBlock.getActiveSortSaveData();
		}

		public void sort(SortChunk.Setting sortSetting, FilterChunk.Setting filterSetting = null)
		{
			CurBlock.sort(sortSetting, filterSetting);
		}

		public void onSortTapped(ManagerRoot texManager, Action onSorted)
		{
			// Settings come from the block that is current when the window opens, but the callback
			// re-reads CurBlock, so it sorts whichever block is current when the window is
			// confirmed.
			var saveData = CurBlock.getActiveSortSaveData();
			Common.SortFilterWin.Body.create(FramePageController.WindowRoot, texManager,
				filWin =>
				{
					saveData.sortSetting = filWin.getCurrentSort();
					saveData.filterSetting = filWin.getCurrentFilter();
					// Saves before sorting so the chosen sort and filter persist; onSorted runs
					// last and may be null.
					saveData.save();
					CurBlock.sort(saveData.sortSetting, saveData.filterSetting);
					onSorted?.Invoke();
				},
				null,
				saveData.filterSetting,
				saveData.sortSetting);
		}

		public void setSortLabel(out string label, out string order)
		{
			var setting = CurBlock.getActiveSortSaveData().sortSetting;
			label = Configs.getMessageStr(CurBlock.getOrderLabel(setting.currentOrder));
			order = Configs.getMessageStr(setting.currentIsAsc ? "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_ASC" : "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_DSC");
		}

		public void eraseCheckMark(Common.CatalogHolder.ElemInfo info)
		{
			CurBlock.eraseCheckMark(info);
		}

		public void eraseCheckMark(Laboratory.SubPages.Inheritance.ElemInfo info)
		{
			CurBlock.eraseCheckMark(info);
		}

		public void refreshElem(Common.CatalogHolder.ElemInfo info, bool forceUpdatePrm = false)
		{
			CurBlock.refreshElem(info, forceUpdatePrm);
		}

		/// <summary>
		/// Unlike refreshElem, this updates the element in both blocks, so the hidden block is not
		/// stale when it is shown.
		/// </summary>
		public void refreshElemAll(Common.CatalogHolder.ElemInfo info, bool forceUpdatePrm = false)
		{
			foreach (var b in blocks_)
			{
				b.refreshElem(info, forceUpdatePrm);
			}
		}

		public bool remove(UserData.BaseWithLvData data)
		{
			var arma = data as UserData.Arma;
			// Only UserData.Arma data can be removed. Count runs remove on every block without
			// stopping early, and true means at least one block removed it.
			return arma != null && blocks_.Count(b => b.remove(arma)) > 0;
		}

		public void refreshParam()
		{
			CurBlock.refreshParam();
		}
	}
}
