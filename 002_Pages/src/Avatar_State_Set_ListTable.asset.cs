/*
 * Keeps a list of state strings for each id, with all text stored as offset and length slices of
 * strBuffer_. OnEnable indexes the rows by the CRC32 of their id in keySlot_. getId and getStates
 * take that hash and decode the matching row.
 */
using System;
using System.Linq;
using UnityEngine;

public class Avatar_State_Set_ListTable : ScriptableTableBase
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
		public StringArray states;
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

	public ParameterTable.IArray<string> getStates(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			// For example, a states list of three slices becomes a new three-element string array
			// on every call, so repeated calls allocate again.
			return new ParameterTable.CSharpArray<string>(data_[index].states.Select((i) => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

}
