/*
 * Stores per-id parts records: name, desc and modelName strings, an attachID string list, and
 * float category, priority, partsCategory and interlockId values. OnEnable builds keySlot_,
 * mapping the CRC32 of each id to its row, and every getter resolves a hash through it before
 * reading the row. Strings and string lists are decoded from offset and length slices of
 * strBuffer_ on each call. Floats are returned as stored.
 */
using System;
using System.Linq;
using UnityEngine;

public class AvatarpartsTable : ScriptableTableBase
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
		public StringType name;
		public StringType desc;
		public float category;
		public float priority;
		public StringType modelName;
		/// <summary>
		/// A StringArray of StringType slices, which getAttachID turns into a new string array.
		/// </summary>
		public StringArray attachID;
		public float partsCategory;
		public float interlockId;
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

	public string getName(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].name;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getDesc(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].desc;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public float getCategory(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].category;
		}
		return 0f;
	}

	public float getPriority(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].priority;
		}
		return 0f;
	}

	public string getModelName(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].modelName;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public ParameterTable.IArray<string> getAttachID(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			// For a row whose attachID holds two slices, say offset 0 len 3 and offset 3 len 2,
			// this returns strBuffer_.Substring(0, 3) and strBuffer_.Substring(3, 2) in that
			// order.
			return new ParameterTable.CSharpArray<string>(data_[index].attachID.Select((i) => strBuffer_.Substring(i.offset, i.len)).ToArray());
		}
		return null;
	}

	public float getPartsCategory(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].partsCategory;
		}
		return 0f;
	}

	public float getInterlockId(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].interlockId;
		}
		// A missing hash returns 0f, which cannot be told apart from a stored zero.
		return 0f;
	}

}
