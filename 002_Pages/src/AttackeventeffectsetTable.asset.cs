/*
 * Looks up rows of a serialized table by the CRC32 hash of their id string. Strings are not stored
 * per row: each StringType keeps an offset and length into the shared strBuffer_, and every getter
 * rebuilds the string with Substring. OnEnable must run first, since it fills keySlot_, which maps
 * each hash to its row index.
 */
using System;
using System.Linq;
using UnityEngine;

public class AttackeventeffectsetTable : ScriptableTableBase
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
		public StringType effectId;
		public StringArray seIds;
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
			// Dictionary.Add throws if two ids hash alike, so the CRC32 of every id must be
			// unique.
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

	public string getEffectId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].effectId;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public ParameterTable.IArray<string> getSeIds(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			// Each call decodes every seIds entry and wraps the results in a new array, so
			// repeated calls allocate again; a miss returns null.
			return new ParameterTable.CSharpArray<string>(data_[index].seIds.Select((i) => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

}
