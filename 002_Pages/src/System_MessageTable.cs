/*
 * Maps CRC32 hashes of message ids to their jp text, which is held as offsets into the shared
 * strBuffer_. OnEnable must run first to fill keySlot_; getJp then cuts the text for a key out of
 * the buffer, or returns null when no row has that key.
 */
using UnityEngine;
using PMath;
using System;
using System.Collections.Generic;

public class System_MessageTable : ScriptableTableBase
{
	[SerializeField]
	System_MessageTable.Data[] data_;
	[Serializable]
	struct Data
	{
		public StringType id;
		public StringType jp;
	}
	/// <summary>
	/// Lists the ids in row order, not the jp text.
	/// </summary>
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
	
	public string getJp(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			var _s = data_[index].jp;
			return strBuffer_.Substring(_s.offset, _s.len);
		}
		return null;
	}

}
