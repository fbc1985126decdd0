/*
 * Runs a fullscreen picker that lists the user's characters, weapons or equipment for one
 * character, or Memoca for one slot of an Arma, and passes the chosen id back through a callback.
 * show picks a subtitle and opens the window. The window's setup stores the context, resets the
 * stored filter selection and branches to setupCharacter, setupArma or setupMemoca. Each branch
 * fills the holder list, wires the two InfoView cards and returns the submit step that the decide
 * button runs. lastSelInfo_ and firstSelInfo_ track the clicked element and the starting element,
 * and every rebuild restores them. Sort and filter settings are stored as SaveData records keyed
 * by list type, and for characters also by normal or folder mode; createSortSaveData reads them
 * back for each rebuild and sort label.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UI;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Diagnostics;
using Common.CatalogHolder;
using static Container.Statics;
using static CalcArmaList;
using static Common.SelectCatWin.CatStatus;
using static CatalogTableAccessor;
using Common.SortFilterWin;

namespace Common.SelectCatWin
{
	/// <summary>
	/// The window body. Which fields are used depends on listType_: characters use charaData_ and
	/// elemInfos_, weapons and equipment use charaData_ and a CalcArmaList result, and Memoca uses
	/// armData_ with idx_ as the slot index.
	/// </summary>
	public sealed class Body : FullscreenWindow.BodyBaseT<Body, object>
	{
		[Serializable]
		private class Header
		{
			[SerializeField]
			private UITextEx name_;
			[SerializeField]
			private GameObject rareBase_;
			[SerializeField]
			private GameObject[] rare_;
			[SerializeField]
			private GameObject[] icon_;
			[SerializeField]
			private GameObject costObject_;
			[SerializeField]
			private global::UI.NumericText.Root totalCost_;
			[SerializeField]
			private global::UI.NumericText.Root limitCost_;
			[SerializeField]
			private GameObject strongPoint_;
			[SerializeField]
			private Common.StrongWeapon.Handler strongWeapon_;
			[SerializeField]
			private Common.AttrIcon.Handler strongAttr_;

			/// <summary>
			/// Index into icon_ that setupIcon activates. ICON_NONE matches no index, so it hides
			/// every icon.
			/// </summary>
			private const int ICON_NONE = -1;
			private const int ICON_ACTRESS = 0;
			private const int ICON_ARMAMENT = 1;
			private const int ICON_OTHER = 2;

			private Color okColor_ = Color.white;
			private Color errorColor_ = Color.white;

			/// <summary>
			/// Puts the header in its neutral state, with the "other" icon shown and the cost
			/// hidden, and keeps the colours that setTotalCost uses. The setupFor methods run after
			/// this, and when they get an id of 0 they return early and leave this state in place.
			/// </summary>
			public void setupCore(Color okColor, Color errorColor)
			{
				this.setupIcon(ICON_OTHER);
				this.costObject_.SetActive(false);

				this.okColor_ = okColor;
				this.errorColor_ = errorColor;
			}
			/// <summary>
			/// A zero armId returns before anything changes. Otherwise the catalog line for the id
			/// supplies the name and rarity, and the cost and preference parts are hidden.
			/// </summary>
			public void setupForMemoca(uint armId)
			{
				if (armId == 0)
					return;

				this.setupIcon(ICON_ARMAMENT);
				var armLine = Body.getCat(armId);

				this.name_.text = Body.getMsg(armLine.getName());
				this.rareBase_.SetActive(true);

				// Turns on star i when i+1 is no greater than the rarity. For example, rarity 3
				// with five stars turns on stars 0 to 2 and turns off 3 and 4.
				for (int i = 0; i < this.rare_.Length; ++i)
					this.rare_[i].SetActive(i + 1 <= armLine.rarity);
				this.costObject_.SetActive(false);
				this.strongPoint_.SetActive(false);
			}
			/// <summary>
			/// Shows the character's name, rarity and cost. For the two weapon lists it also shows
			/// the character's preferred weapon icon for that list's category and the preferred
			/// attribute icon. A zero cbId leaves the header as setupCore left it.
			/// </summary>
			public void setupForArm(uint cbId, ListType listType, UserData.Chara chara)
			{
				if (cbId == 0)
					return;

				this.setupIcon(ICON_ACTRESS);
				var arLine = Body.getCat(cbId);

				this.name_.text = Body.getMsg(arLine.getName());
				// Names of 11 or more characters are scaled down by interpolating between 0.75 and
				// 0.615. For 11 characters fix is 1 and the scale is 0.75. For 12 characters fix
				// is 0.667, giving about 0.705. For 14 characters the scale is 0.615, and longer
				// names go below that: 17 characters gives 0.48.
				if (this.name_.text.Length >= 11)
				{
					var fix = (14 - this.name_.text.Length) * 1.0f / 3.0f;
					var size = 0.615f * (1 - fix) + 0.75f * fix;
					this.name_.rectTransform.localScale = new Vector2(size, size);
				}
				this.rareBase_.SetActive(true);

				for (int i = 0; i < this.rare_.Length; ++i)
					this.rare_[i].SetActive(i + 1 <= arLine.rarity);

				this.costObject_.SetActive(true);
				if (listType == ListType.WeaponL || listType == ListType.WeaponS)
				{
					this.strongPoint_.SetActive(true);
					var cbTable = Singleton<Chara_BaseTableAccessor>.InstanceOrNull;

					// A preferred-weapon value of 0 means there is none, so the icon is hidden.
					// Otherwise the value minus 1 is the index passed to the icon handler; a value
					// of 2 selects index 1.
					if (listType == ListType.WeaponL && cbTable.getGoodLWeapon(cbId) != 0)
						this.strongWeapon_.setLIcon(cbTable.getGoodLWeapon(cbId) - 1);
					else if (listType == ListType.WeaponS && cbTable.getGoodSWeapon(cbId) != 0)
						this.strongWeapon_.setSIcon(cbTable.getGoodSWeapon(cbId) - 1);
					else
						this.strongWeapon_.gameObject.SetActive(false);

					// A non-zero preferred attribute has 4 subtracted to give the icon index. A
					// zero value stops with a diagnostic error and leaves the attribute icon as it
					// was.
					if (cbTable.getGoodAttr(cbId) != 0)
						this.strongAttr_.setIdx(cbTable.getGoodAttr(cbId) - 4);
					else
						Diagnostics.Error.stop("得意属性が無い？");
				}
				else
					this.strongPoint_.SetActive(false);
			}
			/// <summary>
			/// A negative partyId gives an empty name and no icon. Otherwise the subtitle is
			/// formatted with the 1-based team number, so partyId 0 is shown as 1. Rarity, cost and
			/// preferences are always hidden.
			/// </summary>
			public void setupForChar(int partyId)
			{
				if (partyId < 0)
				{
					this.setupIcon(ICON_NONE);
					this.name_.text = null;
				}
				else
				{
					this.setupIcon(ICON_ARMAMENT);
					this.name_.text = string.Format(Body.getMsg("SYSTEM_MSG_SELWIN_SUBTITLE_TEAM"), partyId + 1);
				}
				this.rareBase_.SetActive(false);
				this.costObject_.SetActive(false);
				this.strongPoint_.SetActive(false);
			}

			/// <summary>
			/// Shows cost against the character's cost limit and colours the total red-style
			/// (errorColor_) only when cost is strictly greater than the limit. For example, 29
			/// against 25 is an error and 25 against 25 is not. A null chara shows a limit of 0 and
			/// never counts as an error.
			/// </summary>
			public void setTotalCost(int cost, UserData.Chara chara)
			{
				bool isError;
				int limit;
				if (chara == null)
				{
					isError = false;
					limit = 0;
				}
				else
				{
					limit = chara.LvData.Cost;
					isError = cost > limit;
				}

				this.totalCost_.setValue(cost);
				this.limitCost_.setValue(limit);
				this.totalCost_.color = isError ? this.errorColor_ : this.okColor_;
			}
			/// <summary>
			/// Activates only the icon at idx and deactivates all others.
			/// </summary>
			private void setupIcon(int idx)
			{
				for(int i = 0; i < this.icon_.Length; i++)
					this.icon_[i].SetActive(i == idx);
			}
		}

		/// <summary>
		/// Chooses the subtitle in show, the setup branch, and the SaveData table name and key in
		/// createSortSaveData.
		/// </summary>
		public enum ListType
		{
			Character,
			WeaponS,
			WeaponL,
			EquipA,
			EquipL,
			Costume,
			Accessory1,
			Accessory2,
			Memoca
		}

		[SerializeField]
		private Header header_ = null;
		[SerializeField]
		private InfoView srcIView_ = null;
		[SerializeField]
		private InfoView dstIView_ = null;
		[SerializeField]
		private UIButtonEx decideButton_ = null;
		[SerializeField]
		private UIButtonEx sortButton_ = null;
		[SerializeField]
		private UITextEx sortType_ = null;
		[SerializeField]
		private UITextEx sortAscDsc_ = null;
		[SerializeField]
		private Common.UI.TwoStateBtn fesAdvButton_ = null;
		[SerializeField]
		private UITextEx warnDiffGear_ = null;
		[SerializeField]
		private UITextEx invReasonLbl_ = null;
		[SerializeField]
		private Color okColor_ = Color.white;
		[SerializeField]
		private Color errorColor_ = Color.red;
		[SerializeField]
		private ScrollHoldersRootHandler holder_ = null;
		[SerializeField]
		private UITextEx noItems_ = null;
		[SerializeField]
		private Common.LvUpUpgWindow.Effect.Remodel effectRemodelPrefab_ = null;

		/// <summary>
		/// Caller callback given the id of the element that was submitted. It is invoked from the
		/// decide button for characters and from the returned submit step for weapons, equipment
		/// and Memoca.
		/// </summary>
		private Action<uint> onSubmit_ = null;
		private TexClusterForImage.ManagerRoot texMngr_ = null;
		private ListType listType_ = ListType.Character;
		private UserData.Chara charaData_ = null;
		/// <summary>
		/// The Arma whose Memoca slot is being filled. This is null unless the data passed to show
		/// is an Arma.
		/// </summary>
		private UserData.Arma armData_ = null;
		/// <summary>
		/// Element the user last clicked, or the element matching the current item after a rebuild.
		/// The decide button submits only when this is set and differs from firstSelInfo_.
		/// </summary>
		private Holder.ElemInfo lastSelInfo_ = null;
		/// <summary>
		/// Element that matches the item currently equipped or slotted. It is set again on every
		/// list rebuild.
		/// </summary>
		private Holder.ElemInfo firstSelInfo_ = null;
		private SortList sortList_ = null;
		/// <summary>
		/// Character elements gathered before doSort sorts them and pushes them to the holder. Only
		/// character mode uses this list.
		/// </summary>
		private List<ElemInfo> elemInfos_ = null;
		/// <summary>
		/// Party index in character mode and slot index in Memoca mode. The default -1 gives a
		/// header with no icon.
		/// </summary>
		private int idx_ = -1;
		/// <summary>
		/// Holds the same value as listType_. setCatHolder reads this one for the weapon, equipment
		/// and Memoca branches.
		/// </summary>
		private ListType lType_;
		/// <summary>
		/// Optional status callback per element. When it is null, every character is given
		/// CatStatus.Valid.
		/// </summary>
		private Func<UserData.BaseWithId, Common.SelectCatWin.CatStatus.Base> getStatus_;
		private bool canDetach_;

		/// <summary>
		/// ソート・フィルタ操作が行われたどうかのフラグ
		/// チャート表示更新時に保存中のソート・フィルタ情報を使うかどうかの判定用
		/// </summary>
		private bool isSortUse_;

		/// <summary>
		/// Set once a branch has called holder_.setup. Until then isFolder returns false, so
		/// createSortSaveData uses the normal character table.
		/// </summary>
		private bool isSetupHolder_;
		/// <summary>
		/// Last ValidHolderIdx that Update saw. It is compared each frame to notice a change of
		/// display mode.
		/// </summary>
		private int holderSetting_;

		/// <summary>
		/// Maps the list type to a subtitle key, then opens the window through showCore. The setup
		/// lambda passes every argument on to setup, and onClose is called when the body closes if
		/// a callback was given.
		/// </summary>
		public static FullscreenWindow.RootFrame show
		(
			TexClusterForImage.ManagerRoot texMngr, ListType lType, Action<uint> onSubmit = null, Action onClose = null, UserData.BaseWithLvData data = null,
			Func<UserData.BaseWithId, Common.SelectCatWin.CatStatus.Base> getStatus = null, bool canDetach = false, int idx = -1
		)
		{
			string subtitleKey = null;
			switch (lType)
			{
				case ListType.Character:  subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_ACTRESS"; break;
				case ListType.WeaponS:    subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_SHORT_WEAPON"; break;
				case ListType.WeaponL:    subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_LONG_WEAPON"; break;
				case ListType.EquipA:     subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_ARM_ARMAMENT"; break;
				case ListType.EquipL:     subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_LEG_ARMAMENT"; break;
				case ListType.Costume:    subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_COSTUME"; break;
				case ListType.Accessory1:
				case ListType.Accessory2: subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_ACCESSORY"; break;
				case ListType.Memoca:     subtitleKey = "SYSTEM_MSG_SELWIN_TITLE_MEMOCA"; break;
			}

			return showCore(
				"SelectFullWindow",
				subtitleKey != null ? getMsg(subtitleKey) : string.Empty,
				null,
				(body, prm) => body.setup(texMngr, lType, onSubmit, data, getStatus, canDetach, idx),
				(body) => onClose?.Invoke(),
				true
			);
		}
		private static UserStatus US {
			get { return UserStatus.Instance; }
		}

		/// <summary>
		/// Looks up a catalog line by hashed id. The header and calcReplacedTtlCost use it for
		/// names, rarity and category.
		/// </summary>
		private static CatalogTableAccessor.Line getCat(uint id)
			=> Singleton<CatalogTableAccessor>.Instance.get(id);

		private static string getMsg(string key)
		{
			return Configs.getMessageStr(key);
		}

		protected override void Update()
		{
			// For characters, createSortSaveData picks the table from the holder mode, so a change
			// of ValidHolderIdx means the sort label must be redrawn. Comparing with
			// holderSetting_ limits this to frames where the mode changed.
			if (this.holderSetting_ != this.holder_.ValidHolderIdx)
			{
				// アルバム（カタログ）表示のフォルダとスクロールのモードが変わったら
				// ソート表示を更新する
				this.holderSetting_ = this.holder_.ValidHolderIdx;
				this.setSortLabel();
			}

			base.Update();
		}

		/// <summary>
		/// setupCharacter, setupArma and setupMemoca read the fields stored before the switch, so
		/// they must be assigned first. The filter reset also comes before the switch so the first
		/// list is built from the reset filter. The decide and sort listeners are added after the
		/// branch.
		/// </summary>
		private void setup
		(
			TexClusterForImage.ManagerRoot texMngr,
			ListType lType, Action<uint> onSubmit, UserData.BaseWithLvData data,
			Func<UserData.BaseWithId, Common.SelectCatWin.CatStatus.Base> getStatus, bool canDetach, int idx)
		{
			this.texMngr_ = texMngr;
			this.listType_ = lType;
			// Only one of these casts succeeds for a given data object; the other field stays
			// null.
			this.charaData_ = data as UserData.Chara;
			this.armData_ = data as UserData.Arma;
			this.onSubmit_ = onSubmit;
			this.idx_ = idx;

			this.header_.setupCore(this.okColor_, this.errorColor_);
			this.printWarning(null);

			this.canDetach_ = canDetach;
			this.getStatus_ = getStatus;
			this.lType_ = lType;

			this.sortList_ = new SortList();
			// 固有ソート設定を回収し、その画面用のフィルタをリセットする
			this.resetFilterSetting();


			System.Func<bool> submitCore;
			switch (lType)
			{
				case ListType.Character:
				{
					submitCore = this.setupCharacter(getStatus, canDetach);
					break;
				}
				case ListType.WeaponS:
				case ListType.WeaponL:
				case ListType.EquipA:
				case ListType.EquipL:
				{
					submitCore = this.setupArma();
					break;
				}
				case ListType.Memoca:
					submitCore = this.setupMemoca();
					break;

				// Costume, Accessory1 and Accessory2 reach this branch. It logs a warning and
				// returns, so no decide or sort listener is attached for them.
				default:
					Error.warn("一覧表示するタイプが未指定");
					return;
			}

			this.warnDiffGear_.gameObject.SetActive(false);

			// Submitボタン用のイベント
			this.decideButton_.onClick.AddListener(() =>
			{
				// When nothing new was picked, the button only closes the window. submitCore
				// returning false stops here: the weapon, equipment and Memoca steps return false
				// and call onSubmit_ and close on their own, while the character step returns true
				// and lets this code finish.
				if (this.lastSelInfo_ != null && this.firstSelInfo_ != this.lastSelInfo_)
				{
					if (!submitCore())
					{
						return;
					}

					if (this.onSubmit_ != null)
						this.onSubmit_(this.lastSelInfo_.id);
				}

				this.Parent.close();
			});

			// 決定ボタンは非アクティブから始める
			this.decideButton_.interactable = false;

			this.setSortLabel();

			// 並び替え表示用のイベント
			this.sortButton_.onClick.AddListener(() =>
			{
				// 変更前のフィルタ・ソート設定を取っておいて
				// リストボックス散開時のフィルタ・ソートパネルに渡す
				var srcSortSetting = this.createSortSaveData();

				// 並べ替え窓を表示する
				Common.SortFilterWin.Body.create
				(
					FullscreenWindow.RootFrame.FrameRoot,
					this.texMngr_,
					(filWin) =>
					{
						// Closed時の処理
						var newSortSetting = filWin.getCurrentSort();
						var newFilSetting = filWin.getCurrentFilter();

						// 固有設定を上書きしてリストボックスを更新する
						// （SortFilterのクローズ時にセーブされる情報を返さないので、
						//  先回りして本ダイアログ固有の情報として作って保存）
						var newSortSaveData = srcSortSetting;
						// This changes the captured SaveData in place before it is saved, so later
						// createSortSaveData calls read the new sort and filter.
						newSortSaveData.sortSetting = newSortSetting;
						newSortSaveData.filterSetting = newFilSetting;
						newSortSaveData.save();

						// リストボックスの固有情報を更新したので
						// リストボックス再構築
						this.setCatHolder(newSortSaveData);

						// ソートボタンの表示を更新する
						this.setSortLabel();

						// ソート・フィルタ状態が変わったので、次回モード変更時の
						// 表示更新で保存中のソート・フィルタ情報を使わない用フラグを立てる
						this.isSortUse_ = true;

						// キャラクター画面でのソートはアルバム（カタログ）表示を切り替えると反映されるので
						// 切り替えられる側の情報も更新しておく
						// （アルバム表示は前回のモードを記憶する）
						if (this.listType_ == ListType.Character)
						{
							// Chooses the record for the mode not being shown: the normal record
							// when the folder view is on, and the folder record otherwise. Both
							// modes then keep the same filter and sort.
							var newFolderSortSetting = this.isFolder() ? this.normalCharSortData() : this.folderCharaSortData();
							newFolderSortSetting.filterSetting = newFilSetting;
							SortFilterWin.SortChunk.Setting.copy(newSortSetting, newFolderSortSetting.sortSetting);

							newFolderSortSetting.save();
						}
						
						return;
					},
					null,
					srcSortSetting.filterSetting,
					srcSortSetting.sortSetting
				);
			});

			// フェス有利キャラ表示の切り替えボタン
			this.fesAdvButton_.gameObject.SetActive
			(
				this.listType_ == ListType.Character
					&& US.festa.needShowAdvCharaNow
					&& Singleton<Advantage_CharaTableAccessor>.Instance.map.Count > 0
			);
			// Static flag shared with the holder's lines. It is reset to false on every setup so
			// each window opens with the toggle off, and the toggle callback writes it directly.
			Holder.FestaAdvLine.modeVisible_g = false;
			this.fesAdvButton_.setup(false, a => Holder.FestaAdvLine.modeVisible_g = a);
		}
		/// <summary>
		/// Builds the character list and wires both cards so that closing a level-up window
		/// refreshes the list. It syncs the sort and filter between normal and folder modes and
		/// returns a submit step that does nothing, so the decide button handler goes on to
		/// onSubmit_ and close itself.
		/// </summary>
		private System.Func<bool> setupCharacter(Func<UserData.BaseWithId, Common.SelectCatWin.CatStatus.Base> getStatus, bool canDetach)
		{
			this.noItems_.gameObject.SetActive(false);
			this.elemInfos_ = new List<ElemInfo>();

			// Stays false until the user clicks an element. Until then the right-hand card is
			// reset to empty even when lastSelInfo_ has been restored.
			bool isSelected = false;

			// Rebuilds the character list with the stored sort and without applying the filter. It
			// keeps the scroll position and marks the element matching lastSelInfo_ or, before any
			// pick, the current character.
			System.Action resetIView = () =>
			{
				// InfoViewを初期化・更新
				this.srcIView_.reset(this.charaData_, null, null);
				this.dstIView_.reset
				(
					(!isSelected) ? null : (this.lastSelInfo_ != null) ? this.lastSelInfo_.charaData : null,
					null, this.charaData_
				);

				// ソート
				var sortSetting = createSortSaveData();
				var bef = this.holder_.ViewPos;
				this.holder_.removeAll();
				this.elemInfos_.Clear();
				foreach (var ar in US.characterList)
				{
					var ca = getStatus != null ? getStatus(ar.Value) : Common.SelectCatWin.CatStatus.Valid.inst_g;

					var info = Holder.ElemInfo.createForChara(ar.Value, ca);

					if (this.charaData_ != null && ar.Value.Id == this.charaData_.Id)
					{
						// init time decision
						this.firstSelInfo_ = info;
					}

					// The selection key is the last picked character if there is one, otherwise
					// the current character. When both are null no element is marked.
					if ((this.lastSelInfo_?.charaData ?? this.charaData_) != null)
					{
						if (ar.Value.Id == (this.lastSelInfo_?.charaData ?? this.charaData_).Id)
						{
							info.isSelected = true;
							this.lastSelInfo_ = info;
						}
					}
					this.elemInfos_.Add(info);
				}

				this.doSort(sortSetting);

				// キャラクターフォルダで外すのボタン追加
				if (canDetach)
					this.holder_.push(Holder.ElemInfo.createForDetach());

				this.holder_.resetViewPos(bef);
			};

			// ソート・フィルタ操作後は保存中の設定で一覧を再表示する
			System.Action resetIViewFilter = () =>
			{
				// Before any sort-window change this is the same as resetIView. After a change,
				// setCatHolder is used so the saved filter also applies.
				if (!this.isSortUse_)
				{
					resetIView();
					return;
				}

				// InfoViewを初期化・更新
				this.srcIView_.reset(this.charaData_, null, null);
				this.dstIView_.reset
				(
					(!isSelected) ? null : (this.lastSelInfo_ != null) ? this.lastSelInfo_.charaData : null,
					null, this.charaData_
				);

				var bef = this.holder_.ViewPos;
				this.setCatHolder(createSortSaveData());

				// キャラクターフォルダで外すのボタン追加
				if (canDetach && !this.holder_.Elements.Any(x => x.id == 0))
					this.holder_.push(Holder.ElemInfo.createForDetach());

				this.holder_.resetViewPos(bef);
			};

			// （左）現在のキャラカードを押した
			this.srcIView_.setup(this.texMngr_, () =>
			{
				LvUpUpgWindow.LvUpWin.create(this.texMngr_, this.charaData_, () => resetIViewFilter(), FullscreenWindow.RootFrame.FrameRoot);
			});

			// （右）比較対象のキャラカードを押した
			this.dstIView_.setup(this.texMngr_, () =>
			{
				LvUpUpgWindow.LvUpWin.create
				(
					this.texMngr_,
					this.lastSelInfo_ != null ? this.lastSelInfo_.charaData : null,
					() => resetIViewFilter(),
					FullscreenWindow.RootFrame.FrameRoot
				);
			});

			// Holder Setup
			this.header_.setupForChar(this.idx_);
			this.holder_.setup(
				this.texMngr_,
				(rawInfo) =>
				{
					var info = (Holder.ElemInfo)rawInfo;
					Sound.Player.playSE("button_positive");
					isSelected = true;
					this.changeLastInfo(info);
					this.dstIView_.reset(info.charaData, info.status, this.charaData_);
					this.header_.setTotalCost(calcTotalCost(info.charaData), info.charaData);
					this.printWarning(info.status);
					this.decideButton_.interactable = !(info.status is CatStatus.Invalid);
				},
				true);

			this.isSetupHolder_ = true;
			this.holderSetting_ = this.holder_.ValidHolderIdx;

			// 表示中のモードのソート・フィルタ設定をもう一方のモードにも反映する
			var normalSortData = this.normalCharSortData();
			var folderSortData = this.folderCharaSortData();

			// Whichever mode is on screen now is the source. Its filter and sort are copied into
			// the other mode's record and saved, so switching modes shows the same order.
			if (this.isFolder())
			{
				normalSortData.filterSetting = folderSortData.filterSetting;
				// ソートも直近に採用した方式で差し替える
				SortFilterWin.SortChunk.Setting.copy(folderSortData.sortSetting, normalSortData.sortSetting);
				normalSortData.save();
			}
			else
			{
				folderSortData.filterSetting = normalSortData.filterSetting;
				// ソートも直近に採用した方式で差し替える
				SortFilterWin.SortChunk.Setting.copy(normalSortData.sortSetting, folderSortData.sortSetting);
				folderSortData.save();
			}

			// The list is filled only after holderSetting_ is set and the modes are synced, so
			// createSortSaveData reads the synced record. The scroll is then forced to the top.
			resetIView();
			this.holder_.resetViewPos(0.0f);
			int cost = calcTotalCost(this.charaData_);
			this.header_.setTotalCost(cost, this.charaData_);

			return () => true; // キャラは何も処理しない
		}

		/// <summary>
		/// Builds the weapon or equipment list from CalcArmaList for charaData_ and wires both
		/// cards to level-up and remodel windows. It returns a submit step that equips the picked
		/// item, updates other characters and the server, then closes. That step always returns
		/// false, so the decide handler does nothing more.
		/// </summary>
		private System.Func<bool> setupArma()
		{
			this.noItems_.gameObject.SetActive(false);
			// Captured by the closures below and replaced when a remodel finishes or the left
			// remodel opens, so later rebuilds see fresh list data.
			Result calRes = this.calcList();

			bool isSelected = false;

			// The left card always shows the current item, calRes.srcAS. The right card shows the
			// picked item only after a click; isWep chooses between wepData and equipData.
			System.Action<bool> resetIViewCore = (isWep) =>
			{
				// InfoViewを初期化・更新
				this.srcIView_.reset(calRes.srcAS, null, null, this.charaData_);
				if (isWep)
				{
					this.dstIView_.reset
					(
						(!isSelected) ? null : (this.lastSelInfo_ != null) ? this.lastSelInfo_.wepData : null,
						null, calRes.srcAS,
						this.charaData_
					);
				}
				else
				{
					this.dstIView_.reset
					(
						(!isSelected) ? null : (this.lastSelInfo_ != null) ? this.lastSelInfo_.equipData : null,
						null, calRes.srcAS,
						this.charaData_
					);
				}
			};

			System.Action<bool> resetIView = (isWep) =>
			{
				// ソート
				var sortSetting = this.createSortSaveData();
				var bef = this.holder_.ViewPos;
				this.holder_.removeAll();
				foreach (var p in calRes.list)
				{
					var info = Holder.ElemInfo.createForArma(p.Key, p.Value);

					if (calRes.srcAS != null && p.Key == calRes.srcAS)
						this.firstSelInfo_ = info;

					// The item to highlight is the last picked Arma, or the current item before
					// any pick. Items with UniqueId 0 must also match Series, because UniqueId
					// alone does not tell them apart.
					var useAS = (this.lastSelInfo_?.data as UserData.Arma) ?? calRes.srcAS;
					if (p.Key.UniqueId == useAS.UniqueId)
					{
						if(p.Key.UniqueId != 0 ||
							(p.Key.UniqueId == 0 && p.Key.Series == useAS.Series))
						{
							info.isSelected = true;
							this.lastSelInfo_ = info;
						}
					}

					this.holder_.push(info, sortSetting.sortSetting.currentIsAsc, this.sortList_.getSortFunc(sortSetting.sortSetting.currentOrder), this.sortList_.getSortFldFunc(sortSetting.sortSetting.currentOrder));
				}
				this.holder_.resetViewPos(bef);
				resetIViewCore(isWep);
			};
			// Rebuilds the plain sorted list first. If the sort window has been used, it rebuilds
			// again through setCatHolder so the saved filter applies, keeping the scroll position.
			System.Action<bool> resetIViewFilter = (isWep) =>
			{
				resetIView(isWep);

				if (this.isSortUse_)
				{
					var bef = this.holder_.ViewPos;
					this.setCatHolder(createSortSaveData());
					this.holder_.resetViewPos(bef);
				}
			};

			// 改造ボードを開く
			Action<UserData.Arma> doRemodel = (data) =>
			{
				Pages.Frame.Laboratory.SubPages.StrengthenRemodel.RemodelWin.Body.create(
					this.texMngr_,
					FullscreenWindow.RootFrame.FrameRoot,
					data,
					(newArma) =>
					{
						// 再構築
						calRes = this.calcList();
						resetIViewFilter(newArma as UserData.Wep != null);

						// 選択中のアーマメントを再表示する
						if (this.lastSelInfo_ != null)
						{
							// The cost is computed from newArma, but the warning and decide state
							// come from lastSelInfo_ as set by the rebuild.
							var newCost = this.calcReplacedTtlCost(newArma);
							this.header_.setTotalCost(newCost, this.charaData_);

							this.printWarning(this.lastSelInfo_.status);
							this.decideButton_.interactable = !(this.lastSelInfo_.status is CatStatus.Invalid);

						}
					}
				);
			};

			// （左）現在選択中の武器を押した
			this.srcIView_.setup(this.texMngr_, () =>
			{
				if (calRes.srcAS is UserData.Wep)
					LvUpUpgWindow.LvUpWin.create(this.texMngr_, (UserData.Wep)calRes.srcAS, () => resetIViewFilter(true), FullscreenWindow.RootFrame.FrameRoot);
				else if (calRes.srcAS is UserData.Equip)
					LvUpUpgWindow.LvUpWin.create(this.texMngr_, (UserData.Equip)calRes.srcAS, () => resetIViewFilter(false), FullscreenWindow.RootFrame.FrameRoot);
			}, () =>
			{
				// calRes is recalculated before remodelling so the current item passed in reflects
				// the latest data.
				calRes = this.calcList();
				doRemodel(calRes.srcAS);
			});

			// （右）比較対象の武器を押した
			this.dstIView_.setup(this.texMngr_, () =>
			{
				if (this.lastSelInfo_?.wepData != null)
					LvUpUpgWindow.LvUpWin.create(this.texMngr_, (UserData.Wep)(this.lastSelInfo_?.wepData), () => resetIViewFilter(true), FullscreenWindow.RootFrame.FrameRoot);
				else if (this.lastSelInfo_?.equipData != null)
					LvUpUpgWindow.LvUpWin.create(this.texMngr_, (UserData.Equip)(this.lastSelInfo_?.equipData), () => resetIViewFilter(false), FullscreenWindow.RootFrame.FrameRoot);
			},
			() =>
			{
				if (this.lastSelInfo_ != null)
				{
					if (this.lastSelInfo_.wepData != null)
						doRemodel(this.lastSelInfo_.wepData);
					else if (this.lastSelInfo_.equipData != null)
						doRemodel(this.lastSelInfo_.equipData);
				}
			});

			// Holder Setup
			this.header_.setupForArm(this.charaData_?.Id ?? 0, this.listType_, this.charaData_);
			this.header_.setTotalCost(this.calcTotalCost(this.charaData_), this.charaData_);
			this.holder_.setup(
				this.texMngr_,
				(rawInfo) =>
				{
					var info = (Holder.ElemInfo)rawInfo;
					Sound.Player.playSE("button_positive");
					isSelected = true;
					this.changeLastInfo(info);
					// Weapons and equipment are held in separate fields. The cast lets the
					// null-coalesce pick whichever one is set as an Arma.
					this.dstIView_.reset((UserData.Arma)info.wepData ?? info.equipData, info.status, calRes.srcAS, this.charaData_);
					this.printWarning(info.status);
					if (info.wepData != null)
					{
						// LastSelInfoが更新された後に呼び出したい
						var cost = this.calcReplacedTtlCost(info.wepData);
						this.header_.setTotalCost(cost, this.charaData_);
						var wepTable = Singleton<Weapon_BaseTableAccessor>.Instance;

						// The warning appears when the picked item's series id differs from the
						// current item's. Its wording depends on whether the picked item has a
						// non-default series entry.
						var isDiff = (wepTable.getArmaSeriesId(calRes.srcAS.Id) != wepTable.getArmaSeriesId(info.id));
						this.warnDiffGear_.gameObject.SetActive(isDiff);

						this.warnDiffGear_.text = string.Format(
							getMsg("SYSTEM_MSG_SELWIN_WARN_DIFF_FORMAT"),
							getMsg(wepTable.getArmaSeries(info.id) != default(Armament_SeriesTableAccessor.Series) ?
								"SYSTEM_MSG_SELWIN_WARN_DIFF_TO_OTHERGEAR" : "SYSTEM_MSG_SELWIN_WARN_DIFF_TO_ALICEGEAR")
						);
					}
					else if (info.equipData != null)
					{
						// LastSelInfoが更新された後に呼び出したい
						var cost = this.calcReplacedTtlCost(info.equipData);
						this.header_.setTotalCost(cost, this.charaData_);
						var equipTable = Singleton<Equipment_BaseTableAccessor>.Instance;

						var isDiff = (equipTable.getArmaSeriesId(calRes.srcAS.Id) != equipTable.getArmaSeriesId(info.id));
						this.warnDiffGear_.gameObject.SetActive(isDiff);
						this.warnDiffGear_.text = string.Format(
							getMsg("SYSTEM_MSG_SELWIN_WARN_DIFF_FORMAT"),
							getMsg(equipTable.getArmaSeries(info.id) != default(Armament_SeriesTableAccessor.Series) ?
								"SYSTEM_MSG_SELWIN_WARN_DIFF_TO_OTHERGEAR" : "SYSTEM_MSG_SELWIN_WARN_DIFF_TO_ALICEGEAR")
						);
					}
					this.decideButton_.interactable = !(info.status is CatStatus.Invalid);
				},
				false);

			this.isSetupHolder_ = true;

			resetIView(false);
			this.holder_.resetViewPos(0.0f);

			// Runs only from the decide button, which checks that lastSelInfo_ is set. dupChara
			// comes from an ArmaAlreadyUsing status and lists the characters that already hold the
			// item.
			return delegate
			{
				var dupChara = empAry<UserData.Chara>();
				if (this.lastSelInfo_.status is ArmaAlreadyUsing aau)
					dupChara = aau.usingChara;

				// 二重確認をしない部分のSubmit
				Action submit = () =>
				{
					// 同一キャラの装備へのアーマメントの代入
					var setChara = new Action<UserData.Chara, UserData.Arma, bool>((c, a, showSeriesChangedSB) =>
					{
						if (listType_ == ListType.WeaponS) c.setWepShort(a as UserData.Wep, showSeriesChangedSB);
						if (listType_ == ListType.WeaponL) c.setWepLong(a as UserData.Wep, showSeriesChangedSB);
						if (listType_ == ListType.EquipA) c.setArmEquip(a as UserData.Equip, showSeriesChangedSB);
						if (listType_ == ListType.EquipL) c.setLegEquip(a as UserData.Equip, showSeriesChangedSB);
					});
					setChara(this.charaData_, this.lastSelInfo_.wepData as UserData.Arma ?? this.lastSelInfo_.equipData, true);
					// 他キャラの装備から消すパターン
					foreach (var ch in dupChara)
						setChara(ch, null, false);

					// キャラが初期武器に戻る場合
					var ch1 = new Action<Armament_SeriesTableAccessor.Series>((gearSeries) =>
					{
						if (this.charaData_.WepShort.Series != gearSeries)
							this.charaData_.setWepShort(null, false);
					});
					// キャラが初期武器に戻る場合
					var ch2 = new Action<Armament_SeriesTableAccessor.Series>((gearSeries) =>
					{
						if (this.charaData_.WepLong.Series != gearSeries)
							this.charaData_.setWepLong(null, false);
					});
					// キャラが初期武器に戻る場合
					var ch3 = new Action<Armament_SeriesTableAccessor.Series>((gearSeries) =>
					{
						if (this.charaData_.ArmEquip.Series != gearSeries)
							this.charaData_.setArmEquip(null, false);
					});
					// キャラが初期武器に戻る場合
					var ch4 = new Action<Armament_SeriesTableAccessor.Series>((gearSeries) =>
					{
						if (this.charaData_.LegEquip.Series != gearSeries)
							this.charaData_.setLegEquip(null, false);
					});

					// すべて初期アーマメントになった場合は装備をまとめて解除する
					var closeArm = new Action(() =>
					{
						if (this.charaData_.WepLong.IsDefault &&
							this.charaData_.ArmEquip.IsDefault &&
							this.charaData_.LegEquip.IsDefault &&
							this.charaData_.WepShort.IsDefault)
						{
							this.charaData_.setArma(null, null, null, null, false);
						}
					});


					// The series of the new item. Each list type below checks the three slots
					// other than its own, then closeArm clears the whole set if every slot is
					// default.
					var aimArmaSeries = ((UserData.Arma)this.lastSelInfo_.wepData ?? this.lastSelInfo_.equipData).Series;
					if (listType_ == ListType.WeaponL)
					{
						ch1(aimArmaSeries);
						ch3(aimArmaSeries);
						ch4(aimArmaSeries);
						closeArm();

					}
					else if (listType_ == ListType.WeaponS)
					{
						ch2(aimArmaSeries);
						ch3(aimArmaSeries);
						ch4(aimArmaSeries);
						closeArm();
					}
					else if (listType_ == ListType.EquipA)
					{
						ch2(aimArmaSeries);
						ch1(aimArmaSeries);
						ch4(aimArmaSeries);
						closeArm();
					}
					else if (listType_ == ListType.EquipL)
					{
						ch2(aimArmaSeries);
						ch1(aimArmaSeries);
						ch3(aimArmaSeries);
						closeArm();
					}
					
					// The server call follows the local changes because it reads the character's
					// slots after they are updated.
					this.callWebApiArmaCos();

					if (this.onSubmit_ != null)
						this.onSubmit_(this.lastSelInfo_.id);

					Parent.close();
				};

				// If nobody else holds the item it is applied at once. Otherwise an OK/Cancel
				// dialog names the first holder, and submit runs only on OK.
				if (dupChara.Length == 0)
				{
					submit();
				}
				else
				{
					Sub.UI.SimpleWindow.SimpleDialog.createOkCancel(
						FullscreenWindow.RootFrame.FrameRoot, null,
						string.Format(getMsg("SYSTEM_MSG_SELWIN_CT_AAU"), getMsg(Singleton<ActressTableAccessor>.Instance.getName(dupChara[0].ActressId))),
						(wd) => { submit(); return true; }, (wd) => true, (wd) => true);
				}

				return false;
			};
		}
		/// <summary>
		/// Lists the user's Memoca for one slot of armData_. The current slot's Memoca is marked
		/// SameMemocaInSlot. The returned submit step opens a detail window, which does the
		/// callback, the close and the toast.
		/// </summary>
		private System.Func<bool> setupMemoca()
		{
			this.srcIView_.setup(this.texMngr_);
			this.dstIView_.setup(this.texMngr_);

			this.header_.setupForMemoca(this.armData_.Id);
			this.holder_.setup(
				this.texMngr_,
				(rawInfo) =>
				{
					var info = (Holder.ElemInfo)rawInfo;
					Sound.Player.playSE("button_positive");
					this.changeLastInfo(info);
					this.dstIView_.reset(info.id, info.status, info.amount);
					this.printWarning(info.status);
					this.decideButton_.interactable = !(info.status is CatStatus.Invalid);
				},
				false);

			this.isSetupHolder_ = true;

			// The id already in slot idx_. On a fresh window lastSelInfo_ is null, so this element
			// becomes both the first and the last selection.
			var srcid = this.armData_.getMemoca(this.idx_);

			this.srcIView_.reset(srcid, CatStatus.Valid.inst_g, US.memocaList.getAmount(srcid));
			// With nothing picked yet, the right card gets id 0, a null status and an amount of
			// -1.
			this.dstIView_.reset(this.lastSelInfo_?.id ?? 0, this.lastSelInfo_?.status, this.lastSelInfo_?.amount ?? -1);

			var cmp = new Func<uint, Common.SelectCatWin.CatStatus.Base>(id =>
			{
				if (srcid == id) return CatStatus.SameMemocaInSlot.inst_g;
				else return CatStatus.Valid.inst_g;
			});

			// ソート表示を行う
			var cnt = US.memocaList.Count();
			// With no Memoca the sort button is disabled and the empty message is shown instead of
			// a list.
			if (cnt > 0)
			{
				this.sortButton_.interactable = true;
				this.noItems_.gameObject.SetActive(false);
			}
			else
			{
				this.sortButton_.interactable = false;
				this.noItems_.gameObject.SetActive(true);

				this.noItems_.text = getMsg("P_LAB_MSG_NO_MEMOCA");
			}
			
			var sortSetting = createSortSaveData();
			{
				this.holder_.removeAll();

				foreach (var e in US.memocaList)
				{
					var info = Holder.ElemInfo.createForMemoca(e.id, e.amount, cmp(e.id));
					if (e.id == srcid)
						this.firstSelInfo_ = info;

					// The highlight follows the last pick, and falls back to the slot's current id
					// when nothing has been picked.
					if (e.id == (this.lastSelInfo_?.id ?? srcid))
					{
						info.isSelected = true;
						this.lastSelInfo_ = info;
					}

					this.holder_.push(info, sortSetting.sortSetting.currentIsAsc, this.sortList_.getSortFunc(sortSetting.sortSetting.currentOrder), this.sortList_.getSortFldFunc(sortSetting.sortSetting.currentOrder));
				}

				this.holder_.resetViewPos(0.0f);
			}

			// Hands over to the detail window, where onSubmit_, close and the toast run only after
			// it confirms. Returning false keeps the decide handler from closing the window
			// itself.
			return delegate {
				var mWin = Pages.Frame.ArmamentTop.SubPages.ArmamentList.MemocaWindow.DetailWin.create(this.texMngr_, this.lastSelInfo_.id, this.armData_, this.idx_,
					() =>
					{
						if (this.onSubmit_ != null)
							this.onSubmit_(this.lastSelInfo_.id);

						this.Parent.close();
						Common.Toast.Root.show(Toast.Mode.Normal, string.Format(getMsg("P_ARMATOP_MSG_CUSTOMKIT_EQUIP_TOAST"), Configs.getMessageStr(this.lastSelInfo_.name)));
					}, FullscreenWindow.RootFrame.FrameRoot);
				return false;
			};
		}

		/// <summary>
		/// Picks the CalcArmaList query for the weapon and equipment types. Any other type stops
		/// with a diagnostic error and returns the default Result.
		/// </summary>
		private Result calcList()
		{
			switch (this.listType_)
			{
				case ListType.WeaponS:   return CalcArmaList.calcWeapon(this.charaData_, Weapon_BaseTableAccessor.Category.Short);
				case ListType.WeaponL:   return CalcArmaList.calcWeapon(this.charaData_, Weapon_BaseTableAccessor.Category.Long);
				case ListType.EquipA:    return CalcArmaList.calcEquip(this.charaData_, Equipment_BaseTableAccessor.Category.Arm);
				case ListType.EquipL:    return CalcArmaList.calcEquip(this.charaData_, Equipment_BaseTableAccessor.Category.Leg);
			}

			Error.stop(string.Empty);
			return default(Result);
		}

		/// <summary>
		/// Clears the highlight of the previous element before marking the new one, so only one
		/// element stays selected.
		/// </summary>
		private void changeLastInfo(Holder.ElemInfo info)
		{
			if (this.lastSelInfo_ != null) this.lastSelInfo_.isSelected = false;
			info.isSelected = true;
			this.lastSelInfo_ = info;
		}

		/// <summary>
		/// Total cost with one slot swapped for data. The slot is chosen by data's catalog
		/// category. Example: long 10, short 8, arm 5 and leg 4, with a long weapon of cost 12,
		/// gives 12+8+5+4 = 29.
		/// </summary>
		private int calcReplacedTtlCost(UserData.Arma data)
		{
			var cat = getCat(data.Id).category;
			return
				((cat != Category.WeaponL ? this.charaData_.WepLong.LvData.Cost : data.LvData.Cost)) +
				((cat != Category.WeaponS ? this.charaData_.WepShort.LvData.Cost : data.LvData.Cost)) +
				((cat != Category.EquipA ? this.charaData_.ArmEquip.LvData.Cost : data.LvData.Cost)) +
				((cat != Category.EquipL ? this.charaData_.LegEquip.LvData.Cost : data.LvData.Cost));
		}
		/// <summary>
		/// Sum of the four slot costs. A null character gives 0.
		/// </summary>
		private int calcTotalCost(UserData.Chara data)
		{
			if (data == null)
				return 0;
			return
				(data.WepLong.LvData.Cost) +
				(data.WepShort.LvData.Cost) +
				(data.ArmEquip.LvData.Cost) +
				(data.LegEquip.LvData.Cost);
		}

		private void callWebApiArmaCos()
		{
			var ct = Singleton<CatalogTableAccessor>.Instance;
			// A zero accessory id is sent as an empty string; other ids are changed from catalog
			// hash to key.
			System.Func<uint, string> calcStrKey = id => id != 0 ? ct.getKeyFromHash(id) : string.Empty;
			var call = WebApi.Caller.api_unit_modify(new Dictionary<string, object>
			{
					{ "unit_id", ct.getKeyFromHash(this.charaData_.Id) },
					{ "combat_weapon_number", this.charaData_.WepShort.UniqueId },
					{ "shooting_weapon_number", this.charaData_.WepLong.UniqueId },
					{ "arm_number", this.charaData_.ArmEquip.UniqueId },
					{ "leg_number", this.charaData_.LegEquip.UniqueId },
					{ "costume_id", ct.getKeyFromHash(this.charaData_.CostumeId) },
					{ "accessory_ids", this.charaData_.AcsSlots.Select(i => calcStrKey(i)).ToArray() },
			});
			// Subscribe starts the request, and its result is not used here.
			call.Subscribe();
		}
		/// <summary>
		/// The label's parent holds the warning box. It is shown only for a non-null status with a
		/// non-empty Warning and hidden in every other case.
		/// </summary>
		private void printWarning(CatStatus.Base status)
		{
			if (status != null && !string.IsNullOrEmpty(status.Warning))
			{
				this.invReasonLbl_.text = status.Warning;
				this.invReasonLbl_.transform.parent.gameObject.SetActive(true);
			}
			else
				this.invReasonLbl_.transform.parent.gameObject.SetActive(false);
		}

		/// <summary>
		/// カタログ表示の更新
		/// </summary>
		/// <param name="sortSaveData"></param>
		private void setCatHolder(Common.SortFilterWin.SaveData sortSaveData)
		{
			// Shared rebuild after a sort-window change, used for all list types. It applies the
			// filter, unlike resetIView in setupCharacter and setupArma.
			var sortSetting = sortSaveData.sortSetting;
			var filterSetting = sortSaveData.filterSetting;

			this.holder_.removeAll();

			// ソートとの兼ね合いでスクロールを先頭に戻す
			this.holder_.resetViewPos(0);

			if (this.listType_ == ListType.Character)
			{
				this.elemInfos_.Clear();
				foreach (var ar in US.characterList)
				{
					var st = this.getStatus_ != null ? this.getStatus_(ar.Value) : Common.SelectCatWin.CatStatus.Valid.inst_g;

					var info = Holder.ElemInfo.createForChara(ar.Value, st);

					if (this.charaData_ != null && ar.Value.Id == this.charaData_.Id)
					{
						// init time decision
						this.firstSelInfo_ = info;
					}

					// The selection is restored before the filter check. An element the filter
					// removes can therefore still become lastSelInfo_ without being shown.
					if ((this.lastSelInfo_?.charaData ?? this.charaData_) != null)
					{
						if (ar.Value.Id == (this.lastSelInfo_?.charaData ?? this.charaData_).Id)
						{
							info.isSelected = true;
							this.lastSelInfo_ = info;
						}
					}

					// フィルタ条件に合わないものは除外する
					if (filterSetting != null && !filterSetting.filterCore(info))
						continue;

					this.elemInfos_.Add(info);
				}

				this.doSort(sortSaveData);

				// キャラクターフォルダで外すのボタン追加
				if (this.canDetach_)
					this.holder_.push(Holder.ElemInfo.createForDetach());
			}
			else if (this.lType_ == ListType.WeaponL || this.lType_ == ListType.WeaponS || this.lType_ == ListType.EquipA || this.lType_ == ListType.EquipL)
			{
				// The list is recalculated here, not taken from setupArma's calRes, so it reflects
				// the latest data.
				Result calRes = this.calcList();
				foreach (var p in calRes.list)
				{
					var info = Holder.ElemInfo.createForArma(p.Key, p.Value);
					if (calRes.srcAS != null && p.Key == calRes.srcAS)
						this.firstSelInfo_ = info;

					// As in the build in setupArma, items with UniqueId 0 are also compared by
					// Series.
					var useAS = (this.lastSelInfo_?.data as UserData.Arma) ?? calRes.srcAS;
					if (p.Key.UniqueId == useAS.UniqueId)
					{
						if (p.Key.UniqueId != 0 || p.Key.Series == useAS.Series)
						{
							info.isSelected = true;
							this.lastSelInfo_ = info;
						}
					}

					// フィルタ条件に合わないものは除外する
					if (filterSetting != null && !filterSetting.filterCore(info))
						continue;

					this.holder_.push(info, sortSetting.currentIsAsc, this.sortList_.getSortFunc(sortSetting.currentOrder), this.sortList_.getSortFldFunc(sortSetting.currentOrder));
				}
			}
			else if (this.lType_ == ListType.Memoca)
			{
				// Matches setupMemoca: the current slot's Memoca is marked SameMemocaInSlot and
				// the last pick, or the slot's id, is highlighted.
				var srcid = this.armData_.getMemoca(this.idx_);

				var cmp = new Func<uint, Common.SelectCatWin.CatStatus.Base>(id =>
				{
					if (srcid == id) return CatStatus.SameMemocaInSlot.inst_g;
					else return CatStatus.Valid.inst_g;
				});

				foreach (var e in US.memocaList)
				{
					var info = Holder.ElemInfo.createForMemoca(e.id, e.amount, cmp(e.id));
					if (e.id == srcid)
						this.firstSelInfo_ = info;

					if (e.id == (this.lastSelInfo_?.id ?? srcid))
					{
						info.isSelected = true;
						this.lastSelInfo_ = info;
					}

					// フィルタ条件に合わないものは除外する
					if (filterSetting != null && !filterSetting.filterCore(info))
						continue;

					this.holder_.push(info, sortSetting.currentIsAsc, this.sortList_.getSortFunc(sortSetting.currentOrder), this.sortList_.getSortFldFunc(sortSetting.currentOrder));
				}
			}
		}

		/// <summary>
		/// ソートボタンに表記する情報を設定
		/// </summary>
		private void setSortLabel()
		{
			// Reads the stored sort for the current list type, and for characters the current
			// mode, then shows its order name and direction.
			var sortSetting = this.createSortSaveData().sortSetting;
			this.sortType_.text = getMsg(this.sortList_.getOrderLabel(sortSetting.currentOrder));
			this.sortAscDsc_.text = getMsg(sortSetting.currentIsAsc ? "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_ASC" : "SYSTEM_MSG_SORT_FLT_WIN_SORT_LABEL_DSC");
		}

		/// <summary>
		/// カタログのソート
		/// </summary>
		/// <param name="sortSaveData"></param>
		private void doSort(Common.SortFilterWin.SaveData sortSaveData)
		{
			// elemInfos_ is sorted here with the stored order and direction. The holder gets a
			// comparer that returns 1 for every pair, so the order comes from this Sort.
			var sortFunc = this.sortList_.getSortFunc(sortSaveData.sortSetting.currentOrder);
			// 並べ替えソート
			this.elemInfos_.Sort((x, y) => sortFunc(x, y, sortSaveData.sortSetting.currentIsAsc));

			// ソート済みの順でそのまま追加する
			foreach (var e in this.elemInfos_)
				this.holder_.push(e, sortSaveData.sortSetting.currentIsAsc, (a, b, c) => 1, this.sortList_.getSortFldFunc(sortSaveData.sortSetting.currentOrder));
		}


		/// <summary>
		/// 「フォルダで見る」を選択中か判定
		/// </summary>
		/// <returns></returns>
		private bool isFolder()
		{
			// キャラ一覧が出現前の場合は処理を行わない
			if (!this.isSetupHolder_)
				return false;

			// フォルダ表示のホルダーは2番
			return this.holder_.ValidHolderIdx == 2;
		}

		// 顔モードでのソートを記憶するもの
		private SortFilterWin.SaveData normalCharSortData()
		{
			return new SortFilterWin.SaveData("SelectChara", this.sortList_.createFilterSetting("SORT_SELECT_CHARA"), this.sortList_.createSortSetting("SORT_SELECT_CHARA"));
		}
		// フォルダでソートを記憶するもの
		// フォルダで表示
		private SortFilterWin.SaveData folderCharaSortData()
		{
			return new SortFilterWin.SaveData("SelectCharaFolder", this.sortList_.createFilterSetting("SORT_SELECT_CHARA_FOLDER"), this.sortList_.createSortSetting("SORT_SELECT_CHARA_FOLDER"));
		}

		/// <summary>
		/// SortFilterWinで書き出したソート・フィルタ情報を回収する
		/// </summary>
		/// <param name="newSort"></param>
		/// <returns></returns>
		private SortFilterWin.SaveData createSortSaveData(SortFilterWin.SortChunk.Setting newSort = null)
		{
			var tableName = string.Empty;
			var tableNo = string.Empty;

			switch (this.listType_)
			{
				case ListType.Character:
				{
					if (this.isFolder())
					{
						// リストボックスの操作でフォルダでの表示に切り替わったらこっちの情報を使う
						tableName = "SelectCharaFolder";
						tableNo = "SORT_SELECT_CHARA_FOLDER";
					}
					else
					{
						// リストボックスの操作でノーマル表示に切り替わったらこっちの情報を使う
						tableName = "SelectChara";
						tableNo = "SORT_SELECT_CHARA";
					}
					break;
				}

				case ListType.WeaponL:
				{
					tableName = "SelectLWeapon";
					tableNo = "SORT_SELECT_LWEAPON";
					break;
				}

				case ListType.WeaponS:
				{
					tableName = "SelectSWeapon";
					tableNo = "SORT_SELECT_SWEAPON";
					break;
				}

				case ListType.EquipA:
				{
					tableName = "SelectEquipA";
					tableNo = "SORT_SELECT_EQUIPA";
					break;
				}

				case ListType.EquipL:
				{
					tableName = "SelectEquipL";
					tableNo = "SORT_SELECT_EQUIPL";
					break;
				}

				case ListType.Costume:
				{
					tableName = "SelectCostume";
					tableNo = "SORT_SELECT_COSTUME";
					break;
				}

				case ListType.Accessory1:
				case ListType.Accessory2:
				{
					tableName = "SelectAccessory";
					tableNo = "SORT_SELECT_ACCESSORY";
					break;
				}

				case ListType.Memoca:
				{
					tableName = "SelectMemoca";
					tableNo = "SORT_SELECT_MEMOCA";
					break;
				}

				default:
				{
					// An unknown list type stops with a diagnostic error and returns null. Callers
					// use the result without a null check.
					Error.stop("list type is invalid : " + this.listType_);
					return null;
				}
			}

			var srcSortSetting = new SortFilterWin.SaveData(
				tableName,
				this.sortList_.createFilterSetting(tableNo),
				this.sortList_.createSortSetting(tableNo)
				);

			if (newSort != null)
			{
				srcSortSetting.sortSetting = newSort;
			}

			return srcSortSetting;
		}

		/// <summary>
		/// ソート・フィルタ表示のフィルタ設定をリセットする
		/// 固有ソート設定はそのままで
		/// アルバム <-> リストのソート情報が共通なのと
		/// 一度フィルタをかけてリストに遷移し、もう一度キャラ表示に戻ると
		/// もうフィルタが外せない現象を回避する
		/// (保存中のフィルタのキャラが出るから)
		/// </summary>
		private void resetFilterSetting()
		{
			// ソート・フィルタ設定を回収
			var setting = createSortSaveData();

			// フィルタ関係のみリセットして
			// 設定を保存し直す
			var filter = setting.filterSetting;
			if (filter != null)
				filter.resetSelection();

			setting.save();
		}

		/// <summary>
		/// Drops references and disposes sortList_. Doing so blocks later use by any closure that
		/// runs after destruction.
		/// </summary>
		private void OnDestroy()
		{
			this.onSubmit_ = null;
			this.texMngr_ = null;
			this.charaData_ = null;
			this.armData_ = null;
			this.lastSelInfo_ = null;
			this.firstSelInfo_ = null;
			if (this.sortList_ != null)
				this.sortList_.Dispose();
			this.sortList_ = null;
			if (this.elemInfos_ != null)
				this.elemInfos_.Clear();
			this.elemInfos_ = null;
			this.getStatus_ = null;
		}
	}
}
