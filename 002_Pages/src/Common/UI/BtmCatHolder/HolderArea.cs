/*
 * Shows a catalog's elements in one of three holders, chosen by category: character lists go to
 * the folder scroll, special skills go to the skill holder, and every other category goes to the
 * normal scroll. setup must run once before show, refresh or the first Update. It builds the
 * shared SortList, resets saved filters and wires one tap callback into all three holders. show
 * stores the full element array and rebuilds the active holder with the saved sort setting for the
 * category. refresh rebuilds from that same array with a new sort and an optional filter, then
 * writes both back to the category's save data.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using Common.SortFilterWin;
using Common.CatalogHolder;

namespace Common.UI.BtmCatHolder
{
	[AddComponentMenu("Common/UI/BtmCatHolder/HolderArea")]
	public sealed class HolderArea : Common.PageLayout.InPageBlockBase
	{
		[SerializeField] ScrollHoldersRootHandler holderNml_ = null;
		[SerializeField] ScrollHoldersRootHandler holderFld_ = null;
		[SerializeField] Holder.SkillHolder holderSkl_ = null;
		[SerializeField] GameObject emptyLabel_ = null;
		bool isInitialized_ = false;
		SortFilterWin.SortList sortList_ = null;
		CatalogTableAccessor.Category category_;
		/// <summary>
		/// Buffer for folder mode: elements are collected here, sorted as a whole by doSort, then
		/// pushed to holderFld_. It is created only when show gets the Character category and is
		/// null until then.
		/// </summary>
		List<ElemInfo> elemInfos_ = null;

		/// <summary>
		/// Pairs the active scroll's valid holder index with its scale, which matches the hldIdx
		/// and scale arguments of show. Skill mode has no scroll of its own and reports a fixed (1,
		/// 1f).
		/// </summary>
		public KeyValuePair<int, float> ScaleIdx {
			get {
				switch (curMode_) {
					case Mode.Normal:		return new KeyValuePair<int, float>(holderNml_.ValidHolderIdx, holderNml_.Scale);
					case Mode.WithFolder:	return new KeyValuePair<int, float>(holderFld_.ValidHolderIdx, holderFld_.Scale);
					case Mode.Skill:		return new KeyValuePair<int, float>(1, 1f);
					default:
						Diagnostics.Error.stop("invalid Mode:" + curMode_);
						return new KeyValuePair<int, float>(1, 1f);
				}
			}
		}

		public float ViewPos {
			get {
				switch (curMode_) {
					case Mode.Normal:		return holderNml_.ViewPos;
					case Mode.WithFolder:	return holderFld_.ViewPos;
					case Mode.Skill:		return holderNml_.ViewPos;
					default:
						Diagnostics.Error.stop("invalid Mode:" + curMode_);
						return 0f;
				}
			}
		}

		public SaveData SortSaveData {
			get {
				return createSortSaveData(category_);
			}
		}
		/// <summary>
		/// The unfiltered array from the last show. refresh filters from this array, so an earlier
		/// filter never removes elements from a later refresh.
		/// </summary>
		public Holder.ElemInfo[] ElemInfos { get; private set; }
		public int ValidHolderIdx {
			get {
				switch (curMode_) {
					case Mode.Normal:		return holderNml_.ValidHolderIdx;
					case Mode.WithFolder:	return holderFld_.ValidHolderIdx;
					case Mode.Skill:		return 0;
					default:
						Diagnostics.Error.stop("invalid Mode:" + curMode_);
						return 0;
				}
			}
		}

		// ========================================

		public void setup(TexClusterForImage.ManagerRoot texMngr, Action<Holder.ElemInfo> onSelected) {
			// A second call is rejected so the SortList and holder callbacks are not rebuilt.
			if (isInitialized_) {
				Diagnostics.Error.stop("初期化処理が2回呼ばれました");
				return;
			}

			sortList_ = new SortList();
			// Runs while isInitialized_ is still false, so the Character entry resets the
			// SelectChara data rather than the folder variant.
			resetFilterSetting();

			// One callback shared by all three holders; it casts back to Holder.ElemInfo for the
			// caller.
			var onTapped = new Action<ElemInfo>((ElemInfo info) => onSelected((Holder.ElemInfo)info));
			holderNml_.setup(texMngr, onTapped, false);
			holderFld_.setup(texMngr, onTapped, true);
			holderSkl_.setup(texMngr, e => onTapped((ElemInfo)e));
			var sndNml = normalCharSortData();
			var sndFlr = folderCharaSortData();
			// Copies filter and sort from the character save data in use (the folder variant when
			// the folder scroll's valid holder index is 2) onto the other variant, so both
			// character views start with the same settings.
			if (holderFld_.ValidHolderIdx == 2) {
				sndNml.filterSetting = sndFlr.filterSetting;
				SortChunk.Setting.copy(sndFlr.sortSetting, sndNml.sortSetting);
			} else {
				sndFlr.filterSetting = sndNml.filterSetting;
				SortChunk.Setting.copy(sndNml.sortSetting, sndFlr.sortSetting);
			}
			hide(true, true);

			isInitialized_ = true;
		}

		public void show(
			bool isImmediate, bool fadeDirSign
		  , Holder.ElemInfo[] elemInfos, CatalogTableAccessor.Category category
		  , int? hldIdx = null, float? scale = null, float viewPos = 0)
		{
			if (!isInitialized_) {
				Diagnostics.Error.stop("未初期化です");
				return;
			}

			// propertyのsetting
			if (category == CatalogTableAccessor.Category.Character) {
				// The folder scroll needs a fresh buffer, because holderPush collects into it
				// instead of pushing directly.
				curMode_ = Mode.WithFolder;
				elemInfos_ = new List<ElemInfo>();
			} else if (category == CatalogTableAccessor.Category.SpSkill) {
				curMode_ = Mode.Skill;
			} else {
				curMode_ = Mode.Normal;
			}
			category_ = category;
			ElemInfos = elemInfos;
			// Read after curMode_ and category_ are set, so Character can pick between the two
			// save variants.
			var sndata = createSortSaveData(category);

			// scrollの生成
			setHolderActiveByMode();
			holderRemoveAll();
			// scale must be given whenever hldIdx is, because scale.Value is read without a check.
			// Both scrolls get the same index and scale.
			if (hldIdx.HasValue) {
				holderNml_.setValidHolder(hldIdx.Value);
				holderFld_.setValidHolder(hldIdx.Value);
				holderNml_.setScale(scale.Value);
				holderFld_.setScale(scale.Value);
			}
			foreach (var info in elemInfos)
				holderPush(info, sndata.sortSetting);
			// In folder mode the loop above only filled elemInfos_; the holder is filled here
			// after sorting.
			if (curMode_ == Mode.WithFolder)
				doSort(sndata.sortSetting);
			holderResetViewPos(viewPos);

			// エンプティラベル
			emptyLabel_.SetActive(0 == elemInfos.Length);

			showCore(isImmediate, fadeDirSign);
		}
		/// <summary>
		/// Rebuilds the active holder from ElemInfos, skipping elements the new filter rejects,
		/// then saves the settings. A null filter keeps the saved filter. The empty label keeps the
		/// state show gave it.
		/// </summary>
		public void refresh(SortChunk.Setting newSort, FilterChunk.Setting newFilter = null) {
			// 一時バックアップ
			var backup = ElemInfos;

			// scrollの生成
			setHolderActiveByMode();
			holderRemoveAll();
			// elemInfos_ is reused across refreshes in folder mode, so it must be emptied before
			// holderPush adds to it again.
			if (elemInfos_ != null) elemInfos_.Clear();
			foreach (var info in backup) {
				if (newFilter != null && !newFilter.filterCore(info))
					continue;
				holderPush(info, newSort);
			}
			if (curMode_ == Mode.WithFolder)
				doSort(newSort);
			holderResetViewPos();

			// リロードしたところで保存
			var sndata = SortSaveData;
			if (newFilter != null)
				sndata.filterSetting = newFilter;
			sndata.sortSetting = newSort;
			sndata.save();
		}

		public string getOrderLabel() {
			return sortList_.getOrderLabel(SortSaveData.sortSetting.currentOrder);
		}
		/// <summary>
		/// Only these five categories have their filter selection reset; Costume, Accessory,
		/// Present and SpSkill keep theirs.
		/// </summary>
		public void resetFilterSetting() {
			CatalogTableAccessor.Category[] categorys = {
				CatalogTableAccessor.Category.Character,
				CatalogTableAccessor.Category.WeaponL,
				CatalogTableAccessor.Category.WeaponS,
				CatalogTableAccessor.Category.EquipA,
				CatalogTableAccessor.Category.EquipL,
			};
			foreach (var c in categorys) {
				var sd = createSortSaveData(c);
				sd.filterSetting.resetSelection();
				sd.save();
			}
		}
		/// <summary>
		/// Uses the same name and title pair that createSortSaveData picks for Character in plain
		/// mode; folderCharaSortData below uses the folder pair.
		/// </summary>
		public SaveData normalCharSortData() {
			return new SaveData("SelectChara", sortList_.createFilterSetting("SORT_SELECT_CHARA"), sortList_.createSortSetting("SORT_SELECT_CHARA"));
		}
		public SaveData folderCharaSortData() {
			return new SaveData("SelectCharaFolder", sortList_.createFilterSetting("SORT_SELECT_CHARA_FOLDER"), sortList_.createSortSetting("SORT_SELECT_CHARA_FOLDER"));
		}

		// overrides ==============================

		override protected float FadeInLength  { get { return 125; } }
		/// <summary>
		/// Fade out uses the same distance and duration as fade in.
		/// </summary>
		override protected float FadeOutLength { get { return FadeInLength; } }

		override protected float FadeInTimeLength  { get { return 0.37f; } }
		override protected float FadeOutTimeLength { get { return FadeInTimeLength; } }

		// privates ===============================

		SaveData createSortSaveData(
			CatalogTableAccessor.Category category
		  , SortChunk.Setting newSort = null, FilterChunk.Setting newFilter = null)
		{
			string name;
			string title;
			// Maps a category to its save entry name and sort-list title, then builds save data
			// from the sort list. Optional newSort and newFilter replace the loaded values. Any
			// other category stops with an error and returns null.
			switch (category) {
				case CatalogTableAccessor.Category.Character:
					// Before setup finishes, Character always maps to the plain entry.
					if (isInitialized_ && holderFld_.ValidHolderIdx == 2) {
						name = "SelectCharaFolder";
						title = "SORT_SELECT_CHARA_FOLDER";
					} else {
						name = "SelectChara";
						title = "SORT_SELECT_CHARA";
					}
					break;
				case CatalogTableAccessor.Category.WeaponL:
					name = "SelectLWeapon";
					title = "SORT_SELECT_LWEAPON";
					break;
				case CatalogTableAccessor.Category.WeaponS:
					name = "SelectSWeapon";
					title = "SORT_SELECT_SWEAPON";
					break;
				case CatalogTableAccessor.Category.EquipA:
					name = "SelectEquipA";
					title = "SORT_SELECT_EQUIPA";
					break;
				case CatalogTableAccessor.Category.EquipL:
					name = "SelectEquipL";
					title = "SORT_SELECT_EQUIPL";
					break;
				case CatalogTableAccessor.Category.Costume:
					name = "SelectCostume";
					title = "SORT_SELECT_COSTUME";
					break;
				case CatalogTableAccessor.Category.Accessory:
					name = "SelectAccessory";
					title = "SORT_SELECT_ACCESSORY";
					break;
				case CatalogTableAccessor.Category.Present:
					name = "SelectPresent";
					title = "SORT_SELECT_PRESENT";
					break;
				case CatalogTableAccessor.Category.SpSkill:
					name = "SelectSpSkill";
					title = "SORT_SELECT_SPSKILL";
					break;
				default:
					Diagnostics.Error.stop("category is invalid : " + category);
					return null;
			}
			var sd = new SaveData(name, sortList_.createFilterSetting(title), sortList_.createSortSetting(title));
			if (newSort != null)
				sd.sortSetting = newSort;
			if (newFilter != null)
				sd.filterSetting = newFilter;
			return sd;
		}

		override protected void Update() {
			// Unity calls Update every frame, so an active object must be set up before its first
			// frame.
			if (!isInitialized_) {
				Diagnostics.Error.stop(string.Empty);
				return;
			}

			base.Update();
		}

		void OnDestroy() {
			if (sortList_ != null) sortList_.Dispose();
			sortList_ = null;
			if (elemInfos_ != null) elemInfos_.Clear();
			elemInfos_ = null;
		}

		// ========================================
		enum Mode {
			Normal,
			WithFolder,
			Skill,
		}
		/// <summary>
		/// Only show sets this; refresh and the properties use the mode from the last show.
		/// </summary>
		Mode curMode_ = Mode.Normal;

		void setHolderActiveByMode() {
			// Exactly one holder is active at a time.
			holderNml_.gameObject.SetActive(curMode_ == Mode.Normal);
			holderFld_.gameObject.SetActive(curMode_ == Mode.WithFolder);
			holderSkl_.gameObject.SetActive(curMode_ == Mode.Skill);
		}
		/// <summary>
		/// Empties all three holders, not just the active one, so a holder left from a previous
		/// mode keeps nothing stale.
		/// </summary>
		void holderRemoveAll() {
			holderNml_.removeAll();
			holderFld_.removeAll();
			holderSkl_.removeAll();
		}
		void holderPush(Holder.ElemInfo info, SortChunk.Setting sortSetting) {
			switch (curMode_) {
				case Mode.Normal:
					// Normal mode passes the sort and folder-sort functions with each element, so
					// holderNml_ handles ordering as elements arrive.
					holderNml_.push(info, sortSetting.currentIsAsc, sortList_.getSortFunc(sortSetting.currentOrder), sortList_.getSortFldFunc(sortSetting.currentOrder));
					break;
				case Mode.WithFolder:
					elemInfos_.Add(info);
					break;
				default:
					// Skill mode pushes in the given order with no sort function.
					holderSkl_.push(info);
					break;
			}
		}
		void holderResetViewPos(float posRate = 0f) {
			holderNml_.resetViewPos(posRate);
			holderFld_.resetViewPos(posRate);
			holderSkl_.resetViewPos(posRate);
		}
		void doSort(SortChunk.Setting sortSetting) {
			var fn = sortList_.getSortFunc(sortSetting.currentOrder);
			// The whole list is sorted once before anything is pushed; for example, with ascending
			// order, fn(x, y, true) decides where x and y land.
			elemInfos_.Sort((x, y) => fn(x, y, sortSetting.currentIsAsc));
			foreach (var elem in elemInfos_) {
				// The comparator given to push returns 1 for every pair, so the order comes from
				// the list sorted above; the folder-sort function is still passed.
				holderFld_.push(elem, sortSetting.currentIsAsc, new Func<ElemInfo, ElemInfo, bool, int>((ElemInfo a, ElemInfo b, bool c) => 1), sortList_.getSortFldFunc(sortSetting.currentOrder));
			}
		}
	}
}
