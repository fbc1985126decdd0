/*
 * Holds three pairs per id, one each for arm, leg and vernier, and each pair is a bool flag plus a
 * call state string sliced from strBuffer_. OnEnable maps the CRC32 of every id to its row index
 * in keySlot_. Each getter resolves that hash and reads one field of the row. A hash with no row
 * gives false for the flags and null for the strings.
 */
using System;
using UnityEngine;

public class AvataroptionpartssyncanimationlistTable : ScriptableTableBase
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
		public bool armAnimationFlag;
		public StringType callArmState;
		public bool legAnimationFlag;
		public StringType callLegState;
		/// <summary>
		/// The fields pair up by prefix, but each getter reads only one field, so a caller that
		/// needs both halves of a pair does two lookups.
		/// </summary>
		public bool vernierAnimationFlag;
		public StringType callVernierState;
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

		// The dictionary keys are uint CRC32 values, not the id strings, so getters expect the
		// caller to hash the id the same way.
		keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			keySlot_.Add(key, i);
		}
		// NotEditable keeps the object from being edited in the Inspector.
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

	public bool getArmAnimationFlag(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].armAnimationFlag;
		}
		return false;
	}

	public string getCallArmState(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].callArmState;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public bool getLegAnimationFlag(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].legAnimationFlag;
		}
		return false;
	}

	public string getCallLegState(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].callLegState;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public bool getVernierAnimationFlag(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			return data_[index].vernierAnimationFlag;
		}
		return false;
	}

	public string getCallVernierState(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].callVernierState;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

}
