/*
 * Turns sort and filter keys from the Sort_Scene table into SortChunk and FilterChunk settings,
 * and supplies the comparers and label keys those settings refer to. The constructor fills every
 * lookup table once: hashed order names to SortChunk.OrderBy values, OrderBy values to comparers
 * for ElemInfo and for ElemInfoFld, OrderBy values to message keys, and four filter item lists
 * paired by index with four CategorySetting factories. Every ElemInfo comparer first moves
 * elements whose CatId is 0 behind the rest; most then read one value per element and pass it to
 * sortCore, which breaks ties with sortDefault and applies the asc flag. Dispose nulls every
 * table, so any later call to the public methods fails.
 */
namespace Common.SortFilterWin {
  using System;
  using System.Linq;
  using System.Collections.Generic;

  /// <summary>
  /// ソートリスト.
  /// </summary>
  public class SortList : IDisposable {
    /// <summary>
    /// オーダー表.
    /// </summary>
    private Dictionary<uint, SortChunk.OrderBy> orderTbl_ = null;
    /// <summary>
    /// ソート関数表(UserData.ElemInfo用).
    /// </summary>
    private Dictionary<int, Func<Common.CatalogHolder.ElemInfo,
      Common.CatalogHolder.ElemInfo, bool, int>> sortFuncTbl_ = null;
    /// <summary>
    /// ソート関数表(UserData.ElemInfoFld用).
    /// </summary>
    private Dictionary<int, Func<Common.CatalogHolder.ElemInfoFld,
      Common.CatalogHolder.ElemInfoFld, bool, int>> sortFldFuncTbl_ = null;
    /// <summary>
    /// カテゴリ名表.
    /// </summary>
    private Dictionary<int, string> orderLabel_ = null;
    /// <summary>
    /// その他フィルタテーブル.
    /// </summary>
    private uint[] filOtherTbl_ = null;
    /// <summary>
    /// レアリティフィルタテーブル.
    /// </summary>
    private uint[] filRareTbl_ = null;
    /// <summary>
    /// 属性フィルタテーブル.
    /// </summary>
    private uint[] filAtrTbl_ = null;
    /// <summary>
    /// タイトルフィルタテーブル.
    /// </summary>
    private uint[] filTtlTbl_ = null;
    /// <summary>
    /// フィルタテーブル群.
    /// </summary>
    private uint[][] filTbl_ = null;
    /// <summary>
    /// カテゴリ設定作成関数群.
    /// </summary>
    private Func<bool?[], FilterChunk.CategorySetting>[] filCategorySettingFunc_ = null;

    /// <summary>
    /// コンストラクタ.
    /// </summary>
    public SortList() {
      // Keys are StrId.cnv values of the order names, the same kind of ids that
      // Sort_SceneTableAccessor.getSortKind returns; Dictionary.Add throws if two names ever
      // produce the same key.
      this.orderTbl_ = new Dictionary<uint, SortChunk.OrderBy>();
      this.orderTbl_.Add(StrId.cnv("DEFAULT"), SortChunk.OrderBy.Default);
      this.orderTbl_.Add(StrId.cnv("NAME"), SortChunk.OrderBy.Name);
      this.orderTbl_.Add(StrId.cnv("ACTRESSP"), SortChunk.OrderBy.ActressP);
      this.orderTbl_.Add(StrId.cnv("RARITY"), SortChunk.OrderBy.Rarity);
      this.orderTbl_.Add(StrId.cnv("LEVEL"), SortChunk.OrderBy.Level);
      this.orderTbl_.Add(StrId.cnv("HP"), SortChunk.OrderBy.Hp);
      this.orderTbl_.Add(StrId.cnv("CHARLATK"), SortChunk.OrderBy.CharLAtk);
      this.orderTbl_.Add(StrId.cnv("CHARSATK"), SortChunk.OrderBy.CharSAtk);
      this.orderTbl_.Add(StrId.cnv("ATK"), SortChunk.OrderBy.Atk);
      this.orderTbl_.Add(StrId.cnv("DEF"), SortChunk.OrderBy.Def);
      this.orderTbl_.Add(StrId.cnv("SPD"), SortChunk.OrderBy.Spd);
      this.orderTbl_.Add(StrId.cnv("GETTIME"), SortChunk.OrderBy.TimeGet);
      this.orderTbl_.Add(StrId.cnv("COST"), SortChunk.OrderBy.Cost);
      this.orderTbl_.Add(StrId.cnv("WEAPONTYPE"), SortChunk.OrderBy.WeaponType);
      this.orderTbl_.Add(StrId.cnv("ATR2ND"), SortChunk.OrderBy.Atr2nd);
      this.orderTbl_.Add(StrId.cnv("SLOT"), SortChunk.OrderBy.Slot);
      this.orderTbl_.Add(StrId.cnv("EVOL"), SortChunk.OrderBy.Evol);
      this.orderTbl_.Add(StrId.cnv("QUALITY"), SortChunk.OrderBy.Quality);
      this.orderTbl_.Add(StrId.cnv("TRUSTP"), SortChunk.OrderBy.TrustP);

      // Each comparer takes (a, b, asc) and returns a negative, zero or positive int in Comparison
      // style; getSortFunc hands these out by OrderBy value.
      this.sortFuncTbl_ = new Dictionary<int, Func<Common.CatalogHolder.ElemInfo,
        Common.CatalogHolder.ElemInfo, bool, int>>();
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Default, this.sortDefault);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Level, this.sortLv);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Rarity, this.sortRare);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Name, this.sortName);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.TimeGet, this.sortTime);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Hp, this.sortHp);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.CharLAtk, this.sortLAtk);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.CharSAtk, this.sortSAtk);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Atk, this.sortAtk);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Def, this.sortDef);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Spd, this.sortSpd);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Cost, this.sortCost);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.WeaponType, this.sortWeaponType);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Atr2nd, this.sortAtr2nd);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Slot, this.sortSlot);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Evol, this.sortEvol);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.ActressP, this.sortActressPoint);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.Quality, this.sortGearQuality);
      this.sortFuncTbl_.Add((int)SortChunk.OrderBy.TrustP, this.sortTrustPoint);

      // The same method names bind here to the ElemInfoFld overloads because the delegate type
      // selects the overload. Orders with no ElemInfoFld-specific comparer map to sortDefault, so
      // only Name, ActressP and TrustP order folder entries by anything other than sortPriority.
      this.sortFldFuncTbl_ = new Dictionary<int, Func<Common.CatalogHolder.ElemInfoFld,
        Common.CatalogHolder.ElemInfoFld, bool, int>>();
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Default, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Level, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Rarity, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Name, this.sortName);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.TimeGet, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Hp, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.CharLAtk, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.CharSAtk, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Atk, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Def, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Spd, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Cost, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.WeaponType, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Atr2nd, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Slot, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Evol, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.ActressP, this.sortActressPoint);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.Quality, this.sortDefault);
      this.sortFldFuncTbl_.Add((int)SortChunk.OrderBy.TrustP, this.sortTrustPoint);

      //------------------------------------------------
      // フィルタ項目
      //------------------------------------------------
      // その他の項目
      this.filOtherTbl_ = new uint[] { StrId.cnv("FAV"),
        StrId.cnv("EVOL"), StrId.cnv("ALICEGEAR"),
        StrId.cnv("OTHERGEAR") };
      // レアリティの項目
      this.filRareTbl_ = new uint[] { StrId.cnv("RARE1"),
        StrId.cnv("RARE2"), StrId.cnv("RARE3"),
        StrId.cnv("RARE4") };
      // 属性の項目
      this.filAtrTbl_ = new uint[] { StrId.cnv("ATRNOTHING"),
        StrId.cnv("ATRTHUN"), StrId.cnv("ATRGRAV"),
        StrId.cnv("ATRFIRE"), StrId.cnv("ATRICE"),
        StrId.cnv("ATRLIGHT"), StrId.cnv("ATRCOLLAPSE"),
        StrId.cnv("ATRTHEORY") };
      // タイトルの項目
      this.filTtlTbl_ = new uint[] { StrId.cnv("QUEST"),
        StrId.cnv("EVENT"), StrId.cnv("TRUST"),
        StrId.cnv("FAN"), StrId.cnv("MISSION") };

      // The index order here (0 other, 1 rarity, 2 attribute, 3 title) must match
      // filCategorySettingFunc_ and the getFilterKind1 to getFilterKind4 order in
      // createFilterSetting, since all three are read with the same index.
      this.filTbl_ = new uint[][] { this.filOtherTbl_, this.filRareTbl_, this.filAtrTbl_, this.filTtlTbl_ };

      // Factory i receives the flag array built from filTbl_[i], so swapping entries here would
      // feed one category's flags to another category's factory.
      this.filCategorySettingFunc_ = new Func<bool?[], FilterChunk.CategorySetting>[]
        { FilterChunk.CategorySetting.createOther,
          FilterChunk.CategorySetting.createRarity,
          FilterChunk.CategorySetting.createAttrType,
          FilterChunk.CategorySetting.createTtlType };

      //------------------------------------------------
      // オーダー名
      //------------------------------------------------
      this.orderLabel_ = new Dictionary<int, string>();
      // These are message keys, not display text; getOrderLabel returns them unchanged for the
      // caller to resolve.
      this.orderLabel_.Add((int)SortChunk.OrderBy.Default, "SYSTEM_MSG_SORT_FLT_WIN_SORT_DEFAULT");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Name, "SYSTEM_MSG_SORT_FLT_WIN_SORT_NAME");
      this.orderLabel_.Add((int)SortChunk.OrderBy.ActressP, "SYSTEM_MSG_SORT_FLT_WIN_SORT_ACTRESSP");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Rarity, "SYSTEM_MSG_SORT_FLT_WIN_SORT_RARITY");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Level, "SYSTEM_MSG_SORT_FLT_WIN_SORT_LEVEL");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Hp, "SYSTEM_MSG_SORT_FLT_WIN_SORT_HP");
      this.orderLabel_.Add((int)SortChunk.OrderBy.CharLAtk, "SYSTEM_MSG_SORT_FLT_WIN_SORT_CHARLATK");
      this.orderLabel_.Add((int)SortChunk.OrderBy.CharSAtk, "SYSTEM_MSG_SORT_FLT_WIN_SORT_CHARSATK");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Atk, "SYSTEM_MSG_SORT_FLT_WIN_SORT_ATK");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Def, "SYSTEM_MSG_SORT_FLT_WIN_SORT_DEF");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Spd, "SYSTEM_MSG_SORT_FLT_WIN_SORT_SPD");
      this.orderLabel_.Add((int)SortChunk.OrderBy.TimeGet, "SYSTEM_MSG_SORT_FLT_WIN_SORT_TIMEGET");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Cost, "SYSTEM_MSG_SORT_FLT_WIN_SORT_COST");
      this.orderLabel_.Add((int)SortChunk.OrderBy.WeaponType, "SYSTEM_MSG_SORT_FLT_WIN_SORT_WEAPONTYPE");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Atr2nd, "SYSTEM_MSG_SORT_FLT_WIN_SORT_ATR2ND");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Slot, "SYSTEM_MSG_SORT_FLT_WIN_SORT_SLOT");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Evol, "SYSTEM_MSG_SORT_FLT_WIN_SORT_EVOL");
      this.orderLabel_.Add((int)SortChunk.OrderBy.Quality, "SYSTEM_MSG_SORT_FLT_WIN_SORT_QUALITY");
      this.orderLabel_.Add((int)SortChunk.OrderBy.TrustP, "SYSTEM_MSG_SORT_FLT_WIN_SORT_TRUSTP");
    }

    /// <summary>
    /// ソート設定の作成.
    /// </summary>
    /// <param name="key">キー</param>
    public SortChunk.Setting createSortSetting(string key) {
      // getSortKind yields hashed order ids for the given scene key, in the order they should be
      // offered.
      var orders = Singleton<Sort_SceneTableAccessor>.Instance.getSortKind(key);
      // Each id is mapped through getOrderBy, so an id missing from orderTbl_ throws
      // KeyNotFoundException. The first id also becomes the second argument. The table must list
      // at least one order for the key, because First throws on an empty sequence.
      return new SortChunk.Setting(orders.Select<uint, SortChunk.OrderBy>((x) => this.getOrderBy(x)).ToArray(),
                                   this.getOrderBy(orders.First()), true);
    }

    /// <summary>
    /// オーダー文字取得.
    /// </summary>
    /// <returns>オーダー所得</returns>
    /// <param name="order">オーダータイプ</param>
    public string getOrderLabel(SortChunk.OrderBy order) {
      // Indexing the dictionary throws KeyNotFoundException for an OrderBy value that was not
      // registered in the constructor.
      return this.orderLabel_[(int)order];
    }

    /// <summary>
    /// ソート関数取得.
    /// </summary>
    /// <returns>所得対象のソート関数</returns>
    /// <param name="order">オーダータイプ</param>
    public Func<Common.CatalogHolder.ElemInfo, Common.CatalogHolder.ElemInfo, bool, int> getSortFunc(SortChunk.OrderBy order) {
      // The returned delegate still needs the asc flag from the caller; ties it finds are settled
      // by sortDefault.
      return this.sortFuncTbl_[(int)order];
    }

    /// <summary>
    /// ソート関数取得.
    /// </summary>
    /// <returns>所得対象のソート関数</returns>
    /// <param name="order">オーダータイプ</param>
    public Func<Common.CatalogHolder.ElemInfoFld, Common.CatalogHolder.ElemInfoFld, bool, int> getSortFldFunc(SortChunk.OrderBy order) {
      // For most orders this returns the sortDefault overload, which compares only sortPriority
      // (see the constructor table).
      return this.sortFldFuncTbl_[(int)order];
    }

    /// <summary>
    /// フィルタ設定の作成.
    /// </summary>
    /// <returns>フィルタ設定</returns>
    /// <param name="key">キー</param>
    public FilterChunk.Setting createFilterSetting(string key) {
      // Row i lists the item ids enabled for category i in this scene; the row order lines up with
      // filTbl_ and filCategorySettingFunc_.
      var list = new ParameterTable.IArray<uint>[]
        { Singleton<Sort_SceneTableAccessor>.Instance.getFilterKind1(key),
         Singleton<Sort_SceneTableAccessor>.Instance.getFilterKind2(key),
         Singleton<Sort_SceneTableAccessor>.Instance.getFilterKind3(key),
         Singleton<Sort_SceneTableAccessor>.Instance.getFilterKind4(key) };
      var categories = new List<FilterChunk.CategorySetting>();
      for (var i = 0; i < list.Length; ++i) {
        // A category whose row is empty is left out entirely rather than passed on with all-null
        // flags.
        if (list[i].Count > 0) {
          // One flag per item of filTbl_[i], in the same order, so flag j always refers to item j
          // of that category.
          var x = new bool?[this.filTbl_[i].Length];
          for (var j = 0; j < x.Length; ++j) {
            if (list[i].Contains(this.filTbl_[i][j])) {
              // Items the scene lists get false.
              x[j] = false;
            }
            else {
              // Items the scene does not list get null, which keeps them distinct from the listed
              // ones in the CategorySetting factory.
              x[j] = null;
            }
          }
          // Example: if getFilterKind2 returns the ids of RARE3 and RARE4, x becomes {null, null,
          // false, false} and is passed to CategorySetting.createRarity.
          categories.Add(this.filCategorySettingFunc_[i].Invoke(x));
        }
      }
      // Returns null, not an empty setting, when no category has any item for this key.
      return categories.Count <= 0 ? null : new FilterChunk.Setting(categories.ToArray());
    }

    #region Dispose.

    /// <summary>
    /// 破棄.
    /// </summary>
    public void Dispose() {
      // The null checks let Dispose run a second time, which then only reassigns null.
      if (this.orderTbl_ != null) {
        this.orderTbl_.Clear();
      }
      this.orderTbl_ = null;

      this.filOtherTbl_ = null;
      this.filRareTbl_ = null;
      this.filAtrTbl_ = null;
      this.filTtlTbl_ = null;
      this.filTbl_ = null;
      this.filCategorySettingFunc_ = null;

      if (this.orderLabel_ != null) {
        this.orderLabel_.Clear();
      }
      this.orderLabel_ = null;

      if (this.sortFuncTbl_ != null) {
        this.sortFuncTbl_.Clear();
      }
      this.sortFuncTbl_ = null;
      if (this.sortFldFuncTbl_ != null) {
        this.sortFldFuncTbl_.Clear();
      }
      this.sortFldFuncTbl_ = null;
    }

    #endregion // Dispose.

    /// <summary>
    /// オーダー取得.
    /// </summary>
    /// <returns>オーダーID</returns>
    /// <param name="key">オーダーのキー</param>
    private SortChunk.OrderBy getOrderBy(uint key) {
      // Throws KeyNotFoundException for an id that is not one of the names hashed in the
      // constructor.
      return this.orderTbl_[key];
    }

    /// <summary>
    /// ソート処理共通コア.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    /// <param name="getParam">比較項目の取得デリゲート</param>
    /// <typeparam name="T">比較項目の型</typeparam>
    private int sortCore<T>(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc,
                            Func<Common.CatalogHolder.ElemInfo, T> getParam) where T : IComparable {
      // getParam is called once per element per comparison, so derived values such as character
      // totals are recomputed on every compare.
      T aa = getParam(a);
      T bb = getParam(b);
      // CompareTo gives a's natural position against b: negative when aa is smaller.
      int retTmp = aa.CompareTo(bb);

      // Equal values fall through to sortDefault, so entries with the same stat still keep a fixed
      // order by sortPriority and UniId.
      if (retTmp == 0) {
        return this.sortDefault(a, b, asc);
      }

      // When asc is false the CompareTo sign is kept; when asc is true it is negated. Example: aa
      // = 3, bb = 5 gives a negative value, which stays negative for asc false and turns positive
      // for asc true.
      return retTmp * (!asc ? 1 : -1);
    }
    /// <summary>
    /// Same steps as the ElemInfo overload; its ties go to the ElemInfoFld sortDefault, which
    /// compares only sortPriority.
    /// </summary>
    private int sortCore<T>(Common.CatalogHolder.ElemInfoFld a, Common.CatalogHolder.ElemInfoFld b, bool asc,
                            Func<Common.CatalogHolder.ElemInfoFld, T> getParam) where T : IComparable {
      T aa = getParam(a);
      T bb = getParam(b);
      int retTmp = aa.CompareTo(bb);

      if (retTmp == 0) {
        return this.sortDefault(a, b, asc);
      }

      return retTmp * (!asc ? 1 : -1);
    }

    /// <summary>
    /// デフォルトソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortDefault(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      // An element with CatId 0 is placed after the other, whatever asc is; a is tested first, so
      // when both are 0 the result is 1.
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      int retTmp = 0;

      // Example: priorities 3 and 5 give -2, returned as -2 for asc false and 2 for asc true.
      retTmp = (int)(a.sortPriority - b.sortPriority);
      if (retTmp != 0) {
        return retTmp * (!asc ? 1 : -1);
      }

      // Equal priorities fall back to UniId, with the same sign rule as sortPriority.
      retTmp = (int)(a.UniId - b.UniId);
      return retTmp * (!asc ? 1 : -1);
    }
    private int sortDefault(Common.CatalogHolder.ElemInfoFld a, Common.CatalogHolder.ElemInfoFld b, bool asc) {
      // ElemInfoFld entries use id, not CatId, as the "empty" marker that is pushed to the end.
      if (a.id == 0) {
        return 1;
      }

      if (b.id == 0) {
        return -1;
      }

      int retTmp = 0;

      // There is no second key here, so two entries with equal sortPriority compare as 0.
      retTmp = (int)(a.sortPriority - b.sortPriority);
      return retTmp * (!asc ? 1 : -1);
    }

    /// <summary>
    /// レベルソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortLv(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // The level comes from the first data object that is present, checked as character, then
      // weapon, then equipment; an element with none of them sorts as level 0.
      Func<Common.CatalogHolder.ElemInfo, short> getLv = (x) => {
        if (x.charaData != null) {
          return x.charaData.LvData.Lv;
        }
        else if (x.wepData != null) {
          return x.wepData.LvData.Lv;
        }
        else if (x.equipData != null) {
          return x.equipData.LvData.Lv;
        }
        return 0;
      };

      return this.sortCore(a, b, asc, getLv);
    }

    /// <summary>
    /// レアリティソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortRare(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Rarity is read straight from the element, with no per-category branch.
      Func<Common.CatalogHolder.ElemInfo, int> getRare = (x) => { return x.rarity; };

      return this.sortCore(a, b, asc, getRare);
    }

    /// <summary>
    /// 名前ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortName(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Sorts by the reading string looked up per category, not by the displayed name; each
      // reading id is resolved to text through Configs.getMessageStr.
      Func<Common.CatalogHolder.ElemInfo, string> getNamePhoneticStr = (info) => {
        var retReading = string.Empty;
        switch (info.category) {
          case CatalogTableAccessor.Category.Character:
            // A character's actress id comes from its own data when present, otherwise from
            // Chara_Base by catalog id, so catalog entries without user data still get a reading.
            retReading = Configs.getMessageStr(Singleton<ActressTableAccessor>.InstanceOrNull
                                               .getReading(info.charaData == null ?
                                                           Singleton<Chara_BaseTableAccessor>.Instance.getActressId(info.id) :
                                                           info.charaData.ActressId));
            break;
          case CatalogTableAccessor.Category.Material:
            retReading = Configs.getMessageStr(Singleton<Item_MaterialTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.WeaponS:
          case CatalogTableAccessor.Category.WeaponL:
            retReading = Configs.getMessageStr(Singleton<Weapon_BaseTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.EquipA:
          case CatalogTableAccessor.Category.EquipL:
            retReading = Configs.getMessageStr(Singleton<Equipment_BaseTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.Costume:
            retReading = Configs.getMessageStr(Singleton<Costume_BaseTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.Accessory:
            retReading = Configs.getMessageStr(Singleton<Accessory_BaseTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.Present:
            retReading = Configs.getMessageStr(Singleton<PresentTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.ExpPresent:
            retReading = Configs.getMessageStr(Singleton<Item_ExpirationTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.Cube:
            retReading = Configs.getMessageStr(Singleton<Analyze_CubeTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.Consume:
            retReading = Configs.getMessageStr(Singleton<Item_ConsumeTableAccessor>.Instance.getReading(info.CatId));
            break;
          case CatalogTableAccessor.Category.Memoca:
            retReading = Configs.getMessageStr(Singleton<MemocaTableAccessor>.Instance.getReading(info.CatId));
            break;
          default:
            // Categories without a reading table fall back to the element's name resolved as a
            // message.
            retReading = Configs.getMessageStr(info.name);
            break;
        }

        return retReading;
      };

      // The strings are compared with string.CompareTo, which uses the current culture's ordering.
      return this.sortCore(a, b, asc, getNamePhoneticStr);
    }

    /// <summary>
    /// 名前ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortName(Common.CatalogHolder.ElemInfoFld a, Common.CatalogHolder.ElemInfoFld b, bool asc) {
      if (a.id == 0) {
        return 1;
      }

      if (b.id == 0) {
        return -1;
      }

      // Only characters get a reading from the actress table; here info.id is passed to it
      // directly as the actress id.
      Func<Common.CatalogHolder.ElemInfoFld, string> getNamePhoneticStr = (info) => {
        var msgTbl = Singleton<MessageTableAccessor>.InstanceOrNull;
        var retReading = string.Empty;
        switch (info.category) {
          case CatalogTableAccessor.Category.Character:
            retReading = msgTbl.getMessage(Singleton<ActressTableAccessor>.Instance.getReading(info.id));
            break;
          default:
            retReading = msgTbl.getMessage(info.name);
            break;
        }

        return retReading;
      };

      return this.sortCore(a, b, asc, getNamePhoneticStr);
    }

    /// <summary>
    /// 入手日時ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortTime(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Only characters and titles have an acquisition time; every other category returns 0, so
      // they tie among themselves and fall to sortDefault.
      Func<Common.CatalogHolder.ElemInfo, long> getTime = (info) => {
        switch (info.category) {
          case CatalogTableAccessor.Category.Character:
            return info.charaData.CreatedAt;
          case CatalogTableAccessor.Category.Title:
            // The title's time is found by matching info.id against the user's title list.
            return UserStatus.Instance.titleList.Find((x) => { return x.id == info.id; }).gottenTime;
        }
        return 0;
      };

      return this.sortCore(a, b, asc, getTime);
    }

    /// <summary>
    /// HPソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortHp(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Characters use the total from CalcCharacterParameter, while weapons and equipment use the
      // HP of their level data.
      Func<Common.CatalogHolder.ElemInfo, int> getHp = (info) => {
        if (info.charaData != null) {
          var cp = new Common.Helper.CalcCharacterParameter(info.charaData);
          return cp.Hp.Total;
        }
        else if (info.wepData != null) {
          return info.wepData.LvData.Hp;
        }
        else if (info.equipData != null) {
          return info.equipData.LvData.Hp;
        }
        return 0;
      };

      return this.sortCore(a, b, asc, getHp);
    }

    /// <summary>
    /// 近距離攻撃ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortLAtk(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Equipment is not consulted for this stat, so equipment and any element without character
      // or weapon data sort as 0.
      Func<Common.CatalogHolder.ElemInfo, int> getLAtk = (info) => {
        if (info.charaData != null) {
          var cp = new Common.Helper.CalcCharacterParameter(info.charaData);
          return cp.LAtk.Total;
        }
        else if (info.wepData != null) {
          return info.wepData.LvData.LAtk;
        }

        return 0;
      };

      return this.sortCore(a, b, asc, getLAtk);
    }

    /// <summary>
    /// 遠距離攻撃ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortSAtk(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // As with LAtk, only characters and weapons supply a value; all others sort as 0.
      Func<Common.CatalogHolder.ElemInfo, int> getSAtk = (info) => {
        if (info.charaData != null) {
          var cp = new Common.Helper.CalcCharacterParameter(info.charaData);
          return cp.SAtk.Total;
        }
        else if (info.wepData != null) {
          return info.wepData.LvData.SAtk;
        }

        return 0;
      };

      return this.sortCore(a, b, asc, getSAtk);
    }

    /// <summary>
    /// 攻撃ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortAtk(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Each weapon is compared by the attack matching its own category: WeaponL by LAtk, WeaponS
      // by SAtk. Other categories return 0.
      Func<Common.CatalogHolder.ElemInfo, int> getAtk = (info) => {
        switch (info.category) {
          case CatalogTableAccessor.Category.WeaponL:
            return info.wepData.LvData.LAtk;
          case CatalogTableAccessor.Category.WeaponS:
            return info.wepData.LvData.SAtk;
        }

        return 0;
      };

      return this.sortCore(a, b, asc, getAtk);
    }

    /// <summary>
    /// 防御ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortDef(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Characters use the CalcCharacterParameter total; weapons and equipment use their level
      // data.
      Func<Common.CatalogHolder.ElemInfo, int> getDef = (info) => {
        if (info.charaData != null) {
          var cp = new Common.Helper.CalcCharacterParameter(info.charaData);
          return cp.Def.Total;
        }
        else if (info.wepData != null) {
          return info.wepData.LvData.Def;
        }
        else if (info.equipData != null) {
          return info.equipData.LvData.Def;
        }

        return 0;
      };

      return this.sortCore(a, b, asc, getDef);
    }

    /// <summary>
    /// 機動ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortSpd(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Same source order as sortDef: character total, then weapon, then equipment, else 0.
      Func<Common.CatalogHolder.ElemInfo, int> getSpd = (info) => {
        if (info.charaData != null) {
          var cp = new Common.Helper.CalcCharacterParameter(info.charaData);
          return cp.Spd.Total;
        }
        else if (info.wepData != null) {
          return info.wepData.LvData.Spd;
        }
        else if (info.equipData != null) {
          return info.equipData.LvData.Spd;
        }

        return 0;
      };

      return this.sortCore(a, b, asc, getSpd);
    }

    /// <summary>
    /// コストソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortCost(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // The character total is read from Cost.total, in lower case, unlike the other
      // CalcCharacterParameter totals.
      Func<Common.CatalogHolder.ElemInfo, int> getCost = (info) => {
        if (info.charaData != null) {
          var cp = new Common.Helper.CalcCharacterParameter(info.charaData);
          return cp.Cost.total;
        }
        else if (info.wepData != null) {
          return info.wepData.LvData.Cost;
        }
        else if (info.equipData != null) {
          return info.equipData.LvData.Cost;
        }

        return 0;
      };

      return this.sortCore(a, b, asc, getCost);
    }

    /// <summary>
    /// 武器タイプソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortWeaponType(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // This comparer does not use sortCore; it compares weapon type only when both elements carry
      // weapon data.
      var wepAcc = Singleton<Weapon_BaseTableAccessor>.InstanceOrNull;
      if (a.wepData != null && b.wepData != null) {
        // Within one category the type from Weapon_Base decides; across categories the category
        // enum value decides, so WeaponS and WeaponL stay grouped apart.
        if (a.category == b.category) {
          if (wepAcc.getType(a.id) != wepAcc.getType(b.id)) {
            // Example: types 2 and 5 give -3, returned as -3 for asc false and 3 for asc true.
            return (wepAcc.getType(a.id) - wepAcc.getType(b.id)) * (!asc ? 1 : -1);
          }
          else {
            return this.sortDefault(a, b, asc);
          }
        }
        else {
          return ((int)a.category - (int)b.category) * (!asc ? 1 : -1);
        }
      }
      else {
        // If either element lacks weapon data, the order is left to sortDefault.
        return this.sortDefault(a, b, asc);
      }
    }

    /// <summary>
    /// 武器属性2ndソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortAtr2nd(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      var wepAcc = Singleton<Weapon_BaseTableAccessor>.InstanceOrNull;
      // Follows the same layout as sortWeaponType, comparing the second attribute of the weapon's
      // base entry instead of its type.
      if (a.wepData != null && b.wepData != null) {
        if (a.category == b.category) {
          if (wepAcc.get(a.id).attribute.snd != wepAcc.get(b.id).attribute.snd) {
            // Both attributes are cast to byte before subtracting, so the difference is that of
            // their numeric values.
            return ((byte)wepAcc.get(a.id).attribute.snd - (byte)wepAcc.get(b.id).attribute.snd) * (!asc ? 1 : -1);
          }
          else {
            return this.sortDefault(a, b, asc);
          }
        }
        else {
          return ((int)a.category - (int)b.category) * (!asc ? 1 : -1);
        }
      }
      else {
        return this.sortDefault(a, b, asc);
      }
    }
    /// <summary>
    /// スロットソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortSlot(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // The category comes from the catalog table by info.id, not from info.category, and it
      // decides which UserData type info.data is cast to.
      Func<Common.CatalogHolder.ElemInfo, int> getSlot = (info) => {
        var catAcc = Singleton<CatalogTableAccessor>.InstanceOrNull;
        UserData.Arma arma = null;
        switch (catAcc.get(info.id).category) {
          case CatalogTableAccessor.Category.WeaponS:
          case CatalogTableAccessor.Category.WeaponL:
            arma = (UserData.Wep)info.data;
            break;
          case CatalogTableAccessor.Category.EquipA:
          case CatalogTableAccessor.Category.EquipL:
            arma = (UserData.Equip)info.data;
            break;
          default:
            return 0;
        }

        // Weapons and equipment are both read through UserData.Arma, so one slot count field
        // serves both; other categories return 0 above.
        return arma.MemocaSlotNum;
      };

      return this.sortCore(a, b, asc, getSlot);
    }

    /// <summary>
    /// 進化条件ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortEvol(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // The recipe accessors are fetched once per comparison and captured by checkEvol.
      Weapon_RecipeTableAccessor wrt = Singleton<Weapon_RecipeTableAccessor>.Instance;
      Equipment_RecipeTableAccessor ert = Singleton<Equipment_RecipeTableAccessor>.Instance;

      // True only when the element is a weapon or equipment, has a recipe whose catalog id is
      // info.id, is at least at its max level, and the user holds enough of every recipe material.
      Func<Common.CatalogHolder.ElemInfo, bool> checkEvol = (info) => {
        var catAcc = Singleton<CatalogTableAccessor>.InstanceOrNull;
        var category = catAcc.get(info.id).category;
        UserData.Arma arma = null;
        int[] matAmounts = null;
        uint[] materials = null;
        string des = string.Empty;
        int maxLv = 0;
        switch (category) {
          case CatalogTableAccessor.Category.WeaponS:
          case CatalogTableAccessor.Category.WeaponL:
            arma = (UserData.Wep)info.data;
            var wepAcc = Singleton<Weapon_BaseTableAccessor>.InstanceOrNull;
            maxLv = wepAcc.getMaxLv(info.id);
            // The recipe table is scanned key by key until a recipe for this catalog id is found,
            // so each comparison costs a linear pass per element.
            foreach (var x in wrt.HashKeys) {
              if (info.id == wrt.getCatalogId(x)) {
                des = wrt.getId(x);
                matAmounts = wrt.getMaterialAmounts(des).Select((amount) => { return (int)amount; }).ToArray();
                materials = wrt.getMaterialIds(des).ToArray();
                break;
              }
            }
            break;
          case CatalogTableAccessor.Category.EquipA:
          case CatalogTableAccessor.Category.EquipL:
            arma = (UserData.Equip)info.data;
            var equAcc = Singleton<Equipment_BaseTableAccessor>.InstanceOrNull;
            maxLv = equAcc.getMaxLv(info.id);
            foreach (var x in ert.HashKeys) {
              if (info.id == ert.getCatalogId(x)) {
                des = ert.getId(x);
                matAmounts = ert.getMaterialAmounts(des).Select((amount) => { return (int)amount; }).ToArray();
                materials = ert.getMaterialIds(des).ToArray();
                break;
              }
            }
            break;
          default:
            return false;
        }

        // No matching recipe leaves des empty, and the element counts as not ready.
        if (string.IsNullOrEmpty(des)) {
          return false;
        }

        // A level below the maximum makes the element not ready regardless of materials.
        if (arma.LvData.Lv < maxLv) {
          return false;
        }

        // materials and matAmounts come from the same recipe, so index i pairs a material id with
        // its required amount.
        for (var i = 0; i < materials.Length; ++i) {
          // This compares the recipe amount with the amount the user holds of that material.
          if (matAmounts[i] > UserStatus.Instance.itemList.Where((x) => { return x.id == materials[i]; }).Sum((x) => { return x.amount; })) {
            // Example: a recipe needing 3 of a material that the user holds in stacks of 2 and 1
            // sums to 3, which is not greater, so that material passes.
            return false;
          }
        }

        return true;
      };

      bool aFlg = checkEvol(a);
      bool bFlg = checkEvol(b);

      // Ready elements come before not-ready ones when asc is false (result -1) and after them
      // when asc is true.
      if (aFlg && !bFlg) {
        return -1 * (!asc ? 1 : -1);
      }
      else if (!aFlg && bFlg) {
        return 1 * (!asc ? 1 : -1);
      }

      // When both or neither are ready, the order is left to sortDefault.
      return this.sortDefault(a, b, asc);
    }

    /// <summary>
    /// 女優ポイントソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortActressPoint(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Only characters have a value; it is the actress's current AP minus the initial AP from the
      // actress table, so actresses are compared by points gained.
      Func<Common.CatalogHolder.ElemInfo, long> getActressPoint = (info) => {
        var catAcc = Singleton<CatalogTableAccessor>.Instance;
        var actAcc = Singleton<ActressTableAccessor>.Instance;
        var id = 0u;
        switch (catAcc.get(info.id).category) {
          case CatalogTableAccessor.Category.Character:
            id = info.charaData == null ?
                 Singleton<Chara_BaseTableAccessor>.Instance.getActressId(info.id) :
                 info.charaData.ActressId;
            break;
          default:
            return 0;
        }

        // Example: AP 150 with an initial value of 100 sorts as 50.
        return UserStatus.Instance.actressList[id].AP - (long)actAcc.getInitActressPoint(id);
      };

      return this.sortCore(a, b, asc, getActressPoint);
    }

    /// <summary>
    /// 女優ポイントソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortActressPoint(Common.CatalogHolder.ElemInfoFld a, Common.CatalogHolder.ElemInfoFld b, bool asc) {
      // This ElemInfoFld overload tests CatId rather than id for the empty entry, unlike the other
      // ElemInfoFld comparers.
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      Func<Common.CatalogHolder.ElemInfoFld, long> getActressPoint = (info) => {
        var catAcc = Singleton<CatalogTableAccessor>.Instance;
        var actAcc = Singleton<ActressTableAccessor>.Instance;
        var id = 0u;
        switch (catAcc.get(info.id).category) {
          case CatalogTableAccessor.Category.Character:
            // For folder entries info.id is used directly as the actress id.
            id = info.id;
            break;
          default:
            return 0;
        }

        return UserStatus.Instance.actressList[id].AP - (long)actAcc.getInitActressPoint(id);
      };

      return this.sortCore(a, b, asc, getActressPoint);
    }

    /// <summary>
    /// ギアの品質ソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortGearQuality(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Weapons and equipment are compared by the quality in their level data; every other
      // category sorts as 0.
      Func<Common.CatalogHolder.ElemInfo, long> getGearQuality = (info) => {
        var catAcc = Singleton<CatalogTableAccessor>.InstanceOrNull;
        switch (catAcc.get(info.id).category) {
          case CatalogTableAccessor.Category.WeaponS:
          case CatalogTableAccessor.Category.WeaponL:
          case CatalogTableAccessor.Category.EquipA:
          case CatalogTableAccessor.Category.EquipL:
            return info.data.LvData.Quality;
          default:
            return 0;
        }
      };

      return this.sortCore(a, b, asc, getGearQuality);
    }

    /// <summary>
    /// 絆ポイントソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortTrustPoint(Common.CatalogHolder.ElemInfo a, Common.CatalogHolder.ElemInfo b, bool asc) {
      if (a.CatId == 0) {
        return 1;
      }

      if (b.CatId == 0) {
        return -1;
      }

      // Characters are compared by the actress's LP from the user status; the actress id is
      // resolved the same way as in sortActressPoint.
      Func<Common.CatalogHolder.ElemInfo, long> getTrustPoint = (info) => {
        var catAcc = Singleton<CatalogTableAccessor>.InstanceOrNull;
        var id = 0u;
        switch (catAcc.get(info.id).category) {
          case CatalogTableAccessor.Category.Character:
            id = info.charaData == null ?
                 Singleton<Chara_BaseTableAccessor>.Instance.getActressId(info.id) :
                 info.charaData.ActressId;
            break;
          default:
            return 0;
        }

        // Unlike the actress point sort, no initial value is subtracted here.
        return UserStatus.Instance.actressList[id].LP;
      };

      return this.sortCore(a, b, asc, getTrustPoint);
    }

    /// <summary>
    /// 絆ポイントソート.
    /// </summary>
    /// <returns>ソート結果</returns>
    /// <param name="a">ユーザーデータ(明示的呼び出し元)</param>
    /// <param name="b">ユーザーデータ(暗黙的呼び出し元)</param>
    /// <param name="asc">昇順ソートFlg</param>
    private int sortTrustPoint(Common.CatalogHolder.ElemInfoFld a, Common.CatalogHolder.ElemInfoFld b, bool asc) {
      if (a.id == 0) {
        return 1;
      }

      if (b.id == 0) {
        return -1;
      }

      Func<Common.CatalogHolder.ElemInfoFld, long> getTrustPoint = (info) => {
        var id = 0u;
        // This overload reads the category from the entry itself rather than from the catalog
        // table, and uses info.id as the actress id.
        switch (info.category) {
          case CatalogTableAccessor.Category.Character:
            id = info.id;
            break;
          default:
            return 0;
        }

        return UserStatus.Instance.actressList[id].LP;
      };

      return this.sortCore(a, b, asc, getTrustPoint);
    }
  }
}
