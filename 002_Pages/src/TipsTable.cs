/*
 * Looks up, by the CRC32 hash of a row id, a list of uint tips ids stored for each row in a Unity
 * asset. OnEnable builds the hash-to-row index in keySlot_, and the getters read the row it points
 * to.
 */
using UnityEngine;
using PMath;
using System;
using System.Collections.Generic;

public class TipsTable : ScriptableTableBase
{
	[SerializeField]
	TipsTable.Data[] data_;
	[Serializable]
	struct Data
	{
		public StringType id;
		public UIntArray tipsIds;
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

	/// <summary>
	/// Returns the stored UIntArray directly as IArray&lt;uint&gt;; a miss returns null rather than
	/// an empty list.
	/// </summary>
	public ParameterTable.IArray<uint> getTipsIds(uint key)
	{
		int index;
		if(keySlot_.TryGetValue(key, out index))
		{
			return data_[index].tipsIds;
		}
		return null;
	}

}
