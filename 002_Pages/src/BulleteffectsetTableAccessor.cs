/*
 * Serves bullet effect and sound settings from playerBulletEffectSet and enemyBulletEffectSet
 * through one accessor. The constructor opens both tables, keys them by the first character of
 * their name and passes the merged keys to the base hash map. Every getter, by key or by hash,
 * picks a table by the key's first character and forwards the call to that table. An empty or
 * unmatched key goes to the first table. Dispose releases both tables.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using MsgPackTable;

public sealed class BulleteffectsetTableAccessor : TableHashMap
{
	/// <summary>
	/// Sub-tables keyed by their name's first character, 'p' or 'e'; null once released.
	/// </summary>
	private Dictionary<char,BulleteffectsetTableAccessorBase> accessors_;
	/// <summary>
	/// Sum of both sub-tables' Count values, set once during the merge.
	/// </summary>
	private Int32 mergeCount_;
	/// <summary>
	/// Lazily built merged key cache, cleared by release.
	/// </summary>
	private string[] mergeKeys_;

	public BulleteffectsetTableAccessor()
		: base()
	{
		// Must precede the Keys read on the next line, because that getter walks accessors_.
		mergeTableData(new string[] { "playerBulletEffectSet","enemyBulletEffectSet" });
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
		if (accessors_ != null)
		{
			foreach (var e in accessors_)
			{
				(e.Value).Dispose();
			}
			accessors_.Clear();
			accessors_ = null;
		}

		mergeKeys_ = null;
	}

	/// <summary>
	/// キー一覧.
	/// </summary>
	public new string[] Keys
	{
		get
		{
			if (mergeKeys_ == null)
			{
				var keys = new List<string>();
				// Copies the dictionary's keys into a list and reads each table through it, in the
				// dictionary's enumeration order.
				var letters = new List<char>(accessors_.Keys);
				for(var n = 0; n < letters.Count; ++n)
				{
					keys.AddRange(accessors_[letters[n]].Keys);
				}
				// Keys held by both tables appear once; e.g. {"a","b"} and {"b","c"} give three
				// keys.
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
			return mergeCount_;
		}
	}
			
	/// <summary>
	/// 指定キーが存在するかどうか.
	/// </summary>
	public bool containsKey(string key)
	{
		// A null or empty key, or an accessor whose tables were released, gives false.
		if (accessors_ == null || string.IsNullOrEmpty(key)) {
			return false;
		}
	
		// Checks every table, not only the one the getters would route to.
		var letters = new List<char>(accessors_.Keys);
		for(var n = 0; n < letters.Count; ++n)
		{
			if (!accessors_[letters[n]].containsKey(key)) { continue; }
			return true;
		}

		return false; // ないで～.
	}

	/// <summary>
	/// 指定キーが存在するかどうか.
	/// </summary>
	public bool containsKeyHash(uint keyHash) {
		// The answer depends on the key getKeyFromHash returns; a null or empty key gives false.
		var key = getKeyFromHash (keyHash);
		return containsKey (key);
	}

	/// <summary>
	/// 指定テーブルをマージする.
	/// </summary>
	private void mergeTableData(params string[] tableNames)
	{
		if (tableNames == null || tableNames.Length == 0) { return; }
		release();
		accessors_ = new Dictionary<char,BulleteffectsetTableAccessorBase>();
		for(var n = 0; n < tableNames.Length; ++n)
		{
			// Table names must begin with different characters, since Dictionary.Add throws on a
			// repeated key.
			accessors_.Add(tableNames[n].ToCharArray()[0], new BulleteffectsetTableAccessorBase(tableNames[n], false));
		}
		
		// 要素数を計算.
		foreach(var e in accessors_)
		{
			// The total is not recomputed later, and it is a sum rather than the length of Keys.
			mergeCount_ += (e.Value).Count;
		}
	}

	/// <summary>
	/// 指定されたキーからテーブルを返す.
	/// </summary>
	private BulleteffectsetTableAccessorBase getTable(string key)
	{
		if (string.IsNullOrEmpty(key)) {
			var first = accessors_.First ();
			return first.Value;
		}

		BulleteffectsetTableAccessorBase accessor = null;
		// A key starting with 'p' is read from playerBulletEffectSet, one starting with 'e' from
		// enemyBulletEffectSet.
		if (accessors_.TryGetValue (key [0], out accessor)) {
			return accessor;
		}

		// Any other first character, such as 'x', falls back to the first table.
		var f = accessors_.First ();
		return f.Value;
	}

	/// <summary>
	/// 指定されたキーからテーブルを返す.
	/// </summary>
	private BulleteffectsetTableAccessorBase getTable(UInt32 keyHash) 
	{
		// The hash is turned back into its key, since routing needs the first character.
		var key = getKeyFromHash (keyHash);
		return getTable (key);
	}

	/// <summary>
	/// 	id.
	/// </summary>
	public string getId(string key)
	{
		// Each string getter below picks the table from the key and asks it for the same column
		// with the same key; how a missing key is answered is left to the base accessor.
		var searchTable = getTable (key);
		return searchTable.getId (key);
	}

	/// <summary>
	/// 	effectId.
	/// </summary>
	public string getEffectId(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getEffectId (key);
	}

	/// <summary>
	/// 	muzzleEffectId.
	/// </summary>
	public string getMuzzleEffectId(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getMuzzleEffectId (key);
	}

	/// <summary>
	/// 	endLifeTimeEffectId.
	/// </summary>
	public string getEndLifeTimeEffectId(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getEndLifeTimeEffectId (key);
	}

	/// <summary>
	/// 	muzzleSeIds.
	/// </summary>
	public ParameterTable.IArray<UInt32> getMuzzleSeIds(string key)
	{
		// The sound id array is returned as the sub-table gives it, with no copy made here.
		var searchTable = getTable (key);
		return searchTable.getMuzzleSeIds (key);
	}

	/// <summary>
	/// 	hitEffectId.
	/// </summary>
	public string getHitEffectId(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getHitEffectId (key);
	}

	/// <summary>
	/// 	hitSeIds.
	/// </summary>
	public ParameterTable.IArray<UInt32> getHitSeIds(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getHitSeIds (key);
	}

	/// <summary>
	/// 	バレットイベントSE.
	/// </summary>
	public UInt32 getEventBulletSeId(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getEventBulletSeId (key);
	}

	/// <summary>
	/// 	badStatusWreak.
	/// </summary>
	public string getBadStatusWreak(string key)
	{
		var searchTable = getTable (key);
		return searchTable.getBadStatusWreak (key);
	}



	/// <summary>
	/// 	id.
	/// </summary>
	public string getId(UInt32 keyHash)
	{
		// Hash overloads route by the key the hash maps to, but pass the hash itself to the chosen
		// table.
		var searchTable = getTable (keyHash);
		return searchTable.getId (keyHash);
	}

	/// <summary>
	/// 	effectId.
	/// </summary>
	public string getEffectId(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getEffectId (keyHash);
	}

	/// <summary>
	/// 	muzzleEffectId.
	/// </summary>
	public string getMuzzleEffectId(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getMuzzleEffectId (keyHash);
	}

	/// <summary>
	/// 	endLifeTimeEffectId.
	/// </summary>
	public string getEndLifeTimeEffectId(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getEndLifeTimeEffectId (keyHash);
	}

	/// <summary>
	/// 	muzzleSeIds.
	/// </summary>
	public ParameterTable.IArray<UInt32> getMuzzleSeIds(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getMuzzleSeIds (keyHash);
	}

	/// <summary>
	/// 	hitEffectId.
	/// </summary>
	public string getHitEffectId(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getHitEffectId (keyHash);
	}

	/// <summary>
	/// 	hitSeIds.
	/// </summary>
	public ParameterTable.IArray<UInt32> getHitSeIds(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		return searchTable.getHitSeIds (keyHash);
	}

	/// <summary>
	/// 	バレットイベントSE.
	/// </summary>
	public UInt32 getEventBulletSeId(UInt32 keyHash)
	{
		// The sound id is returned as stored in whichever table the key's first character selects.
		var searchTable = getTable (keyHash);
		return searchTable.getEventBulletSeId (keyHash);
	}

	/// <summary>
	/// 	badStatusWreak.
	/// </summary>
	public string getBadStatusWreak(UInt32 keyHash)
	{
		var searchTable = getTable (keyHash);
		// A new column needs both a string overload and a hash overload here, each forwarding to
		// the base getter of the same name.
		return searchTable.getBadStatusWreak (keyHash);
	}

}
