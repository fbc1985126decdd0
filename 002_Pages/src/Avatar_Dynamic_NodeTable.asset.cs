/*
 * Maps the CRC32 of an id to a row holding a posRefNode string with three pos offsets and a
 * rotRefNode string with three rot offsets. OnEnable builds keySlot_ from hash to row index. Each
 * getter looks up the hash and then either slices a string from strBuffer_ or returns a stored
 * float. No getter returns the id; the ids are reachable only through Keys.
 */
using System;
using UnityEngine;

public class Avatar_Dynamic_NodeTable : ScriptableTableBase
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
		public StringType posRefNode;
		public float posXOffset;
		public float posYOffset;
		public float posZOffset;
		public StringType rotRefNode;
		public float rotXOffset;
		public float rotYOffset;
		public float rotZOffset;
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
		// An empty or null data_ returns here, leaving keySlot_ and hideFlags untouched.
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

	public string getPosRefNode(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].posRefNode;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public float getPosXOffset(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].posXOffset;
		}
		// A missing hash yields 0f, the same value as a row storing zero, so callers cannot tell
		// the two apart from this result alone.
		return 0f;
	}

	public float getPosYOffset(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].posYOffset;
		}
		return 0f;
	}

	public float getPosZOffset(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].posZOffset;
		}
		return 0f;
	}

	public string getRotRefNode(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].rotRefNode;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		// Null here means no row matched; a matched row whose slice has length zero gives an empty
		// string instead.
		return null;
	}

	public float getRotXOffset(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].rotXOffset;
		}
		return 0f;
	}

	public float getRotYOffset(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].rotYOffset;
		}
		return 0f;
	}

	public float getRotZOffset(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].rotZOffset;
		}
		return 0f;
	}

}
