/*
 * Rows of bonus entries: one pair of arrays adds ratios per catalog id, and another adds counts
 * per catalog id. OnEnable maps the CRC32 of each id to its row index in keySlot_. Each getter
 * returns one of the four arrays for a hashed id, or null when no row matches.
 */
using UnityEngine;

public class Advantage_CharaTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.UIntArray addRatioCatalogIds;
		public ScriptableTableBase.IntArray addRatios;
		public ScriptableTableBase.UIntArray addCountCatalogIds;
		public ScriptableTableBase.LongArray addCounts;
	}

	[SerializeField]
	private Data[] data_;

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
		this.keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// Hashes the id text with seed uint.MaxValue. Getter keys must be made the same way.
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			// Add throws if two ids give the same hash.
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

	public ParameterTable.IArray<uint> getAddRatioCatalogIds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].addRatioCatalogIds;
		}
		return null;
	}

	/// <summary>
	/// addRatios is int while addCounts is long. Each is read apart from its catalog id array.
	/// </summary>
	public ParameterTable.IArray<int> getAddRatios(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].addRatios;
		}
		return null;
	}

	public ParameterTable.IArray<uint> getAddCountCatalogIds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].addCountCatalogIds;
		}
		return null;
	}

	public ParameterTable.IArray<long> getAddCounts(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].addCounts;
		}
		return null;
	}
}
