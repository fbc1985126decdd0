/*
 * Maps CRC32 hashes of tutorial flag row ids to an Int32 flagId and an onServer flag stored in a
 * Unity asset. OnEnable fills keySlot_ from those hashes, and each getter reads one field of the
 * matching row.
 */
using UnityEngine;
using PMath;
using System;
using System.Collections.Generic;

public class Tutorial_FlagTable : ScriptableTableBase
{
	[SerializeField]
	Tutorial_FlagTable.Data[] data_;
	[Serializable]
	struct Data
	{
		public StringType id;
		public Int32 flagId;
		public bool onServer;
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

	public Int32 getFlagId(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].flagId;
		}
		return 0;
	}

	/// <summary>
	/// Written as a single conditional but behaves like the other getters: a miss returns false,
	/// the same as a row whose onServer is stored as false.
	/// </summary>
	public bool getOnServer(uint key)
	{
		int index;
		return keySlot_.TryGetValue(key, out index) ? data_[index].onServer : false;
	}

}
