/*
 * Drives a bottom catalog picker that shows one list of selectable elements per category, swapping
 * between two instantiated HolderArea objects so the outgoing list can fade out while the next one
 * fades in. setup must run first: it creates the holders and wires the submit, cancel and sort
 * buttons. show stores the callbacks and list providers, then displays list 0; tab changes reuse
 * the same local showHolder routine. update is called each frame by the owner and refreshes button
 * states, drives the animator's Visible flag and treats Escape as cancel, while hide only clears
 * the flag that update passes to the animator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Common.UI.BtmCatHolder {
	public abstract class RootBase : MonoBehaviourEx {
		/// <summary>
		/// useNextHolder alternates curHAIdx_ between 0 and 1, so the holder just hidden is left
		/// untouched while the other is filled.
		/// </summary>
		private const int HOLDER_NUM = 2;
		
		/// <summary>
		/// The array constructor wraps the fixed array in a lambda, so callers always read elements
		/// through getList.
		/// </summary>
		public struct ElemList {
			public readonly CatalogTableAccessor.Category category;
			public readonly Func<Holder.ElemInfo[]> getList;
			
			public ElemList(CatalogTableAccessor.Category category, Func<Holder.ElemInfo[]> getList) {
				this.category = category;
				this.getList = getList;
			}
			public ElemList(CatalogTableAccessor.Category category, Holder.ElemInfo[] list) {
				this.category = category;
				this.getList = () => list;
			}
		}
		
		[SerializeField]
		Animator mainAnim_;
		
		[SerializeField]
		global::UI.UIButtonEx cancelBtn_;
		[SerializeField]
		global::UI.UIButtonEx submitBtn_;
		[SerializeField]
		RectTransform catalogArea_;
		[SerializeField]
		HolderArea holderPrefab_;
		[SerializeField]
		RectTransform holderRoot_;
		[SerializeField]
		WarningArea warningArea_;
		[SerializeField]
		global::UI.UIButtonEx sortBtn_;
		[SerializeField]
		global::UI.UITextEx sortType_;
		[SerializeField]
		global::UI.UITextEx sortAscDsc_;
		
		[SerializeField]
		InputSystem.SystemButtonListener sbLstnr_;
		
		Action<HolderArea, Holder.ElemInfo> onSelect_;
		Func<bool> onSubmit_;
		Action onCancel_;
		Func<bool> isSubmitable_;
		Func<bool> isCancelable_;
		/// <summary>
		/// Guards show and hide so a repeated call does nothing.
		/// </summary>
		bool visible_;
		
		ElemList[] elemInfos_;
		CatalogTableAccessor.Category[] tabCatList_;
		
		HolderArea[] holders_;
		int curHAIdx_;
		UI.TabButton.Root tab_;
		/// <summary>
		/// Last ValidHolderIdx seen; update compares against it to refresh the sort label when it
		/// changes.
		/// </summary>
		int holderSetting_;
		
		public CatalogTableAccessor.Category CurCategory { get; private set; }
		
		public bool Visible { get { return visible_; } }
		
		public virtual void setup(TexClusterForImage.ManagerRoot texMngr) {
			holders_ = new HolderArea[] {
				UnityEngine.Object.Instantiate(holderPrefab_, holderRoot_),
				UnityEngine.Object.Instantiate(holderPrefab_, holderRoot_)
			};
			foreach(var i in holders_) {
				// Each callback captures its own holder, so onSelect_ learns which of the two
				// holders fired.
				i.setup(texMngr, (info) => {
					Sound.Player.playSE("button_positive");
					onSelect_(i, info);
					warningArea_.show(info.status);
				});
			}
			// A false result from onSubmit_ keeps the panel open.
			submitBtn_.onClick.AddListener(() => {
				if(onSubmit_()) {
					hide();
				}
			});
			cancelBtn_.onClick.AddListener(() => {
				hide();
				onCancel_();
			});
			
			warningArea_.setup();
			
			sortBtn_.onClick.AddListener(() => {
				// Read when the button is clicked, so the sort window starts from the current
				// holder's saved filter and sort.
				var saveData = CurHolder.SortSaveData;
				Common.SortFilterWin.Body.create(Pages.FramePageController.WindowRoot, texMngr,
					(filWin) => {
						var sortSetting = filWin.getCurrentSort();
						var filterSetting = filWin.getCurrentFilter();
						CurHolder.refresh(sortSetting, filterSetting);
						setSortLabel(sortSetting);

						//キャラクターは、セーブデータを保持する
						if(CurCategory == CatalogTableAccessor.Category.Character) {
							// Any ValidHolderIdx other than 2 writes the folder character save
							// data; 2 writes the normal character save data.
							Common.SortFilterWin.SaveData data = CurHolder.ValidHolderIdx != 2 ? CurHolder.folderCharaSortData() : CurHolder.normalCharSortData();
							data.filterSetting = filterSetting;
							Common.SortFilterWin.SortChunk.Setting.copy(sortSetting, data.sortSetting);
							data.save();
						}
					},
					null,
					saveData.filterSetting,
					saveData.sortSetting
				);
			});
		}

		public void show(
			ElemList[] elemInfos,
			CatalogTableAccessor.Category[] tabCatList,
			TabButton.Root tab,
			Action<HolderArea, Holder.ElemInfo> onSelect,
			Func<bool> onSubmit,
			Action onCancel,
			Func<bool> isSubmitable,
			Func<bool> isCancelable
		) {
			if(visible_) {
				return;
			}

			elemInfos_ = elemInfos;
			tabCatList_ = tabCatList;

			onSelect_ = onSelect;
			onSubmit_ = onSubmit;
			onCancel_ = onCancel;
			isSubmitable_ = isSubmitable;
			isCancelable_ = isCancelable;

			//holderIdxは、kindsの添え字、scaleAndIdxはscaleとidx
			Action<bool, bool, int, KeyValuePair<int, float>?> showHolder = 
				(isImmediate, fadeDirSign, holderIdx, scaleAndIdx) => {
				CurCategory = elemInfos_[holderIdx].category;
				// Advancing first makes CurHolder the holder that was not just hidden.
				useNextHolder();
				var list = elemInfos_[holderIdx].getList();
				var selected = list.FirstOrDefault(i => i.isSelected);
				// With no selected element, or a selected one without a status, Valid is used,
				// which hides the warning area.
				warningArea_.show((selected != null ? selected.status : null) ?? SelectCatWin.CatStatus.Valid.inst);
				CurHolder.show(isImmediate, fadeDirSign, list, tabCatList[holderIdx], scaleAndIdx.HasValue ? scaleAndIdx.Value.Key : (int?)null, scaleAndIdx.HasValue ? scaleAndIdx.Value.Value : (float?)null);
				sortBtn_.interactable = list.Length != 0;
					
				// The saved sort and filter are reapplied right after the list is shown.
				var saveData = CurHolder.SortSaveData;
				CurHolder.refresh(saveData.sortSetting, saveData.filterSetting);
				setSortLabel(saveData.sortSetting);
				
				// These four categories get no sort button.
				if(tabCatList[holderIdx] == CatalogTableAccessor.Category.Present || tabCatList[holderIdx] == CatalogTableAccessor.Category.SpSkill || tabCatList[holderIdx] == CatalogTableAccessor.Category.Costume || tabCatList[holderIdx] == CatalogTableAccessor.Category.Accessory) {
					sortBtn_.gameObject.SetActive(false);
				} else {
					sortBtn_.gameObject.SetActive(true);
				}
			};

			if(tab != null) {
				tab_ = tab;
				// The outgoing holder's ScaleIdx is read before hiding and handed to the new one;
				// src < dst sets the fade direction, e.g. tab 0 to 1 passes true to both hide and
				// show.
				tab.onChanged = (src, dst) => {
					var scaleAndIdx = CurHolder.ScaleIdx;
					CurHolder.hide(false, src < dst);
					showHolder(false, src < dst, dst, scaleAndIdx);
					Game.gcCollect();
				};
				// Resets the tab bar to its first tab, matching list 0 shown below.
				tab.selectedIndex = 0;
			}
			
			catalogArea_.anchorMin = new Vector2(0, 0);
			// The area keeps its full height with a single list too; only the tab bar is hidden.
			catalogArea_.anchorMax = new Vector2(1f, 1f);
			if(tab != null) {
				// The tab bar is hidden when exactly one list is given.
				tab.gameObject.SetActive(elemInfos.Length != 1);
			}

			// The current holder is hidden at once before showHolder switches to the other holder
			// and shows list 0.
			CurHolder.hide(true);
			showHolder(true, true, 0, null);
			
			holderSetting_ = CurHolder.ValidHolderIdx;
			visible_ = true;
			// Starts disabled; the next update recomputes it from isSubmitable_.
			submitBtn_.interactable = false;
		}
		public void hide() {
			if(!visible_) {
				return;
			}
			visible_ = false;
			
			foreach(var i in holders_) {
				i.resetFilterSetting();
			}
		}
		
		public virtual void update() {
			// Null callbacks give false, so both buttons stay disabled until show supplies them.
			submitBtn_.interactable = isSubmitable_?.Invoke() ?? false;
			cancelBtn_.interactable = isCancelable_?.Invoke() ?? false;
			
			mainAnim_.SetBool(AnimNHash.Visible, visible_);
			// Disabling the listener while hidden keeps Escape from being handled.
			sbLstnr_.setForceDisabled(!visible_);
			if(cancelBtn_.interactable && sbLstnr_.IsEscapeKeyTapped()) {
				hide();
				onCancel_();
			}
			
			// For characters the holder can switch its ValidHolderIdx, which selects different
			// sort save data, so the label is rebuilt.
			if(CurCategory == CatalogTableAccessor.Category.Character && holderSetting_ != CurHolder.ValidHolderIdx) {
				holderSetting_ = CurHolder.ValidHolderIdx;
				setSortLabel(CurHolder.SortSaveData.sortSetting);
			}
		}
		
		HolderArea CurHolder { get { return holders_[curHAIdx_]; } }
		/// <summary>
		/// With HOLDER_NUM 2: 0 becomes 1, 1 becomes 0.
		/// </summary>
		void useNextHolder() {
			curHAIdx_ = (curHAIdx_ + 1) % HOLDER_NUM;
		}
		
		void setSortLabel(SortFilterWin.SortChunk.Setting setting) {
			sortType_.text = Configs.getMessageStr(CurHolder.getOrderLabel());
			sortAscDsc_.text =
				Configs.getMessageStr(setting.currentIsAsc ?
				"SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_ASC" :
				"SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_DSC");
		}
	}
}
