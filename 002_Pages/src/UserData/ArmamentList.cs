/*
 * Keeps a player's armaments of one kind in two tables: owned items keyed by unique id, and
 * default items keyed by base id that exist without per-user data. Adding or removing owned items
 * also updates a count per exchange-limit group. EquipList and WepList fix the item type and map
 * categories 0 and 1 to the two slots of a character's default pack. ArmaList holds the shared
 * lookup logic. clear empties all three tables and then refills the defaults from the base table.
 */
namespace UserData
{
	using System.Collections.Generic;
	using System.Linq;

	public class EquipList : ArmaList<Equip>
	{
		public EquipList() : base() { }

		/// <summary>
		/// The category enum is passed on as an int, where 0 picks the pack's armEquip slot and 1
		/// its legEquip slot.
		/// </summary>
		public Equip getDefault(Armament_SeriesTableAccessor.Series series, Equipment_BaseTableAccessor.Category category, uint charaId, bool withError=true ) { return this.getDefaultCore( series,(int)category, charaId, withError); }
		public Equip getUnique(long uniId, Equipment_BaseTableAccessor.Category category, uint charaId, bool withError = true) { return this.getUniqueCore(uniId, (int)category, charaId, withError); }
		
		public override void add(Equip value)
		{
			this.addCore(value.UniqueId,value);
		}

		/// <summary>
		/// Creates one fresh instance for each base id the equipment table flags as default and
		/// stores it by base id, outside the owned table.
		/// </summary>
		protected override void addAllDefault()
		{
			var et = Singleton<Equipment_BaseTableAccessor>.Instance;
			foreach (var baseId in et.HashKeys)
			{
				if (!et.getIsDefault(baseId)) continue;
				Equip armament = new Equip(baseId, 1, 0, 0, Container.Statics.empAry<uint>(), 0, Container.Statics.empAry<uint>(), 0, false);
				addDefault(armament);
			}
		}

		protected override Equip getDefaultCore0(Armament_DefaultTableAccessor.Pack pack)
		{
			return getDefaultCore(pack.armEquip);
		}

		protected override Equip getDefaultCore1(Armament_DefaultTableAccessor.Pack pack)
		{
			return getDefaultCore(pack.legEquip);
		}

	}

	public class WepList : ArmaList<Wep>
	{
		public WepList() : base() { }

		/// <summary>
		/// Category 0 resolves through the pack's wepShort slot and 1 through its wepLong slot.
		/// </summary>
		public Wep getDefault(Armament_SeriesTableAccessor.Series series, Weapon_BaseTableAccessor.Category category, uint charaId, bool withError = true) { return this.getDefaultCore(series,(int)category,charaId, withError); }
		public Wep getUnique(long uniId, Weapon_BaseTableAccessor.Category category, uint charaId, bool withError = true) { return this.getUniqueCore(uniId, (int)category, charaId, withError); }
		
		public override void add(Wep value)
		{
			this.addCore( value.UniqueId,value);
		}

		/// <summary>
		/// Same filling as the equipment list, but driven by the weapon base table.
		/// </summary>
		protected override void addAllDefault()
		{
			var wt = Singleton<Weapon_BaseTableAccessor>.Instance;
			foreach (var baseId in wt.HashKeys)
			{
				if (!wt.getIsDefault(baseId)) continue;
				Wep armament = new Wep(baseId, 1, 0, 0, Container.Statics.empAry<uint>(), 0, Container.Statics.empAry<uint>(), 0, false);
				addDefault(armament);
			}
		}

		protected override Wep getDefaultCore0(Armament_DefaultTableAccessor.Pack pack)
		{
			return getDefaultCore(pack.wepShort);
		}

		protected override Wep getDefaultCore1(Armament_DefaultTableAccessor.Pack pack)
		{
			return getDefaultCore(pack.wepLong);
		}
	}

	
	/// <summary>
	/// アーマメントリスト
	/// </summary>
	public abstract class ArmaList<T> where T : Arma
	{
		private const int DEFAULT0 = 0;
		private const int DEFAULT1 = 1;

		public abstract void add(T value);

		/// <summary>
		/// デフォルト武装をすべて登録
		/// </summary>
		protected abstract void addAllDefault();

		#region ##### private #####
		/// <summary>
		/// ユニークID,データ
		/// </summary>
		private Dictionary<long, T> uniqueDic_ = new Dictionary<long, T>();

		/// <summary>
		/// 個別ユーザーデータを持たない(無限に存在している武装)
		/// </summary>
		private Dictionary<uint, T> defaultDic_ = new Dictionary<uint, T>();

		/// <summary>
		/// 交換上限グループIDと所持数の辞書
		/// </summary>
		private Dictionary<uint, int> exgLmtGrpCnt_ = new Dictionary<uint, int>();
		#endregion

		#region ##### プロパティ #####
		/// <summary>
		/// 保有している固有データ数
		/// </summary>
		public int Count { get { return uniqueDic_.Count; } }
		#endregion

		#region ##### メソッド #####
		protected ArmaList()
		{}

		/// <summary>
		/// 全消しして登録し直し
		/// </summary>
		public void clear()
		{
			uniqueDic_.Clear();
			defaultDic_.Clear();
			exgLmtGrpCnt_.Clear();
			// Defaults are re-added last, so a cleared list still serves default lookups.
			addAllDefault();
		}

		public T[] findAll(System.Predicate<KeyValuePair<long, T>> match)
		{
			// Only owned items are searched; default items are never returned here.
			return (from p in uniqueDic_ where match.Invoke(p) select p.Value).ToArray();
		}

		public T getUnique(long uniqueId, bool withError = true)
		{
			T equipData = null;
			uniqueDic_.TryGetValue(uniqueId, out equipData);
			// A missing id yields null, and withError only decides whether it is also reported.
			if (equipData == null)
			{
				if (withError)
				{
					Diagnostics.Error.stop(uniqueId.ToString() + " is not fonded in ArmamentSettingList");
				}
			}

			return equipData;
		}

		public int getExgLmtGrpCnt(uint exgLmtGrpId)
		{
			int cnt = 0;
			// A group that was never counted reads as 0.
			if( exgLmtGrpCnt_.TryGetValue( exgLmtGrpId, out cnt)){
				return cnt;
			}
			return 0;
		}
		#endregion



		#region ##### protected・private #####
		/// <summary>
		/// アーマメント追加
		/// </summary>
		/// <param name="uniqueId">ユニークID</param>
		/// <param name="value">データ</param>
		protected void addCore(long uniqueId, T value )
		{
			// A unique id of 0 is rejected with a warning, so items without one never reach the
			// owned table.
			if (uniqueId == 0)
			{
				Diagnostics.Error.warn("");
				return;
			}

			// Add throws on a duplicate id before the group count changes, so the counts stay in
			// step with the table.
			uniqueDic_.Add(uniqueId, value);

			// 交換上限グループの所持数を加算する
			if (value.ExgLmtGrpId != 0)
			{
				int cnt = 0;
				if(exgLmtGrpCnt_.TryGetValue(value.ExgLmtGrpId, out cnt))
				{
					exgLmtGrpCnt_[value.ExgLmtGrpId] = cnt + 1;
				}else{
					exgLmtGrpCnt_.Add( value.ExgLmtGrpId, 1);
				}
			}
		}

		/// <summary>
		/// アーマメント取得の共通処理
		/// </summary>
		/// <param name="uniqueId">ユニークID</param>
		/// <param name="category">取得したい武装のカテゴリ</param>
		/// <param name="charaBaseId">キャラクターベースID</param>
		/// <param name="withError">Falseに設定すると、取得失敗時でもエラーが起きない</param>
		/// <returns>waring! 取得結果が空の場合にnullを返すので呼び出し元でnullチェックしてください</returns>
		protected T getUniqueCore(long uniqueId, int category, uint charaBaseId, bool withError = true)
		{
			T value = null;

			// A unique id of 0 means nothing is set, and it returns null without any report.
			if (uniqueId != 0)
			{
				value = getUnique(uniqueId, false);
			}
			else
			{
				return value;
			}

			if (value == null)
			{
				if (withError)
				{
					// The character id is used only in this message.
					Diagnostics.Error.stop(uniqueId.ToString() + " is not fonded in ArmamentSettingList /CharaBaseId = " + CharaAccessor.getId(charaBaseId));
				}
			}

			return value;
		}

		/// <summary>
		/// デフォルトのアーマメント取得
		/// </summary>
		/// <param name="series"></param>
		/// <param name="category">0 or 1</param>
		/// <param name="charaBaseId"></param>
		/// <param name="withError"></param>
		/// <returns></returns>
		protected T getDefaultCore(Armament_SeriesTableAccessor.Series series, int category, uint charaBaseId, bool withError = true)
		{
			T armament = null;
			// The lookup runs as a chain. The character base id gives a default pack id. The pack
			// for the series gives the base id held in the slot chosen by category. defaultDic_
			// then turns that base id into the shared default item.
			var packId = CharaAccessor.getArmaDefaultId(charaBaseId);
			
			var pack = Singleton<Armament_DefaultTableAccessor>.Instance.get(packId, series);

			// 武器 武装 
			switch (category)
			{
				case 0: armament = getDefaultCore0(pack); break;
				case 1: armament = getDefaultCore1(pack); break;
				// Any category other than 0 or 1 is reported and leaves the result null.
				default: Diagnostics.Error.stop("this category is not founded in ArmamentSettingList / category: " + category + " / charaBaseId: " + charaBaseId + " / series: " + series); break;
			}

			if (armament == null)
			{
				if (withError)
				{
					Diagnostics.Error.stop("default of " + series.ToString() + " is not fonded in ArmamentSettingList /CharaBaseId = " + CharaAccessor.getId(charaBaseId));
				}
			}

			return armament;
		}

		/// <summary>
		/// positionに関する部分のみ抽象化して書いた
		/// </summary>
		protected abstract T getDefaultCore0(Armament_DefaultTableAccessor.Pack pack);
		protected abstract T getDefaultCore1(Armament_DefaultTableAccessor.Pack pack);

		protected Chara_BaseTableAccessor CharaAccessor { get { return Singleton<Chara_BaseTableAccessor>.Instance; } }

		/// <summary>
		/// 既に追加済みのデフォルト武装がある場合は 新しい方を破棄する
		/// </summary>
		protected void addDefault(T value)
		{
			// The first instance stored for a base id is kept; later ones with the same id are
			// dropped.
			if (!defaultDic_.ContainsKey(value.Id))
			{
				defaultDic_.Add(value.Id, value);
			}
		}

		/// <summary>
		/// warn 用のデフォルトをget
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		protected T getDefaultCore(uint id)
		{
			T value = null;
			// An unknown base id gives null.
			defaultDic_.TryGetValue(id, out value);

			return value;
		}		

		public void remove(long uniId)
		{
			if (uniId == 0)
			{
				Diagnostics.Error.warn("");
			}
			else
			{
				// The id must be present: the indexer throws before any count or table change
				// otherwise.
				var data = uniqueDic_[uniId];

				// 交換上限グループの所持数を減算する
				if (data.ExgLmtGrpId != 0)
				{
					// The group count is lowered before the item leaves the table, mirroring the
					// increment in addCore.
					exgLmtGrpCnt_[data.ExgLmtGrpId] = exgLmtGrpCnt_[data.ExgLmtGrpId] - 1;
				}

				uniqueDic_.Remove(uniId);
			}
		}
		#endregion

	}
}
