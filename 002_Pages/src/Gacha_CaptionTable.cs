/*
 * Maps caption rows to their text by the CRC32 of each row's id, and returns null or 0 when the
 * key is unknown.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gacha_CaptionTable : ScriptableTableBase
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
			// The id span taken from strBuffer_ is the exact text that callers must hash to look a
			// row up.
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			// Equal or colliding id hashes make Add throw.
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
	public string getCaption(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].caption;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	/// <summary>
	/// Returns 0 for an unknown key, which matches a stored priority of 0.
	/// </summary>
	public float getSortPriority(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].sortPriority;
		}
		return 0;
	}

	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public StringType caption;
		public float sortPriority;

	}
}
