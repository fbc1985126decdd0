/*
 * Records a collectFlag bool per id and finds rows by the CRC32 of the id through keySlot_.
 * OnEnable fills keySlot_ after slicing each id out of strBuffer_.
 */
using System;
using UnityEngine;

public class AvatarcollectnodelistTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;

	public override string[] Keys
	{
		get
		{
			var ret = new string[Count];
			for (int i = 0; i < data_.Length; ++i)
			{
				ret[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return ret;
		}
	}

	[Serializable]
	private struct Data
	{
		public StringType id;
		public bool collectFlag;
	} // struct Data

	public override int Count
	{
		get
		{
			return data_.Length;
		}
	}

	void OnEnable()
	{
		if (data_ == null || data_.Length == 0)
		{
			return;
		}

		keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	public string getId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].id;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public bool getCollectFlag(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].collectFlag;
		}
		// An unknown hash and a row with collectFlag false both give false, so this cannot serve
		// as a membership test; a null result from getId can.
		return false;
	}

}
