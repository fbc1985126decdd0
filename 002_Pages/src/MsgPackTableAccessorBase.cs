/*
 * Holds one table of rows loaded through TableAccessor. reset releases any earlier file, loads
 * fileName, takes its tableName entry as the row map and rebuilds the hash-to-key lookup from the
 * row keys. Rows are then read by key or key hash through get, and release drops them and unloads
 * the file.
 */
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// MessagePack counterpart of JsonTableAccessorBase: the file holds a map whose tableName entry maps
/// each row key to a ParameterTable.Map of columns keyed by the CRC32 of the column name.
/// </summary>
public abstract class MsgPackTableAccessorBase : TableHashMap
{
	// 要素テーブル
	ParameterTable.Map table_;
	// 読み込んだファイル名
	string fileName_;
	// キーリスト
	string[] keys_;

	public uint AccessCount { get; private set; }

	public string[] Keys
	{
		get
		{
			if (keys_ == null)
			{
				// Built once and cached; release clears the cache so the next reset rebuilds it.
				keys_ = table_ == null ? new string[0] : table_.Keys.Select(i => i.ToString()).ToArray();
			}
			return keys_;
		}
	}

	public int Count
	{
		get { return table_ == null ? 0 : table_.Count; }
	}

	public bool containsKey(string key)
	{
		if (table_ == null || string.IsNullOrEmpty(key))
		{
			return false;
		}
		return table_.ContainsKey(key);
	}

	public bool containsKeyHash(uint keyHash)
	{
		return containsKey(getKeyFromHash(keyHash));
	}

	public bool reset(string fileName, string tableName, bool isResources)
	{
		release();

		var root = TableAccessor.Instance.getMap(fileName, isResources);
		// Set before the table check, so release still unloads a file whose table entry is
		// missing.
		fileName_ = fileName;

		object table = null;
		if (root != null)
		{
			root.TryGetValue(tableName, out table);
		}
		table_ = table as ParameterTable.Map;
		if (table_ == null)
		{
			UnityEngine.Debug.LogError("table reset is failed: " + fileName);
			return false;
		}

		// table_ is already set here, so Keys lists this table's rows.
		resetHash2KeyMap(Keys);
		return true;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing)
		{
			release();
		}
		base.Dispose(disposing);
	}

	/// <summary> テーブル破棄 </summary>
	public virtual void release()
	{
		// A second call, or a call before any reset, does nothing.
		if (fileName_ == null)
		{
			return;
		}
		table_ = null;
		keys_ = null;
		if (TableAccessor.Valid)
		{
			TableAccessor.Instance.unload(fileName_);
		}
		fileName_ = null;
	}

	// キーを指定してテーブルを参照
	protected ParameterTable.Map get(string key)
	{
		// Counted before the checks, so misses and null keys count as well.
		AccessCount++;
		object row;
		if (table_ == null || key == null || !table_.TryGetValue(key, out row))
		{
			return null;
		}
		return row as ParameterTable.Map;
	}

	// ハッシュキーを指定してテーブルの要素を参照
	protected ParameterTable.Map get(uint keyHash)
	{
		return get(getKeyFromHash(keyHash));
	}
}
