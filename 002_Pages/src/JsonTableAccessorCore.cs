using System;
using System.Collections.Generic;

/// <summary>
/// Minimal JSON table reader: the rootKey entry of the file, its rows as
/// Dictionary&lt;string, object&gt;. JsonTableAccessorBase adds hash keys and typed getters.
/// </summary>
public abstract class JsonTableAccessorCore : IDisposable
{
	Dictionary<string, object> table_;
	string fileName_;

	protected Dictionary<string, object> Table
	{
		get { return table_; }
	}

	public bool reset(string fileName, string rootKey, bool isResources)
	{
		release();

		var accessor = TableAccessor.Instance;
		var root = isResources ? accessor.getResources(fileName) : accessor.get(fileName);
		fileName_ = fileName;

		object table = null;
		if (root != null)
		{
			root.TryGetValue(rootKey, out table);
		}
		table_ = table as Dictionary<string, object>;
		if (table_ == null)
		{
			UnityEngine.Debug.LogError("table reset is failed: " + fileName);
			return false;
		}
		return true;
	}

	protected Dictionary<string, object> get(string key)
	{
		object value;
		if (table_ == null || key == null || !table_.TryGetValue(key, out value))
		{
			return null;
		}
		return value as Dictionary<string, object>;
	}

	public virtual void release()
	{
		if (fileName_ == null)
		{
			return;
		}
		table_ = null;
		if (TableAccessor.Valid)
		{
			TableAccessor.Instance.unload(fileName_);
		}
		fileName_ = null;
	}

	public void Dispose()
	{
		release();
	}
}
