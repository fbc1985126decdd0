/*
 * Table whose rows hold only an id string, stored as an offset and length into strBuffer_.
 * OnEnable maps the CRC32 of each id to its row index in keySlot_. getId then turns a hash back
 * into the id text, or returns null when no row has that hash, so it also works as a membership
 * test.
 */
using System;
using UnityEngine;

public class Auto_Lock_ArmamentsTable : ScriptableTableBase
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

}
