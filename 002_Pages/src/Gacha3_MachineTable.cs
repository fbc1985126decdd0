/*
 * Keeps machine rows in a serialized asset, indexed in OnEnable by the CRC32 of each row's id
 * text. Each getter maps its key through keySlot_ to a row index and returns one field, or null, 0
 * or false when no row matches.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gacha3_MachineTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	
	public override string[] Keys
	{
		get
		{
			var keys = new string[Count];
			for (int i=0; i<data_.Length; i++)
			{
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}

	public override int Count
	{
		get { return data_.Length; }
	}

	void OnEnable()
	{
		if(data_ == null || data_.Length == 0)
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i=0; i<data_.Length; i++) {
			// The hashed text is the id span in strBuffer_, so a caller's key must be the CRC32 of
			// that exact text.
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			// A repeated key makes Add throw and ends the indexing at that row.
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	public string getId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].id;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getName(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].name;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getDesc(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].desc;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public byte getRank(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].rank;
		}
		return 0;
	}
	/// <summary>
	/// Weight getters return 0 for an unknown key, the same value as a stored zero weight.
	/// </summary>
	public uint getRarity2Weight(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].rarity2Weight;
		}
		return 0;
	}
	public uint getRarity3Weight(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].rarity3Weight;
		}
		return 0;
	}
	public uint getRarity4Weight(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].rarity4Weight;
		}
		return 0;
	}
	public uint getPickupWeight(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].pickupWeight;
		}
		return 0;
	}
	/// <summary>
	/// Short-circuits on a failed lookup, so an unknown key gives false.
	/// </summary>
	public bool getIsSpecifyCount(uint key)
	{
		int slot = -1;
		return keySlot_.TryGetValue(key, out slot) && data_[slot].isSpecifyCount;
	}

	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public StringType name;
		public StringType desc;
		public byte rank;
		public uint rarity2Weight;
		public uint rarity3Weight;
		public uint rarity4Weight;
		public uint pickupWeight;
		public bool isSpecifyCount;

	}
}
