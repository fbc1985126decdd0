/*
 * Holds gacha rows in a serialized asset and reads them back by the CRC32 hash of each row's id
 * text. OnEnable turns data_ into a hash-to-index map in keySlot_. Each getter looks the key up in
 * that map and returns one field of the row, or a typed default when the key is absent. Text
 * fields are not stored as strings; they are offset/length spans into strBuffer_ and are rebuilt
 * with Substring on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class Gacha2Table : ScriptableTableBase
{
	/// <summary>
	/// Serialized rows. A row's position here is the slot value that keySlot_ stores for its id
	/// hash.
	/// </summary>
	[SerializeField]
	private Data[] data_;
	
	/// <summary>
	/// Returns the id text of every row in array order, which is exactly the text hashed in
	/// OnEnable.
	/// </summary>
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
		// With no rows there is nothing to index, so keySlot_ is not built here and the flags are
		// left unchanged.
		if(data_ == null || data_.Length == 0)
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i=0; i<data_.Length; i++) {
			// For example, a row whose id span covers the text "abc" is filed under
			// PMath.CRC32.compute("abc").
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			// Add throws on a repeated key, so equal ids, or ids with colliding hashes, abort the
			// indexing partway through.
			keySlot_.Add(key, i);
		}
		// Set only once indexing has finished, and makes the asset non-editable in the Inspector.
		hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Turns a hash back into its readable id, or returns null when no row has that hash.
	/// </summary>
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
	/// <summary>
	/// The text getters slice strBuffer_ with the row's offset and len and return a new string.
	/// They return null only when the key is unknown.
	/// </summary>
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
	public string getWarnGem(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].warnGem;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getWarnItem(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].warnItem;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public float getIndex(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].index;
		}
		return 0;
	}
	/// <summary>
	/// Byte and uint getters return 0 for an unknown key, which cannot be told apart from a stored
	/// 0.
	/// </summary>
	public byte getType(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].type;
		}
		return 0;
	}
	public byte getBulkBehavior(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].bulkBehavior;
		}
		return 0;
	}
	public byte getAttachmentBehavior(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].attachmentBehavior;
		}
		return 0;
	}
	public string getPrize(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].prize;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getTicketId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].ticketId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public uint getPromoTicketId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].promoTicketId;
		}
		return 0;
	}
	public float getSingleLotCount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].singleLotCount;
		}
		return 0;
	}
	public float getBulkLotCount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].bulkLotCount;
		}
		return 0;
	}
	public float getSingleTicketAmount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].singleTicketAmount;
		}
		return 0;
	}
	public float getBulkTicketAmount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].bulkTicketAmount;
		}
		return 0;
	}
	public float getSingleGemAmount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].singleGemAmount;
		}
		return 0;
	}
	public float getBulkGemAmount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].bulkGemAmount;
		}
		return 0;
	}
	public float getDiscountGemAmount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].discountGemAmount;
		}
		return 0;
	}
	public float getBulkGuaranteeRarity(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].bulkGuaranteeRarity;
		}
		return 0;
	}
	public float getLimitInDay(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].limitInDay;
		}
		return 0;
	}
	/// <summary>
	/// Short-circuit evaluation means the row is read only when the lookup succeeds; otherwise the
	/// result is false.
	/// </summary>
	public bool getIsInitialDiscount(uint key)
	{
		int slot = -1;
		return keySlot_.TryGetValue(key, out slot) && data_[slot].isInitialDiscount;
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
	public string getStageAsset(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].stageAsset;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getBanner(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].banner;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	/// <summary>
	/// Allocates on every call: each span in movieMotList becomes a substring, and the resulting
	/// array is wrapped in a CSharpArray.
	/// </summary>
	public ParameterTable.IArray<string> getMovieMotList(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return new ParameterTable.CSharpArray<string>(data_[slot].movieMotList.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray<System.String>() );
		}
		return null;
	}

	/// <summary>
	/// One gacha row. All StringType and StringArray spans index into strBuffer_.
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public StringType name;
		public StringType desc;
		public StringType warnGem;
		public StringType warnItem;
		public float index;
		public byte type;
		public byte bulkBehavior;
		public byte attachmentBehavior;
		public StringType prize;
		public StringType ticketId;
		public uint promoTicketId;
		public float singleLotCount;
		public float bulkLotCount;
		public float singleTicketAmount;
		public float bulkTicketAmount;
		public float singleGemAmount;
		public float bulkGemAmount;
		public float discountGemAmount;
		public float bulkGuaranteeRarity;
		public float limitInDay;
		public bool isInitialDiscount;
		public uint convertReward;
		public StringType stageAsset;
		public StringType banner;
		public StringArray movieMotList;

	}
}
