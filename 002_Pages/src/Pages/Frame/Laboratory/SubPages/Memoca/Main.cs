/*
 * Hosts an equipment screen for fitting memoca into an equipment item's slots, plus the small
 * windows and list items it and the sale screen use. Main.setup wires every control: picking an
 * item in the list fills the info panel through setupInfo and records it in lastSelectedElemInfo_,
 * which the submit, favourite and detail buttons then read. Submitting either opens the memoca
 * picker straight away or first opens MemocaWin to choose which occupied slot to replace. Tab
 * changes hide the list, then switch the category one frame later. Back navigation waits for the
 * blur to fade out.
 */
namespace Pages.Frame.Laboratory.SubPages.Memoca {
	using System.Linq;

	using UnityEngine;

	using UniRx;

	using Common;
	using Common.PageLayout;
	using CatalogHolder = Common.CatalogHolder;
	using UI;
	using Core.PrefabNest;
	using TexClusterForImage;

	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Memoca/Main")]
	public sealed class Main : SubPageBaseT<Main, Main.StaticParameters, object, object> {

		// --------------------------------------------------------

		[SerializeField]
		private Common.UI.TabButton.Root tab_ = null;

		[SerializeField]
		private Pages.Frame.ArmamentTop.SubPages.ArmamentList.ArmaBlockHandler armaHandler_ = null;

		[SerializeField]
		private RectTransform armaBlocksRoot_ = null;

		[SerializeField]
		private UIButtonEx sortButton_ = null;

		[SerializeField]
		private UITextEx sortType_ = null;

		[SerializeField]
		private UITextEx sortAscDsc_ = null;

		[SerializeField]
		private Capacity.Handler capacityHandler_ = null;

		[SerializeField]
		private RectTransform capacityRoot_ = null;

		[SerializeField]
		private UITextEx lvValue_ = null;

		[SerializeField]
		private UIButtonEx submitBtn_ = null;

		[SerializeField]
		private ArmStatusAccessor armStatusAccessor_ = null;

		[SerializeField]
		private UIButtonEx detailBtn_ = null;

		[SerializeField]
		private PrefabNest favBtnPanel_ = null;

		[SerializeField]
		private GameObject equipUnit_ = null;

		[SerializeField]
		private UITextEx equipping_ = null;

		[SerializeField]
		private UITextEx nameRarerity_ = null;

		[SerializeField]
		private UITextEx selectMsg_ = null;

		[SerializeField]
		private GameObject info2_ = null;

		[SerializeField]
		private BlurFade blur_ = null;

		// --------------------------------------------------------

		private CatalogHolder.ElemInfo lastSelectedElemInfo_ = null;

		/// <summary>
		/// Category shown in the list; setup starts it at WeaponL, and the tab callback changes it.
		/// </summary>
		private CatalogTableAccessor.Category curTab_;

		private Common.UI.FavBtn favBtn_;

		public override bool IsVisibleSubmitBtn {
			get { return false; }
		}

		public CatalogHolder.ElemInfo LastSelectedElemInfo {
			get { return this.lastSelectedElemInfo_; }
		}

		public CatalogTableAccessor.Category CurTab {
			get { return this.curTab_; }
		}

		// --------------------------------------------------------

		private uint sePositive_;
		/// <summary>
		/// Sound effect keys are the CRC32 of the effect name, computed once in setup and passed to
		/// Sound.Player.playSE.
		/// </summary>
		private uint seNegative_;

		/// <summary>
		/// Slot count at which a fully occupied item makes the submit button ask which slot to
		/// replace.
		/// </summary>
		private const int MEMOCA_SLOT_MAX = 2;

		/// <summary>
		/// Must run before the page is used, since every button listener and the list callback are
		/// attached here. texManager is captured by the listeners and reused for each window they
		/// open.
		/// </summary>
		public void setup(TexClusterForImage.ManagerRoot texManager, Common.Fx.Body blur) {

			this.sePositive_ = PMath.CRC32.compute("button_positive");
			this.seNegative_ = PMath.CRC32.compute("button_negative");

			this.armStatusAccessor_.setup(texManager);
			// When customKitEquipAmount is 1, info2_ is hidden.
			if (Singleton<DefinesTableAccessor>.InstanceOrNull.customKitEquipAmount == 1) {
				this.info2_.SetActive(false);
			}

			// Finds the first empty slot (id 0). For example, memoca ids [5, 0] give slot 1, and
			// [5, 7] leave slot at -1.
			this.submitBtn_.onClick.AddListener(() => {
				if (this.lastSelectedElemInfo_ == null) {
					return;
				}
				UserData.Arma param = (UserData.Arma)this.lastSelectedElemInfo_.data;
				int slot = -1;
				for(int i = 0; i < param.MemocaSlotNum; i++) {
					var id = param.getMemoca(i);
					if(id == 0) {
						slot = i;
						break;
					}
				}

				// Only a two-slot item with both slots filled goes through MemocaWin, whose tapped
				// index s becomes the target slot. Items with other slot counts always target slot
				// 0.
				if(param.MemocaSlotNum == MEMOCA_SLOT_MAX) {
					if(slot < 0) {
						MemocaWin.Body.create(texManager, new uint[]{ param.getMemoca(0), param.getMemoca(1) }, (int s, MemocaWin.Body win) => {
							Common.SelectCatWin.Body.show(texManager, Common.SelectCatWin.Body.ListType.Memoca, (uint id) => {
								// After a memoca is chosen, the info panel and the list entry are
								// redrawn from the same Arma object, so they show the new
								// contents.
								this.setupInfo(param);
								this.armaHandler_.refreshElem(this.lastSelectedElemInfo_, true);
								win.close(null);
							}, 
								null, param, null, false, s);
						});
					} else {
						Common.SelectCatWin.Body.show(texManager, Common.SelectCatWin.Body.ListType.Memoca, (uint id) => {
							this.setupInfo(param);
							this.armaHandler_.refreshElem(this.lastSelectedElemInfo_, true);
						}, 
							null, param, null, false, slot);
					}
				} else {
					Common.SelectCatWin.Body.show(texManager, Common.SelectCatWin.Body.ListType.Memoca, (uint id) => {
						this.setupInfo(param);
						this.armaHandler_.refreshElem(this.lastSelectedElemInfo_, true);
					}, 
						null, param, null, false, 0);
				}
			});

			this.favBtn_ = this.favBtnPanel_.Body.GetComponent<Common.UI.FavBtn>();
			// Assumes an item is selected when the favourite button fires. After the toggle, every
			// list element is refreshed, not just the selected one.
			this.favBtn_.setup(() => {
				var tgt = (this.lastSelectedElemInfo_.data as UserData.Arma);
				bool isFav = !tgt.IsFav;
				this.setupInfo(tgt);
				this.armaHandler_.refreshElemAll(this.lastSelectedElemInfo_, false);
			});

			this.detailBtn_.onClick.AddListener(() => {
				if(this.lastSelectedElemInfo_ != null) {
					Common.DetailWin.Armament.Body.create(FramePageController.WindowRoot, (UserData.Arma)this.lastSelectedElemInfo_.data, null);
				}
			});

			this.curTab_ = CatalogTableAccessor.Category.WeaponL;

			// Selection callback: clears the check mark and flag of the previous element before
			// flagging the new one. It plays the positive sound only for non-silent selections. A
			// null info empties the panel, and the record is updated in both cases.
			this.armaHandler_.setup(texManager, this, this.armaBlocksRoot_, (info, isSilent) => {
				if (info != null) {
					this.setupInfo(info.data as UserData.Arma);
					if (this.lastSelectedElemInfo_ != null) {
						this.lastSelectedElemInfo_.isSelected = false;
						this.armaHandler_.eraseCheckMark(this.lastSelectedElemInfo_);
					}
					info.isSelected = true;

					if (!isSilent) {
						Sound.Player.playSE(this.sePositive_);
					}
				} else {
					this.setupInfo(null);
				}

				this.lastSelectedElemInfo_ = info;
			});

			// Tab change from src to dst. blurDir is true when moving to a higher tab index. The
			// list is hidden at once, and the next frame switches curTab_, shows the new list and
			// updates the sort label. AddTo ties the subscription to this object's lifetime.
			System.Action<int, int> f = (int src, int dst) => {
				bool blurDir = src < dst;
				UniRx.Observable.ReturnUnit().Do(_ => {
					this.armaHandler_.hide(blurDir);
				}).DelayFrame(1).Subscribe(_ => {
					this.curTab_ = GearTabTable.getTabType(dst);
					this.armaHandler_.showNext(blurDir);
					this.setSortLabel();
				}).AddTo(this.gameObject);
			};
			this.tab_.onChanged = f;

			this.capacityHandler_.setup(this.capacityRoot_);
			this.refreshCapacityText();

			// Marks the selected catalog id as no longer new. This takes effect only if a
			// selection has already been recorded by this point.
			if (this.lastSelectedElemInfo_ != null) {
				UserStatus.Instance.newMarkData.setOld(this.lastSelectedElemInfo_.CatId);
			}

			this.setSortLabel();
			this.sortButton_.onClick.AddListener(() => {
				// The handler reorders the list and then calls setSortLabel, so the label matches
				// the new order.
				this.armaHandler_.onSortTapped(texManager, this.setSortLabel);
			});

			this.selectMsg_.text = string.Format(Configs.getMessageStr("P_LAB_MSG_SELECT_FORMAT"), Configs.getMessageStr("P_LAB_MSG_SELECT_MEMOCA"));

			this.blur_.setup(blur);
			this.blur_.blurIn(SubPageBaseT<Main, Main.StaticParameters, object, object>.FadeInTimeLength);
		}


		void OnDestroy() {
			this.lastSelectedElemInfo_ = null;
		}

		/// <summary>
		/// Reads the sort type and direction texts from the list handler, which owns the sort
		/// state.
		/// </summary>
		private void setSortLabel() {
			string s, a;
			this.armaHandler_.setSortLabel(out s, out a);
			this.sortType_.text = s;
			this.sortAscDsc_.text = a;
		}

		private void refreshCapacityText() {
			this.capacityHandler_.refresh();
		}

		/// <summary>
		/// Fills the info panel from an item. A null item blanks the panel and disables submit and
		/// detail.
		/// </summary>
		private void setupInfo(UserData.Arma data) {
			var table = Singleton<CatalogTableAccessor>.InstanceOrNull;
			var msgTable = Singleton<MessageTableAccessor>.InstanceOrNull;
			if (data == null) {

				this.submitBtn_.interactable = false;
				this.detailBtn_.interactable = false;

				this.lvValue_.text = "0";
				this.favBtn_.setTgt(null);
				this.armStatusAccessor_.setParam(null);

				this.equipping_.text = msgTable.getMessage("P_LAB_MSG_NO_EQUIPPING");
				this.nameRarerity_.text = string.Empty;

			} else {
				uint catId = data.Id;
				long uniId = data.UniqueId;

				var lvDt = data.LvData;
				uint charId = 0;
				var catTable = Singleton<CatalogTableAccessor>.InstanceOrNull;
				var cat = catTable.get(catId);
				var category = cat.category;


				this.armStatusAccessor_.setParam(data);
				// Looks for the character whose slot for this category holds this exact item,
				// matching both the catalog id and the unique id. When no character matches,
				// FirstOrDefault yields the default pair, so charId stays 0. Categories not listed
				// also leave it 0.
				if (category == CatalogTableAccessor.Category.EquipA) {
					var c = UserStatus.Instance.characterList.FirstOrDefault(x => x.Value.ArmEquip.Id == catId && x.Value.ArmEquip.UniqueId == uniId);
					charId = c.Key;
				} else if (category == CatalogTableAccessor.Category.EquipL) {
					var c = UserStatus.Instance.characterList.FirstOrDefault(x => x.Value.LegEquip.Id == catId && x.Value.LegEquip.UniqueId == uniId);
					charId = c.Key;
				} else if (category == CatalogTableAccessor.Category.WeaponL) {
					var c = UserStatus.Instance.characterList.FirstOrDefault(x => x.Value.WepLong.Id == catId && x.Value.WepLong.UniqueId == uniId);
					charId = c.Key;
				} else if (category == CatalogTableAccessor.Category.WeaponS) {
					var c = UserStatus.Instance.characterList.FirstOrDefault(x => x.Value.WepShort.Id == catId && x.Value.WepShort.UniqueId == uniId);
					charId = c.Key;
				}

				this.lvValue_.text = data.LvData.Lv.ToString();

				this.detailBtn_.interactable = true;
				this.favBtn_.setTgt(data);

				if (charId == 0) {
					this.equipping_.text = msgTable.getMessage("P_LAB_MSG_NO_EQUIPPING");
					this.nameRarerity_.text = string.Empty;
				} else {
					this.equipping_.text = msgTable.getMessage("P_LAB_MSG_EQUIPPING");
					this.nameRarerity_.text = string.Format(msgTable.getMessage("P_LAB_MSG_EQUIP_NAME_FORMAT"),
						msgTable.getMessage(Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getName(charId)),
						new string(msgTable.getMessage("P_LAB_MSG_STAR").ToCharArray()[0], (int)catTable.get(charId).rarity)
					);
				}
				// Submit is allowed only for items with at least one memoca slot.
				this.submitBtn_.interactable = data.MemocaSlotNum > 0;
			}
		}

		/// <summary>
		/// Returns true only once the blur-out has finished. The first tap starts the fade and
		/// returns false. Taps during the fade, or while a blur is still running, are refused. When
		/// the fade ends, the flag is set and onTappedBackBtn is called again, this time getting
		/// true, unless a frame transition is in progress.
		/// </summary>
		protected override bool onTappedBackBtnCore() {

			Common.BackKeyChecker.tellBackKeyProcIsDone();
			if (this.isBackFadeDone_) {
				return true;
			}
			if (this.isBack_) {
				return false;
			}

			if (this.blur_.isNowBlur) {
				return false;
			}
			this.isBack_ = true;
			this.blur_.blurOut(() => {
				this.isBackFadeDone_ = true;
				if (!FramePageController.IsTrans) {
					this.onTappedBackBtn();
				}
			});
			return false;
		}

		private bool isBack_;
		private bool isBackFadeDone_;

		/// <summary>
		/// Draws the selected item's icon, name and per-slot memoca. The memocaIcon_ and
		/// memocaName_ arrays need at least as many entries as memocaBtn_.
		/// </summary>
		[System.Serializable]
		private class ArmStatusAccessor {
			[SerializeField]
			private Common.CatalogIcon.AutoHandler icon_ = null;

			[SerializeField]
			private UI.UITextEx name_ = null;

			[SerializeField]
			private UIButtonEx[] memocaBtn_ = null;

			[SerializeField]
			private Common.CatalogIcon.AutoHandler[] memocaIcon_ = null;

			[SerializeField]
			private UI.UITextEx[] memocaName_ = null;

			// --------------------------------------------------------

			public void setup(TexClusterForImage.ManagerRoot texManager) {
				this.icon_.setup(texManager);

				foreach(var mico in this.memocaIcon_) {
					mico.setup(texManager);
				}
			}

			/// <summary>
			/// A null item releases every icon and blanks every text.
			/// </summary>
			public void setParam(UserData.Arma data) {
				if(data == null) {
					this.icon_.release();
					this.name_.text = string.Empty;
					foreach(var mico in this.memocaIcon_) {
						mico.release();
					}
					foreach(var name in this.memocaName_) {
						name.text = string.Empty;
					}

					return;
				}

				var catTable = Singleton<CatalogTableAccessor>.InstanceOrNull;
				var msgTable = Singleton<MessageTableAccessor>.InstanceOrNull;

				this.icon_.load(data);
				this.name_.text = msgTable.getMessage(catTable.get(data.Id).getName());

				// Names of 14 or more characters shrink from 0.875 to 0.875 × 0.95 = 0.83125
				// scale.
				this.name_.rectTransform.localScale = UnityEngine.Vector2.one * 0.875f * ((this.name_.text.Length >= 14) ? 0.95f : 1f);

				int slotNum = data.MemocaSlotNum;

				var tbl = Singleton<MemocaTableAccessor>.Instance;
				int i = 0;
				// Slots the item has are enabled and show the fitted memoca or a not-installed
				// message. MemocaSlotNum must not exceed memocaBtn_.Length.
				for(; i < slotNum; i++) {
					this.memocaBtn_[i].interactable = true;

					var id = data.getMemoca(i);
					if(id!=0) {
						this.memocaIcon_[i].load(id);
						this.memocaName_[i].text = msgTable.getMessage(tbl.getName(id));
					} else {
						this.memocaIcon_[i].release();
						this.memocaName_[i].text = msgTable.getMessage("P_LAB_MSG_NOT_INSTALL_MEMOCA");
					}
				}

				// Continues from the first index past the item's slots, disabling each remaining
				// button and marking it as having no slot.
				for(; i < this.memocaBtn_.Length; i++) {
					this.memocaBtn_[i].interactable = false;
					this.memocaIcon_[i].release();
					this.memocaName_[i].text = msgTable.getMessage("P_LAB_MSG_NO_MEMOCASLOT");
				}

			}

		}

		// --------------------------------------------------------

		public class StaticParameters : StaticParametersBase {

			/// <summary>
			/// Prefab loaded for this sub page; it has no background prefab or music of its own.
			/// </summary>
			public override string PrefabName {
				get { return "LaboratorySubPageMemoca"; }
			}

			public override string BgPrefabName {
				get { return null; }
			}

			public override string BgmName {
				get { return null; }
			}

			public override string Title {
				get { return this.nmlTitle("LAB_MEMOCA"); }
			}
		}
	}

	namespace MemocaWin {
		using System.Linq;
		using UnityEngine;
		using Sub.UI.SimpleWindow;
		using Common.UI;

		/// <summary>
		/// Window that shows the two fitted memoca and reports which one was tapped, through
		/// onSubmit with the slot index and the window itself. The caller then closes it.
		/// </summary>
		[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Memoca/MemocaWin/Body")]
		public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase {
			[SerializeField]
			private UIFlipButton[] memocaBtn_ = null;

			[SerializeField]
			private Common.CatalogIcon.AutoHandler[] memocaIcon_ = null;

			[SerializeField]
			private UIButtonEx closeButton_ = null;

			/// <summary>
			/// Opens a fixed 661 by 548 window. ids must hold at least as many entries as the
			/// window has icons.
			/// </summary>
			public static void create(TexClusterForImage.ManagerRoot texManager, uint[] ids, System.Action<int, Body> onSubmit) {
				SimpleWindow.create(FramePageController.WindowRoot, "MemocaWindow", new Vector2(661f, 548f), FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1, a => {
					a.close();
				}, false, true, body => {
					Body ret = (Body)body;
					ret.setup(texManager, ids, onSubmit);
				}, -1);
			}

			private void setup(TexClusterForImage.ManagerRoot texManager, uint[] ids, System.Action<int, Body> onSubmit) {
				foreach(var mico in this.memocaIcon_) {
					mico.setup(texManager);
				}
				for(int i = 0; i < this.memocaIcon_.Length; i++) {
					// A zero id means an empty slot, so its icon is hidden instead of loaded.
					if(ids[i] != 0) {
						this.memocaIcon_[i].load(ids[i]);
					} else {
						this.memocaIcon_[i].gameObject.SetActive(false);
					}
				}
				for(int i = 0; i < this.memocaBtn_.Length; i++) {
					// ii is copied per loop pass so each listener reports its own index rather
					// than the final loop value.
					int ii = i;
					this.memocaBtn_[i].onClick.AddListener(() => {
						onSubmit?.Invoke(ii, this);
					});
				}

				this.closeButton_.onClick.AddListener(() => this.close());
			}

		}
	}

	/// <summary>
	/// List entry whose icon counts as valid only for items that have at least one memoca slot.
	/// </summary>
	public class ElemInfo : Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo {
		public ElemInfo(Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo info) : base(info) { }
		public override bool IsValidIcon {
			get { return (this.data as UserData.Arma).MemocaSlotNum > 0; }
		}
	}
}

namespace Pages.Frame.Laboratory.SubPages.Sale.AutoSelectConfig {
	using System.Linq;

	using UnityEngine;
	using Core.PrefabNest;
	using UI;
	using TexClusterForImage;
	using Sub.UI.SimpleWindow;

	/// <summary>
	/// Window listing the auto-select conditions as single-choice rows. It returns the chosen row
	/// index through onSubmit and then closes.
	/// </summary>
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Sale/AutoSelectConfig")]
	public sealed class Body : Sub.UI.SimpleWindow.SimpleWindow.BodyBase {
		[SerializeField]
		private Holder.ScrollHolder holder_ = null;

		[SerializeField]
		private UIButtonEx submitBtn_ = null;

		[SerializeField]
		private UIButtonEx closeBtn_ = null;

		private int selected_;

		/// <summary>
		/// num is the row count. first is the row to preselect, or negative for none.
		/// </summary>
		public static void create(int num, int first, System.Action<Holder.ElemInfo> onTapped = null, System.Action<int> onSubmit = null) {
			SimpleWindow.create(FramePageController.WindowRoot, "AutoSelectConfigWin", new Vector2(655f, 1076f), FadingObject.FadeInAnim.ZoomOut1, FadingObject.FadeOutAnim.ZoomOut1, a => {
				a.close();
			}, false, false, ret => {
				((Body)ret).setup(num, first, onTapped, onSubmit);
			}, -1);
		}

		void setup(int num, int first, System.Action<Holder.ElemInfo> onTapped, System.Action<int> onSubmit) {
			this.selected_ = first;
			// Taps forward the row to onTapped and remember its index for submit.
			this.holder_.setup(null, info => {
				onTapped?.Invoke(info);
				this.selected_ = info.Index;
			});

			for(int i = 0; i < num; i++) {
				this.holder_.push(new Holder.ElemInfo(i));
			}

			// Preselection needs a row with that index, so first must be below num. It only
			// notifies onTapped, because selected_ already holds first.
			if(first >= 0) {
				var e = this.holder_.Elements.
					Where(x => x.Index == first).
					First();
				onTapped?.Invoke(e);
			}

			this.closeBtn_.onClick.AddListener(() => this.close());
			// Submitting without any tap or preselection passes the initial first value, which may
			// be negative.
			this.submitBtn_.onClick.AddListener(() => {
				onSubmit?.Invoke(this.selected_);
				this.close();
			});
		}

	}
}

namespace Pages.Frame.Laboratory.SubPages.Sale.AutoSelectConfig.Holder {
	using UnityEngine;
	using UnityEngine.UI;
	using Common.PageLayout.BaseHolders;
	using Sub.UI.FastScrollHolder;
	using UI;

	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Sale/AutoSelectConfig/Holder/ScrollHolder/Elem")]
	public sealed class Elem : Elem<ElemInfo> {
		[SerializeField]
		private UIImageEx offFrame_ = null;
		[SerializeField]
		private UIImageEx onFrame_ = null;

		[SerializeField]
		private UITextEx condition_ = null;

		/// <summary>
		/// Each row's text comes from condtion_g by its Index, so rows are limited to the six
		/// entries there.
		/// </summary>
		public override void reset(HolderBaseT<ElemInfo> parent, ElemInfo elemInfo) {
			base.reset(parent, elemInfo);
			this.condition_.text = Configs.getMessageStr(condtion_g[elemInfo.Index]);
		}

		private static readonly string[] condtion_g = new string[] {
			"P_LAB_MSG_RECYCLE_AUTO_SELECT_CONDITION_RARITY",
			"P_LAB_MSG_RECYCLE_AUTO_SELECT_CONDITION_QUALITY",
			"P_LAB_MSG_RECYCLE_AUTO_SELECT_CONDITION_LONG",
			"P_LAB_MSG_RECYCLE_AUTO_SELECT_CONDITION_SHORT",
			"P_LAB_MSG_RECYCLE_AUTO_SELECT_CONDITION_ARM",
			"P_LAB_MSG_RECYCLE_AUTO_SELECT_CONDITION_LEG",
		};

		/// <summary>
		/// Shows the on frame or the off frame and stores the selection in the element info.
		/// </summary>
		public void setActive(bool b) {
			this.elemInfo_.isSelected = b;
			this.onFrame_.enabled = b;
			this.offFrame_.enabled = !b;
		}

		/// <summary>
		/// Re-applies the stored selection every update, so the frames follow changes made
		/// elsewhere.
		/// </summary>
		public override void update(float dt) {
			base.update(dt);
			this.setActive(this.elemInfo_.isSelected);
		}

	}

	/// <summary>
	/// Row data identified only by its position. It stands for no catalog entry, so CatId is 0.
	/// </summary>
	public sealed class ElemInfo : Common.PageLayout.BaseHolders.ElemInfo {

		public ElemInfo(int index) {
			this.Index = index;
		}

		public int Index { get; private set; }

		public override uint CatId {
			get { return 0; }
		}

	}

	/// <summary>
	/// Vertical single-select list of 83-unit rows kept in ascending Index order.
	/// </summary>
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/Sale/AutoSelectConfig/Holder/ScrollHolder")]
	public class ScrollHolder : Common.PageLayout.BaseHolders.ScrollHolderSingle<
		ElemInfo> {

		[SerializeField]
		private Elem elementPrefab_ = null;
		// --------------------------------------------------------

		public void setup(TexClusterForImage.ManagerRoot texManager, System.Action<ElemInfo> onTapped) {
			this.setupCore(texManager, this.elementPrefab_, HolderBase.ScrollDirectionType.Vertical, HolderBase.PivotType.Top,
				HolderBase.BlanckElementAlignType.BottomXBottomY, 1f, 83f, 1, 1f, 1f, Sub.UI.PlaceableScrollHolder.HoldingModeType.Select, 
				Sub.UI.PlaceableScrollHolder.SlidableDirectionType.BothUpDown, null, null, onTapped, null, null);
		}

		/// <summary>
		/// Inserts before the first element with a higher Index; for example, pushing 1 into 0, 2
		/// goes after 0. If no higher Index exists, it appends through the base pushBack, which
		/// skips the throwing override below.
		/// </summary>
		public void push(ElemInfo info) {
			for(var it = this.elemDatasFirst_; it != null; it = it.NextElem) {
				if(info.Index < it.Info.Index) {
					this.pushAfterCore(it.PrevElem, info);
					return;
				} else if(it.Info.Index < info.Index) {
					continue;
				}
			}
			base.pushBack(info);
		}
		/// <summary>
		/// Pushing at either end is refused, so that push is the only way in and the order holds.
		/// </summary>
		public override void pushFront(ElemInfo info) {
			throw new System.InvalidOperationException();
		}

		public override void pushBack(ElemInfo info) {
			throw new System.InvalidOperationException();
		}

	}
}

namespace Pages.Frame.Laboratory.SubPages.Sale {
	/// <summary>
	/// Sale list entry that counts as valid only when the item is neither a favourite nor equipped.
	/// </summary>
	public class ElemInfo : Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo {

		public ElemInfo(Pages.Frame.ArmamentTop.SubPages.ArmamentList.Holder.ElemInfo data)
			: base(data) {
		}

		public override bool IsValidIcon {
			get {
				return !this.IsFav && !this.IsEquipment;
			}
		}
	}
}
