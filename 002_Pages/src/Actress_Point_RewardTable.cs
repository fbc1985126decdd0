/*
 * Reward rows keyed by the CRC32 of their id text, built like the other tables. OnEnable fills
 * keySlot_, mapping each hash to its row index, and each getter maps a hash back to one field of
 * that row. Text comes from strBuffer_ slices. catalogIds and amounts are returned as
 * ParameterTable.IArray<uint>.
 */
using UnityEngine;

public class Actress_Point_RewardTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public uint actressId;
		public byte pointType;
		public float targetValue;
		public ScriptableTableBase.UIntArray catalogIds;
		public ScriptableTableBase.UIntArray amounts;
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
			// Hashing uses seed uint.MaxValue, so keys passed to the getters must be computed the
			// same way. A duplicate hash makes Add throw.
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

	public uint getActressId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// A missing row returns 0u, which cannot be told apart from a stored actressId of 0.
			return this.data_[index].actressId;
		}
		return 0u;
	}

	public byte getPointType(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].pointType;
		}
		return 0;
	}

	public float getTargetValue(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].targetValue;
		}
		return 0f;
	}

	/// <summary>
	/// Returned apart from getAmounts. Nothing in this class pairs the two arrays or compares their
	/// lengths.
	/// </summary>
	public ParameterTable.IArray<uint> getCatalogIds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].catalogIds;
		}
		return null;
	}

	public ParameterTable.IArray<uint> getAmounts(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].amounts;
		}
		return null;
	}
}
