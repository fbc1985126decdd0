/*
 * Serves read-only lookups into title rows stored in a Unity asset, keyed by the CRC32 hash of the
 * row id. Each row holds name, desc, shortDesc and image strings and a signed byte named means.
 * OnEnable indexes the hashes in keySlot_; string getters then cut their text from the shared
 * strBuffer_ by offset and length and return null on a miss.
 */
using UnityEngine;
using PMath;
using System;
using System.Collections.Generic;

public class Title_BaseTable : ScriptableTableBase
{
	[SerializeField]
	Title_BaseTable.Data[] data_;
	[Serializable]
	struct Data
	{
		public StringType id;
		public StringType name;
		public StringType desc;
		public StringType shortDesc;
		public StringType image;
		/// <summary>
		/// A signed byte, so stored values range from -128 to 127.
		/// </summary>
		public SByte means;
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

	public string getShortDesc(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].shortDesc;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	public string getImage(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].image;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

	/// <summary>
	/// A miss returns 0, the same value a row may store. When the difference matters, check the key
	/// with getId first, which returns null on a miss.
	/// </summary>
	public SByte getMeans(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].means;
		}
		return 0;
	}

}
