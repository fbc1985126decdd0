/*
 * A Unity sub-page that lists the player's weapons and equipment and lets them pick one to
 * strengthen (level up) or remodel, depending on the mode held in the static backableData_g.
 * preLoadingProcess builds backableData_g from the SetupMode before the page's setup runs. setup
 * then wires the buttons, the list handler's selection callback, tab changes and sorting. Each
 * selection is stored in lastSelectedElemInfo_, which every button handler reads, and is passed to
 * setupInfo, which fills the side status panel and decides whether the submit button is enabled.
 * Back navigation records the other first page on the parent root and waits for a blur fade before
 * it completes.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Pages
{
namespace Frame
{
namespace Laboratory.SubPages.StrengthenRemodel
{
	// ============================================================
	[AddComponentMenu("Pages/Frame/Laboratory/SubPages/StrengthenRemodel/Main")]
	public sealed class Main : Common.PageLayout.SubPageBaseT<Main, Main.StaticParameters, Main.SetupMode, Main.StaticParameters>
	{
		// ============================================================
		[UnityEngine.SerializeField] private UI.UIButtonEx toStrengthenBtn_ = null;
		[UnityEngine.SerializeField] private UI.UIButtonEx toRemodelBtn_ = null;

		[UnityEngine.SerializeField] private Common.UI.TabButton.Root tab_ = null;

		[UnityEngine.SerializeField] private Pages.Frame.ArmamentTop.SubPages.ArmamentList.ArmaBlockHandler armaHandler_ = null;
		[UnityEngine.SerializeField] private UnityEngine.RectTransform armaBlocksRoot_ = null;

		[UnityEngine.SerializeField] private UI.UIButtonEx sortButton_ = null;
		[UnityEngine.SerializeField] private UI.UITextEx sortType_ = null;
		[UnityEngine.SerializeField] private UI.UITextEx sortAscDsc_ = null;

		[UnityEngine.SerializeField] private Pages.Frame.Laboratory.SubPages.Capacity.Handler capacityHandler_ = null;
		[UnityEngine.SerializeField] private UnityEngine.RectTransform capacityRoot_ = null;

		[UnityEngine.SerializeField] private UI.UITextEx lvValue_ = null;

		[UnityEngine.SerializeField] private UI.UIButtonEx submitBtn_ = null;

		[UnityEngine.SerializeField] private UnityEngine.GameObject armStatus_ = null;
		[UnityEngine.SerializeField] private ArmStatusAccessor armStatusAccessor_ = null;
		[UnityEngine.SerializeField] private UnityEngine.GameObject equipStatus_ = null;
		[UnityEngine.SerializeField] private EquipStatusAccessor equipStatusAccessor_ = null;

		[UnityEngine.SerializeField] private UI.UIButtonEx detailBtn_ = null;

		[UnityEngine.SerializeField] private Core.PrefabNest.PrefabNest favBtnPanel_ = null;

		[UnityEngine.SerializeField] private UnityEngine.GameObject sklActive_ = null;
		[UnityEngine.SerializeField] private UI.UITextEx equipping_ = null;
		[UnityEngine.SerializeField] private UI.UITextEx nameRarerity_ = null;
		[UnityEngine.SerializeField] private UI.UITextEx selectMsg_ = null;

		[UnityEngine.SerializeField] private Common.LvUpUpgWindow.Effect.Remodel effectRemodelPrefab_ = null;
		[UnityEngine.SerializeField] BlurFade blur_ = null;

		// ----------------------------------------

		private Common.CatalogHolder.ElemInfo lastSelectedElemInfo_ = null;
		/// <summary>
		/// Starts as WeaponL in setup; after a tab change it is updated one frame later, together
		/// with the list swap.
		/// </summary>
		private CatalogTableAccessor.Category curTab_;

		// ----------------------------------------

		private uint sePositive_ = 0u;
		private uint seNegative_ = 0u;

		// ----------------------------------------

		private IDisposable apiHandle_;

		private Common.UI.FavBtn favBtn_ = null;

		/// <summary>
		/// isBack_ is set once a back sequence starts and isBackFadeDone_ once its blur-out
		/// finishes; onTappedBackBtnCore uses the pair to ignore repeated presses and to let the
		/// final call through.
		/// </summary>
		private bool isBack_;
		private bool isBackFadeDone_;

		// ============================================================
		public override bool IsVisibleSubmitBtn { get { return false; } }

		public Common.CatalogHolder.ElemInfo LastSelectedElemInfo { get { return lastSelectedElemInfo_; } }
		public CatalogTableAccessor.Category CurTab { get { return curTab_; } }

		/// <summary>
		/// Falls back to Strengthen when backableData_g has not been created yet. Other members
		/// read backableData_g.Mode directly, so they need preLoadingProcess to have run.
		/// </summary>
		public Mode ViewMode {
			get {
				if( backableData_g != null )
				{
					return backableData_g.Mode;
				}
				return Mode.Strengthen;
			}
		}

		public void setup(
				TexClusterForImage.ManagerRoot texManager,
				Common.Fx.Body blur,
				Action showAnotherPage
				)
		{
			// Captured for the tutorial-tips check at the end of setup.
			var us = UserStatus.Instance;
			sePositive_ = PMath.CRC32.compute("button_positive");
			seNegative_ = PMath.CRC32.compute("button_negative");

			// ----------------------------------------
			armStatusAccessor_.setup(texManager);
			equipStatusAccessor_.setup(texManager);

			// Hides the switch button that would lead to the mode already shown.
			switch( ViewMode ) {
			case Mode.Remodel:
				toRemodelBtn_.gameObject.SetActive( false );
				break;
			case Mode.Strengthen:
				toStrengthenBtn_.gameObject.SetActive( false );
				break;
			}

			// Each switch button records a first-page type on the parent SubPageRoot and then
			// calls showAnotherPage, which may be null.
			toRemodelBtn_.onClick.AddListener( () =>
					{
						( ( SubPageRoot )parent_ ).setBack( SubPageRoot.FirstPageType.Strengthen );
						showAnotherPage?.Invoke();
					} );

			toStrengthenBtn_.onClick.AddListener( () =>
					{
						( ( SubPageRoot )parent_ ).setBack( SubPageRoot.FirstPageType.Remodel );
						showAnotherPage?.Invoke();
					} );

			//------------------------------------------
			Action onPrmChanged = () =>
				{
					setupInfo((UserData.Arma)lastSelectedElemInfo_.data);
					armaHandler_.refreshElem(lastSelectedElemInfo_, true);
					armaHandler_.refreshParam();
				};

			// ----------------------------------------
			submitBtn_.onClick.AddListener( ()=>
					{
						Action showNextPage = () =>
							{
								( ( SubPageRoot )parent_ ).setBack( SubPageRoot.FirstPageType.Strengthen );
								showAnotherPage?.Invoke();
							};

						// With nothing selected, the submit tap does nothing; setupInfo(null) also
						// keeps the button disabled in that state.
						if( lastSelectedElemInfo_ == null ) { return; }
						var data = (UserData.Arma)lastSelectedElemInfo_.data;
						// Strengthen mode opens the level-up window for the item's runtime type.
						// Wep is tested before Equip, and any other type halts with an error
						// naming the type.
						if( backableData_g.Mode == Mode.Strengthen )
						{
							if(data is UserData.Wep)
							{
								Common.LvUpUpgWindow.LvUpWin.create(
										texManager,
										(UserData.Wep)data,
										onPrmChanged,
										null,
										true,
										showNextPage);
							}
							else if(data is UserData.Equip)
							{
								Common.LvUpUpgWindow.LvUpWin.create(
										texManager,
										(UserData.Equip)data,
										onPrmChanged,
										null,
										true,
										showNextPage);
							}
							else
							{
								Diagnostics.Error.stop(data.GetType().ToString());
							}
						}
						else
						{
							// Remodel mode: when the window completes, the old item is removed
							// from the list, the gear cache is refreshed, the selection and panel
							// are cleared, the list is re-sorted with the saved sort and filter
							// settings, and the favourite button loses its target.
							Laboratory.SubPages.StrengthenRemodel.RemodelWin.Body.create(
								texManager,
								null,
								data,
								(UserData.Arma newData) =>
								{
									armaHandler_.remove(data);
									armaHandler_.updateGearCash();
									lastSelectedElemInfo_ = null;
									setupInfo(null);
									var setting = armaHandler_.getActiveSortSaveData();
									armaHandler_.sort(setting.sortSetting, setting.filterSetting);
									favBtn_.setTgt(null);
								} );
						}
					} );
			// Assigned before armaHandler_.setup so that the selection callback's setTgt call has
			// a button to act on.
			favBtn_ = favBtnPanel_.Body.GetComponent<Common.UI.FavBtn>();
			// The favourite callback reads the selected item's IsFav, redraws the panel, copies
			// the flag onto the list entry when that entry is an ElemInfo, and then refreshes
			// every list element.
			favBtn_.setup( () => {
				var rv = (UserData.Arma)lastSelectedElemInfo_.data;
				bool nextFav = rv.IsFav;
				setupInfo( rv );
				if( lastSelectedElemInfo_ is ElemInfo ) {
					( ( ElemInfo )( object )lastSelectedElemInfo_ ).IsFav = nextFav;
				}
				armaHandler_.refreshElemAll( lastSelectedElemInfo_, false );
			} );

			detailBtn_.onClick.AddListener( () =>
					{
						if( lastSelectedElemInfo_ != null )
						{
							Common.DetailWin.Armament.Body.create(
									FramePageController.WindowRoot,
									(UserData.Arma)lastSelectedElemInfo_.data,
									null);
						}
					} );


			// ----------

			curTab_ = CatalogTableAccessor.Category.WeaponL;

			// The selection callback fills the panel first, then clears the check mark of the
			// previous selection before lastSelectedElemInfo_ is overwritten, because it still
			// needs the old entry. The sound plays only when isSilent is false. A null Info clears
			// the panel and the selection.
			armaHandler_.setup(
					texManager,
					this,
					armaBlocksRoot_,
					( Info, isSilent ) =>
					{
						if(Info != null)
						{
							setupInfo((UserData.Arma)Info.data);

							if( lastSelectedElemInfo_ != null )
							{
								lastSelectedElemInfo_.isSelected = false;
								armaHandler_.eraseCheckMark(lastSelectedElemInfo_);
							}

							Info.isSelected = true;
							if( !isSilent )
							{
								Sound.Player.playSE( sePositive_ );
							}
						}
						else
						{
							setupInfo(null);
						}

						lastSelectedElemInfo_ = Info;

						favBtn_.setTgt( lastSelectedElemInfo_ != null ? ( UserData.Arma )lastSelectedElemInfo_.data : null );
					} );

			// fadeDir is true when moving to a higher tab index, e.g. from 0 to 2. The current
			// blocks are hidden at once; one frame later curTab_ changes, the next blocks slide in
			// and the sort label updates. AddTo ties the subscription to this GameObject's
			// lifetime.
			Action<int, int> onChangedTab = ( int src, int dst ) =>
				{
					var fadeDir = src < dst;
					Observable.ReturnUnit()
						.Do( _ => armaHandler_.hide( fadeDir ) )
						.DelayFrame( 1 )
						.Subscribe( _ => {
								curTab_ = GearTabTable.getTabType(dst);
								armaHandler_.showNext( fadeDir );
								setSortLabel();
							} )
						.AddTo( gameObject );
				};
			tab_.onChanged = onChangedTab;

			capacityHandler_.setup( capacityRoot_ );
			refreshCapacityText();

			// lastSelectedElemInfo_ can only be non-null here if armaHandler_.setup already
			// reported a selection through the callback above.
			if( lastSelectedElemInfo_ != null ) {
				UserStatus.Instance.newMarkData.setOld( lastSelectedElemInfo_.CatId );
			}
			setSortLabel();

			// The sort button is enabled only if the list held items when setup ran; this line
			// alone does not recheck it later.
			sortButton_.interactable = armaHandler_.GetItemNum != 0;
			sortButton_.onClick.AddListener( () =>
					{
						armaHandler_.onSortTapped(
								texManager,
								() =>
								{
									setSortLabel();
								});
					} );

			// The prompt is a shared format string filled with the mode-specific instruction text.
			selectMsg_.text = string.Format( Configs.getMessageStr("P_LAB_MSG_SELECT_FORMAT"), Configs.getMessageStr( ( backableData_g.Mode == Mode.Strengthen ) ? "P_LAB_MSG_SELECT_STRENGTHEN" : "P_LAB_MSG_SELECT_REMODEL" ) );

			// Resets the panel so that the buttons start disabled.
			setupInfo(null);

			blur_.setup(blur);
			blur_.blurIn(FadeInTimeLength);

			// Only in Remodel mode, and only until the tips flag is finished: a clear loading
			// effect covers the screen, and after one second the tips window opens. The flag is
			// finished from the window's callback. The handle is disposed on the next, error and
			// completed paths, so the loading effect ends on every outcome.
			var ttId = StrId.cnv("tutorial_tips_GUIDE_REMODEL");
			var tipsAccessor = Tutorial_TipsTableAccessor.Instance;
			var tipsFlag = tipsAccessor.getTutorialFlagId(ttId);
			if(ViewMode == Mode.Remodel && !us.tutorialData.isFinishedFlag(tipsFlag))
			{
				var handle = new SingleAssignmentDisposable();
				handle.Disposable = Common.LoadingEffect.play(Common.LoadingEffect.Type.Clear);
				Observable.Timer(TimeSpan.FromSeconds(1.0))
					.Subscribe(
							_ =>
							{
								Common.TutorialTipsWin.Body.show(
										Game.TexManager,
										ttId,
										(axBody) => {
											us.tutorialData.finishFlag(tipsFlag);
										});
								handle.Dispose();
							},
							_ =>
							{
								handle.Dispose();
							},
							() =>
							{
								handle.Dispose();
							});
			}
		}

		/// <summary>
		/// Drops the selection reference and disposes any pending API subscription when the
		/// GameObject is destroyed.
		/// </summary>
		private void OnDestroy()
		{
			lastSelectedElemInfo_ = null;
			apiHandle_?.Dispose();
			apiHandle_ = null;
		}

		/// <summary>
		/// The handler supplies both strings through out parameters: the sort type and the
		/// ascending or descending label.
		/// </summary>
		private void setSortLabel()
		{
			string label, order;
			armaHandler_.setSortLabel(out label, out order);
			sortType_.text = label;
			sortAscDsc_.text = order;
		}

		private void refreshCapacityText()
		{
			capacityHandler_.refresh();
		}

		/// <summary>
		/// A null item disables both buttons, hides both status panels, shows level 0 and the
		/// not-equipped text. Otherwise the catalog category picks the panel: EquipA and EquipL use
		/// the equipment panel, and every other category is treated as a weapon.
		/// </summary>
		private void setupInfo(UserData.Arma data)
		{
			var cAccessor = CatalogTableAccessor.InstanceOrNull;
			var mAccessor = MessageTableAccessor.InstanceOrNull;
			var wepAccessor = Weapon_BaseTableAccessor.Instance;
			var equAccessor = Equipment_BaseTableAccessor.Instance;

			if(data == null)
			{
				submitBtn_.interactable = false;
				detailBtn_.interactable = false;
				sklActive_.SetActive(false);
				lvValue_.text = "0";

				equipStatus_.SetActive(false);
				armStatus_.SetActive(false);
				armStatusAccessor_.setParam(null);

				equipping_.text = mAccessor.getMessage("P_LAB_MSG_NO_EQUIPPING");
				nameRarerity_.text = string.Empty;
				return;
			}

			var armId = data.Id;
			var uniId = data.UniqueId;
			var isWep = false;
			var lvData = data.LvData;
			uint equippedCharaId = 0u;
			var category = cAccessor.get(armId).category;

			if(category == CatalogTableAccessor.Category.EquipA
				|| category == CatalogTableAccessor.Category.EquipL)
			{
				equipStatus_.SetActive(true);
				armStatus_.SetActive(false);

				equipStatusAccessor_.setParam((UserData.Equip)data);

				// The equipping character is found by matching both Id and UniqueId in the slot
				// for this category. FirstOrDefault returns a default pair whose Key is 0 when
				// nothing matches, so 0 means not equipped.
				if(category == CatalogTableAccessor.Category.EquipA)
				{
					var eqp = UserStatus.Instance.characterList
						.FirstOrDefault(x => x.Value.ArmEquip.Id == armId && x.Value.ArmEquip.UniqueId == uniId);
					equippedCharaId = eqp.Key;
				}
				else
				{
					var eqp = UserStatus.Instance.characterList
						.FirstOrDefault(x => x.Value.LegEquip.Id == armId && x.Value.LegEquip.UniqueId == uniId);
					equippedCharaId = eqp.Key;
				}

				isWep = false;
			}
			else
			{
				equipStatus_.SetActive(false);
				armStatus_.SetActive(true);

				armStatusAccessor_.setParam(data);

				// Any weapon category other than WeaponL is matched against the short-weapon slot.
				if(category == CatalogTableAccessor.Category.WeaponL)
				{
					var eqp = UserStatus.Instance.characterList
						.FirstOrDefault(x => x.Value.WepLong.Id == armId && x.Value.WepLong.UniqueId == uniId);
					equippedCharaId = eqp.Key;
				}
				else
				{
					var eqp = UserStatus.Instance.characterList
						.FirstOrDefault(x => x.Value.WepShort.Id == armId && x.Value.WepShort.UniqueId == uniId);
					equippedCharaId = eqp.Key;
				}

				isWep = true;
			}

			lvValue_.text = data.LvData.Lv.ToString();

			// Strengthen is allowed only for non-default items below max level; e.g. Lv 10 with
			// MaxLv 10 leaves the button disabled.
			if( backableData_g.Mode == Mode.Strengthen )
			{
				submitBtn_.interactable = ((!isWep) ? (!equAccessor.getIsDefault(data.Id)) : (!wepAccessor.getIsDefault(data.Id)))
					&& 
					(data.LvData.Lv < data.LvData.MaxLv);
			}
			else
			{
				// Returns true if any recipe row whose catalog id equals this item's id has
				// reached its start time; rows for other items are skipped.
				System.Func<uint[], System.Func<uint, uint>, System.Func<uint, string>, bool> common = ( keys, getCatalogId, getStartAt ) => {
					var id = data.Id;
					foreach(var key in keys)
					{
						if(id != getCatalogId(key))
						{
							continue;
						}
						if( Common.TimeG.StartChecker.isStart( getStartAt( key ) ) ) {
							return true;
						}
					}
					return false;
				};
				var setFlg = false;
				if(isWep)
				{
					var wepReceipeAccessor = Weapon_RecipeTableAccessor.Instance;
					setFlg = common( wepReceipeAccessor.HashKeys, wepReceipeAccessor.getCatalogId, wepReceipeAccessor.getStartAt );
				}
				else
				{
					var equReceipeAccessor = Equipment_RecipeTableAccessor.Instance;
					setFlg = common( equReceipeAccessor.HashKeys, equReceipeAccessor.getCatalogId, equReceipeAccessor.getStartAt );
				}
				submitBtn_.interactable = setFlg;
			}

			detailBtn_.interactable = true;

			// The active-skill area is shown only for equipment.
			sklActive_.SetActive( !isWep );

			// The star string repeats the first character of the star message once per rarity
			// point, so a rarity of 3 gives three stars. The rarity comes from the catalog entry
			// of the character id.
			if(equippedCharaId == 0u)
			{
				equipping_.text = mAccessor.getMessage("P_LAB_MSG_NO_EQUIPPING");
				nameRarerity_.text = string.Empty;
			}
			else
			{
				equipping_.text = mAccessor.getMessage("P_LAB_MSG_EQUIPPING");
				nameRarerity_.text = string.Format(
						mAccessor.getMessage( "P_LAB_MSG_EQUIP_NAME_FORMAT" ),
						mAccessor.getMessage( Chara_BaseTableAccessor.InstanceOrNull.getName( equippedCharaId ) ),
						new string( mAccessor.getMessage( "P_LAB_MSG_STAR" ).ToCharArray()[ 0 ], ( int )cAccessor.get( equippedCharaId ).rarity )
						);
			}
		}

		/// <summary>
		/// Each call first reports the back key as handled. It returns true only once the fade has
		/// finished. The first accepted call records the opposite first page, starts the blur-out
		/// and returns false. Later calls return false while the fade runs or while a blur is
		/// active. When the fade ends, onTappedBackBtn is called again unless a frame transition is
		/// in progress, and that call reaches the true branch.
		/// </summary>
		protected override bool onTappedBackBtnCore()
		{
			Common.BackKeyChecker.tellBackKeyProcIsDone();
			if( isBackFadeDone_ )
			{
				return true;
			}

			if( isBack_ )
			{
				return false;
			}

			if( blur_.isNowBlur )
			{
				return false;
			}
			isBack_ = true;

			if( backableData_g.Mode == Mode.Remodel )
			{
				( ( SubPageRoot )parent_ ).setBack( SubPageRoot.FirstPageType.Strengthen );
			}
			else
			{
				( ( SubPageRoot )parent_ ).setBack( SubPageRoot.FirstPageType.Remodel );
			}
			blur_.blurOut( () => {
				isBackFadeDone_ = true;
				if( !FramePageController.IsTrans ) {
					onTappedBackBtn();
				}
			} );
			return false;
		}

		// ============================================================
		[Serializable] private class ArmStatusAccessor
		{
			[UnityEngine.SerializeField] private Common.CatalogIcon.AutoHandler icon_ = null;
			[UnityEngine.SerializeField] private UI.NumericText.Root cost_ = null;
			[UnityEngine.SerializeField] private UI.UITextEx name_ = null;

			[UnityEngine.SerializeField] private UI.NumericText.Root atk_ = null;
			[UnityEngine.SerializeField] private UI.NumericText.Root atr_ = null;
			[UnityEngine.SerializeField] private UI.UIImageEx atkIcon_ = null;
			[UnityEngine.SerializeField] private Sprite[] atkKind_ = null;

			[UnityEngine.SerializeField] private Common.AttrIcon.Handler attrIcon_ = null;
			[UnityEngine.SerializeField] private Common.AttrTextColor.Handler attrTextColor_ = null;

			[UnityEngine.SerializeField] private UI.UITextEx type_ = null;

			public void setup(TexClusterForImage.ManagerRoot texManager)
			{
				icon_.setup(texManager);
			}

			/// <summary>
			/// A null item only releases the icon and clears the name; the other fields keep their
			/// previous values.
			/// </summary>
			public void setParam(UserData.Arma data)
			{
				if(data == null)
				{
					icon_.release();
					name_.text = string.Empty;
					return;
				}

				var cAccessor = CatalogTableAccessor.InstanceOrNull;
				var mAccessor = MessageTableAccessor.InstanceOrNull;
				var wepAccessor = Weapon_BaseTableAccessor.Instance;

				icon_.load(data);

				name_.text = mAccessor.getMessage(cAccessor.get(data.Id).getName());
				// Names of 14 or more characters are shrunk a little further: 0.875 × 0.95 =
				// 0.83125 instead of 0.875.
				name_.rectTransform.localScale = Vector2.one * 0.875f * ((name_.text.Length >= 14) ? 0.95f : 1.0f);

				var lvData = data.LvData;
				int attr;
				Color color = Color.white;
				// The attribute value is read at the index chosen by CalcCharacterParameter. A
				// value of 0 or less hides the attribute icon (index -1) and shows an empty value
				// in gray.
				if( cAccessor.get(data.Id).category == CatalogTableAccessor.Category.WeaponL )
				{
					var setting = new Common.Helper.CalcCharacterParameter( null, null, null, null, ( UserData.Wep )data );
					atk_.setValue(lvData.LAtk);
					// atkKind_ needs at least two sprites: index 0 for long weapons and index 1
					// for short weapons.
					atkIcon_.sprite = atkKind_[ 0 ];
					attr = setting.setting.wepL.LvData.LAttr[ setting.WepLAttr.infoL.index ];
					attrIcon_.setIdx( attr <= 0 ? -1 : setting.WepLAttr.infoL.index );
					color = attrTextColor_.getColor( setting.WepLAttr.infoL.index );

					type_.text = Common.Helper.CalcCharacterParameter.TypeName( ( Common.Helper.CalcCharacterParameter.WepLType )wepAccessor.getType( setting.setting.wepL.Id ) );
				}
				else
				{
					var setting = new Common.Helper.CalcCharacterParameter( null, null, null, ( UserData.Wep )data, null );
					atk_.setValue(lvData.SAtk);
					atkIcon_.sprite = atkKind_[ 1 ];
					attr = setting.setting.wepS.LvData.SAttr[ setting.WepSAttr.infoS.index ];
					attrIcon_.setIdx( attr <= 0 ? -1 : setting.WepSAttr.infoS.index );
					color = attrTextColor_.getColor( setting.WepSAttr.infoS.index );

					type_.text = Common.Helper.CalcCharacterParameter.TypeName( ( Common.Helper.CalcCharacterParameter.WepSType )wepAccessor.getType( setting.setting.wepS.Id ) );
				}
				if(attr > 0)
				{
					atr_.setValue(attr);
					atr_.color = color;
				}
				else
				{
					atr_.setValue(null);
					atr_.color = Color.gray;
				}

				cost_.setValue(lvData.Cost);
			}
		}

		/// <summary>
		/// Fills the equipment status panel: HP, DEF, SPD, cost, the active skill's name and icon,
		/// and a weight type for EquipL items.
		/// </summary>
		[Serializable] private class EquipStatusAccessor
		{
			[UnityEngine.SerializeField] private Common.CatalogIcon.AutoHandler icon_ = null;
			[UnityEngine.SerializeField] private UI.NumericText.Root cost_ = null;
			[UnityEngine.SerializeField] private UI.UITextEx type_ = null;
			[UnityEngine.SerializeField] private UnityEngine.GameObject typeObj_ = null;
			[UnityEngine.SerializeField] private UI.UITextEx name_ = null;

			[UnityEngine.SerializeField] private UI.NumericText.Root hp_ = null;
			[UnityEngine.SerializeField] private UI.NumericText.Root def_ = null;
			[UnityEngine.SerializeField] private UI.NumericText.Root spd_ = null;

			[UnityEngine.SerializeField] private UI.UITextEx skillName_ = null;
			[UnityEngine.SerializeField] private TexClusterForImage.ImageWithTexCluster skillIcon_ = null;

			public void setup(TexClusterForImage.ManagerRoot texManager)
			{
				// The icon is set up only once, so repeated setup calls leave it as it is.
				if(!icon_.IsInitialized)
				{
					icon_.setup(texManager);
				}
				skillIcon_.setup(texManager);
			}

			/// <summary>
			/// Has no null branch; setupInfo calls it only for a non-null equipment item.
			/// </summary>
			public void setParam(UserData.Equip data)
			{
				var cAccessor = CatalogTableAccessor.InstanceOrNull;
				var mAccessor = MessageTableAccessor.InstanceOrNull;

				icon_.load(data);

				name_.text = mAccessor.getMessage(cAccessor.get(data.Id).getName());

				var lvData = data.LvData;

				hp_.setValue(lvData.Hp);
				def_.setValue(lvData.Def);
				spd_.setValue(lvData.Spd);
				cost_.setValue(lvData.Cost);

				var equipAccessor = Equipment_BaseTableAccessor.InstanceOrNull;
				var skillAccessor = SkillactiveTableAccessor.Instance;

				var active = equipAccessor.getActiveSkill(data.Id);

				var name = skillAccessor.getName(active);
				skillName_.text = mAccessor.getMessage(name);
				skillIcon_.gameObject.SetActive(true);

				var icon = skillAccessor.getIcon(active);
				skillIcon_.load(icon, icon);

				var category = cAccessor.get(data.Id).category;
				if( category == CatalogTableAccessor.Category.EquipL )
				{
					typeObj_.SetActive( true );
					string[] typeTextKey = new string[ ] {
						mAccessor.getMessage( "P_ARMATOP_MSG_ARMALIST_TYPE_LIGHT" ),
						mAccessor.getMessage( "P_ARMATOP_MSG_ARMALIST_TYPE_BALANCE" ),
						mAccessor.getMessage( "P_ARMATOP_MSG_ARMALIST_TYPE_HEAVY" ),
					};
					// The table's type is 1-based: 1 maps to light, 2 to balance and 3 to heavy,
					// so a type of 1 reads index 0.
					type_.text = typeTextKey[ ( int )equipAccessor.getType( data.Id ) - 1 ];
				}
				else
				{
					type_.text = string.Empty;
					typeObj_.SetActive( false );
				}
			}
		}

		// ============================================================
		public class StaticParameters : Common.PageLayout.SubPageBaseT<Main, Main.StaticParameters, Main.SetupMode, Main.StaticParameters>.StaticParametersBase
		{
			// ----------------------------------------
			public override string PrefabName { get {
				return "LaboratorySubPageStrengthenRemodel";
			} }

			public override string BgPrefabName { get {
				return null;
			} }

			public override string BgmName { get {
				return null;
			} }

			public override string Title { get {
				// With backableData_g null, the ?. comparison is false and the Remodel title is
				// used.
				return nmlTitle( backableData_g?.Mode == Mode.Strengthen ? "LAB_STRENGTHEN" : "LAB_REMODEL");
			} }
			// ----------------------------------------

			public override IObservable<StaticParameters> preLoadingProcess(SetupMode mode)
			{
				// Stores the requested mode in the shared static before setup runs, so a page
				// opened later replaces it.
				backableData_g = new BackableData( mode.View );
				return Observable.Return(this);
			}
		}

		public class SetupMode
		{
			private Mode mode_;

			// ----------------------------------------
			public SetupMode(Mode mode)
			{
				mode_ = mode;
			}

			// ----------------------------------------
			public Mode View { get {
				return mode_;
			}}
		}

		public class BackableData
		{
			public Mode Mode { get; private set; }

			public BackableData( Mode mode ) {
				this.Mode = mode;
			}

			~BackableData() {
			}
		}
		/// <summary>
		/// Static, so every instance of this page reads the same mode.
		/// </summary>
		public static BackableData backableData_g;

		public enum Mode
		{
			Strengthen = 0,
			Remodel = 1,
		}
	}
}
}
}
