/*
 * Holds grade-up item rows (a target unit id and a target rarity) and finds them by a CRC32 key of
 * each row's id text. OnEnable slices every id out of strBuffer_ by offset and length, hashes it
 * and stores the hash-to-row-index pairs in keySlot_. The getters turn a key into a row through
 * keySlot_, so OnEnable must have run before any of them is called.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chara_Gradeup_ItemTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public uint targetUnitId;
		public byte targetRarity;
	}

	[SerializeField]
	private Chara_Gradeup_ItemTable.Data[] data_;

	public override string[] Keys
	{
		get
		{
			string[] array = new string[this.Count];
			for (int i = 0; i < this.data_.Length; i++)
			{
				array[i] = this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len);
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
			// The seed uint.MaxValue must be the same one callers use when hashing an id, or no
			// lookup will find the row.
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			// Dictionary.Add throws on a repeated key, so two rows whose ids share text or a CRC32
			// stop the index being built partway.
			this.keySlot_.Add(key, i);
		}
		base.hideFlags = HideFlags.NotEditable;
	}

	public string getId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType id = this.data_[index].id;
			return this.strBuffer_.Substring(id.offset, id.len);
		}
		return null;
	}

	public uint getTargetUnitId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].targetUnitId;
		}
		// A miss returns 0, which looks the same as a row whose stored target unit id is 0.
		return 0u;
	}

	public byte getTargetRarity(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].targetRarity;
		}
		return 0;
	}
}
