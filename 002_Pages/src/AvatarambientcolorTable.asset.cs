/*
 * Stores a FloatArray color per id and finds it by the CRC32 of the id. The lookup goes through
 * the keySlot_ map, which OnEnable builds from the ids sliced out of strBuffer_.
 */
using System;
using UnityEngine;

public class AvatarambientcolorTable : ScriptableTableBase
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
		public FloatArray color;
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

	public ParameterTable.IArray<float> getColor(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			// Unlike the string fields, this array needs no Substring decoding and is returned as
			// IArray<float>; a miss returns null.
			return data_[index].color;
		}
		return null;
	}

}
