/*
 * Serves nameplate rows, each a set of text columns, looked up by the CRC32 hash of the row id.
 * Every column is an offset and length into strBuffer_. For example, a column with offset 12 and
 * len 4 comes back as the four characters starting at index 12. OnEnable maps each id hash to its
 * row index in keySlot_, and every getter reads that map, returning null when the key is absent.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class NameplateTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType name;
		public ScriptableTableBase.StringType nameRuby;
		public ScriptableTableBase.StringType handleIcon;
		public ScriptableTableBase.StringType handleName;
		public ScriptableTableBase.StringType miniIcon;
		
	}
	
	[UnityEngine.SerializeField]
	private Data[] data_;
	
	public override string[] Keys
	{
		get
		{
			var keys = new string[Count];
			for (var i = 0; i < data_.Length; ++i)
			{
				// Each read builds new strings, one per row, in array order.
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	
	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}
	
	private void OnEnable()
	{
		if (data_ == null || data_.Length == 0)
		{
			return;
		}
		// Each enable creates a new dictionary, so no entry from an earlier enable survives.
		keySlot_ = new Dictionary<uint, int>();
		for (var i = 0; i < data_.Length; ++i)
		{
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			keySlot_.Add(key, i);
		}
		// Marks the asset read-only in the Unity Inspector.
		hideFlags = HideFlags.NotEditable;
	}
	
	/// <summary>
	/// getId also serves as a presence test: a null result means no row has this key.
	/// </summary>
	public System.String getId(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].id;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].name;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getNameRuby(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].nameRuby;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getHandleIcon(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].handleIcon;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getHandleName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].handleName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getMiniIcon(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].miniIcon;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	
}
