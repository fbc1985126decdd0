/*
 * Serves rows of music settings from a serialized array, looked up by a 32-bit key. Text columns
 * are not stored as strings but as an offset and length into the shared strBuffer_, and each
 * getter cuts its string out on demand. OnEnable hashes every row's id with CRC32 and fills
 * keySlot_ with hash-to-row-index entries, which every getter then uses to find its row. A key
 * that is absent gives null for text and zero or false for numbers and flags.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using PMath;

#pragma warning disable 1591

public class MusicTable: ScriptableTableBase
{
	
	[System.Serializable]
	private struct Data
	{
		/// <summary>
		/// The getters' key must equal CRC32.compute of this id with UInt32.MaxValue as the second
		/// argument, which is how OnEnable computes it.
		/// </summary>
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType fileName;
		public System.Single volume;
		public ScriptableTableBase.StringType assetBundleFile;
		public ScriptableTableBase.StringType cueSheetName;
		public ScriptableTableBase.StringType titleName;
		public ScriptableTableBase.StringType albumName;
		public System.Boolean isPause;
		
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
		// An empty or missing array returns early, so keySlot_ is not rebuilt and hideFlags is not
		// set.
		if (data_ == null || data_.Length == 0)
		{
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for (var i = 0; i < data_.Length; ++i)
		{
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			// Dictionary.Add throws if two ids give the same hash, which halts the loop and leaves
			// later rows unindexed.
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
	public System.Single getVolume(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].volume;
		}
		return default(System.Single);
	}
	public System.String getAssetBundleFile(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].assetBundleFile;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getCueSheetName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].cueSheetName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getTitleName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].titleName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.String getAlbumName(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			var v = data_[i].albumName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public System.Boolean getIsPause(System.UInt32 key)
	{
		var i = -1;
		if (keySlot_.TryGetValue(key, out i))
		{
			return data_[i].isPause;
		}
		return false;
	}
	
}
