/*
 * Shows a character's four slots (long weapon, short weapon, arm and leg equipment) as icon
 * buttons and opens a selection window when one is pressed. setCharacter must run before any
 * button is pressed, because the click handlers and resetIcons read chara_. Each click first
 * snapshots the unique id, level and max level of all four slots. After a selection, the icons are
 * reloaded and the caller's callback always runs. After a cancel, the snapshot is compared with
 * the current state to decide whether the callback runs. The callback also receives the category
 * bound to the pressed button.
 */
using System;
using UI;
using UnityEngine;
using Common;
using UnityEngine.UI;
using SelectCatWin = Common.SelectCatWin;
using CatalogIcon = Common.CatalogIcon;

namespace Pages.Frame.ArmamentTop.SubPages.CharaList {
	public class ArmamentPanel : MonoBehaviourEx {
		public void setCharacter(UserData.Chara charaSetting) {
			this.chara_ = charaSetting;
			this.resetIcons();
		}

		public void setup(
			TexClusterForImage.ManagerRoot texMngr,
			Action<UserData.Chara, CatalogTableAccessor.Category, bool> updateParam
		) {
			// All four slots are captured, not just the pressed one, because the cancel check in
			// openSel compares every slot.
			Action setBeforeLevel = () => {
				this.preWepLUniqueID_ = this.chara_.WepLong.UniqueId;
				this.preWepSUniqueID_ = this.chara_.WepShort.UniqueId;
				this.preEquAUniqueID_ = this.chara_.ArmEquip.UniqueId;
				this.preEquLUniqueID_ = this.chara_.LegEquip.UniqueId;
				this.preWepLLv_ = this.chara_.WepLong.LvData.Lv;
				this.preWepSLv_ = this.chara_.WepShort.LvData.Lv;
				this.preEquALv_ = this.chara_.ArmEquip.LvData.Lv;
				this.preEquLLv_ = this.chara_.LegEquip.LvData.Lv;
				this.preWepLMaxLv_ = this.chara_.WepLong.LvData.MaxLv;
				this.preWepSMaxLv_ = this.chara_.WepShort.LvData.MaxLv;
				this.preEquAMaxLv_ = this.chara_.ArmEquip.LvData.MaxLv;
				this.preEquLMaxLv_ = this.chara_.LegEquip.LvData.MaxLv;
			};
			this.texMngr_ = texMngr;
			// Each button pairs its own ListType with the matching Category, so the caller learns
			// which slot was opened.
			this.armaArea_.weapLBtn.setup(() => {
				setBeforeLevel();
				this.openSel(SelectCatWin.Body.ListType.WeaponL, (UserData.Chara chara, bool isLevelUp) => {
					updateParam(chara, CatalogTableAccessor.Category.WeaponL, isLevelUp);
				});
			}, texMngr);
			this.armaArea_.weapSBtn.setup(() => {
				setBeforeLevel();
				this.openSel(SelectCatWin.Body.ListType.WeaponS, (UserData.Chara chara, bool isLevelUp) => {
					updateParam(chara, CatalogTableAccessor.Category.WeaponS, isLevelUp);
				});
			}, texMngr);
			this.armaArea_.equipABtn.setup(() => {
				setBeforeLevel();
				this.openSel(SelectCatWin.Body.ListType.EquipA, (UserData.Chara chara, bool isLevelUp) => {
					updateParam(chara, CatalogTableAccessor.Category.EquipA, isLevelUp);
				});
			}, texMngr);
			this.armaArea_.equipLBtn.setup(() => {
				setBeforeLevel();
				this.openSel(SelectCatWin.Body.ListType.EquipL, (UserData.Chara chara, bool isLevelUp) => {
					updateParam(chara, CatalogTableAccessor.Category.EquipL, isLevelUp);
				});
			}, texMngr);
		}

		/// <summary>
		/// Reloads all four icons from chara_, then reports to updateParam. Called from
		/// setCharacter with no callback, it only refreshes the icons.
		/// </summary>
		private void resetIcons(Action<UserData.Chara, bool> updateParam = null, bool isCancel = false, bool isLevelUp = false) {
			var userState = UserStatus.Instance;
			var wepS = this.chara_.WepShort;
			var wepL = this.chara_.WepLong;
			var eaqA = this.chara_.ArmEquip;
			var eaqL = this.chara_.LegEquip;
			var catalogRecords = Singleton<CatalogTableAccessor>.Instance;
			this.armaArea_.weapSBtn.loadImg(wepS);
			this.armaArea_.weapLBtn.loadImg(wepL);
			this.armaArea_.equipABtn.loadImg(eaqA);
			this.armaArea_.equipLBtn.loadImg(eaqL);
			// A cancel with no level change returns here without invoking updateParam. A selection
			// (isCancel false) always reaches the callback, with isLevelUp false.
			if (isCancel && !isLevelUp) return;
			updateParam?.Invoke(this.chara_, isLevelUp);
		}

		private void openSel(SelectCatWin.Body.ListType type, Action<UserData.Chara, bool> updateParam) {
			// The selected id is not used here; the icons and the callback read chara_ instead.
			SelectCatWin.Body.show(this.texMngr_, type, (uint id) => {
				this.resetIcons(updateParam);
			}, () => {
				// キャンセルした場合
				bool isLevelUp = (this.preWepLUniqueID_ == this.chara_.WepLong.UniqueId && (this.preWepLLv_ < this.chara_.WepLong.LvData.Lv || this.preWepLMaxLv_ != this.chara_.WepLong.LvData.MaxLv))
				|| (this.preWepSUniqueID_ == this.chara_.WepShort.UniqueId && (this.preWepSLv_ < this.chara_.WepShort.LvData.Lv || this.preWepSMaxLv_ != this.chara_.WepShort.LvData.MaxLv))
				|| (this.preEquAUniqueID_ == this.chara_.ArmEquip.UniqueId && (this.preEquALv_ < this.chara_.ArmEquip.LvData.Lv || this.preEquAMaxLv_ != this.chara_.ArmEquip.LvData.MaxLv))
				|| (this.preEquLUniqueID_ == this.chara_.LegEquip.UniqueId && (this.preEquLLv_ < this.chara_.LegEquip.LvData.Lv || this.preEquLMaxLv_ != this.chara_.LegEquip.LvData.MaxLv));
				// isLevelUp is true when any slot keeps the same unique id and either its level
				// rose or its max level changed. For example, the same long weapon going from Lv 3
				// to Lv 5 gives true, while a slot whose unique id changed is not counted.
				this.resetIcons(updateParam, true, isLevelUp);
			}, this.chara_);
		}

		[SerializeField]
		private ArmaArea armaArea_;

		private UserData.Chara chara_;
		
		private TexClusterForImage.ManagerRoot texMngr_;

		/// <summary>
		/// Written by setBeforeLevel on every button click and read only by the cancel branch in
		/// openSel.
		/// </summary>
		private long preWepLUniqueID_;
		private long preWepSUniqueID_;
		private long preEquAUniqueID_;
		private long preEquLUniqueID_;
		private int preWepLLv_;
		private int preWepSLv_;
		private int preEquALv_;
		private int preEquLLv_;
		private int preWepLMaxLv_;
		private int preWepSMaxLv_;
		private int preEquAMaxLv_;
		private int preEquLMaxLv_;

		[Serializable]
		private class IconBtn {
			public UIButtonEx button;
			public UIImageEx empty;
			public CatalogIcon.AutoHandler icon;

			public void setup(Action onClick, TexClusterForImage.ManagerRoot texMngr) {
				this.button.onClick.AddListener(onClick.Invoke);
				this.icon.setup(texMngr);
			}

			/// <summary>
			/// A catalog id of 0 hides the icon and shows the empty image. Any other id reverses
			/// that and loads the icon.
			/// </summary>
			public void loadImg(uint cId) {
				if (cId == 0) {
					this.icon.gameObject.SetActive(false);
					this.empty.enabled = true;
					return;
				}
				this.icon.gameObject.SetActive(true);
				this.empty.enabled = false;
				this.icon.load(cId);
			}
			/// <summary>
			/// resetIcons uses this overload, which hands the Arma straight to the icon and leaves
			/// the icon and empty image visibility unchanged.
			/// </summary>
			public void loadImg(UserData.Arma setting) {
				this.icon.load(setting);
			}
		}

		[Serializable]
		private class ArmaArea {
			public IconBtn equipABtn;
			public IconBtn equipLBtn;
			public IconBtn weapSBtn;
			public IconBtn weapLBtn;
		}
	}
}
