/*
 * Serves read-only per-level rows of growth tables chosen by a type name, creating each table
 * accessor and each row only when first asked for and caching both for the object's lifetime.
 * getRow hashes the type name with CRC32 to find that type's table and its 100-slot row array. An
 * empty slot is filled with a Data built from the table, using the level's precomputed key.
 */
using System.Linq;
using Container;
using Diagnostics;
using PMath;

public class Quality_GrowthTableAccessor
{
	const int QUALITY_MAX = 100;

	uint[] levelKeys_;
	System.Collections.Generic.Dictionary<uint, Data[]> cache_; // type keyの集約キャッシュ

	System.Collections.Generic.Dictionary<uint, Quality_GrowthTableAccessorCore> table_; // type keyで設定される

	public Quality_GrowthTableAccessor()
	{
		setup();
	}

	private void setup()
	{
		// Level keys are CRC32 of the decimal strings "0" to "99" with seed uint.MaxValue, so
		// level 7 reads the row keyed by the hash of "7".
		levelKeys_ = Enumerable.Range(0, QUALITY_MAX)
			.Select(i => CRC32.compute(i.ToString(), uint.MaxValue)).ToArray();
		cache_ = new System.Collections.Generic.Dictionary<uint, Data[]>();
		table_ = new System.Collections.Generic.Dictionary<uint, Quality_GrowthTableAccessorCore>();
	}

	public Data getRow(string type, int level)
	{
		var typeKey = CRC32.compute(type, uint.MaxValue);
		Data[] cache;
		if (!cache_.TryGetValue(typeKey, out cache))
		{
			cache = new Data[QUALITY_MAX];
			cache_.Add(typeKey, cache);
		}
		// Only levels 0 to 99 are valid; any other value throws here on the array index.
		var ret = cache[level];
		if (ret == null)
		{
			Quality_GrowthTableAccessorCore primaryAccessor;
			if (!table_.TryGetValue(typeKey, out primaryAccessor))
			{
				// Created on the first missing row of a type, so a table is opened only once one
				// of its rows is needed.
				primaryAccessor = new Quality_GrowthTableAccessorCore(type);
				table_.Add(typeKey, primaryAccessor);
			}
			ret = new Data(primaryAccessor, levelKeys_[level]);
			cache[level] = ret;
		}
		return ret;
	}

	public class Quality_GrowthTableAccessorCore : global::MsgPackTable.Quality_GrowthTableAccessorBase
	{
		public Quality_GrowthTableAccessorCore(string name)
			: base(name, false) { }
	}

	public class Data
	{
		/// <summary>
		/// Every column is read once here, so later property reads never go back to the table.
		/// </summary>
		public Data(Quality_GrowthTableAccessorCore table, uint key)
		{
			Hp = table.getHp(key);
			Spd = table.getSpd(key);
			Def = table.getDef(key);
			LongAtk = table.getLongAtk(key);
			LongAttr = table.getLongAttr(key).toArray();
			ShortAtk = table.getShortAtk(key);
			ShortAttr = table.getShortAttr(key).toArray();
		}

		public short Hp { get; private set; }
		public short Spd { get; private set; }
		public short Def { get; private set; }
		public short LongAtk { get; private set; }
		public short[] LongAttr { get; private set; }
		public short ShortAtk { get; private set; }
		public short[] ShortAttr { get; private set; }
	}
}
