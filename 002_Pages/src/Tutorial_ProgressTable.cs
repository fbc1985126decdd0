/*
 * Maps CRC32 hashes of tutorial progress row ids to three numbers per row: an Int64 stepIndex and
 * the UInt32 values next and sectionId, all stored in a Unity asset. OnEnable indexes the hashes
 * in keySlot_, and each getter returns its field for the matching row, or 0 on a miss.
 */
using UnityEngine;
using PMath;
using System;
using System.Collections.Generic;

public class Tutorial_ProgressTable : ScriptableTableBase
{
	[SerializeField]
	Tutorial_ProgressTable.Data[] data_;
	[Serializable]
	struct Data
	{
		public StringType id;
		public Int64 stepIndex;
		public UInt32 next;
		public UInt32 sectionId;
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
			// Throws on a duplicate hash, which stops the index build at that row.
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
	/// Returned as Int64 without narrowing to int; a miss returns 0, which looks the same as a
	/// stored 0.
	/// </summary>
	public Int64 getStepIndex(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].stepIndex;
		}
		return 0;
	}

	public UInt32 getNext(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].next;
		}
		return 0;
	}

	public UInt32 getSectionId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].sectionId;
		}
		return 0;
	}

}
