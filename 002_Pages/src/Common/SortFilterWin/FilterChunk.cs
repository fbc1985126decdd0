/*
 * Filters catalog entries (characters, weapons, equipment and titles) with a panel of categories
 * whose buttons can be shown or hidden and switched on or off. A CategorySetting holds one
 * category's parameters, and a Setting groups several of them, round-trips them through MiniJSON,
 * and decides in filterCore whether an entry passes every category present. setup builds one
 * layout per CategorySetting, stacks them under areaCategoryRoot_ and sizes the chunk. Update
 * turns finger drags into button toggles, and getCurrentSetting writes the layouts' states back
 * into the Setting passed to setup. setup must therefore run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using MiniJSON;

namespace Common.SortFilterWin
{
	/// <summary>
	/// フィルターウィンドウ１W専用
	/// </summary>
	public sealed class FilterChunk : ChunkBase
	{
		/// <summary>
		/// The int values 0 to 3 are the keys of filterCore's result dictionary and the first
		/// element written by CategorySetting.serialize, so reordering them changes both filtering
		/// and saved data.
		/// </summary>
		public enum TypeCategory
		{
			Other = 0,
			Rarity,
			AttrType,
			Title,
		}

		/// <summary>
		/// Chosen in the CategorySetting constructor: AttrType uses Icon and every other known
		/// category uses Simple.
		/// </summary>
		public enum TypeLayout
		{
			Simple = 0,
			Icon,
		}

		/// <summary>
		/// serialize stores these as ints, so saved JSON depends on this order. For example, Rare1
		/// is written as 4 and AtrTheory as 15.
		/// </summary>
		public enum CategoryParam
		{
			Fav = 0,
			Evol,
			AliceGear,
			OtherGear,
			Rare1,
			Rare2,
			Rare3,
			Rare4,
			AtrNothing,
			AtrThunder,
			AtrGravity,
			AtrFire,
			AtrIce,
			AtrLight,
			AtrCollapse,
			AtrTheory,
			Quest,
			Event,
			Trust,
			Fan,
			Mission,
		}
		//CatalogTableAccessor.TitleMeansとちょっと違う
		enum TitleMean
		{
			/// <summary>
			/// filterCore compares these as sbyte with Title_BaseTableAccessor.getMeans, and the
			/// numbering starts at 1.
			/// </summary>
			Quest = 1,
			Event = 2,
			Trust = 3,
			Fan = 4,
			Mission = 5,
		}
		/// <summary>
		/// One filter category: its kind, its layout choice and a tuple per parameter. Instances
		/// are shared by Setting, by the layouts built in setup, and by the results returned from
		/// getCurrentSetting.
		/// </summary>
		public sealed class CategorySetting
		{
			/// <summary>
			/// The two lists are paired by index, and the state list must be at least as long as
			/// the parameter list. A null state yields item2 false and item3 false (hidden); a
			/// non-null state yields item3 true and item2 equal to the value. For example, states
			/// [true, null, false] give (true, true), (false, false), (false, true).
			/// </summary>
			public CategorySetting(TypeCategory category, List<CategoryParam> typeCategoryParam, List<bool?> stateCategoryParam)
			{
				this.Category = category;
				this.categoryParams = new Container.Tuple<CategoryParam, bool, bool>[typeCategoryParam.Count];
				for (int i = 0;i < this.categoryParams.Length; i++)
				{
					this.categoryParams[i] = new Container.Tuple<CategoryParam, bool, bool>
					(
						typeCategoryParam[i],
						stateCategoryParam[i].HasValue && stateCategoryParam[i].Value,
						stateCategoryParam[i].HasValue
					);
				}

				// All four known categories get width 160. A value outside them keeps the default
				// Simple layout and a width of 0.
				switch (this.Category)
				{
					case TypeCategory.Other:
						this.LayoutType = TypeLayout.Simple;
						this.SimpleBtnWidth = 160f;
						break;
					case TypeCategory.Rarity:
						this.LayoutType = TypeLayout.Simple;
						this.SimpleBtnWidth = 160f;
						break;
					case TypeCategory.AttrType:
						this.LayoutType = TypeLayout.Icon;
						this.SimpleBtnWidth = 160f;
						break;
						case TypeCategory.Title:
						this.LayoutType = TypeLayout.Simple;
						this.SimpleBtnWidth = 160f;
						break;
						
				}
			}
			public TypeCategory Category
			{
				get;
				private set;
			}
			public TypeLayout LayoutType
			{
				get;
				private set;
			}
			/// <summary>
			/// The private setter is never called in this class, so the value stays false and setup
			/// stacks every category below the previous one.
			/// </summary>
			public bool IsSidePut
			{
				get;
				private set;
			}

			/// <summary>
			/// item1 is the parameter, item2 is its on/off state and item3 says whether it is
			/// present. setAllView assigns item2 through a foreach variable, which compiles only if
			/// Container.Tuple is a reference type, so the change is made in place in this array.
			/// </summary>
			public Container.Tuple<CategoryParam, bool, bool>[] categoryParams;

			public float SimpleBtnWidth
			{
				get;
				private set;
			}
			public string SubCategoryPrefabName
			{
				get;
				private set;
			}
			/// <summary>
			/// 全てのボタンだったらtrue
			/// </summary>
			public bool isTurnedOffAll()
			{
				// Returns false at the first present parameter whose item2 is true. It returns
				// true for an empty array and when every parameter is hidden or off.
				foreach (var catParam in categoryParams)
				{
					if (catParam.item2 && catParam.item3 == true)
					{
						return false;
					}
				}
				return true;
			}
			/// <summary>
			/// その他(cat:0)とレアリティ(cat:1)の２つが指定の時は絶対に 表示しない ので注意
			/// </summary>
			public static CategorySetting createOther(bool?[] fav)
			{
				// fav needs at least four entries, in the order Fav, Evol, AliceGear, OtherGear.
				// filterCore relies on this order because its AliceGear and OtherGear checks read
				// flags set by the Fav and Evol parameters before them.
				List<CategoryParam> typeParam = new List<CategoryParam>();
				List<bool?> stateParam = new List<bool?>();

				typeParam.Add(CategoryParam.Fav);
				stateParam.Add(fav[0]);
				
				typeParam.Add(CategoryParam.Evol);
				stateParam.Add(fav[1]);
				
				typeParam.Add(CategoryParam.AliceGear);
				stateParam.Add(fav[2]);
				
				typeParam.Add(CategoryParam.OtherGear);
				stateParam.Add(fav[3]);

				return new CategorySetting(TypeCategory.Other, typeParam, stateParam);
			}
			/// <summary>
			/// その他(cat:0)とレアリティ(cat:1)の２つが指定の時は絶対に 表示しない ので注意
			/// </summary>
			public static CategorySetting createRarity(bool?[] r)
			{
				// r[0] to r[3] become Rare1 to Rare4. filterCore matches these against catalog
				// rarity values 1 to 4.
				List<CategoryParam> typeParam = new List<CategoryParam>();
				List<bool?> stateParam = new List<bool?>();

				typeParam.Add(CategoryParam.Rare1);
				stateParam.Add(r[0]);
				
				typeParam.Add(CategoryParam.Rare2);
				stateParam.Add(r[1]);
				
				typeParam.Add(CategoryParam.Rare3);
				stateParam.Add(r[2]);
				
				typeParam.Add(CategoryParam.Rare4);
				stateParam.Add(r[3]);

				return new CategorySetting(TypeCategory.Rarity, typeParam, stateParam);
			}
			/// <summary>
			/// 属性フィルター
			/// </summary>
			public static CategorySetting createAttrType(bool?[] attr)
			{
				// attr needs at least eight entries, in the enum order from AtrNothing to
				// AtrTheory. A shorter array throws an index exception.
				List<CategoryParam> typeParam = new List<CategoryParam>();
				List<bool?> stateParam = new List<bool?>();

				typeParam.Add(CategoryParam.AtrNothing);
				stateParam.Add(attr[0]);
				
				typeParam.Add(CategoryParam.AtrThunder);
				stateParam.Add(attr[1]);
				
				typeParam.Add(CategoryParam.AtrGravity);
				stateParam.Add(attr[2]);
				
				typeParam.Add(CategoryParam.AtrFire);
				stateParam.Add(attr[3]);
				
				typeParam.Add(CategoryParam.AtrIce);
				stateParam.Add(attr[4]);
				
				typeParam.Add(CategoryParam.AtrLight);
				stateParam.Add(attr[5]);
				
				typeParam.Add(CategoryParam.AtrCollapse);
				stateParam.Add(attr[6]);
				
				typeParam.Add(CategoryParam.AtrTheory);
				stateParam.Add(attr[7]);

				return new CategorySetting(TypeCategory.AttrType, typeParam, stateParam);
			}
			
			/// <summary>
			/// 称号フィルター
			/// </summary>
			public static CategorySetting createTtlType(bool?[] ttl)
			{
				// ttl needs at least five entries, which map in order to the TitleMean values 1 to
				// 5.
				List<CategoryParam> typeParam = new List<CategoryParam>();
				List<bool?> stateParam = new List<bool?>();

				typeParam.Add(CategoryParam.Quest);
				stateParam.Add(ttl[0]);
				
				typeParam.Add(CategoryParam.Event);
				stateParam.Add(ttl[1]);
				
				typeParam.Add(CategoryParam.Trust);
				stateParam.Add(ttl[2]);
				
				typeParam.Add(CategoryParam.Fan);
				stateParam.Add(ttl[3]);

				typeParam.Add(CategoryParam.Mission);
				stateParam.Add(ttl[4]);

				return new CategorySetting(TypeCategory.Title, typeParam, stateParam);
			}

			public FilterCategoryBase createLayout()
			{
				// Simple layouts lay out present parameters four per row. The row count is a
				// ceiling division, so 5 present parameters give (5+3)/4 = 2 rows, 4 give 1 row
				// and 0 give 0 rows.
				switch (this.LayoutType)
				{
					case TypeLayout.Simple:
						return FilterSimpleCategory.createLayout(this.SimpleBtnWidth, ( ( this.categoryParams.Where(x=>x.item3==true).Count() ) + 3 ) / 4);
					case TypeLayout.Icon:
						return FilterIconCategory.createLayout();
				}
				// Reached only when LayoutType is neither Simple nor Icon, and null is returned
				// after the stop call.
				Diagnostics.Error.stop(string.Empty);
				return null;
			}
			/// <summary>
			/// Writes [category, parameter ints, item2 values]. item3 is not written, so hidden
			/// parameters are saved only as off.
			/// </summary>
			public object serialize()
			{
				object[] ret = new object[]
				{
					(int)this.Category,
					this.categoryParams.Select(i=>(int)i.item1).ToArray(),
					this.categoryParams.Select(i=>i.item2).ToArray(),
				};
				return ret;
			}

			/// <summary>
			/// MiniJSON returns arrays as List&lt;object&gt; and integers as long, so each number
			/// is unboxed to long before narrowing to int. Unboxing straight to int would throw.
			/// Each bool is wrapped as a non-null bool?, so after a round trip every parameter has
			/// item3 true.
			/// </summary>
			public static CategorySetting deserialize(object jsonObj)
			{
				List<object> tmpList = (List<object>)jsonObj;
				TypeCategory a = (TypeCategory)(int)(long)tmpList[0];
				List<CategoryParam> b = ((List<object>)tmpList[1]).Select(i => (CategoryParam)(int)(long)i).ToList();
				List<bool?> c = ((List<object>)tmpList[2]).Select(i => (bool?)(bool)i).ToList();
				return new CategorySetting(a, b, c);
			}

			/// <summary>
			/// Sets item2 to false on every parameter and keeps item3, so after a reset each
			/// present parameter takes the off branch in filterCore.
			/// </summary>
			public void setAllView()
			{
				foreach (var catParam in categoryParams)
				{
					catParam.item2 = false;
				}
			}
		}
		/// <summary>
		/// An ordered list of category settings. The order here is the order of the layouts built
		/// in setup, and getCurrentSetting relies on the indexes matching.
		/// </summary>
		public sealed class Setting
		{
			public FilterChunk.CategorySetting[] categorySetting;
			public Setting(FilterChunk.CategorySetting[] categorySetting)
			{
				this.categorySetting = categorySetting;
			}

			/// <summary>
			/// Produces a JSON array of per-category arrays. For example, one rarity category with
			/// only Rare2 on serializes as [[1,[4,5,6,7],[false,true,false,false]]].
			/// </summary>
			public string serialize()
			{
				object[] ret = this.categorySetting.Select(i => i.serialize()).ToArray();
				return Json.Serialize(ret);
			}
			/// <summary>
			/// Expects the exact shape written by serialize. Any other top-level or element shape
			/// fails with a cast exception.
			/// </summary>
			public static Setting deserialize(string json)
			{
				object tmp = Json.Deserialize(json);
				List<object> tmpList = (List<object>)tmp;
				FilterChunk.CategorySetting[] layoutSetting = tmpList.Select(i => FilterChunk.CategorySetting.deserialize(i)).ToArray();
				return new Setting(layoutSetting);
			}

			/// <summary>
			/// Converted once, when the type is initialised, from the series key string. Comparing
			/// getArmaSeriesId with it splits weapons and equipment into the AliceGear and
			/// OtherGear groups.
			/// </summary>
			private static readonly uint aliceGear_g = StrId.cnv( "arma_series_000" );
			/// <summary>
			/// キャラ・武器・防具の絞り込み用
			/// </summary>
			public bool filterCore(CatalogHolder.ElemInfo info)
			{
				// Each category present starts at false and is then built up per present
				// parameter. Off parameters OR in a match, and on parameters of the Other category
				// adjust the result with OR or AND. Categories absent from the setting stay true,
				// and the entry passes only if all four results end true.
				CatalogTableAccessor.Category srcCategory = Singleton<CatalogTableAccessor>.InstanceOrNull.get( info.id ).category;
				//レアリティ
				System.Byte rarity = Singleton<CatalogTableAccessor>.InstanceOrNull.get( info.id ).rarity;

				// Evaluated only for the Evol parameter when it is on. For a weapon or piece of
				// equipment, it scans every recipe key for one whose catalog id equals info.id and
				// returns true when that recipe has a non-empty id. Any other catalog category
				// returns false.
				System.Func<bool> fx_isEvHaveEquip
					= ()
					=> {
						string haveId = string.Empty;

						if ( srcCategory == CatalogTableAccessor.Category.WeaponS
							|| srcCategory == CatalogTableAccessor.Category.WeaponL
						) {
							foreach ( var key in Singleton<Weapon_RecipeTableAccessor>.Instance.HashKeys )
							{
								if ( info.id == Singleton<Weapon_RecipeTableAccessor>.Instance.getCatalogId( key ) ) {
									haveId = Singleton<Weapon_RecipeTableAccessor>.Instance.getId( key );
									break;
								}
							}
						} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
							|| srcCategory == CatalogTableAccessor.Category.EquipL
						) {
							foreach ( var key in Singleton<Equipment_RecipeTableAccessor>.Instance.HashKeys )
							{
								if ( info.id == Singleton<Equipment_RecipeTableAccessor>.Instance.getCatalogId( key ) ) {
									haveId = Singleton<Equipment_RecipeTableAccessor>.Instance.getId( key );
									break;
								}
							}
						} else {
							return false;
						}

						if ( string.IsNullOrEmpty( haveId ) ) {
							return false;
						} else {
							return true;
						}
					};

				// The keys match the TypeCategory ints, and the comment lists them in order:
				// Other, Rarity, AttrType, Title.
				var result = new Dictionary<int, bool>() { { 0, true }, { 1, true }, { 2, true }, { 3, true } };//その他、レア、属性、称号
				foreach (var layoutSettingPerCategory in this.categorySetting)
				{
					// If two settings share a category, the later one resets this entry and
					// overwrites the earlier result.
					result[(int)layoutSettingPerCategory.Category] = false;
					bool isFav = false;
					bool isEvolved = false;
					foreach (var catParam in layoutSettingPerCategory.categoryParams)
					{
						// Hidden parameters are skipped. A category whose parameters are all
						// hidden therefore stays false, and every entry is rejected.
						if (catParam.item3 == false)
						{
							continue;
						}
						CategoryParam cat = catParam.item1;
						if (catParam.item2 == false)
						{//off設定
							if (layoutSettingPerCategory.Category == TypeCategory.Other)
							{
								switch (cat)
								{
									// An off Fav makes the Other category pass outright. Later
									// parameters in this category can only narrow that result when
									// they are on.
									case CategoryParam.Fav:
										result[(int)layoutSettingPerCategory.Category] = true;
										isFav = true;
										break;
									case CategoryParam.Evol:
										isEvolved = true;
										break;
									// This check adds a match only when Fav and Evol have already
									// set isFav and isEvolved earlier in this category. isEvolved
									// can also come from the on branch at the Evol case.
									case CategoryParam.AliceGear:
										if (srcCategory == CatalogTableAccessor.Category.WeaponL
											|| srcCategory == CatalogTableAccessor.Category.WeaponS
										) {
											result[(int)layoutSettingPerCategory.Category] |= isFav && isEvolved && Singleton<Weapon_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) == aliceGear_g;
										} else if (srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= isFav && isEvolved && Singleton<Equipment_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) == aliceGear_g;
										}
										break;
									case CategoryParam.OtherGear:
										if (srcCategory == CatalogTableAccessor.Category.WeaponL
											|| srcCategory == CatalogTableAccessor.Category.WeaponS
										) {
											result[(int)layoutSettingPerCategory.Category] |= isFav && isEvolved && Singleton<Weapon_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) != aliceGear_g;
										} else if (srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= isFav && isEvolved && Singleton<Equipment_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) != aliceGear_g;
										}
										break;
									default:
										Diagnostics.Error.warn("otherフィルター種類おかしい");
										break;
								}
							}
							else if (layoutSettingPerCategory.Category == TypeCategory.Rarity)
							{
								// The Rarity category has no on branch, so it passes only when the
								// entry's rarity equals an off parameter. For example, with Rare1
								// and Rare3 off, rarity 3 passes and rarity 2 fails.
								switch (cat)
								{
									case CategoryParam.Rare1:
										result[(int)layoutSettingPerCategory.Category] |= rarity == 1;
										break;
										case CategoryParam.Rare2:
										result[(int)layoutSettingPerCategory.Category] |= rarity == 2;
										break;
										case CategoryParam.Rare3:
										result[(int)layoutSettingPerCategory.Category] |= rarity == 3;
										break;
										case CategoryParam.Rare4:
										result[(int)layoutSettingPerCategory.Category] |= rarity == 4;
										break;
									default:
										Diagnostics.Error.warn("レアフィルター種類おかしい");
										break;
								}
							}
							else if (layoutSettingPerCategory.Category == TypeCategory.AttrType)
							{
								// A parameter object is built for each attribute parameter, with
								// the entry's data placed in the slot for its catalog category.
								Common.Helper.CalcCharacterParameter cp = null;

								if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
									cp = new Common.Helper.CalcCharacterParameter(
										chara	: null,
										equA	: null,
										equL	: null,
										wepS	: null,
										wepL	: info.wepData
									);
								} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
									cp = new Common.Helper.CalcCharacterParameter(
										chara	: null,
										equA	: null,
										equL	: null,
										wepS	: info.wepData,
										wepL	: null
									);
								} else if ( srcCategory == CatalogTableAccessor.Category.EquipA ) {
									cp = new Common.Helper.CalcCharacterParameter(
										chara	: null,
										equA	: info.equipData,
										equL	: null,
										wepS	: null,
										wepL	: null
									);
								} else if ( srcCategory == CatalogTableAccessor.Category.EquipL ) {
									cp = new Common.Helper.CalcCharacterParameter(
										chara	: null,
										equA	: null,
										equL	: info.equipData,
										wepS	: null,
										wepL	: null
									);
								} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
									cp = new Common.Helper.CalcCharacterParameter( info.charaData );
								} else {
									// For any other catalog category, this parameter is skipped.
									// If all parameters are skipped, the attribute result stays
									// false and the entry is rejected.
									continue;
								}

								System.Func<Common.Helper.CalcCharacterParameter.AttrParam.Info, Attribute.Second, bool>
									cmpWepAttr
										= ( wepInfo, atkAttr ) =>
											{
												// The weapon's index is cast to byte and offset by 4
												// before it is compared with the Attribute.Second
												// value, and the value must be positive. An index of
												// byte.MaxValue gives 259, so such weapons never
												// match here.
												return (byte)wepInfo.index + 4 == (byte)atkAttr && 0 < wepInfo.value;
											};

								System.Func<UserData.Equip, Attribute.Second, bool>
									cmpEquAttr
										= ( equ, atkAttr ) =>
											{
												// Equipment is matched by the second attribute
												// stored for its id in the equipment table.
												return Singleton<Equipment_BaseTableAccessor>.InstanceOrNull.getAttribute2nd( equ.Id ) == (byte)atkAttr;
											};
								//項目ごとで判定していく);

								switch (cat)
								{
									case CategoryParam.AtrNothing:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											// For weapons, "no attribute" means an index of
											// byte.MaxValue together with a positive value.
											result[(int)layoutSettingPerCategory.Category] |=
												cp.Attr.infoL.index == byte.MaxValue
												&& 0 < cp.Attr.infoL.value;
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |=
												cp.Attr.infoS.index == byte.MaxValue
												&& 0 < cp.Attr.infoS.value;
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Normal );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											// Characters are matched by getGoodAttr for the
											// character's id, not by the computed attribute info.
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Normal;
										}
										break;
									case CategoryParam.AtrGravity:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoL, Attribute.Second.Gravity );
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoS, Attribute.Second.Gravity );
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Gravity );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Gravity;
										}
										break;
									case CategoryParam.AtrThunder:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoL, Attribute.Second.Thunder );
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoS, Attribute.Second.Thunder );
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Thunder );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Thunder;
										}
										break;
									case CategoryParam.AtrFire:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoL, Attribute.Second.Fire );
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoS, Attribute.Second.Fire );
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Fire );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Fire;
										}
										break;
									case CategoryParam.AtrIce:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoL, Attribute.Second.Ice );
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoS, Attribute.Second.Ice );
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Ice );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Ice;
										}
										break;
									case CategoryParam.AtrLight:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoL, Attribute.Second.Light );
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoS, Attribute.Second.Light );
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Light );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Light;
										}
										break;
									case CategoryParam.AtrCollapse:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoL, Attribute.Second.Collapse );
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoS, Attribute.Second.Collapse );
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Collapse );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Collapse;
										}
										break;
									case CategoryParam.AtrTheory:
										if ( srcCategory == CatalogTableAccessor.Category.WeaponL ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoL, Attribute.Second.Theory );
										} else if ( srcCategory == CatalogTableAccessor.Category.WeaponS ) {
											result[(int)layoutSettingPerCategory.Category] |= cmpWepAttr( cp.Attr.infoS, Attribute.Second.Theory );
										} else if ( srcCategory == CatalogTableAccessor.Category.EquipA
											|| srcCategory == CatalogTableAccessor.Category.EquipL
										) {
											result[(int)layoutSettingPerCategory.Category] |= cmpEquAttr( info.equipData, Attribute.Second.Theory );
										} else if ( srcCategory == CatalogTableAccessor.Category.Character ) {
											result[(int)layoutSettingPerCategory.Category] |= Singleton<Chara_BaseTableAccessor>.InstanceOrNull.getGoodAttr( cp.setting.chara.Id ) == (byte)Attribute.Second.Theory;
										}
										break;
									default:
										Diagnostics.Error.warn("属性フィルター種類おかしい");
										break;
								}
							} else if (layoutSettingPerCategory.Category == TypeCategory.Title)
							{
								var tma = Singleton<Title_BaseTableAccessor>.Instance;
								// The title's means value comes from the title table by catalog
								// id. It is compared with TitleMean, whose values differ from the
								// catalog's own list.
								var myMeans = tma.getMeans( info.id );

								switch (cat)
								{
									case CategoryParam.Quest:
										result[(int)layoutSettingPerCategory.Category] |= myMeans == (sbyte)TitleMean.Quest;
										break;
									case CategoryParam.Event:
										result[(int)layoutSettingPerCategory.Category] |= myMeans == (sbyte)TitleMean.Event;
										break;
									case CategoryParam.Trust:
										result[(int)layoutSettingPerCategory.Category] |= myMeans == (sbyte)TitleMean.Trust;
										break;
									case CategoryParam.Fan:
										result[(int)layoutSettingPerCategory.Category] |= myMeans == (sbyte)TitleMean.Fan;
										break;
									case CategoryParam.Mission:
										result[(int)layoutSettingPerCategory.Category] |= myMeans == (sbyte)TitleMean.Mission;
										break;

									default:
										Diagnostics.Error.warn("称号フィルター種類おかしい");
										break;
								}
							}
						}
						else if (layoutSettingPerCategory.Category == TypeCategory.Other)
						{
							// On parameters are acted on only in the Other category. Parameters
							// that are on in the Rarity, AttrType or Title categories do not
							// change the result.
							switch (cat)
							{
								case CategoryParam.Fav:
									// An on Fav lets only non-favourite weapons and equipment
									// through. For characters and titles it changes nothing, so
									// the category stays false unless a later case sets it.
									if (srcCategory == CatalogTableAccessor.Category.WeaponL
										|| srcCategory == CatalogTableAccessor.Category.WeaponS
									) {
										result[(int)layoutSettingPerCategory.Category] |= ! info.wepData.IsFav;
									} else if (srcCategory == CatalogTableAccessor.Category.EquipA
										|| srcCategory == CatalogTableAccessor.Category.EquipL
									) {
										result[(int)layoutSettingPerCategory.Category] |= ! info.equipData.IsFav;
									}
									break;
								case CategoryParam.Evol:
									// isEvolved is stored as well as ANDed in, so an AliceGear or
									// OtherGear parameter that is off later in this category can
									// see it.
									isEvolved = fx_isEvHaveEquip();
									result[(int)layoutSettingPerCategory.Category] &= isEvolved;
									break;
								case CategoryParam.AliceGear:
									if (srcCategory == CatalogTableAccessor.Category.WeaponL
										|| srcCategory == CatalogTableAccessor.Category.WeaponS
									) {
										// An on AliceGear removes entries of the aliceGear_g
										// series, and an on OtherGear removes all other series.
										// With both on, weapons and equipment always fail this
										// category.
										result[(int)layoutSettingPerCategory.Category] &= Singleton<Weapon_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) != aliceGear_g;
									} else if (srcCategory == CatalogTableAccessor.Category.EquipA
										|| srcCategory == CatalogTableAccessor.Category.EquipL
									) {
										result[(int)layoutSettingPerCategory.Category] &= Singleton<Equipment_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) != aliceGear_g;
									}
									break;
								case CategoryParam.OtherGear:
									if (srcCategory == CatalogTableAccessor.Category.WeaponL
										|| srcCategory == CatalogTableAccessor.Category.WeaponS
									) {
										result[(int)layoutSettingPerCategory.Category] &= Singleton<Weapon_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) == aliceGear_g;
									} else if (srcCategory == CatalogTableAccessor.Category.EquipA
										|| srcCategory == CatalogTableAccessor.Category.EquipL
									) {
										result[(int)layoutSettingPerCategory.Category] &= Singleton<Equipment_BaseTableAccessor>.InstanceOrNull.getArmaSeriesId(info.id) == aliceGear_g;
									}
									break;
								default:
									Diagnostics.Error.warn("otherフィルター種類おかしい");
									break;
							}
						}
					}
				}//categoryforeach
				// An entry passes only if every one of the four category results is true.
				bool r = result.All(x => x.Value == true);
				result.Clear();
				result = null;
				return r;
			}
			public void resetSelection()
			{
				// Clears item2 in every category through setAllView. The layouts built in setup
				// share these same CategorySetting objects.
				foreach (var layoutSetting in this.categorySetting)
				{
					layoutSetting.setAllView();
				}
			}
		}

		/// <summary>
		/// The parent of every category layout. setup resizes its height to the sum of the layout
		/// heights.
		/// </summary>
		[SerializeField]
		private RectTransform areaCategoryRoot_;

		/// <summary>
		/// Added to the category area height in setup to give the chunk's own height.
		/// </summary>
		private const int TITLE_HEIGHT = 40;
		private const int UNDER_BLANK = 26;

		private FilterChunk.Setting setting_;

		private FilterCategoryBase[] categories_;
		/// <summary>
		/// Set by the first frame of a drag. It stays false when that frame hits no button, and
		/// then the rest of the drag is ignored.
		/// </summary>
		private bool isDragging_ = false;
		/// <summary>
		/// The selection state that every button touched during the current drag is moved to. It is
		/// the opposite of the first button's state.
		/// </summary>
		private bool selectionChangingType_ = false;

		private InputSystem.FingerInput fingerInput_ = new InputSystem.FingerInput( false );
		private TexClusterForImage.ManagerRoot texClusterManager_ = null;

		#region ライフサイクル

		public FilterChunk()
		{
		}
		/// <summary>
		/// Must be called before Update handles a drag and before getCurrentSetting, since both
		/// read categories_.
		/// </summary>
		public void setup( FilterChunk.Setting setting, Body parent, TexClusterForImage.ManagerRoot texClusterManager, bool isAllLayout = true )
		{
			// A null setting is rejected before any state is stored.
			if ( setting==null ) {
				throw new System.SystemException();
			}
			setting_ = setting;

			this.texClusterManager_ = texClusterManager;

			this.setup( parent );

			//レイアウトを作る
			//大枠サイズ
			//左端右端にブランクを設置
			//下からレイアウトは作る
			var catSetting = setting.categorySetting;
			this.categories_ = new FilterCategoryBase[catSetting.Length];

			float catTotalHeightLocal = 0;
			float calcHeight = 0;

			for ( int i=0 ; i < catSetting.Length ; ++i ) {
				//プレハブ参照
				var it = catSetting[i];
				// Each layout is created from its setting and set up with the same CategorySetting
				// instance, so changes made through the layout reach setting_.
				var filterBase = it.createLayout();
				filterBase.setup( this, it, texClusterManager_ );
				categories_[i] = filterBase;

				// Passing false keeps local coordinates, so the anchored position set next is
				// relative to areaCategoryRoot_.
				filterBase.transform.SetParent( areaCategoryRoot_, false );
				filterBase.rectTransform.anchoredPosition = Vector2.down * calcHeight;
				filterBase.gameObject.name = it.Category.ToString();

				//次の要素が横設置ならブランクをいれない
				if ( ( i+1 < catSetting.Length ) && catSetting[i+1].IsSidePut == false ) {
					// The offset grows only when a next layout exists and is not side-put. With
					// heights 100, 80 and 60, the layouts sit at y 0, -100 and -180.
					calcHeight += filterBase.rectTransform.sizeDelta.y;
				}
				// The total includes every layout, so the example above gives a height of 240.
				catTotalHeightLocal += filterBase.rectTransform.sizeDelta.y;
			}
			areaCategoryRoot_.sizeDelta = new Vector2( areaCategoryRoot_.sizeDelta.x, catTotalHeightLocal );

			// The chunk height is the category area plus TITLE_HEIGHT and UNDER_BLANK. For
			// example, 240 + 40 + 26 = 306.
			this.rectTransform.sizeDelta = new Vector2( rectTransform.sizeDelta.x, areaCategoryRoot_.sizeDelta.y+FilterChunk.TITLE_HEIGHT+UNDER_BLANK );
		}
		#endregion ライフサイクル
		#region 実装

		public FilterChunk.Setting getCurrentSetting()
		{
			// Overwrites each entry of the Setting passed to setup with the matching layout's
			// current setting, using the same index. The caller's Setting object is changed in
			// place and returned.
			for(int i = 0; i < setting_.categorySetting.Length; i++)
			{
				setting_.categorySetting[i] = this.categories_[i].getCurrentSetting();
			}
			return setting_;
		}

		private void Update()
		{
			// Polls finger input every frame, and only a drag is acted on.
			fingerInput_.update( true );
			InputSystem.FingerInput.DraggedParam fingerParam = fingerInput_.LastDraggedParam;
			if ( fingerInput_.IsLastDragged ) {
				FilterButton btn = null;
				int cat = 0;
				bool isAllBtn = false;
				// On the first frame of a drag, categories are searched in order. Within each
				// category, the "all" button is tested before the normal buttons, and the drag's
				// target state is fixed from the first button hit.
				if ( fingerParam.isFirst ) {
					for ( int i=0 ; i < this.categories_.Length ; ++i ) {
						var c = this.categories_[i];

						btn = c.getAllBtnByScreenPos( fingerParam.srcPos );
						if ( btn != null ) {
							isDragging_ = true;
							isAllBtn = true;
							selectionChangingType_ = ! btn.IsSelected;
							cat = i;
							break;
						}

						btn = c.getBtnByScreenPos( fingerParam.srcPos );
						// A miss in one category moves the search to the next. A miss in the last
						// category ends the frame with isDragging_ false.
						if ( btn == null ) {
							isDragging_ = false;
							if ( ( i+1 ) == this.categories_.Length ) {
								return;//ボタンが見つかんなかったので帰る
							}
						} else {
							isDragging_ = true;
							selectionChangingType_ = ! btn.IsSelected;
							cat = i;
							break;
						}
					}
				} else {
					// Later frames search the same way, but they keep selectionChangingType_, so
					// every button touched moves to one state. For example, a drag that starts on
					// an unselected button selects each unselected button it crosses and leaves
					// selected ones alone.
					if ( ! isDragging_ ) {
						return;//ふつーにUXで必要d
					}
					for ( int i=0 ; i < this.categories_.Length ; ++i ) {
						var c = this.categories_[i];

						btn = c.getAllBtnByScreenPos( fingerParam.srcPos );
						if ( btn != null ) {
							isAllBtn = true;
							cat = i;
							break;
						}

						btn = c.getBtnByScreenPos( fingerParam.srcPos );
						if ( btn == null ) {
							if ( ( i+1 ) == this.categories_.Length ) {
								return;//ボタンが見つかんなかったので帰る
							}
						} else {
							cat = i;
							break;
						}
					}
				}
				if ( btn != null ) {
					bool playSnd = false;
					var currentCategory = this.categories_[cat];

					// Only a button not yet in the target state is changed, so passing over it
					// again in the same drag does nothing.
					if ( btn.IsSelected != selectionChangingType_ ) {
						if ( isAllBtn ) {
							//"すべて"ボタンを触った
							currentCategory.setAllBtnSelectionState( selectionChangingType_ );
							// Turning the "all" button on sets every normal button off, and
							// turning it off sets them all on.
							currentCategory.setSelectionState( ! selectionChangingType_ );//すべてボタンと通常ボタンの状態を逆にしとく
						} else {
							//普通のボタンを触った
							btn.setSetectionState( selectionChangingType_, false );
							// Selecting a normal button clears the "all" button. Deselecting one
							// turns the "all" button on only when no normal button in that
							// category is still selected.
							if ( btn.IsSelected ) {//普通のボタンを選択した時は、"すべて"ボタンを外す
								currentCategory.setAllBtnSelectionState( false );
							} else {
								bool b = currentCategory.getButtonStates().All( i => ! i );
								currentCategory.setAllBtnSelectionState( b );//そのカテゴリで全部の項目が選択されてない時は、"すべて"ボタンをつける
							}
						}
						playSnd = true;
					} else if ( isAllBtn ) {
						//"すべて"ボタンを触ったのに……
						bool isEqAll = currentCategory.getButtonStates().All( i => i == ( ! selectionChangingType_ ) );
						// The "all" button is already in the target state, but the normal buttons
						// are forced to the opposite state if any of them differ.
						if ( isEqAll == false ) {
							currentCategory.setSelectionState( ! selectionChangingType_ );//すべてボタンと通常ボタンの状態を逆にしとく
							playSnd = true;
						}
					}
					if ( playSnd ) {
						// The tick sound plays only when a state actually changed in this frame.
						Sound.Player.playSE( "common_slider_tick" );
					}
				}
			}
		}

		private FilterCategoryBase getCategoryObj( TypeCategory targetCategory )
		{
			// Returns the first layout whose category matches, or null when there is none.
			var res = this.categories_.Where( ( c )=>( c.Category == targetCategory ) );
			if ( 0 < res.Count() ) {
				return res.First();
			} else {
				return null;
			}
		}

		void OnDestroy()
		{
			// Drops the references held by this chunk when its object is destroyed.
			setting_ = null;
			categories_ = null;
			fingerInput_ = null;
			texClusterManager_ = null;
			return;
		}
		#endregion 実装
	}
}
