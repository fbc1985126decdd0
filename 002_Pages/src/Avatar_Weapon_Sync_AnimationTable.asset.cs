/*
 * Looks up four string fields per id: shotWeapon, meleeWeapon, spShotWeapon and spMeleeWeapon. The
 * strings live in strBuffer_ as offset and length pairs. OnEnable fills keySlot_, mapping the
 * CRC32 of each id to its row index, and no getter can resolve a hash before that. The id itself
 * has no getter here; Keys lists all ids in row order.
 */
using System;
using UnityEngine;

public class Avatar_Weapon_Sync_AnimationTable : ScriptableTableBase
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
		public StringType shotWeapon;
		public StringType meleeWeapon;
		public StringType spShotWeapon;
		public StringType spMeleeWeapon;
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

		// Rebuilt on every enable that finds rows. A duplicate hash aborts this loop with an
		// exception and leaves the later rows unindexed.
		keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < data_.Length; ++i)
		{
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len), UInt32.MaxValue);
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	public string getShotWeapon(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].shotWeapon;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getMeleeWeapon(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].meleeWeapon;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getSpShotWeapon(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].spShotWeapon;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

	public string getSpMeleeWeapon(uint key)
	{
		int index = -1;
		if (keySlot_.TryGetValue(key, out index))
		{
			StringType sRet = data_[index].spMeleeWeapon;
			return strBuffer_.Substring(sRet.offset, sRet.len);
		}
		return null;
	}

}
