/*
 * Stores each character's like and dislike category lists as serialized rows and serves them by a
 * CRC32 key of the row's id. OnEnable builds keySlot_ by taking each id from strBuffer_ as a
 * substring, hashing it with seed uint.MaxValue and mapping that hash to the row index. Each
 * getter maps a key to its row and returns one field, and a key missing from keySlot_ gives null.
 */
using System.Collections.Generic;
using UnityEngine;

public class Chara_PreferenceTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.UShortArray likeCategory;
		public ScriptableTableBase.UShortArray dislikeCategory;
	}

	[SerializeField]
	private Chara_PreferenceTable.Data[] data_;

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
		// A missing or empty table skips both the index build and the NotEditable flag, and
		// keySlot_ is not assigned here.
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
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

	public ParameterTable.IArray<ushort> getLikeCategory(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// The stored UShortArray is returned directly as the IArray<ushort>, with no list
			// built on each call.
			return this.data_[index].likeCategory;
		}
		return null;
	}

	public ParameterTable.IArray<ushort> getDislikeCategory(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].dislikeCategory;
		}
		return null;
	}
}
