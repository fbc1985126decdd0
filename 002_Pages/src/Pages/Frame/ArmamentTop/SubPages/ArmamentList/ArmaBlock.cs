/*
 * Shows the player's weapons and equipment as a scrolling catalog for one of four laboratory
 * pages: strengthen/remodel, sale, memoca or inheritance. setup must be called once, before show
 * or Update run. It keeps the page in exactly one of four fields, and ViewMode,
 * LastSelectedElemInfo, the sort keys and the element wrappers all branch on which field is set.
 * sort builds an element for each cached item of the current tab, filters, sorts and then feeds
 * them to the holder through a coroutine that can be cancelled. show reloads the saved sort for
 * the page and tab, then marks the elements that are already selected.
 */
namespace Pages.Frame.ArmamentTop.SubPages.ArmamentList
{
	using ArmamentList.Holder;
	using Common.CatalogHolder;
	using Common;
	using Common.PageLayout;
	using Common.SortFilterWin;
	using Common.Toast;

	using Laboratory.SubPages.StrengthenRemodel;
	using Laboratory.SubPages.Sale;
	using Laboratory.SubPages.Memoca;
	using Laboratory.SubPages.Inheritance;

	using TexClusterForImage;
	using UniRx;
	using UnityEngine;

	using System;
	using System.Linq;
	using System.Collections;
	using System.Collections.Generic;

	/// <summary>
	/// カタログ1ブロック
	/// </summary>
	[AddComponentMenu( "Pages/Frame/ArmamentTop/SubPages/ArmamentList/ArmaBlock" )]
	public sealed class ArmaBlock : InPageBlockBase
	{
		/// <summary>
		/// Scroll holder that owns the shown elements. Every lookup here (remove, eraseCheckMark,
		/// the array getters) searches its Elements list.
		/// </summary>
		[SerializeField]
		ScrollHolder catHolder_;

		/// <summary>
		/// Placeholder that is active while the holder is empty. pushHolders, remove and
		/// refreshElem toggle it.
		/// </summary>
		[SerializeField]
		GameObject nothing_;

		/// <summary>
		/// Both FadeInLength and FadeOutLength return this one distance, and both fade time
		/// properties return fadeTime.
		/// </summary>
		[SerializeField]
		private float fadeLength = 125f;
		[SerializeField]
		private float fadeTime	= 0.37f;

		/// <summary>
		/// 初期化済みか
		/// </summary>
		bool isInitialized_ = false;

		/// <summary>
		/// 研究開発画面のメイン
		/// </summary>
		Laboratory.SubPages.StrengthenRemodel.Main strengthenRemodelMain_;

		/// <summary>
		/// 売却の画面のメイン
		/// </summary>
		Laboratory.SubPages.Sale.Main saleMain_;

		/// <summary>
		/// メモカの画面のメイン
		/// </summary>
		Laboratory.SubPages.Memoca.Main memocaMain_;

		/// <summary>
		/// Set by setup only when the page is an inheritance page. setup's else-if chain sets at
		/// most one of the four page fields, and the property getters test them in the order
		/// strengthen, sale, memoca, inheritance.
		/// </summary>
		Laboratory.SubPages.Inheritance.Main inheritanceMain_;
		/// <summary>
		/// Snapshot of an inheritance selection. catInfoSelFunc uses it to find whether a freshly
		/// built element matches the base or a material that is already chosen.
		/// </summary>
		class SelectedGear
		{
			CatalogTableAccessor.Category cat_;
			uint id_;
			long uniId_;

			/// <summary>
			/// Select mode of the original selection. It is copied onto the rebuilt element when
			/// isEqual matches.
			/// </summary>
			public readonly Laboratory.SubPages.Inheritance.Main.SelectMode selectMode;
			public SelectedGear(Laboratory.SubPages.Inheritance.ElemInfo x)
			{
				this.cat_		= x.category;
				this.id_		= x.id;
				this.uniId_		= x.UniId;
				this.selectMode	= x.SelectMode;
			}

			/// <summary>
			/// Matches on category, id and UniId only. selectMode is ignored, so a base and a
			/// material with the same keys compare equal.
			/// </summary>
			public bool isEqual(Laboratory.SubPages.Inheritance.ElemInfo x)
			{
				return this.cat_ == x.category &&
						this.id_ == x.id &&
						this.uniId_ == x.UniId;
			}
		}

		/// <summary>
		/// このブロックが表示されている時に、武器、装備が選択されるとこのメソッドが呼ばれる
		/// </summary>
		Action<Common.CatalogHolder.ElemInfo, bool> onSelect_ = null;

		/// <summary>
		/// 合成で消費する事ができる武器、装備のID
		/// </summary>
		List<uint> remodelSrcIds_ = null;

		/// <summary>
		/// 合成で作成された事がある武器、装備のID
		/// </summary>
		List<uint> remodelDstIds_ = null;

		/// <summary>
		/// Per-tab item arrays set by updateGearCash: lWep_ for WeaponL, sWep_ for WeaponS, aEqu_
		/// for EquipA and lEqu_ for EquipL. sort reads the array for the current tab.
		/// </summary>
		UserData.Wep[] lWep_	= null;
		UserData.Wep[] sWep_	= null;
		UserData.Equip[] aEqu_	= null;
		UserData.Equip[] lEqu_	= null;

		/// <summary>
		/// Setupで渡されるものを引っ付かみ、それぞれの画面で参照します
		/// </summary>
		/// <param name="main"></param>
		/// <param name="remodelSrcIds"></param>
		/// <param name="remodelDstIds"></param>
		/// <param name="onSelect"></param>
		public void setup(
			ManagerRoot				texManager,
			SubPageBase				main,
			List<uint>				remodelSrcIds,
			List<uint>				remodelDstIds,
			Action<Common.CatalogHolder.ElemInfo, bool> onSelect,
			UserData.Wep[]			lWep,
			UserData.Wep[]			sWep,
			UserData.Equip[]		aEqu,
			UserData.Equip[]		lEqu)
		{
			// A second call stops with an error and changes nothing, so the page, the callback and
			// the holder setup from the first call stay in place.
			if (isInitialized_)
			{
				Diagnostics.Error.stop("初期化処理が2回呼ばれました");
				return;
			}

			// The runtime type of main picks the page. Only the strengthen page keeps the remodel
			// id lists, which setRecipe reads later.
			if (main is Laboratory.SubPages.StrengthenRemodel.Main)
			{
				strengthenRemodelMain_ = (Laboratory.SubPages.StrengthenRemodel.Main)main;
				remodelSrcIds_  = remodelSrcIds;
				remodelDstIds_  = remodelDstIds;
			}
			else if (main is Laboratory.SubPages.Sale.Main)
			{
				saleMain_ = (Laboratory.SubPages.Sale.Main)main;
			}
			else if (main is Laboratory.SubPages.Memoca.Main)
			{
				memocaMain_ = (Laboratory.SubPages.Memoca.Main)main;
			}
			else if (main is Laboratory.SubPages.Inheritance.Main )
			{
				inheritanceMain_ = (Laboratory.SubPages.Inheritance.Main)main;
			}
			else
			{
				// When no type matches, no page field is set: setup still goes on, but later the
				// property getters warn and fall back to their defaults.
				Diagnostics.Error.stop("初期化できぬ");
			}
			onSelect_ = onSelect;

			// The arrays are cached before the holder is set up so that any sort run afterwards
			// has data to read.
			updateGearCash(lWep, sWep, aEqu, lEqu );

			// Click handler for the holder. It calls the captured onSelect argument, not
			// onSelect_, so clearing the field in OnDestroy does not detach it. Whether a click is
			// forwarded or refused depends on ViewMode.
			catHolder_.setup(texManager, delegate(Common.CatalogHolder.ElemInfo info)
			{

				MessageTableAccessor msgTbl = Singleton<MessageTableAccessor>.InstanceOrNull;
				// In Normal mode the click is always forwarded first. The toasts that follow only
				// inform and never block the selection.
				if( ViewMode == Mode.Normal ) // 通常モード
				{
					//武器、装備が選択されたとき、このメソッドが呼ばれる
					onSelect( info, false );

					// A strengthen item at max level is still selected, and a toast tells the
					// player it is at max level.
					if( strengthenRemodelMain_ != null )
					{
						var unzipElemInfo = (Laboratory.SubPages.StrengthenRemodel.ElemInfo)info;
						if( unzipElemInfo.isLvMax() == true )
						{
							Common.Toast.Root.show(
								Common.Toast.Mode.Normal,
								msgTbl.getMessage("P_RECYCLE_MSG_ANALYZE_TOAST_LVMAX"),
								false
							);
						}
					}
					else if( memocaMain_ != null )
					{
						// A memoca element with an invalid icon is still forwarded, and a toast
						// explains that there is no memoca slot.
						var unzipElemInfo = (Laboratory.SubPages.Memoca.ElemInfo)info;
						if( unzipElemInfo.IsValidIcon == false )
						{
							Common.Toast.Root.show(
								Common.Toast.Mode.Normal,
								msgTbl.getMessage( "P_LAB_MSG_NO_MEMOCASLOT_TOAST" ),
								false
							);
						}
					}
				}
				else if( ViewMode == Mode.Remodel ) // 合成対象・進化対象選択モード
				{
					// strengthenRemodelMain_以外から呼ばれる事はないはず
					if( strengthenRemodelMain_ != null )
					{
						// In Remodel mode the selection is forwarded before the recipe check, so
						// an item without a recipe stays selected and only gets a toast.
						onSelect( info, false );

						Laboratory.SubPages.StrengthenRemodel.ElemInfo unzipInfo = (Laboratory.SubPages.StrengthenRemodel.ElemInfo)info;
						if( unzipInfo.HasRecipe == false )
						{
							Common.Toast.Root.show(
									Common.Toast.Mode.Normal,
									msgTbl.getMessage( "P_LAB_MSG_REMODEL_MAX" ),
									false);
						}
					}
				}
				else if( ViewMode == Mode.Losing ) // 消失モード（＝売却、継承のインベントリ）
				{
					// Sale refuses favourites and equipped items with a toast and does not call
					// onSelect. The favourite check runs first, so an item that is both shows the
					// favourite toast.
					if( saleMain_ != null ) // 売却
					{
						var unzipInfo = ( Laboratory.SubPages.Sale.ElemInfo)info;
						if( unzipInfo.IsFav )
						{
							Common.Toast.Root.show(
									Common.Toast.Mode.Normal,
									msgTbl.getMessage( "P_RECYCLE_MSG_ANALYZE_TOAST_FAV" ),
									false
								);
						}
						else
						{
							if( unzipInfo.IsEquipment )
							{
								Common.Toast.Root.show(
										Common.Toast.Mode.Normal,
										msgTbl.getMessage( "P_RECYCLE_MSG_ANALYZE_TOAST_EQUIP" ),
										false
									);
							}
							else
							{
								//武器、装備が選択されたとき、このメソッドが呼ばれる
								onSelect( info, false );
							}
						}
					}
					else if( inheritanceMain_ != null ) // 添加装備の選択
					{
						// Material picks on the inheritance page use the same refusal rules as
						// sale: favourite first, then equipped, and only otherwise forward.
						var unzipInfo = ( Laboratory.SubPages.Inheritance.ElemInfo)info;
						if( unzipInfo.IsFav )
						{
							Common.Toast.Root.show(
									Common.Toast.Mode.Normal,
									msgTbl.getMessage( "P_RECYCLE_MSG_ANALYZE_TOAST_FAV" ),
									false
								);
						}
						else
						{
							if( unzipInfo.IsEquipment )
							{
								Common.Toast.Root.show(
										Common.Toast.Mode.Normal,
										msgTbl.getMessage( "P_RECYCLE_MSG_ANALYZE_TOAST_EQUIP" ),
										false
									);
							}
							else
							{
								//武器、装備が選択されたとき、このメソッドが呼ばれる
								onSelect( info, false );
							}
						}
					}
				}
			} );

			// Created last, after the holder setup. show, sort and getOrderLabel all depend on it,
			// and OnDestroy disposes it.
			sortList_ = new SortList();

			// Set only after every step above has run. show and Update stop while it is false.
			isInitialized_ = true;
		}

		SortList sortList_;
		/// <summary>
		/// Subscription to the push coroutine that is running, if any. sort disposes it to cancel a
		/// push that is still going, and OnDestroy disposes it as well.
		/// </summary>
		IDisposable pushHolderHandle_ = null;
		/// <summary>
		/// Save names come in five groups of four: strengthen and remodel are kept apart, then
		/// inheritance, sale and memoca, with one name per tab. getSortSetting and getSortSettings
		/// pair each name with a sort id.
		/// </summary>
		const string SORT_SAVE_LAB_STRENGTHEN_LWEAPON	= "LabStrengthenLWeapon";
		const string SORT_SAVE_LAB_STRENGTHEN_SWEAPON	= "LabStrengthenSWeapon";
		const string SORT_SAVE_LAB_STRENGTHEN_EQUIPA	= "LabStrengthenEquipA";
		const string SORT_SAVE_LAB_STRENGTHEN_EQUIPL	= "LabStrengthenEquipL";

		const string SORT_SAVE_LAB_REMODEL_LWEAPON	= "LabRemodelLWeapon";
		const string SORT_SAVE_LAB_REMODEL_SWEAPON	= "LabRemodelSWeapon";
		const string SORT_SAVE_LAB_REMODEL_EQUIPA	= "LabRemodelEquipA";
		const string SORT_SAVE_LAB_REMODEL_EQUIPL	= "LabRemodelEquipL";

		const string SORT_SAVE_LAB_INHERITANCE_LWEAPON	= "LabInheritanceLWeapon";
		const string SORT_SAVE_LAB_INHERITANCE_SWEAPON	= "LabInheritanceSWeapon";
		const string SORT_SAVE_LAB_INHERITANCE_EQUIPA	= "LabInheritanceEquipA";
		const string SORT_SAVE_LAB_INHERITANCE_EQUIPL	= "LabInheritanceEquipL";

		const string SORT_SAVE_LAB_SALE_LWEAPON		= "LabSaleLWeapon";
		const string SORT_SAVE_LAB_SALE_SWEAPON		= "LabSaleSWeapon";
		const string SORT_SAVE_LAB_SALE_EQUIPA		= "LabSaleEquipA";
		const string SORT_SAVE_LAB_SALE_EQUIPL		= "LabSaleEquipL";

		const string SORT_SAVE_LAB_MEMOCA_LWEAPON	= "LabMemocaLWeapon";
		const string SORT_SAVE_LAB_MEMOCA_SWEAPON	= "LabMemocaSWeapon";
		const string SORT_SAVE_LAB_MEMOCA_EQUIPA	= "LabMemocaEquipA";
		const string SORT_SAVE_LAB_MEMOCA_EQUIPL	= "LabMemocaEquipL";

		public void show( bool isImmediate, bool fadeDirSign, float? scale = null, float viewPos = 0f, bool useSort = false )
		{
			if( isInitialized_ == false )
			{
				Diagnostics.Error.stop( "未初期化です" );
				return;
			}


			{
				SaveData saveData = getSortSetting();

				// The saved filter is applied only when useSort is true. A null filter makes
				// pushHolders keep every element.
				this.sort( saveData.sortSetting, useSort ? saveData.filterSetting : null );
			}


			// The sale and inheritance pages always give null here, so they always take this
			// branch. onSelect_(null, false) clears the caller's current selection.
			if( LastSelectedElemInfo == null )
			{
				onSelect_( null, false );

				// SelectedArmamentElemInfo is non-null only for the sale page, so only sale
				// re-marks its chosen items here.
				if( ViewMode == Mode.Losing &&
					SelectedArmamentElemInfo != null &&
					inheritanceMain_ == null
				)
				{
					// Clearing the flags first lets the data-less case below treat isSelected ==
					// false as "not yet matched". Each selected entry without data then marks at
					// most one holder element.
					SelectedArmamentElemInfo.ForEach( x => x.isSelected = false );

					// Where and Select are lazy. The empty foreach below is what runs them and
					// sets isSelected on the matching holder elements.
					var change = catHolder_.Elements.Where( (elemInfo) => 
									{
										foreach( var e in SelectedArmamentElemInfo )
										{
											if( e.wepData != null)
											{
												// The extra != null test stops a holder element
												// without wepData from matching, because the lifted
												// comparison would be null on the left.
												if( elemInfo.wepData?.UniqueId == e.wepData.UniqueId &&
													elemInfo.wepData?.UniqueId != null )
												{
													return true;
												}
											}
											else if( e.equipData != null)
											{
												if( elemInfo.equipData?.UniqueId == e.equipData.UniqueId &&
													elemInfo.equipData?.UniqueId != null)
												{
													return true;
												}
											}
											else if( e.data == null && e.isSelected == false)
											{
												// Entries without data match on CatId and UniId.
												// Marking the entry consumes it, so a second holder
												// element with the same keys is not also selected.
												if( elemInfo.CatId == e.CatId && elemInfo.UniId == e.UniId )
												{
													e.isSelected	= true;
													return true;
												}
											}
										}
										return false;
									})
									.Select( (x) => { x.isSelected = true;  return x; } )
								;

					// Enumerating here runs the Where/Select chain above. Without this loop no
					// element would be marked.
					foreach( var e in change )
					{
					}

					// Restores the flags on the caller's list that were cleared before matching.
					SelectedArmamentElemInfo.ForEach( x => x.isSelected = true );
				}
			}
			else
			{
				// Finds the holder element with the same catalog id and unique id as the page's
				// last selection. Elements with no weapon or equipment data are skipped, and
				// LastSelectedElemInfo.data must be a UserData.Arma for the cast.
				var seletedInfo = catHolder_.Elements
						.Where( x => {
										long uniqueId;
										if( x.wepData != null )
										{
											uniqueId = x.wepData.UniqueId;
										}
										else if( x.equipData != null )
										{
											uniqueId = x.equipData.UniqueId;
										}
										else
										{
											return false;
										}
										return x.id == LastSelectedElemInfo.id &&
											uniqueId == ((UserData.Arma)LastSelectedElemInfo.data).UniqueId;
									} )
								.FirstOrDefault();
				
				if( seletedInfo != null )
				{
					seletedInfo.isSelected = true;
				}
			}

			showCore( isImmediate, fadeDirSign );
		}

		public void showCore( bool isImmediate, bool fadeDirSign )
		{
			showCore( isImmediate, fadeDirSign, 0 );
		}

		/// <summary>
		/// Copies info.isSelected onto the first matching holder element, so it can set a check
		/// mark as well as clear one. No match means nothing changes.
		/// </summary>
		public void eraseCheckMark( Common.CatalogHolder.ElemInfo info )
		{
			var first = catHolder_.Elements
								.Where( (x) =>
										{
											// Elements without data match on UniId alone and
											// return right away, before the weapon and equipment
											// checks.
											if( x.data == null)
											{
												return x.UniId == info.UniId;
											}

											if( x.wepData != null)
											{
												if( x.wepData.UniqueId == info.wepData?.UniqueId &&
													info.wepData?.UniqueId != null )
												{
													return true;
												}
											}
											else if( x.equipData != null)
											{
												if( x.equipData.UniqueId == info.equipData?.UniqueId &&
													info.equipData?.UniqueId != null)
												{
													return true;
												}
											}
											return false;
										}
								)
								.FirstOrDefault();

			if( first != null )
			{
				first.isSelected = info.isSelected;
			}
		}

		/// <summary>
		/// 継承ElemInfo専用
		/// </summary>
		/// <param name="info"></param>
		public void eraseCheckMark( Laboratory.SubPages.Inheritance.ElemInfo info )
		{
			var first = catHolder_.Elements
								.Select( (x) => (Laboratory.SubPages.Inheritance.ElemInfo)x )
								.Where(  (x) => x.isEqual( info ) )
								.FirstOrDefault();

			if( first != null )
			{
				first.unSelect();
			}
		}
	
		/// <summary>
		/// Returns the unselected elements that have neither weapon nor equipment data, ordered by
		/// ascending sortPriority.
		/// </summary>
		public Common.CatalogHolder.ElemInfo[] getElemInfoMemocaArray()
		{
			return catHolder_.Elements
					.Where( (x) =>  {
									if( x.wepData != null || x.equipData != null)
									{
										return false;
									}
									if( x.isSelected == true )
									{
										return false;
									}
									return true;
									} 
					)
					.OrderBy( (x) => x.sortPriority )
					.ToArray();
		}

		/// <summary>
		/// Returns the unselected elements whose catalog entry, looked up by CatId, has the given
		/// category and whose icon is valid.
		/// </summary>
		public Common.CatalogHolder.ElemInfo[] getElemInfoOtherArray( CatalogTableAccessor.Category cat )
		{
			var ct = Singleton<CatalogTableAccessor>.InstanceOrNull;

			return catHolder_.Elements
					.Where( (x) =>  {
									if( x.isSelected == true )
									{
										return false;
									}
									if( ct.get( x.CatId ).category != cat )
									{
										return false;
									}
					
									if( ((Holder.ElemInfo)x).IsValidIcon == false )
									{
										return false;
									}

									return true;
									}
					)
					.ToArray();
		}
		
		/// <param name="sortSetting"></param>
		/// <param name="filterSetting">
		/// filterSettingがnullの時はsortだけする
		/// </param>
		public void sort( SortChunk.Setting sortSetting, FilterChunk.Setting filterSetting = null)
		{
			// The category comes from the active page's current tab. Only the four weapon and
			// equipment categories select a cached array below.
			CatalogTableAccessor.Category cat = default( CatalogTableAccessor.Category );
			if( strengthenRemodelMain_ != null)
			{
				cat = strengthenRemodelMain_.CurTab;
			}
			else if( inheritanceMain_ != null)
			{
				cat = inheritanceMain_.CurTab;
			}
			else if( memocaMain_ != null)
			{
				cat = memocaMain_.CurTab;
			}
			else if( saleMain_ != null)
			{
				cat = saleMain_.CurTab;
			}
			else
			{
				Diagnostics.Error.warn( "どから呼ばれてる？" );
			}

			List<Holder.ElemInfo> elements = null;
			// Wraps each cached item in the page-specific element through catInfoSelFunc, passing
			// the last selection along, then keeps only those filterRemodelFunc accepts.
			Action<UserData.Arma[]> callback = delegate(UserData.Arma[] list)
			{
				elements = list.Select((x) => catInfoSelFunc(x, LastSelectedElemInfo))
								.Where((x) => filterRemodelFunc(x))
								.ToList();
			};

			if( cat == CatalogTableAccessor.Category.WeaponL )
			{
				callback( lWep_ );
			}
			else if( cat == CatalogTableAccessor.Category.WeaponS )
			{
				callback( sWep_ );
			}
			else if( cat == CatalogTableAccessor.Category.EquipA )
			{
				callback( aEqu_ );
			}
			else if( cat == CatalogTableAccessor.Category.EquipL )
			{
				callback( lEqu_ );
			}

			// The comparator passes y before x, so the list comes out in the reverse of the order
			// that sortFunc(x, y, asc) would give. The direction flag is still passed through.
			var sortFunc = sortList_.getSortFunc( sortSetting.currentOrder );

			elements.Sort( (x ,y) => sortFunc( y, x, sortSetting.currentIsAsc ) );

			// Cancels a push that is still running before the new one starts. The new one empties
			// the holder, so the two runs never interleave elements.
			pushHolderHandle_?.Dispose();
			IDisposable pushHolderHandle = null;
			// The list is pushed by a coroutine in chunks; the handle disposes itself once the
			// sequence completes. Calling sort again while a push runs cancels the earlier push
			// before the new one clears the holder.
			pushHolderHandle = Observable.FromCoroutine( (cancel) => pushHolders( elements, sortSetting, filterSetting, cancel ) )
									.Subscribe( _ => pushHolderHandle?.Dispose() );
			// Kept so the next sort or OnDestroy can cancel this push.
			pushHolderHandle_ = pushHolderHandle;

			{
				// Only the sort setting is written back. The filter stored with it is left as
				// loaded.
				SaveData saveData = getSortSetting();
				saveData.sortSetting = sortSetting;
				saveData.save();
			}
		}

		/// <summary>
		/// 指定の武器を最新情報に更新する
		/// </summary>
		/// <param name="info"></param>
		public void refreshElem( Common.CatalogHolder.ElemInfo info, bool forceUpdatePrm = false )
		{
			if( remove( (UserData.Arma)info.data ) == true )
			{			
				var sortSaveData = getActiveSortSaveData();

				var sortFunc = sortList_.getSortFunc( sortSaveData.sortSetting.currentOrder );

				if( forceUpdatePrm == true ) // 画面から消えてからHPMaxが変動する
				{
					// Clearing param is meant to make the element rebuild its parameters from the
					// current data.
					info.param = null;
				}
				catHolder_.push( info, sortSaveData.sortSetting.currentIsAsc, sortFunc );

				// At least one element was just pushed, so the empty placeholder is hidden.
				nothing_.SetActive( false );
			}
		}

		/// <summary>
		/// Removes the first element whose weapon or equipment data has the same Id and UniqueId as
		/// arma. Returns false when none match and leaves the placeholder alone in that case.
		/// </summary>
		public bool remove( UserData.Arma arma )
		{
			var deleteTarget = catHolder_.Elements
										.Where( x =>{ 
														if( x.wepData != null )
														{
															return x.wepData.Id       == arma.Id &&
																	x.wepData.UniqueId == arma.UniqueId;
														}
														else if( x.equipData != null )
														{
															return x.equipData.Id       == arma.Id &&
																	x.equipData.UniqueId == arma.UniqueId;
														}
														return false;
													} )
										.FirstOrDefault();

			if( deleteTarget != null )
			{
				catHolder_.remove( deleteTarget );

				nothing_.SetActive( catHolder_.ElemNum == 0 );
				return true;
			}
			return false;
		}

		public string getOrderLabel( SortChunk.OrderBy order )
		{
			return sortList_.getOrderLabel( order );
		}

		/// <summary>
		/// Maps the page to a click mode. The strengthen page gives Normal in its Strengthen view
		/// and Remodel otherwise. Sale gives Losing and memoca gives Normal. Inheritance gives
		/// Normal when picking the base and Losing otherwise. With no page it warns and gives
		/// Normal.
		/// </summary>
		private Mode ViewMode
		{
			get
			{
				if( strengthenRemodelMain_ != null )
				{
					if( strengthenRemodelMain_.ViewMode == Laboratory.SubPages.StrengthenRemodel.Main.Mode.Strengthen )
					{
						return Mode.Normal;
					}
					else
					{
						return Mode.Remodel;
					}
				}
				else if( saleMain_ != null )
				{
					return Mode.Losing;
				}
				else if( memocaMain_ != null )
				{
					return Mode.Normal;
				}
				else if( inheritanceMain_ != null)
				{
					if( inheritanceMain_.GearSelectMode == Laboratory.SubPages.Inheritance.Main.SelectMode.Base )
					{
						return Mode.Normal;
					}
					else
					{
						return Mode.Losing;
					}
				}

				Diagnostics.Error.warn("おかしい");
				return Mode.Normal;
			}
		}
		
		/// <summary>
		/// Resets the filter of all four tabs of the current page and saves each one, not just the
		/// active tab's filter.
		/// </summary>
		public void resetFilterSetting()
		{
			var settings = getSortSettings();
			foreach( var i in settings )
			{
				i.filterSetting.resetSelection();
				i.save();
			}
		}

		/// <summary>
		/// Only the strengthen and memoca pages supply a last selection. sale and inheritance
		/// always give null.
		/// </summary>
		private Common.CatalogHolder.ElemInfo LastSelectedElemInfo
		{
			get
			{
				if( strengthenRemodelMain_ != null )
				{
					return strengthenRemodelMain_.LastSelectedElemInfo;
				}
				else if( saleMain_ != null )
				{
					return null;
				}
				else if( memocaMain_ != null)
				{
					return memocaMain_.LastSelectedElemInfo;
				}
				else if( inheritanceMain_ != null )
				{
					return null;
				}

				Diagnostics.Error.warn("あかん");
				return null;
			}
		}

		/// <summary>
		/// Only the sale page supplies its list of chosen items. Every other page gives null.
		/// </summary>
		private List<Common.CatalogHolder.ElemInfo> SelectedArmamentElemInfo
		{
			get
			{
				if( strengthenRemodelMain_ != null )
				{
					return null;
				}
				else if( saleMain_ != null )
				{
					return saleMain_.SelectedArmamentElemInfo;
				}
				else if( memocaMain_ != null )
				{
					return null;
				}
				else if( inheritanceMain_ != null )
				{
					return null;
				}

				Diagnostics.Error.warn("いかん");
				return null;
			}
		}

		protected override float FadeInLength 
		{
			get
			{
				return fadeLength;
			}
		}

		protected override float FadeOutLength
		{
			get 
			{  
				return fadeLength;
			}
		}

		protected override float FadeInTimeLength { get { return fadeTime; } }
		protected override float FadeOutTimeLength { get { return fadeTime; } }

		/// <summary>
		/// Keeps the base block update from running until setup has finished.
		/// </summary>
		protected override void Update()
		{
			if( isInitialized_ == false )
			{
				Diagnostics.Error.stop( string.Empty );
				return;
			}

			base.Update();
		}

		/// <summary>
		/// Cancels any running push before disposing sortList_, then drops the references to the
		/// page, callback and item arrays.
		/// </summary>
		void OnDestroy()
		{
			pushHolderHandle_?.Dispose();
			pushHolderHandle_ = null;

			if( sortList_ != null ) // ?.ではUnityEditorが怒られる
			{
				sortList_.Dispose();	
			}
			sortList_				= null;

			strengthenRemodelMain_	= null;
			saleMain_				= null;
			memocaMain_				= null;
			inheritanceMain_		= null;

			onSelect_				= null;

			lWep_	= null;
			sWep_	= null;
			aEqu_	= null;
			lEqu_	= null;
		}

		#region sort, filter
		/// <summary>
		/// Requires strengthenRemodelMain_, and catInfoSelFunc calls it only in that case. Recipes
		/// are worked out only in the Remodel view, using the id lists that setup kept.
		/// </summary>
		private void setRecipe( Laboratory.SubPages.StrengthenRemodel.ElemInfo info )
		{
			if( strengthenRemodelMain_.ViewMode == Laboratory.SubPages.StrengthenRemodel.Main.Mode.Remodel )
			{
				info.setHasRecipe( remodelSrcIds_, remodelDstIds_ );
			}
		}

		private void setFav( UserData.Arma src, Holder.ElemInfo elemInfo )
		{
			elemInfo.IsFav = src.IsFav;
		}

		/// <summary>
		/// Flags the element as equipped when any character in UserStatus holds it. Weapons are
		/// checked against the short and long slots, other items against the arm and leg slots. The
		/// flag is only ever set, never cleared.
		/// </summary>
		private void setEquip( UserData.Arma src, Holder.ElemInfo elemInfo )
		{
			if( src is UserData.Wep )
			{
				foreach( var currentSelect in UserStatus.Instance.characterList )
				{
					if( currentSelect.Value.WepShort.UniqueId == src.UniqueId ||
						currentSelect.Value.WepLong.UniqueId  == src.UniqueId)
					{
						elemInfo.IsEquipment = true;
					}
				}
			}
			else
			{
				foreach( var currentSelect in UserStatus.Instance.characterList )
				{
					if( currentSelect.Value.ArmEquip.UniqueId == src.UniqueId ||
						currentSelect.Value.LegEquip.UniqueId == src.UniqueId)
					{
						elemInfo.IsEquipment = true;
					}
				}
			}
		}

		/// <summary>
		/// Empties the holder and resets the scroll to 0, then pushes the elements that pass the
		/// filter. After a pushed element whose index is a positive multiple of 20 it waits one
		/// frame. For example, 50 elements pause after indexes 20 and 40, which spreads the work
		/// over three frames. A filtered-out element at such an index causes no pause, and
		/// cancellation is checked only after a pause.
		/// </summary>
		IEnumerator pushHolders( List<Holder.ElemInfo>	elements,
								 SortChunk.Setting		sortSetting,
								 FilterChunk.Setting		filterSetting,
								 CancellationToken		cancel )
		{
			catHolder_.removeAll();
			catHolder_.resetViewPos(0f);
			bool isHolderElemZero = true;
			for (int i = 0; i < elements.Count; ++i)
			{
				var info = elements[i];
				if (filterSetting != null && filterSetting.filterCore(info) == false)
				{
					continue;
				}

				// The list is already sorted, so no sort function is passed and each element is
				// added in the given order.
				catHolder_.push(info, sortSetting.currentIsAsc, null);

				// Hides the placeholder when the first element arrives, not at the end, so a long
				// push does not show "nothing" while it runs.
				if (isHolderElemZero == true)
				{
					nothing_.SetActive(false);
					isHolderElemZero = false;
				}

				if (0 < i && i % 20 == 0)
				{
					yield return null;
					if (cancel.IsCancellationRequested == true)
					{
						yield break;
					}
				}
			}

			// Reached only when the loop ends without being cancelled. If no element passed the
			// filter, the placeholder is shown.
			if (isHolderElemZero == true)
			{
				nothing_.SetActive(true);
			}
		}

		/// <summary>
		/// Builds the base element for src and wraps it in the active page's subclass. If src is
		/// the same object as the last selection's data, it is marked selected and returned early,
		/// so the later favourite, equipped and selected-list steps never run for it.
		/// </summary>
		private Holder.ElemInfo catInfoSelFunc( UserData.Arma src, Common.CatalogHolder.ElemInfo selInfo )
		{
			var elemInfo = new Holder.ElemInfo( src );

			if( selInfo != null )
			{
				if( selInfo.wepData == src || selInfo.equipData == src )
				{
					if( inheritanceMain_ != null ) //継承に関する処理
					{
						var info = new Laboratory.SubPages.Inheritance.ElemInfo( elemInfo );
						info.setSelect( Laboratory.SubPages.Inheritance.Main.SelectMode.Base );
						elemInfo = info;
					}
					else if( strengthenRemodelMain_ != null )  // リマスターに関する処理
					{
						// The strengthen wrapper gets both the page's own view mode and the
						// block's ViewMode. Recipe, favourite and equipped flags are filled in
						// here because the early return skips the general path below.
						var info = new Laboratory.SubPages.StrengthenRemodel.ElemInfo( elemInfo, strengthenRemodelMain_.ViewMode, ViewMode );
						info.isSelected = true;

						setRecipe( info );
						setFav( src, info );
						setEquip( src, info );

						elemInfo = info;
					}
					else if( memocaMain_ != null) // メモカに関する処理
					{
						var info = new Laboratory.SubPages.Memoca.ElemInfo( elemInfo );
						info.isSelected = true;
						elemInfo = info;
					}
					return elemInfo;
				}
			}

			// Favourite and equipped flags are needed only where the click handler can refuse an
			// item: Losing mode, or material picking on the inheritance page.
			if(	this.ViewMode == Mode.Losing ||
				( inheritanceMain_ != null && inheritanceMain_.GearSelectMode == Laboratory.SubPages.Inheritance.Main.SelectMode.Material )
			)
			{
				setFav( src, elemInfo );
				setEquip( src, elemInfo );
			}

			if( inheritanceMain_ != null)
			{
				var info = new Laboratory.SubPages.Inheritance.ElemInfo( elemInfo );
				// Collects the chosen materials and the base, if one is set, as snapshots. The
				// first snapshot that matches by category, id and UniId passes its select mode on
				// to the new element.
				var list  = inheritanceMain_.SelectedArmamentElemInfo.Select( (x) => new SelectedGear( x ) )
																	.ToList();

				if( inheritanceMain_.SelectedBaseElemInfo != null )
				{
					list.Add( new SelectedGear( inheritanceMain_.SelectedBaseElemInfo ) );
				}

				var sameInfo = list.Find( x => x.isEqual( info ) );

				if( sameInfo != null )
				{
					info.setSelect( sameInfo.selectMode );
				}
				
				// Clears the favourite and equipped flags on the chosen base itself, so the
				// Losing-mode click handler does not refuse it with a toast.
				if( inheritanceMain_.SelectedBaseElemInfo != null &&
					inheritanceMain_.SelectedBaseElemInfo.isEqual( info )
				)
				{
					info.IsFav        = false;
					info.IsEquipment  = false;
				}


				elemInfo = info;
			}
			else if( strengthenRemodelMain_ != null)
			{
				var info = new Laboratory.SubPages.StrengthenRemodel.ElemInfo( elemInfo, strengthenRemodelMain_.ViewMode, ViewMode );
				setRecipe( info );
				elemInfo = info;
			}
			else if( saleMain_ != null)
			{
				var info = new Laboratory.SubPages.Sale.ElemInfo( elemInfo );

				// An item counts as already chosen for sale when the page's list holds an entry
				// with the same CatId and the same weapon or equipment UniqueId.
				var sameInfo = SelectedArmamentElemInfo.Find( x =>
				{
					if ( x.wepData != null )
					{
						return x.CatId == info.CatId &&
								x.wepData.UniqueId == info.wepData?.UniqueId;
					}
					if ( x.equipData != null)
					{
						return x.CatId == info.CatId &&
								x.equipData.UniqueId == info.equipData?.UniqueId;
					}
					return false;
				});
				if( sameInfo != null )
				{
					info.isSelected = true;
				}

				setFav( src, info );
				setEquip( src, info );

				elemInfo = info;
			}
			else if( memocaMain_ != null )
			{
				var info = new Laboratory.SubPages.Memoca.ElemInfo( elemInfo );
				elemInfo = info;
			}
			return elemInfo;
		}

		/// <summary>
		/// この関数には武器、装備以外の要素は渡されない
		/// </summary>
		/// <param name="x"></param>
		/// <returns></returns>
		private bool filterRemodelFunc( Holder.ElemInfo x )
		{
			if( strengthenRemodelMain_ == null )
			{
				return true;
			}
				
			if( this.ViewMode == Mode.Normal  )
			{
				return true;
			}

			if( ViewMode == Mode.Remodel)
			{
				var info = (Laboratory.SubPages.StrengthenRemodel.ElemInfo)x;
				return info.HasRecipe ||
						info.HasRemodel;
			}
			else
			{
				Diagnostics.Error.warn("ここには来ないはずよね");
				return false;
			}
		}

		private bool filterInheritanceMaterialFunc( Holder.ElemInfo x )
		{
			return true;
		}

		/// <summary>
		/// Builds the SaveData for one save name from the filter and sort settings that sortList_
		/// creates for the given sort id.
		/// </summary>
		private SaveData createSortSaveData( string sortName, string sortId )
		{
			return new SaveData( sortName
								, sortList_.createFilterSetting( sortId )
								, sortList_.createSortSetting( sortId )
								);
		}

		/// <summary>
		/// Picks the save name and sort id by page, by view mode on the strengthen page only, and
		/// by current tab. An unknown tab or a missing page stops with an error and returns null.
		/// The pairs must stay the same as those in getSortSettings.
		/// </summary>
		private SaveData getSortSetting()
		{
			if( strengthenRemodelMain_ != null)
			{
				if( strengthenRemodelMain_.ViewMode == Laboratory.SubPages.StrengthenRemodel.Main.Mode.Strengthen)
				{
					if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.WeaponL)
					{
						return createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_LWEAPON, "SORT_LAB_STRENGTEHN_LWEAPON" );
					}
					else if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.WeaponS)
					{
						return createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_SWEAPON, "SORT_LAB_STRENGTEHN_SWEAPON" );
					}
					else if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.EquipA)
					{
						return createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_EQUIPA, "SORT_LAB_STRENGTEHN_EQUIPA" );
					}
					else if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.EquipL)
					{
						return createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_EQUIPL, "SORT_LAB_STRENGTEHN_EQUIPL" );
					}
					Diagnostics.Error.stop( "タブおかしい");
					return null;
				}
				else
				{
					if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.WeaponL)
					{
						return createSortSaveData(SORT_SAVE_LAB_REMODEL_LWEAPON, "SORT_LAB_REMODEL_LWEAPON");
					}
					else if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.WeaponS)
					{
						return createSortSaveData(SORT_SAVE_LAB_REMODEL_SWEAPON, "SORT_LAB_REMODEL_SWEAPON");
					}
					else if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.EquipA)
					{
						return createSortSaveData(SORT_SAVE_LAB_REMODEL_EQUIPA, "SORT_LAB_REMODEL_EQUIPA");
					}
					else if( strengthenRemodelMain_.CurTab == CatalogTableAccessor.Category.EquipL)
					{
						return createSortSaveData(SORT_SAVE_LAB_REMODEL_EQUIPL, "SORT_LAB_REMODEL_EQUIPL");
					}
					Diagnostics.Error.stop( "タブおかしい");
					return null;
				}
			}
			else if( inheritanceMain_ != null )
			{
				if( inheritanceMain_.CurTab == CatalogTableAccessor.Category.WeaponL)
				{
					return createSortSaveData( SORT_SAVE_LAB_INHERITANCE_LWEAPON, "SORT_LAB_INHERITANCE_LWEAPON" );
				}
				else if( inheritanceMain_.CurTab == CatalogTableAccessor.Category.WeaponS)
				{
					return createSortSaveData( SORT_SAVE_LAB_INHERITANCE_SWEAPON, "SORT_LAB_INHERITANCE_SWEAPON" );
				}
				else if( inheritanceMain_.CurTab == CatalogTableAccessor.Category.EquipA)
				{
					return createSortSaveData( SORT_SAVE_LAB_INHERITANCE_EQUIPA, "SORT_LAB_INHERITANCE_EQUIPA" );
				}
				else if( inheritanceMain_.CurTab == CatalogTableAccessor.Category.EquipL)
				{
					return createSortSaveData( SORT_SAVE_LAB_INHERITANCE_EQUIPL, "SORT_LAB_INHERITANCE_EQUIPL" );
				}
				Diagnostics.Error.stop( "タブおかしい");
				return null;
			}
			else if( saleMain_ != null)
			{
				if( saleMain_.CurTab == CatalogTableAccessor.Category.WeaponL )
				{
					return createSortSaveData( SORT_SAVE_LAB_SALE_LWEAPON,"SORT_LAB_SALE_LWEAPON" );
				}
				else if( saleMain_.CurTab == CatalogTableAccessor.Category.WeaponS)
				{
					return createSortSaveData( SORT_SAVE_LAB_SALE_SWEAPON, "SORT_LAB_SALE_SWEAPON" );
				}
				else if( saleMain_.CurTab == CatalogTableAccessor.Category.EquipA )
				{
					return createSortSaveData( SORT_SAVE_LAB_SALE_EQUIPA, "SORT_LAB_SALE_EQUIPA" );
				}
				else if( saleMain_.CurTab == CatalogTableAccessor.Category.EquipL )
				{
					return createSortSaveData( SORT_SAVE_LAB_SALE_EQUIPL, "SORT_LAB_SALE_EQUIPL" );
				}
				Diagnostics.Error.stop( "タブおかしい");
				return null;
			}
			else if( memocaMain_ != null )
			{
				if( memocaMain_.CurTab == CatalogTableAccessor.Category.WeaponL)
				{
					return createSortSaveData( SORT_SAVE_LAB_MEMOCA_LWEAPON, "SORT_LAB_MEMOCA_LWEAPON" );
				}
				else if( memocaMain_.CurTab == CatalogTableAccessor.Category.WeaponS)
				{
					return createSortSaveData( SORT_SAVE_LAB_MEMOCA_SWEAPON, "SORT_LAB_MEMOCA_SWEAPON" );
				}
				else if( memocaMain_.CurTab == CatalogTableAccessor.Category.EquipA)
				{
					return createSortSaveData( SORT_SAVE_LAB_MEMOCA_EQUIPA, "SORT_LAB_MEMOCA_EQUIPA" );
				}
				else if( memocaMain_.CurTab == CatalogTableAccessor.Category.EquipL)
				{
					return createSortSaveData( SORT_SAVE_LAB_MEMOCA_EQUIPL, "SORT_LAB_MEMOCA_EQUIPL" );
				}
				Diagnostics.Error.stop( "タブおかしい");
				return null;
			}

			Diagnostics.Error.stop( "どこから呼ばれてるのよ");
			return null;
		}

		/// <summary>
		/// Always returns four slots in tab order: WeaponL, WeaponS, EquipA, EquipL. On the
		/// strengthen page they follow the current view mode. With no page set, all four stay null.
		/// </summary>
		private SaveData[] getSortSettings()
		{
			var list = new SaveData[ 4 ];
			if( strengthenRemodelMain_ != null)
			{
				if( strengthenRemodelMain_.ViewMode == Laboratory.SubPages.StrengthenRemodel.Main.Mode.Strengthen)
				{
					list[ 0 ] = createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_LWEAPON, "SORT_LAB_STRENGTEHN_LWEAPON" );
					list[ 1 ] = createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_SWEAPON, "SORT_LAB_STRENGTEHN_SWEAPON" );
					list[ 2 ] = createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_EQUIPA, "SORT_LAB_STRENGTEHN_EQUIPA" );
					list[ 3 ] = createSortSaveData( SORT_SAVE_LAB_STRENGTHEN_EQUIPL, "SORT_LAB_STRENGTEHN_EQUIPL" );
				}
				else
				{
					list[ 0 ] = createSortSaveData(SORT_SAVE_LAB_REMODEL_LWEAPON, "SORT_LAB_REMODEL_LWEAPON");
					list[ 1 ] = createSortSaveData(SORT_SAVE_LAB_REMODEL_SWEAPON, "SORT_LAB_REMODEL_SWEAPON");
					list[ 2 ] = createSortSaveData(SORT_SAVE_LAB_REMODEL_EQUIPA, "SORT_LAB_REMODEL_EQUIPA");
					list[ 3 ] = createSortSaveData(SORT_SAVE_LAB_REMODEL_EQUIPL, "SORT_LAB_REMODEL_EQUIPL");
				}
			}
			else if( inheritanceMain_ != null )
			{
				list[ 0 ] = createSortSaveData(	SORT_SAVE_LAB_INHERITANCE_LWEAPON, "SORT_LAB_INHERITANCE_LWEAPON" );
				list[ 1 ] = createSortSaveData( SORT_SAVE_LAB_INHERITANCE_SWEAPON, "SORT_LAB_INHERITANCE_SWEAPON" );
				list[ 2 ] = createSortSaveData( SORT_SAVE_LAB_INHERITANCE_EQUIPA, "SORT_LAB_INHERITANCE_EQUIPA" );
				list[ 3 ] = createSortSaveData( SORT_SAVE_LAB_INHERITANCE_EQUIPL, "SORT_LAB_INHERITANCE_EQUIPL" );
			}
			else if( saleMain_ != null)
			{
				list[ 0 ] = createSortSaveData( SORT_SAVE_LAB_SALE_LWEAPON, "SORT_LAB_SALE_LWEAPON" );
				list[ 1 ] = createSortSaveData( SORT_SAVE_LAB_SALE_SWEAPON, "SORT_LAB_SALE_SWEAPON" );
				list[ 2 ] = createSortSaveData( SORT_SAVE_LAB_SALE_EQUIPA, "SORT_LAB_SALE_EQUIPA" );
				list[ 3 ] = createSortSaveData( SORT_SAVE_LAB_SALE_EQUIPL, "SORT_LAB_SALE_EQUIPL" );
			}
			else if( memocaMain_ != null)
			{
				list[ 0 ] = createSortSaveData( SORT_SAVE_LAB_MEMOCA_LWEAPON, "SORT_LAB_MEMOCA_LWEAPON" );
				list[ 1 ] = createSortSaveData( SORT_SAVE_LAB_MEMOCA_SWEAPON, "SORT_LAB_MEMOCA_SWEAPON" );
				list[ 2 ] = createSortSaveData( SORT_SAVE_LAB_MEMOCA_EQUIPA, "SORT_LAB_MEMOCA_EQUIPA" );
				list[ 3 ] = createSortSaveData( SORT_SAVE_LAB_MEMOCA_EQUIPL, "SORT_LAB_MEMOCA_EQUIPL" );
			}
			
			return list;
		}
		
		/// <summary>
		/// Public entry to the current tab's save data. refreshElem also uses it to insert in the
		/// saved order.
		/// </summary>
		public SaveData getActiveSortSaveData()
		{
			return getSortSetting();
		}
		#endregion

		/// <summary>
		/// Click behaviour chosen by ViewMode. Normal always forwards a selection. Remodel forwards
		/// it and warns when there is no recipe. Losing refuses favourite and equipped items.
		/// </summary>
		public enum Mode
		{
			Normal			= 0,
			Remodel			= 1,
			Losing			= 2,
		}

		/// <summary>
		/// Only replaces the cached arrays. The holder keeps showing the old elements until the
		/// next sort rebuilds them.
		/// </summary>
		public void updateGearCash( UserData.Wep[] lWep, UserData.Wep[] sWep, UserData.Equip[] aEqu, UserData.Equip[] lEqu )
		{
			lWep_	= lWep;
			sWep_	= sWep;
			aEqu_	= aEqu;
			lEqu_	= lEqu;
		}

		/// <summary>
		/// Counts the elements now in the holder, which can be fewer than the cached items while a
		/// push is still running.
		/// </summary>
		public int GetItemNum
		{
			get
			{
				return catHolder_.ElemNum;
			}
		}

		public float Scale
		{
			get
			{
				return catHolder_.Scale;
			}
		}
		public float ViewPos
		{
			get
			{
				return catHolder_.ViewPos;
			}
		}

		public void refreshParam()
		{
			catHolder_.refreshParam();
		}
	}
}
