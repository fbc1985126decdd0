/*
 * Holds actress rows as a serialized Data array, where every text field is an offset and length
 * into the inherited strBuffer_ string. OnEnable hashes each row's id with PMath.CRC32 and stores
 * the hash in keySlot_, mapped to the row's index. Each get method takes such a hash, finds the
 * row and returns one field, or a default when the hash is unknown. Keys lists the ids in row
 * order. The getters depend on OnEnable having run on non-empty data.
 */
using UnityEngine;

public class ActressTable : ScriptableTableBase
{
	/// <summary>
	/// One serialized row. StringType fields are not strings but offset and len slices, resolved
	/// against strBuffer_ on every read. The array fields are handed out as ParameterTable.IArray.
	/// </summary>
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType name;
		public ScriptableTableBase.StringType desc;
		public float sortPriority;
		public ScriptableTableBase.StringType ruby;
		public ScriptableTableBase.StringType roma;
		public ScriptableTableBase.StringType miniIcon;
		public ScriptableTableBase.StringType reading;
		public ScriptableTableBase.ByteArray imageColor;
		public float initActressPoint;
		public uint collaborationId;
		public ScriptableTableBase.IntArray cameraZoom;
		public sbyte memberType;
	}

	/// <summary>
	/// Rows in serialized order. keySlot_ stores positions in this array, so the map must be
	/// rebuilt by OnEnable whenever the rows change.
	/// </summary>
	[SerializeField]
	private Data[] data_;

	public override string[] Keys
	{
		get
		{
			// Sized by Count, which is data_.Length, so entry i is the id of row i.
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
		// With no rows, no map is built and the asset is not marked read-only. keySlot_ keeps
		// whatever value it already had.
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// The key is the CRC32 of the id text with seed uint.MaxValue, and callers must hash
			// ids the same way to get matches. For example, an id at offset 10 with len 4 hashes
			// strBuffer_ characters 10 to 13.
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			// Dictionary.Add throws on a repeated key, so two rows whose ids hash alike stop the
			// build at the second one.
			this.keySlot_.Add(key, i);
		}
		// Set only after the map is built. NotEditable keeps the asset from being edited in the
		// Unity Inspector.
		base.hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Every getter below follows the same path: hash to row index through keySlot_, then read one
	/// field. A hash with no row gives null for text and arrays and 0 for numbers.
	/// </summary>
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

	public string getName(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType name = this.data_[index].name;
			return this.strBuffer_.Substring(name.offset, name.len);
		}
		return null;
	}

	public string getDesc(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType desc = this.data_[index].desc;
			return this.strBuffer_.Substring(desc.offset, desc.len);
		}
		return null;
	}

	public float getSortPriority(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].sortPriority;
		}
		return 0f;
	}

	public string getRuby(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType ruby = this.data_[index].ruby;
			return this.strBuffer_.Substring(ruby.offset, ruby.len);
		}
		return null;
	}

	public string getRoma(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType roma = this.data_[index].roma;
			return this.strBuffer_.Substring(roma.offset, roma.len);
		}
		return null;
	}

	public string getMiniIcon(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType miniIcon = this.data_[index].miniIcon;
			return this.strBuffer_.Substring(miniIcon.offset, miniIcon.len);
		}
		return null;
	}

	public string getReading(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType reading = this.data_[index].reading;
			return this.strBuffer_.Substring(reading.offset, reading.len);
		}
		return null;
	}

	/// <summary>
	/// Returns the row's ByteArray field typed as ParameterTable.IArray&lt;byte&gt;, or null when
	/// the hash is unknown.
	/// </summary>
	public ParameterTable.IArray<byte> getImageColor(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].imageColor;
		}
		return null;
	}

	public float getInitActressPoint(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].initActressPoint;
		}
		return 0f;
	}

	public uint getCollaborationId(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].collaborationId;
		}
		return 0u;
	}

	public ParameterTable.IArray<int> getCameraZoom(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].cameraZoom;
		}
		return null;
	}

	public sbyte getMemberType(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].memberType;
		}
		// 0 doubles as the miss value, so a row whose memberType is 0 looks the same as an unknown
		// key.
		return 0;
	}
}
