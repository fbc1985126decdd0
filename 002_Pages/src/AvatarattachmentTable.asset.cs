/*
 * Holds per-id records with name, desc, categoryType and modelName strings, a float animationType,
 * an sbyte animationType2 and a bool shaderChangeFlag. OnEnable indexes the rows in keySlot_ by
 * the CRC32 of each id. Every getter resolves a hash to a row, then either slices text from
 * strBuffer_ or returns the stored value. Missing hashes fall back to null, 0f, 0 or false,
 * depending on the type.
 */
using System;
using UnityEngine;

public class AvatarattachmentTable : ScriptableTableBase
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
		/// <summary>
		/// Each StringType here is an offset and length into strBuffer_. For example, offset 10 and
		/// len 4 makes a getter return strBuffer_.Substring(10, 4), the four characters at indices
		/// 10 to 13.
		/// </summary>
		public StringType id;
		public StringType name;
		public StringType desc;
		public float animationType;
		public sbyte animationType2;
		public StringType categoryType;
		public StringType modelName;
		public bool shaderChangeFlag;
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

	public float getAnimationType(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].animationType;
		}
		return 0f;
	}

	public sbyte getAnimationType2(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].animationType2;
		}
		// The literal 0 converts implicitly to sbyte because it is a constant in range.
		return 0;
	}

	public string getCategoryType(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].categoryType;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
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

	public bool getShaderChangeFlag(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].shaderChangeFlag;
		}
		// A row with the flag unset also returns false.
		return false;
	}

}
