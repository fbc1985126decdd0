/*
 * Maps the CRC32 hash of each row id to a file name string; both are sliced out of the shared
 * strBuffer_ by offset and length. OnEnable must fill keySlot_ before either getter can find a
 * row. When the array is null or empty, it returns early and builds nothing. Both getters return
 * null for an absent key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class Out_EmotionTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType fileName;
		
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
		keySlot_ = new Dictionary<uint, int>();
		for (var i = 0; i < data_.Length; ++i)
		{
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			// A repeated hash makes Add throw, which stops indexing of later rows.
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}
	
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
	public System.String getFileName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].fileName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	
}
