/*
 * Scenario rows holding an index, group and number, required points, target conditions, reward
 * catalog ids with counts, and a tips id. OnEnable builds keySlot_, a map from the CRC32 of each
 * id string to the row's position in data_. Every getter takes that hash, finds the row and
 * returns one field. It falls back to null, 0, 0u or 0L when the hash has no row. Text fields are
 * cut from strBuffer_ slices on each call.
 */
using UnityEngine;

public class Actress_ScenarioTable : ScriptableTableBase
{
	[System.Serializable]
	private struct Data
	{
		public ScriptableTableBase.StringType id;
		/// <summary>
		/// The row's own serialized index value. It is separate from the row's position in data_,
		/// which is what keySlot_ stores.
		/// </summary>
		public int index;
		public int scenarioGroup;
		public int scenarioNumber;
		public ScriptableTableBase.StringType name;
		/// <summary>
		/// Both required point fields are long, so their getters return 0L on a miss.
		/// </summary>
		public long requiredPoint;
		public long requiredLovePoint;
		public ScriptableTableBase.StringType requiredSections;
		public uint target;
		public byte targetActressRarity;
		public byte targetActressLevel;
		public uint targetUnit;
		public byte targetUnitLevel;
		public ScriptableTableBase.StringType actressScenarioScript;
		public ScriptableTableBase.UIntArray catalogIds;
		public ScriptableTableBase.LongArray counts;
		public ScriptableTableBase.StringType button;
		public uint tips;
	}

	/// <summary>
	/// Rows in serialized order. keySlot_ values index this array.
	/// </summary>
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
		// An empty or null table skips building the map and leaves hideFlags unchanged.
		if (this.data_ == null || this.data_.Length == 0)
		{
			return;
		}
		this.keySlot_ = new System.Collections.Generic.Dictionary<uint, int>();
		for (int i = 0; i < this.data_.Length; i++)
		{
			// CRC32 of the id text with seed uint.MaxValue. For example, an id slice at offset 0
			// with len 5 hashes the first five characters of strBuffer_.
			uint key = PMath.CRC32.compute(this.strBuffer_.Substring(this.data_[i].id.offset, this.data_[i].id.len), uint.MaxValue);
			// A repeated hash makes Dictionary.Add throw and ends the build.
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

	/// <summary>
	/// The local index holds the data_ position. The value returned is the serialized index field
	/// of that row.
	/// </summary>
	public int getIndex(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].index;
		}
		// 0 on a miss, the same as a stored 0.
		return 0;
	}

	public int getScenarioGroup(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].scenarioGroup;
		}
		return 0;
	}

	public int getScenarioNumber(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].scenarioNumber;
		}
		return 0;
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

	public long getRequiredPoint(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].requiredPoint;
		}
		return 0L;
	}

	public long getRequiredLovePoint(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].requiredLovePoint;
		}
		return 0L;
	}

	public string getRequiredSections(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			// Returned as raw text from strBuffer_. It is not split or parsed here.
			ScriptableTableBase.StringType requiredSections = this.data_[index].requiredSections;
			return this.strBuffer_.Substring(requiredSections.offset, requiredSections.len);
		}
		return null;
	}

	public uint getTarget(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].target;
		}
		return 0u;
	}

	public byte getTargetActressRarity(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].targetActressRarity;
		}
		return 0;
	}

	public byte getTargetActressLevel(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].targetActressLevel;
		}
		return 0;
	}

	public uint getTargetUnit(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].targetUnit;
		}
		return 0u;
	}

	public byte getTargetUnitLevel(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].targetUnitLevel;
		}
		return 0;
	}

	public string getActressScenarioScript(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType actressScenarioScript = this.data_[index].actressScenarioScript;
			return this.strBuffer_.Substring(actressScenarioScript.offset, actressScenarioScript.len);
		}
		return null;
	}

	/// <summary>
	/// catalogIds (uint) and counts (long) are separate arrays. This method returns only the first
	/// and does not pair them.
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

	public ParameterTable.IArray<long> getCounts(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].counts;
		}
		return null;
	}

	public string getButton(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			ScriptableTableBase.StringType button = this.data_[index].button;
			return this.strBuffer_.Substring(button.offset, button.len);
		}
		return null;
	}

	/// <summary>
	/// Returns 0u when no row matches.
	/// </summary>
	public uint getTips(uint key)
	{
		int index = -1;
		if (this.keySlot_.TryGetValue(key, out index))
		{
			return this.data_[index].tips;
		}
		return 0u;
	}
}
