/*
 * Holds prize rows keyed by a float id. OnEnable hashes each id's ToString text with CRC32 and
 * records the row index in keySlot_. Every getter resolves its key through that map and returns
 * one field: text fields are sliced from strBuffer_, and array fields are returned as stored. A
 * missing key gives null, 0 or false.
 */
using System.Collections.Generic;
using UnityEngine;

public class Gacha3_PrizeTable : ScriptableTableBase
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
				// The text is produced the same way as in OnEnable, so each entry hashes back to
				// its row's key.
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
			// For example, id 42f becomes the text "42", and CRC32 of "42" is the lookup key.
			// ToString follows the current culture, so fractional ids must be formatted
			// identically when keys are computed.
			uint key = PMath.CRC32.compute(data_[i].id.ToString());
			// Add throws on a repeated key, which stops indexing at the second row sharing a hash.
			keySlot_.Add(key, i);
		}
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Returns the raw float id, with 0 for an unknown key.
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
	/// <summary>
	/// A byte getter has no way to signal a miss other than returning 0.
	/// </summary>
	public byte getRarity(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].rarity;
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
	/// The lookup runs before the field is read, so an unknown key returns false without indexing
	/// data_.
	/// </summary>
	public bool getPickup(uint key)
	{
		int slot = -1;
		return keySlot_.TryGetValue(key, out slot) && data_[slot].pickup;
	}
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
	public uint getConvertReward(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].convertReward;
		}
		return 0;
	}
	/// <summary>
	/// The four attachment getters return the row's stored UIntArray as an IArray, or null for an
	/// unknown key. Nothing here relates the lengths of the catalog id arrays to those of the ratio
	/// arrays.
	/// </summary>
	public ParameterTable.IArray<uint> getPrimaryAttachmentCatalogIds(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].primaryAttachmentCatalogIds;
		}
		return null;
	}
	public ParameterTable.IArray<uint> getPrimaryAttachmentRatios(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].primaryAttachmentRatios;
		}
		return null;
	}
	public ParameterTable.IArray<uint> getSecondaryAttachmentCatalogIds(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].secondaryAttachmentCatalogIds;
		}
		return null;
	}
	public ParameterTable.IArray<uint> getSecondaryAttachmentRatios(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].secondaryAttachmentRatios;
		}
		return null;
	}

	/// <summary>
	/// One prize row. The text fields are spans into strBuffer_, and the UIntArray fields carry
	/// per-row uint lists.
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public float id;
		public uint catalogId;
		public byte rarity;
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
		public uint convertReward;
		public UIntArray primaryAttachmentCatalogIds;
		public UIntArray primaryAttachmentRatios;
		public UIntArray secondaryAttachmentCatalogIds;
		public UIntArray secondaryAttachmentRatios;

	}
}
