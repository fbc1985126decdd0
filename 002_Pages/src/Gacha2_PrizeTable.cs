/*
 * Stores prize rows whose id is a float and finds them by the CRC32 hash of that float's text
 * form. OnEnable converts each id with ToString, hashes the result and maps it to the row index in
 * keySlot_. Each getter resolves a key through that map and returns one field, or a default on a
 * miss.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gacha2_PrizeTable : ScriptableTableBase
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
				// Uses the same ToString form that OnEnable hashes, so each entry here hashes to
				// its own row's key.
				keys[i] = data_[i].id.ToString();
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
			// For example, id 1001f gives the text "1001", whose CRC32 becomes the key.
			// float.ToString follows the current culture, so a fractional id must be formatted the
			// same way by whoever computes the key.
			uint key = PMath.CRC32.compute(data_[i].id.ToString());
			// A repeated id, or two ids whose text collides under CRC32, makes Add throw.
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns the stored float id itself; 0 means either a stored 0 or an unknown key.
	/// </summary>
	public float getId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].id;
		}
		return 0;
	}
	public uint getCatalogId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].catalogId;
		}
		return 0;
	}
	public int getLevel(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].level;
		}
		return 0;
	}
	/// <summary>
	/// &amp;&amp; stops before data_ is touched when the key is missing, so the result is false.
	/// </summary>
	public bool getPickup(uint key)
	{
		int slot = -1;
		return keySlot_.TryGetValue(key, out slot) && data_[slot].pickup;
	}
	/// <summary>
	/// Text comes from an offset/length span in strBuffer_, and the result is null only for an
	/// unknown key.
	/// </summary>
	public string getFlavorText(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].flavorText;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getMovieAssetName(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].movieAssetName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getDupMovieAssetName(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].dupMovieAssetName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getBgImgName(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].bgImgName;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getVoiceId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].voiceId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getVoiceText(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].voiceText;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getDupVoiceId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].dupVoiceId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getDupVoiceText(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].dupVoiceText;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public uint getMovieCharaId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].movieCharaId;
		}
		return 0;
	}

	/// <summary>
	/// One prize row. Its numeric id is both the identity and the source of the lookup hash.
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public float id;
		public uint catalogId;
		public int level;
		public bool pickup;
		public StringType flavorText;
		public StringType movieAssetName;
		public StringType dupMovieAssetName;
		public StringType bgImgName;
		public StringType voiceId;
		public StringType voiceText;
		public StringType dupVoiceId;
		public StringType dupVoiceText;
		public uint movieCharaId;

	}
}
