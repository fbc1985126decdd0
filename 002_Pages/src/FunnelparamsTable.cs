/*
 * Serves a read-only parameter table stored as a serialized Unity asset and answers lookups by the
 * CRC32 hash of each row's string id. OnEnable must run first: it fills keySlot_ with one entry
 * per row, mapping the hash to the row's index in data_. Every getter resolves its key through
 * that map and reads one field of the matched row. String fields are offset/length spans sliced
 * out of the shared strBuffer_ on each call. An unknown key returns null, 0 or false instead of
 * throwing.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class FunnelparamsTable : ScriptableTableBase
{
	[SerializeField]
	private Data[] data_;
	
	/// <summary>
	/// Builds a new array on every access, holding the id strings in data_ order, so Keys[i] is the
	/// text whose CRC32 maps to slot i.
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

	/// <summary>
	/// Unity calls this when the asset is loaded or enabled, and the getters depend on the keySlot_
	/// map built here.
	/// </summary>
	void OnEnable()
	{
		if(data_ == null || data_.Length == 0)
		{
			return;
		}

		keySlot_ = new Dictionary<uint, int>();
		for (int i=0; i<data_.Length; i++) {
			// The id is cut from strBuffer_ by offset and len and then hashed. A caller must hash
			// the same id text with PMath.CRC32.compute to get a matching key.
			uint key = PMath.CRC32.compute(strBuffer_.Substring(data_[i].id.offset, data_[i].id.len));
			// Dictionary.Add throws when the key already exists. Two rows with equal ids, or ids
			// whose CRC32 values collide, therefore stop the build at the second row.
			keySlot_.Add(key, i);
		}
		// Runs only after every row has been indexed, and makes the asset read-only in the
		// Inspector.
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

	/// <summary>
	/// A numeric getter returns 0 on a miss, so a stored 0 and an unknown key look the same. Call
	/// getId and check for null if the difference matters.
	/// </summary>
	public float getTime(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].time;
		}
		return 0;
	}
	public float getCount(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].count;
		}
		return 0;
	}
	public string getShotId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].shotId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public float getOpenType(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].openType;
		}
		return 0;
	}
	/// <summary>
	/// Returns the row's stored array field as an IArray, or null when the key is unknown.
	/// </summary>
	public ParameterTable.IArray<float> getOpenValues(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].openValues;
		}
		return null;
	}
	public float getChaseType(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].chaseType;
		}
		return 0;
	}
	public ParameterTable.IArray<float> getChaseValues(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].chaseValues;
		}
		return null;
	}
	public float getShootType(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].shootType;
		}
		return 0;
	}
	public ParameterTable.IArray<float> getShootValues(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].shootValues;
		}
		return null;
	}
	public float getExitType(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].exitType;
		}
		return 0;
	}
	public ParameterTable.IArray<float> getExitValues(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].exitValues;
		}
		return null;
	}
	public sbyte getSkipShotPhase(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].skipShotPhase;
		}
		return 0;
	}
	public float getShotInterval(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].shotInterval;
		}
		return 0;
	}
	public byte getDecoyType(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].decoyType;
		}
		return 0;
	}
	public byte getDecoyHpType(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].decoyHpType;
		}
		return 0;
	}
	public float getDecoyValue(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].decoyValue;
		}
		return 0;
	}
	public string getOpenEffectId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].openEffectId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getExitEffectId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].exitEffectId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public string getExitSeId(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			var v = data_[slot].exitSeId;
			return strBuffer_.Substring(v.offset, v.len);
		}
		return null;
	}
	public ParameterTable.IArray<sbyte> getCommandList(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].commandList;
		}
		return null;
	}
	public ParameterTable.IArray<float> getOffsets(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return data_[slot].offsets;
		}
		return null;
	}
	/// <summary>
	/// Unlike the other array getters, this one allocates on every call. Each span in nodes is
	/// sliced from strBuffer_, and the strings are gathered into a new array wrapped in a
	/// CSharpArray.
	/// </summary>
	public ParameterTable.IArray<string> getNodes(uint key)
	{
		int slot = -1;
		if(keySlot_.TryGetValue(key, out slot))
		{
			return new ParameterTable.CSharpArray<string>(data_[slot].nodes.Select(i => strBuffer_.Substring(i.offset, i.len)).ToArray<System.String>() );
		}
		return null;
	}
	/// <summary>
	/// The &amp;&amp; short-circuits, so data_ is indexed only after a successful lookup. An
	/// unknown key gives false.
	/// </summary>
	public bool getKeepWorldUp(uint key)
	{
		int slot = -1;
		return keySlot_.TryGetValue(key, out slot) && data_[slot].keepWorldUp;
	}

	/// <summary>
	/// One table row. The StringType fields hold an offset and a length into strBuffer_, so every
	/// such span must lie inside the buffer or Substring throws.
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public float time;
		public float count;
		public StringType shotId;
		public float openType;
		public FloatArray openValues;
		public float chaseType;
		public FloatArray chaseValues;
		public float shootType;
		public FloatArray shootValues;
		public float exitType;
		public FloatArray exitValues;
		public sbyte skipShotPhase;
		public float shotInterval;
		public byte decoyType;
		public byte decoyHpType;
		public float decoyValue;
		public StringType openEffectId;
		public StringType exitEffectId;
		public StringType exitSeId;
		public SbyteArray commandList;
		public FloatArray offsets;
		public StringArray nodes;
		public bool keepWorldUp;

	}
}
