/*
 * A read-only lookup table of passive-skill rows. Each row is a Data record in data_, and its text
 * fields are offset/length slices of the shared strBuffer_. OnEnable maps CRC32 of each row's id
 * text to that row's index in keySlot_. Every get method takes such a hash, finds the row and
 * returns one field. Callers must pass CRC32 of the id string, and OnEnable must already have
 * built keySlot_. A hash that is not in the table yields null, 0 or false, not an exception.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class SkillpassiveTable : ScriptableTableBase
{
	#region parameter classes
	[System.Serializable]
	private struct Data
	{
		public StringType id;
		public StringType name;
		public StringType desc;
		public byte rare;
		public StringType icon;
		public UIntArray detailList;
		public BoolArray triggerSyncFlags;
		public bool overwriteEffectTime;
		public float effectTime;
		public int activateLimit;
		public int checkTiming;
		public float targetRange;
		public int relapseFlag;
		public FloatArray relapseTimeList;
		public UIntArray activateTriggerList;
		public UIntArray deactivateTriggerList;
		public uint effSeId;
		public StringType effOneShotPrefab;
		public StringType effPrefab;
		public FloatArray effOffset;
		public FloatArray effScale;
		public uint loopEffectPriority;
		public StringArray effNodes;
		public StringArray oneshotNodeEffects;
		public StringArray loopNodeEffects;
		public StringArray endOneshotNodeEffects;
		public UIntArray additionalPassiveId;
	}

	#endregion

	#region fields and methods

	/// <summary>
	/// These are the rows serialized by Unity. The int that keySlot_ stores for a hash is an index
	/// into this array.
	/// </summary>
	[SerializeField] private Data[] data_;


	public SkillpassiveTable() {
	}

	/// <summary>
	/// Rebuilds every id string from its slice on each read, in data_ order, so keys[i] belongs to
	/// row i. Each call returns a new array.
	/// </summary>
	public override string[] Keys {
		get {
			var keys = new string[Count];
			for (int i = 0; i < data_.Length; ++i) {
				keys[i] = strBuffer_.Substring(data_[i].id.offset, data_[i].id.len);
			}
			return keys;
		}
	}
	
	/// <summary>
	/// Reads data_.Length directly, so it needs data_ to be assigned.
	/// </summary>
	public override int Count {
		get { return data_.Length; }
	}

	/// <summary>
	/// With no rows it returns before creating keySlot_, which leaves that field as it was.
	/// Dictionary.Add throws on a repeated key. Two rows with the same id, or two ids with the same
	/// CRC32, therefore stop the loop partway, with earlier rows indexed and hideFlags not yet set.
	/// </summary>
	void OnEnable() {
		if (data_ == null || data_.Length == 0) {
			return;
		}
		keySlot_ = new Dictionary<uint, int> ();
		for (int idx = 0; idx < data_.Length; ++idx) {
			// Example: a row whose id slice reads "abc" is stored under CRC32("abc"). A caller has
			// to pass that same hash to reach it.
			uint key = PMath.CRC32.compute (strBuffer_.Substring(data_[idx].id.offset, data_[idx].id.len));
			keySlot_.Add (key, idx);
		}
		// This runs only after every row has been indexed without an exception.
		this.hideFlags = HideFlags.NotEditable;
	}

	/// <summary>
	/// Turns a hash back into its id text, so callers can test for null to see whether a key
	/// exists.
	/// </summary>
	public string getId(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].id;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public string getName(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].name;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public string getDesc(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].desc;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	/// <summary>
	/// An unknown key returns 0, which looks the same as a row whose rare is 0. Use getId to tell
	/// the two apart.
	/// </summary>
	public byte getRare(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].rare;
		}
		return 0;
	}

	public string getIcon(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].icon;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	/// <summary>
	/// Gives the row's detailList as an IArray&lt;uint&gt;, or null when the hash is absent. The
	/// other numeric-list getters below follow the same pattern.
	/// </summary>
	public ParameterTable.IArray<uint> getDetailList(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].detailList;
		}
		return null;
	}

	public ParameterTable.IArray<bool> getTriggerSyncFlags(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].triggerSyncFlags;
		}
		return null;
	}

	/// <summary>
	/// An unknown key returns false, the same as a stored false.
	/// </summary>
	public bool getOverwriteEffectTime(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].overwriteEffectTime;
		}
		return false;
	}

	public float getEffectTime(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].effectTime;
		}
		return 0;
	}

	public int getActivateLimit(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].activateLimit;
		}
		return 0;
	}

	public int getCheckTiming(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].checkTiming;
		}
		return 0;
	}

	public float getTargetRange(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].targetRange;
		}
		return 0;
	}

	public int getRelapseFlag(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].relapseFlag;
		}
		return 0;
	}

	public ParameterTable.IArray<float> getRelapseTimeList(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].relapseTimeList;
		}
		return null;
	}

	public ParameterTable.IArray<uint> getActivateTriggerList(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].activateTriggerList;
		}
		return null;
	}

	public ParameterTable.IArray<uint> getDeactivateTriggerList(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].deactivateTriggerList;
		}
		return null;
	}

	public uint getEffSeId(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].effSeId;
		}
		return 0;
	}

	public string getEffOneShotPrefab(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].effOneShotPrefab;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public string getEffPrefab(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			var value = data_[slot].effPrefab;
			return strBuffer_.Substring(value.offset, value.len);
		}
		return null;
	}

	public ParameterTable.IArray<float> getEffOffset(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].effOffset;
		}
		return null;
	}

	public ParameterTable.IArray<float> getEffScale(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].effScale;
		}
		return null;
	}

	public uint getLoopEffectPriority(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].loopEffectPriority;
		}
		return 0;
	}

	/// <summary>
	/// Unlike the numeric lists, this one builds a new string array on every call by taking a
	/// substring of strBuffer_ for each entry of effNodes. It wraps that array in a CSharpArray. An
	/// empty effNodes gives an empty array, and a missing key gives null.
	/// </summary>
	public ParameterTable.IArray<string> getEffNodes(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].effNodes.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Builds strings from oneshotNodeEffects in the same way as getEffNodes, so each call
	/// allocates again.
	/// </summary>
	public ParameterTable.IArray<string> getOneshotNodeEffects(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].oneshotNodeEffects.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Builds strings from loopNodeEffects in the same way as getEffNodes.
	/// </summary>
	public ParameterTable.IArray<string> getLoopNodeEffects(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].loopNodeEffects.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Builds strings from endOneshotNodeEffects in the same way as getEffNodes.
	/// </summary>
	public ParameterTable.IArray<string> getEndOneshotNodeEffects(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return new ParameterTable.CSharpArray<string>(data_[slot].endOneshotNodeEffects.Select((i) => {
				return strBuffer_.Substring(i.offset, i.len);
			}).ToArray());
		}
		return null;
	}

	/// <summary>
	/// Returns null only when the hash is absent. A row with no entries still returns its list.
	/// </summary>
	public ParameterTable.IArray<uint> getAdditionalPassiveId(uint key) {
		int slot = -1;
		bool isExist = keySlot_.TryGetValue(key, out slot);
		if (isExist) {
			return data_[slot].additionalPassiveId;
		}
		return null;
	}


	#endregion
}
