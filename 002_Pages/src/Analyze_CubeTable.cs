/*
 * Cube rows with several text descriptions, a reading, an analyze time in minutes, a list of
 * catalog ids stored as text, and a resource icon name. OnEnable maps the CRC32 of each id to its
 * row index in keySlot_, and the getters take that hash and return one field. Text fields are
 * sliced from strBuffer_ on each call, and getCatalogIds builds a new string array each time.
 */
using UnityEngine;

public class Analyze_CubeTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		public ScriptableTableBase.StringType name;
		public ScriptableTableBase.StringType desc;
		public ScriptableTableBase.StringType shortDesc;
		public ScriptableTableBase.StringType lineDesc;
		public ScriptableTableBase.StringType reading;
		public float analyzeMinute;
		/// <summary>
		/// Catalog ids here are stored as text slices, so getCatalogIds returns
		/// IArray&lt;string&gt; rather than numbers.
		/// </summary>
		public ScriptableTableBase.StringArray catalogIds;
		public ScriptableTableBase.StringType resourceIcon;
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
		// A null or empty table leaves keySlot_ unbuilt and the asset editable.
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// CRC32 of the id text with seed uint.MaxValue. For example, an id slice at offset 4
			// with len 6 hashes strBuffer_ characters 4 to 9.
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			// A repeated hash makes Add throw and stops indexing.
			this.keySlot_.Add(key, i);
		}
		// Set only after indexing. It keeps the asset from being edited in the Inspector.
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

	public string getShortDesc(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType shortDesc = this.data_[index].shortDesc;
			return this.strBuffer_.Substring(shortDesc.offset, shortDesc.len);
		}
		return null;
	}

	public string getLineDesc(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType lineDesc = this.data_[index].lineDesc;
			return this.strBuffer_.Substring(lineDesc.offset, lineDesc.len);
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
	/// Returned as stored, with no unit conversion. 0f on a miss.
	/// </summary>
	public float getAnalyzeMinute(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].analyzeMinute;
		}
		return 0f;
	}

	public ParameterTable.IArray<string> getCatalogIds(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
		    // Maps each stored slice to its strBuffer_ text and copies the results into a new
		    // array inside CSharpArray, so each call allocates a fresh array.
		    return new ParameterTable.CSharpArray<string>(
                System.Linq.Enumerable.ToArray(
                    System.Linq.Enumerable.Select(
                        (System.Collections.Generic.IEnumerable<ScriptableTableBase.StringType>)data_[index].catalogIds,
                        i => strBuffer_.Substring(i.offset, i.len)
                    )
                )
            );
        }
		return null;
	}

	public string getResourceIcon(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType resourceIcon = this.data_[index].resourceIcon;
			return this.strBuffer_.Substring(resourceIcon.offset, resourceIcon.len);
		}
		return null;
	}
}
