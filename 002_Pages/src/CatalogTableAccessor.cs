/*
 * Loads the catalog table once into memory and serves it as Line records keyed by the CRC32 hash
 * of each catalog key. The constructor reads every row's category, rarity, icon, sort priority and
 * the gold and medal entries of its sell-price list, stores a Line in datas_ and a hash-to-key
 * entry in hash2Key_, and then disposes the source table. Each Line resolves its name, description
 * and short description on demand by dispatching on its category to the singleton accessor of the
 * matching table. get looks up a Line by hash and reports a missing id through
 * Diagnostics.Error.stop.
 */
using System.Collections.Generic;
using System.Linq;

using MsgPackTable;
using ParameterTable;
using System;

/// <summary>
/// Catalogテーブルアクセサー.
/// </summary>
public sealed class CatalogTableAccessor 
{
	public static CatalogTableAccessor Instance { get { return Singleton<CatalogTableAccessor>.Instance; } }
	public static CatalogTableAccessor InstanceOrNull { get { return Singleton<CatalogTableAccessor>.InstanceOrNull; } }
	/// <summary>
	/// Maps each row's CRC32 hash back to its catalog key; filled in the constructor alongside
	/// datas_ and read only by getKeyFromHash.
	/// </summary>
	private Dictionary<uint, string> hash2Key_ = new Dictionary<uint, string>();
    /// <summary>
    /// 汎用的なマスタクラス
    /// </summary>
    public class Line
    {
        /// <summary>
        /// Values are fixed when the Line is built; id holds the row's CRC32 hash, not its string
        /// key.
        /// </summary>
        public readonly uint id;                // id
        public readonly Category category;      // カテゴリ
        public readonly byte rarity;            // レアリティ
        public readonly string icon;            // リソース名
        public readonly double sortPriority;    // 並び順
        public readonly short saleGoldPrice;   // ゴールド売価
        public readonly short saleMedalPrice;   // メダル売価

        public Line(uint id, Category category, byte rarity, string icon, double sortPriority, short saleGoldPrice, short saleMedalPrice)
        {
            this.id = id;
            this.category = category;
            this.rarity = rarity;
            this.icon = icon;
            this.sortPriority = sortPriority;
            // A negative price, including the -1 the loader passes when a currency is absent from
            // the row, is stored as 0. Example: a row selling only for medals gets saleGoldPrice
            // 0.
            this.saleGoldPrice = saleGoldPrice < 0 ? (short)0 : saleGoldPrice;
            this.saleMedalPrice = saleMedalPrice < 0 ? (short)0 : saleMedalPrice;
        }

        // カテゴリーに従って中身読む人
        public string getName()
        {
            // Dispatches on category to the accessor of the table that holds that kind of item,
            // passing the same hash id. WeaponS and WeaponL share one weapon table, EquipA and
            // EquipL one equipment table, and Present and ExpPresent one present table, via goto
            // case.
            switch (category)
			{
				case Category.Resource:     return Singleton<ResourceTableAccessor>.Instance.getName(id);
				case Category.ExResource:   return Singleton<Item_Exchange_ResourceTableAccessor>.Instance.getName(id);
				// The upgrade item table is read through get(id) and its name field rather than a
				// getName call.
				case Category.UpgItem:      return Singleton<Gradeup_ItemTableAccessor>.Instance.get(id).name;
				case Category.Character:    return Singleton<Chara_BaseTableAccessor>.Instance.getName(id);
				case Category.WeaponS:		goto case Category.WeaponL;
                case Category.WeaponL:      return Singleton<Weapon_BaseTableAccessor>.Instance.getName(id);
				case Category.EquipA:       goto case Category.EquipL;
                case Category.EquipL:       return Singleton<Equipment_BaseTableAccessor>.Instance.getName(id);
				case Category.Costume:      return Singleton<Costume_BaseTableAccessor>.Instance.getName(id);
				case Category.Accessory:    return Singleton<Accessory_BaseTableAccessor>.Instance.getName(id);
				case Category.Memoca:       return Singleton<MemocaTableAccessor>.Instance.getName(id);
				case Category.Present:		goto case Category.ExpPresent;
                case Category.ExpPresent:    return Singleton<PresentTableAccessor>.Instance.getName(id);
				// RecycleOpt has no name source: it logs a warning and yields an empty string.
				case Category.RecycleOpt:
                    Diagnostics.Error.warn("Recycle_OptionTableAccessor.getNameが未実装");
                    return string.Empty;
				case Category.Cube:         return Singleton<Analyze_CubeTableAccessor>.Instance.getName(id);
				case Category.Title:        return Singleton<Title_BaseTableAccessor>.Instance.getName(id);
				case Category.Consume:      return Singleton<Item_ConsumeTableAccessor>.Instance.getName(id);
				case Category.Event:        return Singleton<Item_EventTableAccessor>.Instance.getName(id);
				case Category.Material:     return Singleton<Item_MaterialTableAccessor>.Instance.getName(id);
				case Category.ExpTicket:    return Singleton<Item_ExpirationTableAccessor>.Instance.getName(id);
				case Category.Ticket:       return Singleton<Item_TicketTableAccessor>.Instance.getName(id);
				case Category.FestaPt:      return Singleton<Festa_PointTableAccessor>.Instance.getName(id);
                case Category.FestaRsc:     return Singleton<Festa_ResourceTableAccessor>.Instance.getName(id);
                case Category.PromoTicket:  return Singleton<Item_Promo_TicketTableAccessor>.Instance.getName(id);
                case Category.ArbeitPrj:    return Singleton<Arbeit_ProjectTableAccessor>.Instance.getName(id);
                case Category.SpSkill:      return Singleton<SkillactiveTableAccessor>.Instance.getName(id);
            }

            // Reached for any category without a case, such as UnlockItem or an integer from the
            // table that matches no enum member; the warning shows the id, not the category.
            Diagnostics.Error.warn("invalid category:" + id);
            return string.Empty;
        }

        public string getDesc()
        {
            // Same routing as getName, with two differences: PromoTicket has no description source
            // and returns empty, and Cube may take its text from the switch-time table.
            switch (category)
            {
                case Category.Resource:     return Singleton<ResourceTableAccessor>.Instance.getDesc(id);
                case Category.ExResource:   return Singleton<Item_Exchange_ResourceTableAccessor>.Instance.getDesc(id);
                case Category.UpgItem:      return Singleton<Gradeup_ItemTableAccessor>.Instance.get(id).desc;
                case Category.Character:    return Singleton<Chara_BaseTableAccessor>.Instance.getDesc(id);
                case Category.WeaponS:      goto case Category.WeaponL;
                case Category.WeaponL:      return Singleton<Weapon_BaseTableAccessor>.Instance.getDesc(id);
                case Category.EquipA:       goto case Category.EquipL;
                case Category.EquipL:       return Singleton<Equipment_BaseTableAccessor>.Instance.getDesc(id);
                case Category.Costume:      return Singleton<Costume_BaseTableAccessor>.Instance.getDesc(id);
                case Category.Accessory:    return Singleton<Accessory_BaseTableAccessor>.Instance.getDesc(id);
                case Category.Memoca:       return Singleton<MemocaTableAccessor>.Instance.getDesc(id);
                case Category.Present:      goto case Category.ExpPresent;
                case Category.ExpPresent:   return Singleton<PresentTableAccessor>.Instance.getDesc(id);
                case Category.RecycleOpt:
                    Diagnostics.Error.warn("Recycle_OptionTableAccessor.getDescが未実装");
                    return string.Empty;
                case Category.Cube:
                {
                    var table = Singleton<Analyze_Switch_TimeTableAccessor>.Instance;
                    var cubeTable = Singleton<Analyze_CubeTableAccessor>.Instance;
                    // A cube with no switch-time row uses the cube table's description.
                    if (!table.containsKeyHash(id))
                    {
                        return cubeTable.getDesc(id);
                    }
                    // Subtracting the current server time from the row's switch time gives a
                    // negative span once the switch moment has passed, and from then on the
                    // switch-time table's text is used. Example: switch at 12:00 and server time
                    // 12:05 gives -5 minutes, so the switch-time text is returned; at 11:55 it is
                    // +5 minutes and the cube text stays.
                    if (Timer.Statics.getJPTimeFromTableStr(table.getSwitchDateTime(id)).Subtract(Timer.ServerClock.CurrentJP).TotalMilliseconds < 0)
                    {
                        return table.getDesc(id);
                    }
                    return cubeTable.getDesc(id);
                }
                case Category.Title:        return Singleton<Title_BaseTableAccessor>.Instance.getDesc(id);
                case Category.Consume:      return Singleton<Item_ConsumeTableAccessor>.Instance.getDesc(id);
                case Category.Event:        return Singleton<Item_EventTableAccessor>.Instance.getDesc(id);
                case Category.Material:     return Singleton<Item_MaterialTableAccessor>.Instance.getDesc(id);
                case Category.ExpTicket:    return Singleton<Item_ExpirationTableAccessor>.Instance.getDesc(id);
                case Category.Ticket:       return Singleton<Item_TicketTableAccessor>.Instance.getDesc(id);
                case Category.FestaPt:      return Singleton<Festa_PointTableAccessor>.Instance.getDesc(id);
                case Category.FestaRsc:     return Singleton<Festa_ResourceTableAccessor>.Instance.getDesc(id);
                case Category.PromoTicket:
                    Diagnostics.Error.warn("Promo_TicketTableAccessor.getDescが未実装");
                    return string.Empty;
                case Category.ArbeitPrj:    return Singleton<Arbeit_ProjectTableAccessor>.Instance.getDesc(id);
                case Category.SpSkill:      return Singleton<SkillactiveTableAccessor>.Instance.getDesc(id);
            }

            Diagnostics.Error.warn("invalid category:" + id);
            return string.Empty;
        }

        /// <summary>
        /// Follows getDesc's routing, but Character and UnlockItem have no case here, so they leave
        /// the switch and go to getDesc; SpSkill warns and returns empty instead.
        /// </summary>
        public string getShortDesc()
        {
            switch (category)
            {
                case Category.Resource:     return Singleton<ResourceTableAccessor>.Instance.getShortDesc(id);
                case Category.ExResource:   return Singleton<Item_Exchange_ResourceTableAccessor>.Instance.getShortDesc(id);
                case Category.UpgItem:      return Singleton<Gradeup_ItemTableAccessor>.Instance.get(id).shortDesc;
                case Category.WeaponS:      goto case Category.WeaponL;
                case Category.WeaponL:      return Singleton<Weapon_BaseTableAccessor>.Instance.getShortDesc(id);
                case Category.EquipA:       goto case Category.EquipL;
                case Category.EquipL:       return Singleton<Equipment_BaseTableAccessor>.Instance.getShortDesc(id);
                case Category.Costume:      return Singleton<Costume_BaseTableAccessor>.Instance.getShortDesc(id);
                case Category.Present:      goto case Category.ExpPresent;
                case Category.ExpPresent:   return Singleton<PresentTableAccessor>.Instance.getShortDesc(id);
                case Category.Accessory:    return Singleton<Accessory_BaseTableAccessor>.Instance.getShortDesc(id);
                case Category.Memoca:       return Singleton<MemocaTableAccessor>.Instance.getShortDesc(id);
                // Cube applies the same switch-time rule as getDesc, to short descriptions.
                case Category.Cube: 
                {
                    var table = Singleton<Analyze_Switch_TimeTableAccessor>.Instance;
                    var cubeTable = Singleton<Analyze_CubeTableAccessor>.Instance;
                    if (!table.containsKeyHash(id))
                    {
                        return cubeTable.getShortDesc(id);
                    }
                    if (Timer.Statics.getJPTimeFromTableStr(table.getSwitchDateTime(id)).Subtract(Timer.ServerClock.CurrentJP).TotalMilliseconds < 0)
                    {
                        return table.getShortDesc(id);
                    }
                    return cubeTable.getShortDesc(id);
                }
                case Category.Title:        return Singleton<Title_BaseTableAccessor>.Instance.getShortDesc(id);
                case Category.Consume:      return Singleton<Item_ConsumeTableAccessor>.Instance.getShortDesc(id);
                case Category.Event:        return Singleton<Item_EventTableAccessor>.Instance.getShortDesc(id);
				case Category.Material:     return Singleton<Item_MaterialTableAccessor>.Instance.getShortDesc(id);
				case Category.ExpTicket:    return Singleton<Item_ExpirationTableAccessor>.Instance.getShortDesc(id);
                case Category.Ticket:       return Singleton<Item_TicketTableAccessor>.Instance.getShortDesc(id);
                case Category.FestaPt:      return Singleton<Festa_PointTableAccessor>.Instance.getShortDesc(id);
                case Category.FestaRsc:     return Singleton<Festa_ResourceTableAccessor>.Instance.getShortDesc(id);
                case Category.PromoTicket:
                    Diagnostics.Error.warn("Promo_TicketTableAccessor.getShortDescが未実装");
                    return string.Empty;
                case Category.ArbeitPrj:    return Singleton<Arbeit_ProjectTableAccessor>.Instance.getShortDesc(id);
                case Category.SpSkill:
                    Diagnostics.Error.warn("SpSkillのgetShortDescが未実装");
                    return string.Empty;
            }
            // Categories without a short-description case return the full description; for a
            // category getDesc also lacks, this logs getDesc's invalid-category warning.
            return getDesc();
        }
    }

    // カテゴリIDの一覧.これ使いたいから一覧残すようにしなければいけないのだけれど、IDが被ってしまっていたので仕方がない。#1240
    public enum Category : int
    {
        /// <summary>
        /// Values match the integer category column of the catalog table, which the constructor
        /// casts straight to this enum; the numbers are spaced apart, and a new member must not
        /// reuse an existing value.
        /// </summary>
        Resource    = 10,   // リソース名
        ExResource  = 15,   // 交換リソース
        UpgItem     = 20,   // 強化素材
        Character   = 30,   // キャラ
        WeaponS     = 50,   // 武器 - 小型
        WeaponL     = 55,   // 武器 - 大型
        EquipA      = 70,   // 防具 - 上半身
        EquipL      = 75,   // 防具 - 下半身
        Costume     = 100,  // 衣装
        Accessory   = 110,  // 飾り
        Memoca      = 120,  // メモカ
        Present     = 130,  // プレゼント
        ExpPresent  = 135,  // 有効期限つきプレゼント
        RecycleOpt  = 140,  // ディスク術式
        Cube        = 150,  // キューブ
        Title       = 160,  // 称号
        Consume     = 170,  // 消費アイテム
        Event       = 180,  // イベントアイテム
        Material    = 190,  // 素材アイテム
        ExpTicket   = 200,  // 有効期限つきチケット
        Ticket      = 210,  // クエストに行くためのチケット
        FestaPt     = 220,  // フェスタ報酬ポイント
        FestaRsc    = 225,  // フェスタ報酬
        PromoTicket = 230,  // プロモーションチケット
        UnlockItem  = 240,  // アンロック用アイテム
        ArbeitPrj   = 250,  // アルバイトプロジェクト
        SpSkill     = 610,  // SP専用スキル
    }

    /// <summary>
    /// ハッシュキーリスト
    /// </summary>
    public IEnumerable<uint> HashKeys {
        // Enumerates every loaded row's hash, the same ids get accepts.
        get {
            return datas_.Keys;
        }
    }

    /// <summary>
    /// One Line per catalog row, keyed by the CRC32 hash of its key; filled only in the
    /// constructor.
    /// </summary>
    private Dictionary<uint, Line> datas_ = new Dictionary<uint, Line>();

    public CatalogTableAccessor()
	{
        var catalog = new CatalogTableAccessorBase("catalog");
        foreach(var key in catalog.Keys)
        {
            // Both dictionaries are filled with Add, so two keys whose CRC32 hashes collide would
            // throw during loading.
            var hash = PMath.CRC32.compute(key);
            hash2Key_.Add(hash, key);
            var type = catalog.getType(hash);

            // gold と medal の index 取る人
            uint gold = StrId.cnv("gold");
            // The sell-price id and amount lists are parallel: the index of a currency id in one
            // selects its amount in the other. FindIndex gives -1 when the currency is absent, and
            // the row is then built with -1 for that price.
            var goldIndex = catalog.getSellPriceIds(hash).ToList().FindIndex(x => x == gold);
            uint medal = StrId.cnv("medal_001_01");
            var medalIndex = catalog.getSellPriceIds(hash).ToList().FindIndex(x => x == medal);

            // とってきて add
            datas_.Add(hash, new Line(hash, (Category)type, catalog.getRare(hash), catalog.getIcon(hash), catalog.getSortPriority(hash),
                    goldIndex < 0 ? (short)-1 : (short)catalog.getSellPriceAmounts(hash)[goldIndex],
                medalIndex < 0 ? (short)-1 : (short)catalog.getSellPriceAmounts(hash)[medalIndex]));
        }
        // After loading, lookups use only datas_ and hash2Key_, so the source table is disposed
        // here.
        catalog.Dispose();
    }

    // getするよ
    public Line get(uint id)
    {
        Line line;
        // An unknown id is reported through Diagnostics.Error.stop, and null is returned after it.
        if (!datas_.TryGetValue(id, out line))
        {
            Diagnostics.Error.stop("invalid id:" + id);
            return null;
        }
        return line;
    }

    public bool containsCategory(uint[] ids, CatalogTableAccessor.Category category)
	{
        // True when at least one id maps to a Line of the given category; an empty array gives
        // false. Every id goes through get, so an unknown id is reported there.
        return ids.Where(x => get(x).category == category).Count() > 0;
	}

    [Obsolete]
    public string getKeyFromHash(uint hash)
    {
        // Uses the dictionary indexer, so an unknown hash throws KeyNotFoundException; the
        // Obsolete attribute makes each use produce a build warning.
        return hash2Key_[hash];
    }
}
