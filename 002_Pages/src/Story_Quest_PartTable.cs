/*
 * Serves read-only lookups into quest part rows held in a Unity asset, keyed by the CRC32 hash of
 * each row's id. OnEnable builds keySlot_, which maps those hashes to row positions. Each getter
 * resolves a key to a row and returns one field, cutting string fields out of the shared
 * strBuffer_ by offset and length. A miss returns null for strings and 0 for numbers.
 */
using UnityEngine;
using PMath;
using System;
using System.Collections.Generic;

public class Story_Quest_PartTable : ScriptableTableBase
{
	[SerializeField]
	Story_Quest_PartTable.Data[] data_;
	[Serializable]
	struct Data
	{
		public StringType id;
		public float sortPriority;
		public byte titleIndex;
		public StringType name;
		public StringType desc;
		public StringType icon;
		public StringType banner;
		public StringType mapPrefab;
	}
	public override string[] Keys
	{
		get
		{
			string[] ret = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				ret[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return ret;
		}
	}
	public override int Count
	{
		get { return data_.Length; }
	}

	void OnEnable()
	{
		if(data_ == null || data_.Length == 0)
		{
			return;
		}
		keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i) {
			// Lookups hit only for keys hashed the same way, and Dictionary.Add throws if two ids
			// give the same hash.
			var key = CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), uint.MaxValue);
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}
	
	public string getId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].id;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	/// <summary>
	/// A miss returns 0, which looks the same as a row whose sortPriority is stored as 0.
	/// </summary>
	public float getSortPriority(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].sortPriority;
		}
		return 0;
	}

	/// <summary>
	/// Also returns 0 on a miss; the field is a byte, so stored values range from 0 to 255.
	/// </summary>
	public byte getTitleIndex(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].titleIndex;
		}
		return 0;
	}

	public string getName(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].name;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	public string getDesc(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].desc;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	public string getIcon(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].icon;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	public string getBanner(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].banner;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	public string getMapPrefab(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].mapPrefab;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

}
