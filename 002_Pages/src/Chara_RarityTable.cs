/*
 * Holds one row per float id, each with an exp string and four short amounts for rarities 1 to 4.
 * OnEnable indexes rows by the CRC32 of id.ToString(), not of a strBuffer_ slice, and maps each
 * hash to its row index in keySlot_. Every getter turns a key back into a row through keySlot_,
 * and a miss returns 0, 0f or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chara_RarityTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public float id;
		public ScriptableTableBase.StringType exp;
		public short rarity1Amount;
		public short rarity2Amount;
		public short rarity3Amount;
		public short rarity4Amount;
	}

	[SerializeField]
	private Chara_RarityTable.Data[] data_;

	public override string[] Keys
	{
		get
		{
			string[] array = new string[this.Count];
			for (int i = 0; i < this.data_.Length; i++)
			{
				// Each key is the float id as text, the same text OnEnable hashes, so hashing a
				// returned key gives back its lookup key.
				array[i] = this.data_[i].id.ToString();
			}
			return array;
		}
	}

	public override int Count
	{
		get
		{
			return this.data_.Length;
		}
	}

	private void OnEnable()
	{
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// float.ToString follows the current culture, so an id of 1.5 is hashed as "1.5" under
			// one culture and "1,5" under another; callers must hash the same text or the lookup
			// misses.
			uint key = PMath.CRC32.compute(this.data_[i].id.ToString(), uint.MaxValue);
			this.keySlot_.Add(key, i);
		}
		base.hideFlags = HideFlags.NotEditable;
	}

	public float getId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].id;
		}
		// A miss returns 0f, which looks the same as a row whose stored id is 0.
		return 0f;
	}

	public string getExp(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType exp = this.data_[index].exp;
			return this.strBuffer_.Substring(exp.offset, exp.len);
		}
		return null;
	}

	public short getRarity1Amount(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].rarity1Amount;
		}
		return 0;
	}

	public short getRarity2Amount(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].rarity2Amount;
		}
		return 0;
	}

	public short getRarity3Amount(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].rarity3Amount;
		}
		return 0;
	}

	public short getRarity4Amount(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].rarity4Amount;
		}
		return 0;
	}
}
