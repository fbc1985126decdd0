/*
 * Serves ballistics parameters from two tables, playerBallisticsParameter and
 * enemyBallisticsParameter, through one accessor. The constructor opens both tables and keys each
 * by the first character of its name. It then passes the merged key list to the base hash map.
 * Each getter, by string key or by hash, picks a table by the key's first character and forwards
 * the same call to that table. An empty key, or one whose first character matches no table, goes
 * to the first table. Dispose releases both tables, and the getters need accessors_ filled, so
 * they belong before Dispose.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MsgPackTable;

public class BallisticsparameterTableAccessor : TableHashMap
{
	/// <summary>
	/// Sub-table accessors keyed by the first character of their table name, 'p' for
	/// playerBallisticsParameter and 'e' for enemyBallisticsParameter; null once released.
	/// </summary>
	private Dictionary<char,BallisticsparameterTableAccessorBase> accessors_;
	/// <summary>
	/// Sum of the sub-tables' Count values, added up once when the tables are merged.
	/// </summary>
	private Int32 mergeCount_;
	/// <summary>
	/// Cached merged key list; null until Keys is first read, and null again after release.
	/// </summary>
	private string[] mergeKeys_;

	public BallisticsparameterTableAccessor()
		: base()
	{
		// Must run first, because the Keys getter used on the next line walks accessors_, which
		// only this call fills.
		mergeTableData(new string[] { "playerBallisticsParameter","enemyBallisticsParameter" });
		// Passes every key from both tables to the base class; the hash overloads below turn
		// hashes back into keys with the base class's getKeyFromHash.
		resetHash2KeyMap(Keys);
	}

	protected override void Dispose(bool disposing)
	{
		// Sub-tables are disposed only on an explicit Dispose; the base class is disposed either
		// way.
		if (disposing)
		{
			release();
		}
		
		base.Dispose(disposing);
	}

	private void release()
	{
		// The null check makes a second release, or a release before any merge, leave the tables
		// alone.
		if (accessors_ != null)
		{
			foreach (var e in accessors_)
			{
				(e.Value).Dispose();
			}
			accessors_.Clear();
			accessors_ = null;
		}

		// The key cache was built from the released tables, so it is dropped with them.
		mergeKeys_ = null;
	}

	/// <summary>
	/// キー一覧.
	/// </summary>
	public new string[] Keys
	{
		get
		{
			// Built on the first read and reused after that; later changes inside a sub-table do
			// not refresh it.
			if (mergeKeys_ == null)
			{
				var keys = new List<string>();
				foreach (var e in accessors_)
				{
					keys.AddRange(e.Value.Keys);
				}
				// Distinct drops keys that both tables hold; e.g. tables with keys {"a","b"} and
				// {"b","c"} give three keys, not four.
				mergeKeys_ = keys.Distinct().ToArray();
			}
			return mergeKeys_;
		}
	}

	/// <summary>
	/// 要素数.
	/// </summary>
	public Int32 Count
	{
		get
		{
			// Fixed at merge time as a sum over both tables, so it is not taken from the length of
			// Keys.
			return mergeCount_;
		}
	}
			
	/// <summary>
	/// 指定キーが存在するかどうか.
	/// </summary>
	public bool containsKey(string key)
	{
		// Null or empty keys, and an accessor whose tables were released, both answer false
		// instead of throwing.
		if (accessors_ == null || string.IsNullOrEmpty(key)) {
			return false;
		}
	
		// Searches every sub-table, unlike the getters, which read only the one table picked by
		// the first character.
		foreach (var e in accessors_)
		{
			if (!(e.Value).containsKey(key)) { continue; }
			return true;
		}

		return false; // ないで～.
	}

	/// <summary>
	/// 指定キーが存在するかどうか.
	/// </summary>
	public bool containsKeyHash(uint keyHash) {
		// The answer rests on the key that getKeyFromHash returns; a null or empty key makes it
		// false.
		var key = getKeyFromHash (keyHash);
		return containsKey (key);
	}

	/// <summary>
	/// 指定テーブルをマージする.
	/// </summary>
	private void mergeTableData(params string[] tableNames)
	{
		// An empty name list returns early and leaves any existing tables in place.
		if (tableNames == null || tableNames.Length == 0) { return; }
		// Disposes tables from an earlier merge before replacing them.
		release();
		accessors_ = new Dictionary<char,BallisticsparameterTableAccessorBase>();
		for(var n = 0; n < tableNames.Length; ++n)
		{
			// Each table is keyed by its name's first character, so the names must start with
			// different characters; Dictionary.Add throws on a repeat, as two names starting with
			// 'p' would cause.
			accessors_.Add(tableNames[n].ToCharArray()[0], new BallisticsparameterTableAccessorBase(tableNames[n], false));
		}
		
		// 要素数を計算.
		foreach(var e in accessors_)
		{
			// Each sub-table's Count is added once here, and the total is not updated afterwards.
			mergeCount_ += (e.Value).Count;
		}
	}

	/// <summary>
	/// 指定されたキーからテーブルを返す.
	/// </summary>
	private BallisticsparameterTableAccessorBase getTable(string key)
	{
		// An empty key goes to the first table the dictionary enumerates rather than failing.
		if (string.IsNullOrEmpty(key)) {
			var first = accessors_.First ();
			return first.Value;
		}

		BallisticsparameterTableAccessorBase accessor = null;
		// Routes by the key's first character: a key starting with 'e' is answered by
		// enemyBallisticsParameter, one starting with 'p' by playerBallisticsParameter.
		if (accessors_.TryGetValue (key [0], out accessor)) {
			return accessor;
		}

		// Any other first character, say 'x', also goes to the first table, so a table is returned
		// whenever accessors_ holds one.
		var f = accessors_.First ();
		return f.Value;
	}

	/// <summary>
	/// 指定されたキーからテーブルを返す.
	/// </summary>
	private BallisticsparameterTableAccessorBase getTable(UInt32 keyHash) 
	{
		// The hash is mapped back to its key string first, because routing needs the key's first
		// character.
		var key = getKeyFromHash (keyHash);
		return getTable (key);
	}

	/// <summary>
	/// 	id.
	/// </summary>
	public string getId(string key)
	{
		// Each string getter below has this shape: pick the table from the key, then ask that
		// table for the same column with the same key. What a key missing from that table yields
		// is left to the base accessor.
		var searchTable = getTable (key);
		return searchTable.getId (key);
	}

	/// <summary>
	/// 	typeId.
	/// </summary>
	public float getTypeId(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getTypeId (key);
	}

	/// <summary>
	/// 	speed.
	/// </summary>
	public float getSpeed(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getSpeed (key);
	}

	/// <summary>
	/// 	accel.
	/// </summary>
	public float getAccel(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getAccel (key);
	}

	/// <summary>
	/// 	accelStart.
	/// </summary>
	public float getAccelStart(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getAccelStart (key);
	}

	/// <summary>
	/// 	speedMax.
	/// </summary>
	public float getSpeedMax(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getSpeedMax (key);
	}

	/// <summary>
	/// 	lifeTime.
	/// </summary>
	public float getLifeTime(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getLifeTime (key);
	}

	/// <summary>
	/// 	rangeMax.
	/// </summary>
	public float getRangeMax(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getRangeMax (key);
	}

	/// <summary>
	/// 	rangeMin.
	/// </summary>
	public float getRangeMin(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getRangeMin (key);
	}

	/// <summary>
	/// 	decayStartRatio.
	/// </summary>
	public float getDecayStartRatio(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getDecayStartRatio (key);
	}

	/// <summary>
	/// 	decayMaxRatio.
	/// </summary>
	public float getDecayMaxRatio(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getDecayMaxRatio (key);
	}

	/// <summary>
	/// ブーストチャージあり弾の減衰開始変化率.
	/// </summary>
	public float getDecayBSTStartRatio(string key)
	{
		// Read from the same routed table as the plain decay ratios above, so one key gives both
		// sets of ratios from one table.
		var searchTable = getTable (key);
		return searchTable.getDecayBSTStartRatio (key);
	}

	/// <summary>
	///  ブーストチャージあり弾の最小ダメージ率が設定値になる距離率.
	/// </summary>
	public float getDecayBSTEndRatio(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getDecayBSTEndRatio (key);
	}

	/// <summary>
	/// ブーストチャージあり弾の確保ダメージ率.
	/// </summary>
	public float getDecayBSTMaxRatio(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getDecayBSTMaxRatio (key);
	}

	/// <summary>
	/// 	correctRatio.
	/// </summary>
	public float getCorrectRatio(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectRatio (key);
	}

	/// <summary>
	/// 	correctAdd.
	/// </summary>
	public float getCorrectAdd(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectAdd (key);
	}

	/// <summary>
	/// 	correctMax.
	/// </summary>
	public float getCorrectMax(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectMax (key);
	}

	/// <summary>
	/// 	correctStart.
	/// </summary>
	public float getCorrectStart(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectStart (key);
	}

	/// <summary>
	/// 	correctTime.
	/// </summary>
	public float getCorrectTime(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectTime (key);
	}

	/// <summary>
	/// 	correctEndRange.
	/// </summary>
	public float getCorrectEndRange(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectEndRange (key);
	}

	/// <summary>
	/// 	CorrectEndRangeStartDist.
	/// </summary>
	public float getCorrectEndRangeStartDist(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectEndRangeStartDist (key);
	}

	/// <summary>
	/// 	correctAngleMax.
	/// </summary>
	public float getCorrectAngleMax(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectAngleMax (key);
	}

	/// <summary>
	/// 	correctDistMax.
	/// </summary>
	public float getCorrectDistMax(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectDistMax (key);
	}

	/// <summary>
	/// 	correctDistDecay.
	/// </summary>
	public float getCorrectDistDecay(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getCorrectDistDecay (key);
	}

	/// <summary>
	/// 	衛星SE/VFXをアタッチするか.
	/// </summary>
	public bool getSatelliteAttach(string key)
	{
		// The flag is returned exactly as the routed table stores it for this key.
		var searchTable = getTable (key);
		return searchTable.getSatelliteAttach (key);
	}

	/// <summary>
	/// 	アタッチするモデルバトルのノード.
	/// </summary>
	public string getSatelliteNode(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getSatelliteNode (key);
	}

	/// <summary>
	/// 	モデルバトルノードを基準にしたオフセット.
	/// </summary>
	public ParameterTable.IArray<float> getSatelliteOffset(string key)
	{
		// The array object comes straight from the sub-table; this method makes no copy of it.
		var searchTable = getTable (key);
		return searchTable.getSatelliteOffset (key);
	}

	/// <summary>
	/// 	オフセットを適応した位置が何度動くか.
	/// </summary>
	public ParameterTable.IArray<float> getSatelliteAxis(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getSatelliteAxis (key);
	}

	/// <summary>
	/// 	オフセットの回転半径（半周=180）.
	/// </summary>
	public float getSatelliteRadius(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getSatelliteRadius (key);
	}

	/// <summary>
	/// 	オフセットの回転の開始地点で付与する角度.
	/// </summary>
	public float getSatelliteAngleStart(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getSatelliteAngleStart (key);
	}



	/// <summary>
	/// 	id.
	/// </summary>
	public string getId(UInt32 keyHash)
	{
		// Hash overloads route by the key that the hash maps to, but they pass the hash itself,
		// not that key, to the chosen table.
		var searchTable = getTable (keyHash);
		return searchTable.getId (keyHash);
	}

	/// <summary>
	/// 	typeId.
	/// </summary>
	public float getTypeId(UInt32 keyHash)
	{
		// Routing follows getTable(UInt32): a hash whose key is empty or unmatched is answered by
		// the first table.
		var searchTable = getTable (keyHash);
		return searchTable.getTypeId (keyHash);
	}

	/// <summary>
	/// 	speed.
	/// </summary>
	public float getSpeed(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getSpeed (keyHash);
	}

	/// <summary>
	/// 	accel.
	/// </summary>
	public float getAccel(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getAccel (keyHash);
	}

	/// <summary>
	/// 	accelStart.
	/// </summary>
	public float getAccelStart(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getAccelStart (keyHash);
	}

	/// <summary>
	/// 	speedMax.
	/// </summary>
	public float getSpeedMax(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getSpeedMax (keyHash);
	}

	/// <summary>
	/// 	lifeTime.
	/// </summary>
	public float getLifeTime(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getLifeTime (keyHash);
	}

	/// <summary>
	/// 	rangeMax.
	/// </summary>
	public float getRangeMax(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getRangeMax (keyHash);
	}

	/// <summary>
	/// 	rangeMin.
	/// </summary>
	public float getRangeMin(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getRangeMin (keyHash);
	}

	/// <summary>
	/// 	decayStartRatio.
	/// </summary>
	public float getDecayStartRatio(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getDecayStartRatio (keyHash);
	}

	/// <summary>
	/// 	decayMaxRatio.
	/// </summary>
	public float getDecayMaxRatio(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getDecayMaxRatio (keyHash);
	}

	/// <summary>
	/// ブーストチャージあり弾の減衰開始変化率.
	/// </summary>
	public float getDecayBSTStartRatio(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getDecayBSTStartRatio (keyHash);
	}

	/// <summary>
	///  ブーストチャージあり弾の最小ダメージ率が設定値になる距離率.
	/// </summary>
	public float getDecayBSTEndRatio(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getDecayBSTEndRatio (keyHash);
	}

	/// <summary>
	/// ブーストチャージあり弾の確保ダメージ率.
	/// </summary>
	public float getDecayBSTMaxRatio(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getDecayBSTMaxRatio (keyHash);
	}

	/// <summary>
	/// 	correctRatio.
	/// </summary>
	public float getCorrectRatio(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectRatio (keyHash);
	}

	/// <summary>
	/// 	correctAdd.
	/// </summary>
	public float getCorrectAdd(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectAdd (keyHash);
	}

	/// <summary>
	/// 	correctMax.
	/// </summary>
	public float getCorrectMax(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectMax (keyHash);
	}

	/// <summary>
	/// 	correctStart.
	/// </summary>
	public float getCorrectStart(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectStart (keyHash);
	}

	/// <summary>
	/// 	correctTime.
	/// </summary>
	public float getCorrectTime(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectTime (keyHash);
	}

	/// <summary>
	/// 	correctEndRange.
	/// </summary>
	public float getCorrectEndRange(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectEndRange (keyHash);
	}

	/// <summary>
	/// 	CorrectEndRangeStartDist.
	/// </summary>
	public float getCorrectEndRangeStartDist(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectEndRangeStartDist (keyHash);
	}

	/// <summary>
	/// 	correctAngleMax.
	/// </summary>
	public float getCorrectAngleMax(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectAngleMax (keyHash);
	}

	/// <summary>
	/// 	correctDistMax.
	/// </summary>
	public float getCorrectDistMax(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectDistMax (keyHash);
	}

	/// <summary>
	/// 	correctDistDecay.
	/// </summary>
	public float getCorrectDistDecay(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getCorrectDistDecay (keyHash);
	}

	/// <summary>
	/// 	衛星SE/VFXをアタッチするか.
	/// </summary>
	public bool getSatelliteAttach(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getSatelliteAttach (keyHash);
	}

	/// <summary>
	/// 	アタッチするモデルバトルのノード.
	/// </summary>
	public string getSatelliteNode(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getSatelliteNode (keyHash);
	}

	/// <summary>
	/// 	モデルバトルノードを基準にしたオフセット.
	/// </summary>
	public ParameterTable.IArray<float> getSatelliteOffset(UInt32 keyHash)
	{
		// A key and its hash reach the same table, provided getKeyFromHash maps the hash back to
		// that key.
		var searchTable = getTable (keyHash);
		return searchTable.getSatelliteOffset (keyHash);
	}

	/// <summary>
	/// 	オフセットを適応した位置が何度動くか.
	/// </summary>
	public ParameterTable.IArray<float> getSatelliteAxis(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getSatelliteAxis (keyHash);
	}

	/// <summary>
	/// 	オフセットの回転半径（半周=180）.
	/// </summary>
	public float getSatelliteRadius(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getSatelliteRadius (keyHash);
	}

	/// <summary>
	/// 	オフセットの回転の開始地点で付与する角度.
	/// </summary>
	public float getSatelliteAngleStart(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		// A new column needs both a string overload and a hash overload here, each forwarding to
		// the base getter of the same name.
		return searchTable.getSatelliteAngleStart (keyHash);
	}

}
